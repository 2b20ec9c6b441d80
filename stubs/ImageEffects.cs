// Stand-in for the image effects of a renderer, which is not rebuilt: levelMain finds these on the
// main camera by class name and switches them on and off; they draw nothing.
using UnityEngine;

public class GrayscaleEffect : MonoBehaviour {
}

public class ColorCorrectionCurves : MonoBehaviour {
}
