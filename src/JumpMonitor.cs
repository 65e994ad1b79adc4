/*
 * Tracks one jump from takeoff to verdict and reports it to the HUD, audio, game state and
 * fireworks. The takeoff trigger starts the jump. A qualifying collision, or ground contact after
 * 4.5 s of airtime, ends it in LandedJump, which measures distance and, for a landing-ramp hit
 * only, scores the pose in EvaluateJumpAtLanding. A success is held for two seconds and can be
 * withdrawn by too much roll or lost contact. Update then shows success or try again and parks in
 * JS_WAITFORRESET until Reset.
 */
using UnityEngine;

public class JumpMonitor : MonoBehaviour
{
	private const int kTakeoffLayer = 10;
	private const int kLandingLayer = 11;
	private const int kSuccessLayer = 15;
	private const float kSuccessWait = 2.0f;
	private const float kMetersToFeet = 3.28084f;
	/// <summary>
	/// Multiplying m/s by this gives mph. For example, 52 m/s × 2.2369 ≈ 116.3 mph, just above the
	/// takeoff threshold used below.
	/// </summary>
	public const float kMetersPerSecondToMilesPerHour = 2.2369363f;

	public Car bikeDynamics;

	private float takeOffSpeed = 0.0f;
	private float jumpTimer = 0.0f;
	private float jumpDistance = 0.0f;
	private float successTimer = 0.0f;
	/// <summary>
	/// The current unbroken stretch of time with no wheel grounded, reset on any contact.
	/// maxNoWheelCollisionTime keeps the longest stretch for the log.
	/// </summary>
	private float noWheelCollisionTime = 0.0f;
	private float maxNoWheelCollisionTime = 0.0f;
	private float noLandingRampCollisionTime = 0.0f;
	private bool startNoLandingRampCollisionTimer = false;
	private bool waitForSuccessOver = false;
	private JumpState jumpState = JumpState.JS_NOTSTARTED;
	private bool jumpSuccessful = false;
	private Vector3 jumpStartPoint = Vector3.zero;
	private JumpFailReason failReason = JumpFailReason.JFR_CRASH;
	private float score = 0.0f;
	private bool inSuccessVolume = false;
	private bool jumpSuccessAudioPlayed = false;

	public enum JumpState
	{
		JS_NOTSTARTED,
		JS_INPROGRESS,
		JS_DONE,
		JS_WAITFORRESET
	}

	void Awake()
	{
		if (!bikeDynamics)
		{
			Debug.LogError("JumpMonitor must have the bike object assigned to it in the Inspector!");
		}
	}

	void Start()
	{
		Reset();
	}

	void Update()
	{
		// timeScale is forced back to 1 every frame. So slow motion lasts only while the button is
		// held and only while a jump is in progress.
		Time.timeScale = 1f;
		
		if (jumpState == JumpState.JS_INPROGRESS)
		{
			if (Input.GetKey(KeyCode.T) ||
					OVRGamepadController.GPC_GetButton((int)OVRGamepadController.Button.A))
			{
				Time.timeScale = 0.4f;
			}

			// Time.deltaTime is scaled by timeScale, so airtime is measured in game time.
			jumpTimer += Time.deltaTime;

			// takeoff signal already registered, this is after the "death plane"
			if (jumpTimer > 4.5f &&
					bikeDynamics.onGround)
			{
				// Passing a null collider makes LandedJump treat this as a failed landing with
				// zero score.
				LandedJump(null, Vector3.up);
			}
		}
		else if (jumpState == JumpState.JS_DONE)
		{
			if (successTimer > 0f)
			{
				// Make sure the bike isn't over-rotated (on its side or an invalid landing)
				float bikeRotationZ = transform.localRotation.eulerAngles.z;
				// Maps the 0–360 angle onto ±180 before taking its size, so 330° counts as 30°.
				float bikeRotationZAbs = Mathf.Abs(bikeRotationZ > 180f ? bikeRotationZ - 360f : bikeRotationZ);

				WheelHit wheelHit;

				// Check for no wheel contact with the ground (no landing ramp)
				bool noWheelCollision = 
						!bikeDynamics.wheels[0].collider.GetGroundHit(out wheelHit) &&
						!bikeDynamics.wheels[1].collider.GetGroundHit(out wheelHit) &&
						!bikeDynamics.wheels[2].collider.GetGroundHit(out wheelHit) &&
						!bikeDynamics.wheels[3].collider.GetGroundHit(out wheelHit);
				if (noWheelCollision)
				{
					noWheelCollisionTime += Time.deltaTime;
					if (noWheelCollisionTime > maxNoWheelCollisionTime)
					{
						maxNoWheelCollisionTime = noWheelCollisionTime;
					}
				}
				else
				{
					noWheelCollisionTime = 0f;
				}

				// Either more than 50° of roll or 0.75 s with no wheel grounded withdraws the
				// success. Otherwise the hold keeps counting down.
				if (bikeRotationZAbs > 50f ||
						noWheelCollisionTime > 0.75f)
				{
					if (bikeRotationZAbs > 50f)
					{
						Debug.Log("Rescinding success! Local Z rot:" + bikeRotationZAbs);
					}
					RescindSuccess();
				}
				else
				{
					successTimer -= Time.deltaTime;
					
					if (successTimer <= 0f)
					{
						successTimer = 0f;
						// Until this is set, a successful jump stays in JS_DONE with only the
						// success cue played.
						waitForSuccessOver = true;
						Debug.Log("Awarding success, maxNoWheelCollisionTime: " + maxNoWheelCollisionTime);
					}
				}
			}

			// Set by OnCollisionExit from the landing ramp during the hold and cleared when
			// OnCollisionEnter touches the ramp again.
			if (startNoLandingRampCollisionTimer)
			{
				noLandingRampCollisionTime += Time.deltaTime;
				
				// Allow a leniency of ~.75 secs before calling "timeout" and rescinding success
				if (noLandingRampCollisionTime > 0.75f)
				{
					Debug.Log("Rescinding success due to no landing ramp collision!");
					RescindSuccess();
					startNoLandingRampCollisionTimer = false;
					noLandingRampCollisionTime = 0f;
				}
			}

			// jumpSuccessAudioPlayed limits the cue and the 0.75 result to one trigger per jump,
			// on the first JS_DONE frame after a successful evaluation.
			if (jumpSuccessful &&
					!jumpSuccessAudioPlayed)
			{
				jumpSuccessAudioPlayed = true;
				AudioController.Play("Success", 1f, 0f, 0f);
				AudioController.Play("Success", 1f, 0f, 0f);
				AudioController.Play("Success", 1f, 0f, 0f);
				AudioController.Play("Success", 1f, 0f, 0f);
				GameStateManager.Instance.SetJumpResultObtained(0.75f);
			}

			// Both branches switch to JS_WAITFORRESET, so a result is announced once. A success
			// withdrawn during the hold makes jumpSuccessful false and lands in the else branch,
			// which stops the success audio.
			if (jumpSuccessful &&
					waitForSuccessOver)
			{
				HUDManager.Instance.ShowSuccess();
				AudioController.Play("AnnouncerSuccess", 1f, 0f, 0f);
				VictoryParticleManager.Instance.Fire();
				jumpState = JumpState.JS_WAITFORRESET;
			}
			else if (!jumpSuccessful)
			{
				HUDManager.Instance.ShowTryAgain();
				AudioController.Stop("Success", 1f);
				AudioController.Play("Boo", 1f, 0f, 0f);

				// The announcer line follows the failReason field, set by EvaluateJumpAtLanding's
				// first failed check. RescindSuccess leaves that field unchanged.
				if (failReason == JumpFailReason.JFR_CRASH)
				{
					AudioController.Play("AnnouncerCrashed", 1f, 0f, 0f);
				}
				else
				{
					AudioController.Play("AnnouncerFail", 1f, 0f, 0f);
				}
				
				jumpState = JumpState.JS_WAITFORRESET;
				GameStateManager.Instance.SetJumpResultObtained(0.25f);
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == kTakeoffLayer)
		{
			// The takeoff trigger starts a fresh jump in any state, clearing timer, distance and
			// success flag.
			jumpState = JumpState.JS_INPROGRESS;
			
			// Calculate speed in mph from rb velocity
			var speed = gameObject.rigidbody.velocity.magnitude * kMetersPerSecondToMilesPerHour;
			takeOffSpeed = speed;
			
			jumpTimer = 0f;
			jumpDistance = 0f;
			jumpSuccessful = false;
			jumpStartPoint = transform.position;
			// Only the horizontal start point is kept, so height differences between the ramps do
			// not count toward distance.
			jumpStartPoint.y = 0f;

			// Get normalized velocity (for use below)
			Vector3 bikeLateralVelocity = gameObject.rigidbody.velocity;
			bikeLateralVelocity.y = 0f;
			Vector3 bikeLateralVelocityNormalized = bikeLateralVelocity.normalized;

			// Simple speed and heading check for a good takeoff
			if (speed > 116.0f &&
					Vector3.Dot(bikeLateralVelocityNormalized, Vector3.forward) > 0.997f)
			{
				// Needs more than 116 mph and a flattened heading almost exactly along world +Z.
				// This choice only picks the announcer line; it does not affect the verdict.
				AudioController.Play("AnnouncerInAirGood", 1f, 0f, 0f);
			}
			else
			{
				AudioController.Play("AnnouncerInAirBad", 1f, 0f, 0f);
			}
		}
		else if (other.gameObject.layer == kSuccessLayer)
		{
			inSuccessVolume = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.layer == kSuccessLayer)
		{
			inSuccessVolume = false;
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		if (jumpState == JumpState.JS_INPROGRESS)
		{
			if (collision.contacts.Length > 0)
			{
				WheelHit wheelHit;
				// && binds tighter than ||, so this reads: (wheel 0 or 1 grounded and wheel 2 or 3
				// grounded), or z is past -178.
				var landedCorrect = 	// Both front wheels or both rear (or past ~ landing point)
						(
							bikeDynamics.wheels[0].collider.GetGroundHit(out wheelHit) ||
							bikeDynamics.wheels[1].collider.GetGroundHit(out wheelHit)
						)
						&&
						(
							bikeDynamics.wheels[2].collider.GetGroundHit(out wheelHit) ||
							bikeDynamics.wheels[3].collider.GetGroundHit(out wheelHit)
						)
						||
						transform.position.z > -178f;

				if (landedCorrect)
				{
					// The first contact's normal stands for the landing surface in the
					// impact-angle check.
					LandedJump(collision.gameObject, collision.contacts[0].normal);
				}
			}
		}
		else if (jumpState == JumpState.JS_DONE)
		{
			if (collision.gameObject && collision.gameObject.layer == kLandingLayer)
			{
				startNoLandingRampCollisionTimer = false;
				noLandingRampCollisionTime = 0f;
			}
		}
	}

	/// <summary>
	/// Repeats the landing test on every physics step of sustained contact. A bike that first
	/// touches with one wheel pair is still caught once the other pair is down.
	/// </summary>
	void OnCollisionStay(Collision collision)
	{
		if (jumpState == JumpState.JS_INPROGRESS)
		{
			if (collision.contacts.Length > 0)
			{
				WheelHit wheelHit;
				var landedCorrect = 	// Both front wheels or both rear (or past ~ landing point)
						(
							bikeDynamics.wheels[0].collider.GetGroundHit(out wheelHit) ||
							bikeDynamics.wheels[1].collider.GetGroundHit(out wheelHit)
						)
						&&
						(
							bikeDynamics.wheels[2].collider.GetGroundHit(out wheelHit) ||
							bikeDynamics.wheels[3].collider.GetGroundHit(out wheelHit)
						)
						||
						transform.position.z > -178f;

				if (landedCorrect)
				{
					LandedJump(collision.gameObject, collision.contacts[0].normal);
				}
			}
		}
	}

	void OnCollisionExit(Collision collision)
	{
		if (collision.gameObject && collision.gameObject.layer == kLandingLayer &&
				successTimer > 0f)
		{
			// Only set while the success hold is running. After the verdict, leaving the ramp has
			// no effect.
			startNoLandingRampCollisionTimer = true;
		}
	}

	void RescindSuccess()
	{
		jumpSuccessful = false;
		successTimer = 0f;
		// The HUD gets a crash reason and zero score but keeps the measured distance, speed and
		// airtime.
		HUDManager.Instance.SetJumpStats(jumpDistance, takeOffSpeed, jumpTimer, JumpFailReason.JFR_CRASH, 0f);
		Debug.Log("Rescinding success! maxNoWheelCollisionTime: " + maxNoWheelCollisionTime);
	}

	void LandedJump(GameObject collider, Vector3 collisionNormal)
	{
		jumpState = JumpState.JS_DONE;
		
		// Flatten latest position
		Vector3 latestPoint = transform.position;
		latestPoint.y = 0;
		// For example, 96 m of horizontal travel gives 96 × 3.28084 ≈ 315 ft.
		jumpDistance = (latestPoint - jumpStartPoint).magnitude * kMetersToFeet;

		if (collider &&
				collider.layer == kLandingLayer)
		{
			// Only a hit on the landing layer is scored. Any other surface, or the timeout path,
			// fails with zero score and leaves failReason as it was.
			jumpSuccessful = EvaluateJumpAtLanding(collisionNormal);
		}
		else
		{
			jumpSuccessful = false;
			score = 0.0f;
		}
		
		if (jumpSuccessful)
		{
			successTimer = kSuccessWait;
			// Restarted so the time spent airborne before touchdown does not count against the
			// hold.
			noWheelCollisionTime = 0f;
			waitForSuccessOver = false;
		}
		
		HUDManager.Instance.SetJumpStats(jumpDistance, takeOffSpeed, jumpTimer, failReason, score);
		
		Debug.Log("Takeoff speed: " + takeOffSpeed.ToString("F1") + " mph, " +
			"jump distance: " + jumpDistance.ToString("F2") + " ft, " +
			"air time: " + jumpTimer.ToString("F2") + " seconds");
	}

	/// <summary>
	/// Yaw, roll, pitch and, on success, centering each add up to 1000, and distance adds an
	/// unbounded term. Each later check sets failReason only if nothing has failed yet, so
	/// failReason names the first check that failed. Any failure zeroes score. The local
	/// jumpSuccessful hides the field of the same name.
	/// </summary>
	public bool EvaluateJumpAtLanding(Vector3 impactNormal)
	{
		bool jumpSuccessful = true;
		score = 0f;
		
		// Do the bike yaw and pitch check here
		Vector3 testForwardVec = Vector3.forward;
		Vector3 bikeForwardVec = transform.forward;

		Vector3 angles = transform.rotation.eulerAngles;		//X Y Z World space euler angles in WORLD SPACE.
		if (angles.x > 180)
		{
			angles.x -= 360;
		}

		Quaternion pitchRotation = Quaternion.Euler(angles.x, 0f, 0f);
		// The reference is world forward tilted by the bike's own pitch, so a bike pointing
		// straight down the track gives 1 at any pitch. For example, a result of 0.9 passes and
		// adds 900.
		testForwardVec = pitchRotation * testForwardVec;

		Debug.Log("Bike rotation: " + angles + ", bike yaw: " + bikeForwardVec +
				", final pitch test dir: " + testForwardVec);
		
		float testYawResult = Vector3.Dot(bikeForwardVec, testForwardVec);
		// *** YAW ***
		if (testYawResult < 0.766f) 
		{
			jumpSuccessful = false;
			failReason = JumpFailReason.JFR_YAW;
		}
		
		float yawScoreAdjust = testYawResult * 1000f;
		score += yawScoreAdjust;
		Debug.Log("Yaw score: " + yawScoreAdjust);

		// Do the camber/roll angle check
		Vector3 bikeRotationEuler = transform.eulerAngles;
		float bikeRotationAngle = bikeRotationEuler.z;
		if (bikeRotationAngle > 180)
		{
			bikeRotationAngle -= 360;
		}

		// We accept both left & right roll jumps
		bikeRotationAngle = Mathf.Abs(bikeRotationAngle);

		if (jumpSuccessful &&
				bikeRotationAngle > 20f)
		{
			jumpSuccessful = false;
			failReason = JumpFailReason.JFR_ROLL;
		}
		
		// Calculate the roll score
		bikeRotationAngle = Mathf.Clamp(bikeRotationAngle, 0f, 20f);
		// For example, 5° of roll gives 1 − 5/20 = 0.75, or 750 points. The clamp keeps rolls past
		// 20° from going negative.
		float bikeRotationDelta = 1f - bikeRotationAngle / 20f;
		score += bikeRotationDelta * 1000f;
		Debug.Log("Unadjusted roll angle: " + bikeRotationEuler.z + ", " +
				"roll angle off perfect: " + bikeRotationAngle + ", " +
				"delta: " + bikeRotationDelta + ", " +
				"roll degree angle: " + bikeRotationAngle + ", " +
				"roll score: " + bikeRotationDelta * 1000f);

		// Do the impact angle check
		float testZero = Vector3.Dot(impactNormal, Vector3.up);

		// Trips when the contact normal is close to straight up. For example, a dot of 0.99 fails
		// as overshot while 0.95 passes.
		if (jumpSuccessful && testZero > 0.9781f) 
		{
			jumpSuccessful = false;
			failReason = JumpFailReason.JFR_OVERSHOT;
		}
		
		float impactAngle = Mathf.Acos(testZero) * Mathf.Rad2Deg;
		
		// Do the pitch check
		float bikeXAngle = bikeRotationEuler.x;
		if (bikeXAngle > 180)
		{
			bikeXAngle -= 360;
		}

		// The score uses the gap between bike pitch and surface tilt, but the pass/fail test
		// compares bike pitch alone with 45°.
		float pitchAngle = Mathf.Abs(bikeXAngle - impactAngle);
		if (jumpSuccessful &&
				bikeXAngle > 45f)
		{
			jumpSuccessful = false;
			failReason = JumpFailReason.JFR_PITCH;
		}

		// Calculate pitch score
		pitchAngle = Mathf.Clamp(pitchAngle, 0f, 45f);
		// For example, a 9° gap gives (45 − 9) × 1000 / 45 = 800. Gaps of 45° or more give 0.
		float pitchScore = (45f - pitchAngle) * 1000f / 45f;
		score += pitchScore;
		Debug.Log("Ramp angle: " + impactAngle +
				", bike angle: " + bikeXAngle +
				", angle difference: " + pitchAngle +
				", pitch score: " + pitchScore);

		if (jumpSuccessful)
		{
			// Calc distance score
			float distanceScoreAdjust = (jumpDistance - 315f) / 135f * 1000f;
			score += distanceScoreAdjust;
			Debug.Log("Distance score: " + distanceScoreAdjust);

			// Calc centering score
			float bikeDistanceFromTrackCenter = transform.position.x;
			// |x| is capped at 5. For example, x = 2 gives (25 − 4) / 25 × 1000 = 840, and |x| ≥ 5
			// gives 0.
			bikeDistanceFromTrackCenter = Mathf.Clamp(Mathf.Abs(bikeDistanceFromTrackCenter), 0f, 5f);
			float bikeCenterDistanceSqr = bikeDistanceFromTrackCenter * bikeDistanceFromTrackCenter;
			float centerDistanceScoreAdjust = (25f - bikeCenterDistanceSqr) / 25f * 1000f;
			score += centerDistanceScoreAdjust;
			Debug.Log("Centering score: " + centerDistanceScoreAdjust +
					" (distance: " + Mathf.Abs(transform.position.x) + ")");
		}
		else
		{
			score = 0f;
		}

		return jumpSuccessful;
	}

	// If the post-jump checks require that check inside OnTriggerEnter or OnTriggerExit this is useful.
	// If something requires knowing the trigger status of the success volume BEFORE the standard checks,
	// use the inSuccessVolume var.
	private bool EvaluateJumpAfterLanding()
	{
		bool jumpSuccessful = true;
		
		return jumpSuccessful;
	}

	/// <summary>
	/// Clears every per-jump value so the next takeoff starts from JS_NOTSTARTED with crash as the
	/// default fail reason.
	/// </summary>
	public void Reset()
	{
		takeOffSpeed = 0f;
		jumpTimer = 0f;
		jumpState = JumpState.JS_NOTSTARTED;
		jumpSuccessful = false;
		jumpDistance = 0f;
		jumpStartPoint = Vector3.zero;
		failReason = JumpFailReason.JFR_CRASH;
		score = 0f;
		successTimer = 0f;
		waitForSuccessOver = false;
		noWheelCollisionTime = 0f;
		maxNoWheelCollisionTime = 0f;
		noLandingRampCollisionTime = 0f;
		startNoLandingRampCollisionTimer = false;
		jumpSuccessAudioPlayed = false;
	}
}
