// Stand-in for the Mathfx interpolation helpers: only Hermite, which the eyelids call.
using UnityEngine;

public static class Mathfx
{
	/// <summary>
	/// Eases in and out from start to end as t runs from 0 to 1.
	/// </summary>
	public static float Hermite(float start, float end, float t)
	{
		return Mathf.Lerp(start, end, t * t * (3f - 2f * t));
	}
}
