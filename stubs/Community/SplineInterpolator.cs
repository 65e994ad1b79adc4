// Stand-in for the fly-by camera's spline path script: the game only turns it on and off, and no
// path is followed.
using UnityEngine;

public class SplineInterpolator : MonoBehaviour
{
}
