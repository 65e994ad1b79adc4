/*
 * Checks in Awake that a camera controller and an NGUI render plane were assigned in the
 * inspector, and logs an error for each one that is missing.
 */
using UnityEngine;

public class NguiOvrMenu : MonoBehaviour {

	public OVRCameraController	cameraController = null;
	public GameObject 			renderPlane = null;

	// Use this for initialization
	void Awake()
    {
		if (cameraController == null)
        {
			Debug.LogError("You must assign the OVRCameraController!");
		}

		if (renderPlane == null)
        {
			Debug.LogError("You must assign a NGUI render plane object!");
        }
    }

	void Start()
    {
	}
}
