/*
 * Turns right-stick or arrow-key input into a rider weight shift. Each frame, Update rebuilds the
 * local positions of the centre-of-gravity object and the camera controller from the values saved
 * in Start. FixedUpdate applies matching roll and pitch torque to the parent's rigidbody. The
 * inputs read in Update are reused by every FixedUpdate until the next frame.
 */
using UnityEngine;

public class WeightShift : MonoBehaviour
{
	public Transform cogObject;
	public Transform cameraControllerObject;
	public Vector3 maxVisualForwardOffsetPos = new Vector3(0f, -0.3f, -0.3f);
	public Vector3 maxVisualBackwardOffsetPos = new Vector3(0f, 0.3f, 0.3f);
	public float maxCogForwardDist = 0.5f;
	public float maxCogBackwardDist = 0.5f;

	private Vector3 cogOriginalPos;
	private Vector3 cameraControllerOriginalPos;

	private float weightValueX;
	private float weightValueZ;
	
	void Start()
	{
		cogOriginalPos = cogObject.localPosition;
		cameraControllerOriginalPos = cameraControllerObject.localPosition;
	}
	
	void Update ()
	{
		weightValueX = OVRGamepadController.GPC_GetAxis((int)OVRGamepadController.Axis.RightXAxis);
		weightValueZ = OVRGamepadController.GPC_GetAxis((int)OVRGamepadController.Axis.RightYAxis);

		// Keys override the stick with fixed values, 0.4 for pitch and 0.8 for roll. Up wins over
		// down, and right wins over left.
		if (Input.GetKey(KeyCode.UpArrow))
		{
			weightValueZ = 0.4f;
		}
		else if (Input.GetKey(KeyCode.DownArrow))
		{
			weightValueZ = -0.4f;
		}
		
		if (Input.GetKey(KeyCode.RightArrow))
		{
			weightValueX = 0.8f;
		}
		else if (Input.GetKey(KeyCode.LeftArrow))
		{
			weightValueX = -0.8f;
		}
		
		// Adjust COG position if we're shifting weight forward or back (affects torque)
		Vector3 tempCogPos = cogOriginalPos;
		// Starting from the saved originals each frame keeps offsets from piling up and returns
		// both objects to rest when input is zero.
		Vector3 tempCameraControllerPos = cameraControllerOriginalPos;

		// Forward weight shift
		if (weightValueZ > 0f)
		{
			tempCogPos.z += weightValueZ * maxCogForwardDist;
			// For example, weightValueZ 0.4 moves the COG 0.2 forward. It also moves the camera
			// controller 40% of the way to its offset, which is (0, -0.12, -0.12) with the
			// defaults.
			tempCameraControllerPos = Vector3.Lerp(cameraControllerOriginalPos,
				cameraControllerOriginalPos + maxVisualForwardOffsetPos, weightValueZ);
		}
		// Backward weight shift
		else if (weightValueZ < 0f)
		{
			tempCogPos.z += weightValueZ * maxCogBackwardDist;
			tempCameraControllerPos = Vector3.Lerp(cameraControllerOriginalPos,
				cameraControllerOriginalPos + maxVisualBackwardOffsetPos, -weightValueZ);
		}
		
		cogObject.localPosition = tempCogPos;
		cameraControllerObject.localPosition = tempCameraControllerPos;
	}

	void FixedUpdate()
	{
		// For example, weightValueX 0.8 gives -40 torque about the local forward axis, and
		// weightValueZ 0.4 gives 160 about the local right axis.
		transform.parent.gameObject.rigidbody.AddRelativeTorque(Vector3.forward * (50 * -weightValueX), ForceMode.Force);
		transform.parent.gameObject.rigidbody.AddRelativeTorque(Vector3.right * (400 * weightValueZ), ForceMode.Force);
	}
}
