// Stand-in for the engine maker's standard image effect ColorCorrectionCurvesCS (not the real thing): it renders nothing.
using UnityEngine;

public class ColorCorrectionCurvesCS : MonoBehaviour
{
}
