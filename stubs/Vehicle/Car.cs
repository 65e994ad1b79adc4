// Stand-in for the bike's vehicle script: wheels with their colliders (0-1 front, 2-3 rear), whether
// any wheel touches the ground, and its own plain throttle and brake along the bike's forward while
// control is allowed. Not the vehicle package's physics.
using System;
using UnityEngine;

public class Car : MonoBehaviour
{
	public class Wheel
	{
		public WheelCollider collider;
	}

	const float kAcceleration = 8.0f;
	const float kBraking = 15.0f;

	public Wheel[] wheels;
	public bool onGround;
	public bool allowControl;

	void FixedUpdate()
	{
		onGround = Array.Exists(wheels, w => w.collider.isGrounded);

		if (allowControl)
		{
			float throttle = Input.GetKey(KeyCode.W) ? 1f : OVRGamepadController.GPC_GetAxis((int)OVRGamepadController.Axis.RightTrigger);
			float brake = Input.GetKey(KeyCode.S) ? 1f : OVRGamepadController.GPC_GetAxis((int)OVRGamepadController.Axis.LeftTrigger);
			if (throttle > 0f || brake > 0f)
			{
				// Speed along the bike's forward, never below zero.
				float speed = Vector3.Dot(rigidbody.velocity, transform.forward) + (throttle * kAcceleration - brake * kBraking) * Time.deltaTime;
				rigidbody.velocity = transform.forward * Math.Max(speed, 0f);
			}
		}
	}
}
