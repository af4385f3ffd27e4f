// Stand-in for the image effects NoiseAndGrain and Vignetting: part of the renderer, so behaviours
// with nothing but enabled.
using UnityEngine;

public class NoiseAndGrain : MonoBehaviour {
}

public class Vignetting : MonoBehaviour {
}
