/*
 * Runs the game's flow as a state machine that goes from the title screen through a camera flyby
 * and a helmet prompt into play. Start finds the HUD and the bike, stores the bike's starting
 * pose, then enters the title state. ChangeGameState runs the matching Init method once per real
 * transition, and Update sends each frame to the current state's Update method. The
 * startButtonDebounced flag is shared across states, so one held Start button advances only one
 * state. During play, timers schedule ambience, bike sound, crowd volume fades and repeated
 * commentary, while the public Reset and SetJumpResultObtained methods restart a run or react to a
 * jump.
 */
using UnityEngine;

public class GameStateManager : MonoSingleton<GameStateManager> 
{
	/// <summary>
	/// Starts as GS_None, so ChangeGameState(GS_Title) in Start runs InitTitle.
	/// </summary>
	private GameState gameState = GameState.GS_None;
	
	public HUDManager hudManager;
	
	public GameObject bikeObject = null;
	public GameObject ovrCameraController;
	public GameObject flybyCamera;
	
	/// <summary>
	/// Seconds between repeats of the before-run commentary. This is counted only once gameTimer
	/// passes 16, so the first repeat plays about 31 seconds into play.
	/// </summary>
	const float kRandomBeforeRunCommentaryTime = 15.0f;
	/// <summary>
	/// The crowd fade goes from kCrowdVolumeRestoreVolume down to kCrowdVolumeFadeVolume over
	/// kCrowdVolumeFadeTime seconds, and the restore ramp uses the same two volumes in reverse.
	/// </summary>
	const float kCrowdVolumeFadeTime = 1.50f;
	const float kCrowdVolumeFadeVolume = 0.65f;
	const float kCrowdVolumeRestoreVolume = 1.0f;
	
	/// <summary>
	/// Captured in Start before anything moves the bike, and used by both LockBike and Reset to
	/// snap the bike back.
	/// </summary>
	private Vector3 originalBikePosition;
	private Quaternion originalBikeRotation;
	
	private float bikeSetupTimer;
	private float gameTimer;
	private float hideBillboardTimer;
	private float randomBeforeRunCommentaryTimer;
	private float crowdVolumeFadeTimer;
	private float crowdVolumeRestoreTimer;
	private float crowdVolumeOriginalRestoreTime;
	
	private bool spacePressed = false;
	private bool bikeSoundActivated = false;
	private bool crowdAmbienceActivated = false;
	private bool billboardHidden = false;
	private bool runStarted = false;
	private bool jumpResultObtained = false;
	
	private float crowdVolume = 1.0f;

    /// <summary>
    /// True means the gamepad Start button has been seen released since it last advanced a state.
    /// It is cleared on each advance and set again only on release, so holding Start cannot chain
    /// through several states.
    /// </summary>
    private bool startButtonDebounced = true;

	// Use this for initialization
	void Start () 
	{
		// GameObject.Find only returns active objects, so _HUDManager and Bike must be active when
		// Start runs, or the following member access throws on null.
		GameObject hudManagerGameObj = GameObject.Find("_HUDManager");
		hudManager = hudManagerGameObj.GetComponent<HUDManager>();
		
		bikeObject = GameObject.Find("Bike");
		originalBikePosition = bikeObject.transform.position;
		originalBikeRotation = bikeObject.transform.rotation;
		
		ChangeGameState(GameState.GS_Title);
	}
	
	/// <summary>
	/// Snaps the bike to its starting pose and freezes all rigidbody motion. It is called from the
	/// title state after its setup delay, so the bike holds still through the title and flyby until
	/// InitGame unlocks it.
	/// </summary>
	void LockBike()
	{
		bikeObject.transform.position = originalBikePosition;
		bikeObject.transform.rotation = originalBikeRotation;
		
		// Freeze bike
		bikeObject.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	}
	
	void UnlockBike()
	{
		bikeObject.rigidbody.constraints = RigidbodyConstraints.None;
	}
	
	/// <summary>
	/// The inequality check makes a request for the current state a no-op, so Init methods run only
	/// on a real change. GS_Done has no Init step.
	/// </summary>
	void ChangeGameState(GameState newState)
	{
		if (gameState != newState)
		{
			gameState = newState;
			
			switch (gameState)
			{
				case GameState.GS_Title:
					InitTitle();
					break;
				case GameState.GS_FlyBy:
					InitFlyBy();
					break;
				case GameState.GS_HelmetPrompt:
					InitHelmetPrompt();
					break;
				case GameState.GS_Game:
					InitGame();
					break;
				case GameState.GS_Done:
					break;
				default:
					Debug.LogError("Unknown game state!");
					break;
			}	
		}
	}
	
	void InitTitle()
	{
		ovrCameraController.SetActive(false);
		flybyCamera.SetActive(true);
		// The flyby camera is shown, but its spline motion stays off until InitFlyBy enables it.
		flybyCamera.GetComponent<SplineInterpolator>().enabled = false;

        // Gives the bike two seconds before LockBike freezes it; at 60 frames per second that is
        // about 120 frames of UpdateTitle countdown.
        bikeSetupTimer = 2.0f;
	}
	
	void InitFlyBy()
	{
		flybyCamera.GetComponent<SplineInterpolator>().enabled = true;
		HUDManager.Instance.DisableTitle();
		HUDManager.Instance.EnableDataReadout();
		// Restarts the four-second count after which UpdateFlyBy hides the billboard.
		hideBillboardTimer = 0.0f;
	}
	
	void InitHelmetPrompt()
	{
		flybyCamera.SetActive(false);
		
		ovrCameraController.SetActive(true);

		HUDManager.Instance.DisableDataReadout();
		hudManager.EnableHelmetPrompt();
		
		// Hides the billboard here if the flyby ended before its four-second timer did so. The
		// flag matters because GameObject.Find cannot find the billboard once it is inactive.
		if (!billboardHidden)
		{
			GameObject billboard = GameObject.Find("billboard");
			billboard.SetActive(false);
			billboardHidden = true;
		}
	}
	
	void InitGame()
	{
		// Reset game state
		UnlockBike();
		gameTimer = 0.0f;
		runStarted = false;
		randomBeforeRunCommentaryTimer = 0.0f;
		
		// Announcer prompt
		// Bike sound
		AudioController.Play("BikeStart");
		AudioController.Play("AnnouncerIntro");
		
		// Re-zeroes the headset orientation through OVRDevice at the moment play begins.
		OVRDevice.ResetOrientation(0);
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateGameState();
	}
	
	void UpdateGameState()
	{
		switch (gameState)
		{
			case GameState.GS_Title:
				UpdateTitle();
				break;
			case GameState.GS_FlyBy:
				UpdateFlyBy();
				break;
			case GameState.GS_HelmetPrompt:
				UpdateHelmetPrompt();
				break;
			case GameState.GS_Game:
				UpdateGame();
				break;
			case GameState.GS_Done:
				break;
			default:
				Debug.LogError("Unknown game state!");
				break;
		}
		
		// Cleared after every dispatch, so every state handler sees it as false at the start of
		// the next frame.
		spacePressed = false;
	}
	
	void UpdateTitle()
	{
		// Counts down only while positive, and clamping to zero stops the countdown, so LockBike
		// runs once per entry into the title state.
		if (bikeSetupTimer > 0.0f)
		{
			bikeSetupTimer -= Time.deltaTime;
			
			if (bikeSetupTimer <= 0.0f)
			{
				bikeSetupTimer = 0.0f;
				LockBike();
			}
		}
		
		// Unlike the later states, this accepts Start without the debounce check. It then clears
		// startButtonDebounced so the same held press cannot also skip the flyby.
		if (Input.GetKeyDown(KeyCode.Space) || OVRGamepadController.GPC_GetButton((int)OVRGamepadController.Button.Start))
		{
			startButtonDebounced =  false;
			ChangeGameState(GameState.GS_FlyBy);
		}
	}
	
	void UpdateFlyBy()
	{
		// hideBillboardTimer is incremented at the end of this method, so the billboard disappears
		// on the first frame after more than four seconds of flyby.
		if (!billboardHidden && hideBillboardTimer > 4.0f)
		{
			GameObject billboard = GameObject.Find("billboard");
			billboard.SetActive(false);
			billboardHidden = true;
		}
		
        // Rearms the Start button once it has been released since the last state change.
        if (!startButtonDebounced && !OVRGamepadController.GPC_GetButton((int)OVRGamepadController.Button.Start))
        {
            startButtonDebounced = true;
        }
		
		// Space counts only on the frame it is pressed. The gamepad Start button counts while
		// held, but only when rearmed, so the title press must be released before it can end the
		// flyby.
		if (!spacePressed && (Input.GetKeyDown(KeyCode.Space) || startButtonDebounced && OVRGamepadController.GPC_GetButton((int)OVRGamepadController.Button.Start))) 
		{
            startButtonDebounced = false;
			ChangeGameState(GameState.GS_HelmetPrompt);
			
			Debug.Log ("Flyby start pressed");
		}
		
		hideBillboardTimer += Time.deltaTime;
	}
	
	void UpdateHelmetPrompt()
	{
        if (!startButtonDebounced && !OVRGamepadController.GPC_GetButton((int)OVRGamepadController.Button.Start))
        {
            startButtonDebounced = true;
        }

        // Uses the same input rule as the flyby, and calls hudManager.OpenEyes before the state
        // change runs InitGame.
        if (!spacePressed && (Input.GetKeyDown(KeyCode.Space) || startButtonDebounced && OVRGamepadController.GPC_GetButton((int)OVRGamepadController.Button.Start)))
		{
			hudManager.OpenEyes();
			
			ChangeGameState(GameState.GS_Game);
			Debug.Log ("Helmet prompt start pressed");
		}
	}
	
	void UpdateGame()
	{	
		// Neither InitGame nor Reset clears crowdAmbienceActivated or bikeSoundActivated. Ambience
		// and the bike sound therefore start once, on the first frame with more than one second of
		// play.
		if (gameTimer > 1.0f && !crowdAmbienceActivated)
		{
			AudioController.Play("Ambience");
			crowdAmbienceActivated = true;
		}
		
		if (gameTimer > 1.0f && !bikeSoundActivated)
		{
			SoundController bikeSoundController = bikeObject.GetComponent<SoundController>();
			bikeSoundController.Activate();
			bikeSoundActivated = true;
		}
		
		// Reset
		if (Input.GetKeyDown(KeyCode.R) || OVRGamepadController.GPC_GetButton((int)OVRGamepadController.Button.Back))
		{
			// The Back button is read as held, so Reset runs every frame while it is held, not
			// once per press.
			Reset();
		}
		
		if (Input.GetKeyDown(KeyCode.F))
		{
			VictoryParticleManager.Instance.Fire();
		}
		
		// Increment game timer
		gameTimer += Time.deltaTime;
		
		// The fade takes priority over the restore, so the restore ramp waits while a fade runs.
		// Example with the 1.5 s fade: a timer of 1.5 gives lerp 1 and volume 1.0, and 0.75 gives
		// 0.65 + 0.35 × 0.5 = 0.825. When the timer reaches zero, the volume is set to exactly
		// 0.65.
		if (crowdVolumeFadeTimer > 0.0f)
		{
			// Fade out crowd (usually after a successful jump) 
			float lerpValue = crowdVolumeFadeTimer/kCrowdVolumeFadeTime;
			float volume = kCrowdVolumeFadeVolume + ((kCrowdVolumeRestoreVolume-kCrowdVolumeFadeVolume) * lerpValue);
			AudioController.SetCategoryVolume("Crowd", volume);
			
			crowdVolumeFadeTimer -= Time.deltaTime;
			if (crowdVolumeFadeTimer <= 0.0f)
			{
				crowdVolumeFadeTimer = 0.0f;
				AudioController.SetCategoryVolume("Crowd", kCrowdVolumeFadeVolume);
			}
		}
		else if (crowdVolumeRestoreTimer > 0.0f)
		{
			// Restore volume slowly if not restored successfully after a jump (in an appropriately timed manner)
			float lerpValue = 1.0f - (crowdVolumeRestoreTimer/crowdVolumeOriginalRestoreTime);
			// lerpValue rises from 0 to 1 as the restore timer runs down, so the volume climbs
			// from 0.65 toward 1.0. With a 4 s restore and 1 s left, lerp is 0.75 and the volume
			// is 0.9125.
			float volume = kCrowdVolumeFadeVolume + ((kCrowdVolumeRestoreVolume-kCrowdVolumeFadeVolume) * lerpValue);
			AudioController.SetCategoryVolume("Crowd", volume);
			
			crowdVolumeRestoreTimer -= Time.deltaTime;
			if (crowdVolumeRestoreTimer <= 0)
			{
				crowdVolumeRestoreTimer = 0.0f;
				AudioController.SetCategoryVolume("Crowd", kCrowdVolumeRestoreVolume);
			}
		}
		
		// Monitor if a run has started (if the bike has sufficient velocity it is considered a run)
		if (!runStarted)
		{
			// Comparing squared speed against 9 is the same as testing for a speed above 3 units
			// per second, without a square root.
			if (bikeObject.rigidbody.velocity.sqrMagnitude > (3.0f*3.0f))
			{
				runStarted = true;
				
				// Kill off the waiting for run commentary
				AudioObject[] commentaryAudioObjects = AudioController.GetPlayingAudioObjectsInCategory("Commentary");
				foreach(AudioObject audioObject in commentaryAudioObjects)
				{
					audioObject.Stop();
				}
				
				// Play start run commentary
				AudioController.Play("AnnouncerStartRun");
				
				// Fade out crowd
				crowdVolumeFadeTimer = kCrowdVolumeFadeTime;
				
				Debug.Log ("Starting run");
			}
		}
		
		// If run has not started, replay the before-run commentary at a fixed interval
		if (!runStarted && gameTimer > 16.0f)
		{
			// Accumulates only after 16 seconds of play and only before a run starts. The timer
			// resets after each play, so the commentary repeats every 15 seconds until a run
			// starts.
			randomBeforeRunCommentaryTimer += Time.deltaTime;
			if (randomBeforeRunCommentaryTimer > kRandomBeforeRunCommentaryTime)
			{
				randomBeforeRunCommentaryTimer = 0.0f;

                AudioController.Play("AnnouncerBeforeRun");
			}
		}	
	}

	/// <summary>
	/// Gives the bike's Car component control; it is not called from within this class.
	/// </summary>
	public void UnlockControls()
	{
		Car carScript = bikeObject.GetComponent<Car>();
		carScript.allowControl = true;
	}
	
	/// <summary>
	/// Restores the bike pose and clears its velocities without changing rigidbody constraints,
	/// gameTimer or the current state. It then resets jump tracking, the HUD, the fireworks, the
	/// success audio and the crowd timers.
	/// </summary>
	public void Reset() 
	{
		// Move bike back to initial position
		bikeObject.transform.position = originalBikePosition;
		bikeObject.transform.rotation = originalBikeRotation;
		
		// Reset physics
		bikeObject.rigidbody.velocity = Vector3.zero;
		bikeObject.rigidbody.angularVelocity = Vector3.zero;
	
		// Reset jump state
		JumpMonitor jumpMonitor = bikeObject.GetComponent<JumpMonitor>();
		jumpMonitor.Reset();
		
		// Reset HUD
		hudManager.Reset();
		
		// Reset fireworks
		GameObject[] fireworks = GameObject.FindGameObjectsWithTag("Firework");
		foreach(GameObject firework in fireworks)
		{
			ParticleCannon particleCannon = firework.GetComponent<ParticleCannon>();
			particleCannon.Reset();
		}
		VictoryParticleManager.Instance.Reset();
				
		// Stop success audio
		AudioController.Stop("Success", 3.0f);
		
		// Reset game state
		runStarted = false;
		randomBeforeRunCommentaryTimer = 0.0f;
		crowdVolume = 1.0f;
		
		// Stop crowd volume timers if currently running
		crowdVolumeFadeTimer = 0.0f;
		crowdVolumeRestoreTimer = 0.0f;
		crowdVolumeOriginalRestoreTime = 0.0f;
		
		jumpResultObtained = false;
	}
	
	/// <summary>
	/// Starts a crowd volume ramp back up that lasts restoreVolumeTime seconds. Both the countdown
	/// and its starting value are stored because UpdateGame divides one by the other.
	/// </summary>
	public void SetJumpResultObtained(float restoreVolumeTime)
	{
		jumpResultObtained = true;
		
		// Run a timer to restore crowd sfx volume
		crowdVolumeRestoreTimer = restoreVolumeTime;
		crowdVolumeOriginalRestoreTime = restoreVolumeTime;
	}
}
