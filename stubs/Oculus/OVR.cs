// Stand-in for the Oculus Rift SDK (a device): the camera rig as a plain component, a gamepad whose
// state the host sets, and the headset's recentring. Only the members the game's scripts call.
using UnityEngine;

public class OVRCameraController : MonoBehaviour
{
}

public static class OVRGamepadController
{
	public enum Button
	{
		A = 0,
		B,
		X,
		Y,
		Up,
		Down,
		Left,
		Right,
		Start,
		Back,
		LStick,
		RStick,
		LeftShoulder,
		RightShoulder
	}

	public enum Axis
	{
		LeftXAxis = 0,
		LeftYAxis,
		RightXAxis,
		RightYAxis,
		LeftTrigger,
		RightTrigger
	}

	/// <summary>
	/// The pad's state, set by the host and indexed by Button and Axis.
	/// </summary>
	public static readonly bool[] buttons = new bool[14];
	public static readonly float[] axes = new float[6];

	public static bool GPC_GetButton(int button)
	{
		return buttons[button];
	}

	public static float GPC_GetAxis(int axis)
	{
		return axes[axis];
	}
}

public static class OVRDevice
{
	/// <summary>
	/// The head's turn from the forward set by the last recentring; the host turns it.
	/// </summary>
	public static Quaternion orientation = Quaternion.identity;

	public static void ResetOrientation(int sensor)
	{
		orientation = Quaternion.identity;
	}
}
