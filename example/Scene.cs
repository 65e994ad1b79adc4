/*
 * Builds the whole game world in code and then loads it. The constructor first clears what a
 * previous Scene left in the engine, audio, gamepad and headset statics. It then makes each object
 * and sets its inspector fields, and calls Engine.Load last, so every Awake already sees its wired
 * fields. Host keeps these fields to drive the bike and read what Show prints.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's part that Unity's scene file would do: makes, in code, every object the scripts look
/// up or are wired to, with their inspector fields set, and loads them. Distances are in metres;
/// the bike starts on the run-up and rides along +z over the takeoff trigger to the landing ramp.
/// </summary>
public class Scene
{
	public const int kTakeoffLayer = 10;
	public const int kLandingLayer = 11;
	/// <summary>
	/// The bike starts at z -450, which is 160 m before the takeoff trigger at z -290. The landing
	/// ramp at z -190 lies 100 m beyond that.
	/// </summary>
	public static readonly Vector3 kBikeStart = new Vector3(0f, 0f, -450f);
	/// <summary>
	/// Show subtracts this rest position from the rider camera's position to print how far the
	/// rider leans.
	/// </summary>
	public static readonly Vector3 kRiderCameraRest = new Vector3(0f, 1.2f, 0f);

	/// <summary>
	/// The HUD panels and labels in creation order, each after its parent.
	/// </summary>
	public readonly List<GameObject> ui = new List<GameObject>();
	/// <summary>
	/// Holds the 14 victory fireworks followed by the two cannons, in creation order.
	/// </summary>
	public readonly List<ParticleSystem> fireworks = new List<ParticleSystem>();
	public readonly GameObject bike;
	public readonly GameObject riderCamera;
	public readonly GameObject flybyCamera;
	/// <summary>
	/// Indexed by layer number. Only slots 0, 10 and 11 are filled, and Host's Contact rejects the
	/// empty ones.
	/// </summary>
	public readonly GameObject[] ground = new GameObject[32];
	public readonly Car car;
	public readonly WeightShift weightShift;
	public readonly HUDManager hudManager;
	public readonly TimeOfDayController timeOfDay;

	public Scene()
	{
		// Resetting first lets a second Scene start from the same state as the first: no held
		// keys, no playing sounds, a centred pad and a forward-facing head.
		Engine.Unload();
		AudioController.Clear();
		// Each id is mapped to its category so that Play tags the sound, and each category starts
		// at volume 1.
		AudioController.AddCategory("Commentary", "AnnouncerIntro", "AnnouncerStartRun", "AnnouncerBeforeRun",
			"AnnouncerInAirGood", "AnnouncerInAirBad", "AnnouncerSuccess", "AnnouncerCrashed", "AnnouncerFail");
		AudioController.AddCategory("Crowd", "Ambience", "Success", "Boo");
		Array.Clear(OVRGamepadController.buttons);
		Array.Clear(OVRGamepadController.axes);
		OVRDevice.orientation = Quaternion.identity;

		hudManager = Make("_HUDManager").AddComponent<HUDManager>();

		bike = Make("Bike");
		bike.transform.position = kBikeStart;
		bike.AddComponent<Rigidbody>();
		car = bike.AddComponent<Car>();
		car.wheels = new Car.Wheel[4];
		for (int i = 0; i < 4; i++)
		{
			car.wheels[i] = new Car.Wheel { collider = Make("Wheel" + i, bike).AddComponent<WheelCollider>() };
		}
		bike.AddComponent<JumpMonitor>().bikeDynamics = car;
		bike.AddComponent<SoundController>();
		GameObject rider = Make("Rider", bike);
		weightShift = rider.AddComponent<WeightShift>();
		weightShift.cogObject = Make("COG", bike).transform;

		riderCamera = Make("OVRCameraController", rider);
		riderCamera.transform.localPosition = kRiderCameraRest;
		riderCamera.AddComponent<OVRCameraController>();
		// The rider camera starts inactive, so Show reports the fly-by camera until a script
		// activates this one.
		riderCamera.SetActive(false);
		weightShift.cameraControllerObject = riderCamera.transform;
		GameObject eye = Make("CameraRight", riderCamera);
		// The render plane sits under the eye, so Show names CameraRight as the HUD's parent until
		// the plane is moved.
		GameObject renderPlane = Make("NGUIRenderPlane", eye);
		hudManager.mainRenderPlane = renderPlane.transform;
		hudManager.cameraController = riderCamera.transform;
		hudManager.cameraObj = eye.transform;
		NguiOvrMenu menu = Make("NguiOvrMenu").AddComponent<NguiOvrMenu>();
		menu.cameraController = riderCamera.GetComponent<OVRCameraController>();
		menu.renderPlane = renderPlane;

		flybyCamera = Make("FlybyCamera");
		flybyCamera.AddComponent<SplineInterpolator>();
		GameStateManager gameStateManager = Make("_GameStateManager").AddComponent<GameStateManager>();
		gameStateManager.ovrCameraController = riderCamera;
		gameStateManager.flybyCamera = flybyCamera;
		Make("billboard");

		Panel("TitlePanel", "TitlePressSpaceLabel");
		Panel("DataPanel", "DataLocationLabel", "DataTimeLabel", "DataWeatherLabel", "DataWindLabel",
			"DataRampLengthLabel", "DataJumpDistanceLabel", "DataBikeLabel", "DataPressSpaceLabel");
		GameObject eyes = Panel("EyesPanel");
		// The eyelids are added to ui as children with no label, so Show prints their local y.
		ui.Add(Make("EyelidTop", eyes));
		ui.Add(Make("EyelidBottom", eyes));
		Panel("HelmetOnPromptPanel");
		Panel("JumpSuccessPanel");
		Panel("JumpTryAgainPanel", "FailReasonLabel");
		Panel("JumpStatsPanel", "DistanceLabel", "TakeoffSpeedLabel", "AirTimeLabel", "ScoreLabel", "PressSpaceLabel");
		Panel("SpeedoPanel", "SpeedoLabel");

		ground[0] = Make("Ground");
		ground[kTakeoffLayer] = Make("TakeoffTrigger");
		ground[kTakeoffLayer].transform.position = new Vector3(0f, 8f, -290f);
		ground[kLandingLayer] = Make("LandingRamp");
		ground[kLandingLayer].transform.position = new Vector3(0f, 10f, -190f);
		foreach (int layer in new[] { 0, kTakeoffLayer, kLandingLayer })
		{
			// Each ground object's layer equals its slot, which matches the layer number given to
			// land and leave.
			ground[layer].layer = layer;
			ground[layer].AddComponent<Collider>();
		}

		for (int i = 0; i < 14; i++)
		{
			GameObject firework = Make("VictoryFirework" + i);
			firework.tag = "VictoryFirework";
			// Sequence ids run from 0 to 13 in creation order.
			firework.AddComponent<VictoryParticle>().sequenceId = i;
			fireworks.Add(firework.AddComponent<ParticleSystem>());
		}
		Make("VictoryParticleManager").AddComponent<VictoryParticleManager>();
		for (int i = 0; i < 2; i++)
		{
			GameObject cannon = Make("FireworkCannon" + i);
			cannon.tag = "Firework";
			// The two cannons sit at x -6 and x 6, 5 m past the landing ramp's z.
			cannon.transform.position = new Vector3(i == 0 ? -6f : 6f, 10f, -185f);
			cannon.AddComponent<ParticleCannon>();
			fireworks.Add(cannon.AddComponent<ParticleSystem>());
		}

		GameObject sky = Make("Sky");
		// Show reads the sky's blend values from the first material; a value that was never set
		// reads as 0.
		sky.AddComponent<MeshRenderer>().materials = new[] { new Material() };
		timeOfDay = sky.AddComponent<TimeOfDayController>();
		// This is 10 × 3600 + 17 × 60 = 37020 seconds, shown as 10:17:00.
		timeOfDay.timeOfDay = 10f * 3600f + 17f * 60f;
		timeOfDay.dawnLightColour = new Color(1f, 0.6f, 0.4f, 1f);
		timeOfDay.dayLightColour = new Color(1f, 0.95f, 0.85f, 1f);
		timeOfDay.duskLightColour = new Color(0.9f, 0.45f, 0.25f, 1f);
		timeOfDay.nightLightColour = new Color(0.1f, 0.1f, 0.25f, 1f);
		timeOfDay.dawnLightIntensity = 0.6f;
		timeOfDay.dayLightIntensity = 1f;
		timeOfDay.duskLightIntensity = 0.5f;
		timeOfDay.nightLightIntensity = 0.1f;
		timeOfDay.mainLight = Make("Directional light").AddComponent<Light>();
		GameObject sun = Make("Sun", Make("SunPivot"));
		// Sun.Awake takes its orbit radius from this position, 1000 m, so the position has to be
		// set before Load.
		sun.transform.localPosition = new Vector3(1000f, 0f, 0f);
		timeOfDay.sunObject = sun.AddComponent<Sun>();

		// Show finds this object by the name "Blimp", so renaming it breaks Show.
		Make("Blimp").AddComponent<Blimp>().transform.position = new Vector3(-200f, 80f, 0f);

		// Load comes last so that every Awake runs after all objects exist and all fields are
		// wired.
		Engine.Load();
	}

	static GameObject Make(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		// A null parent leaves the object at the root, and the local position is reset to zero
		// either way.
		go.transform.parent = parent ? parent.transform : null;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	/// <summary>
	/// Adds the panel to ui before its labels, and returns it so callers can add children without
	/// labels.
	/// </summary>
	GameObject Panel(string name, params string[] labels)
	{
		GameObject panel = Make(name);
		ui.Add(panel);
		foreach (string label in labels)
		{
			GameObject go = Make(label, panel);
			go.AddComponent<UILabel>();
			ui.Add(go);
		}
		return panel;
	}
}
