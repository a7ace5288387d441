// Stand-in for the Standard Assets image effects Bloom and ColorCorrectionCurves: no renderer, only the enabled state.
using UnityEngine;

public class Bloom : MonoBehaviour { }

public class ColorCorrectionCurves : MonoBehaviour { }
