using UnityEngine;

/// <summary>
/// Swings about its pivot, the parent (or the world origin without one), at the distance it starts
/// at: rising on the pivot's right at a day delta of 0, overhead at 0.5 and setting opposite at 1.
/// </summary>
public class Sun : MonoBehaviour
{
	public Transform myTransform;
	public Transform parentTransform;

	private float distance;

	void Awake()
	{
		myTransform = transform;
		parentTransform = transform.parent;
		distance = myTransform.localPosition.magnitude;
	}

	public void SetDayDelta(float dayDelta)
	{
		myTransform.localPosition = Quaternion.Euler(0f, 0f, dayDelta * 180f) * (Vector3.right * distance);
	}
}
