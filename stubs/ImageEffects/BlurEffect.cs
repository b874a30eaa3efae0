// Stand-in for the engine maker's standard image effect BlurEffect (not the real thing): it renders nothing.
using UnityEngine;

public class BlurEffect : MonoBehaviour
{
}
