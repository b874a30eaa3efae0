// Stand-in for the engine maker's standard image effect BloomAndFlaresCS (not the real thing): it renders nothing.
using UnityEngine;

public class BloomAndFlaresCS : MonoBehaviour
{
}
