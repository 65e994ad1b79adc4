using UnityEngine;

/// <summary>
/// Drifts along +x at 1.4 units per second without stopping.
/// </summary>
public class Blimp : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {

		Vector3 tmp = transform.position;
		tmp.x += 1.4f * Time.deltaTime;
		transform.position = tmp;

	}
}
