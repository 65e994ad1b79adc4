/*
 * Owns the HUD widgets, creating each one as a component on this object in Awake, and gives one
 * call per game event that forwards to the right widget. Reset and OpenEyes also go through
 * SetHUDState, which moves mainRenderPlane between two parents. That puts the HUD either under the
 * camera object or under the camera controller.
 */
using UnityEngine;

public class HUDManager : MonoSingleton<HUDManager>
{
	public enum HUDState
	{
		HS_FIXED,
		HS_INWORLD
	}

	public Transform mainRenderPlane;
	public Transform cameraController;
	public Transform cameraObj;

	private HUDState hudState = HUDState.HS_FIXED;

	private HUD_Eyes eyes;
	private HUD_HelmetOnPrompt helmetOnPrompt;
	private HUD_Success success;
	private HUD_TryAgain tryAgain;
	private HUD_JumpStats jumpStats;
	private HUD_Title title;
	private HUD_Data data;
	private HUD_Speedo speedo;

	/// <summary>
	/// Every other method uses these fields, so nothing should call into this class before Awake
	/// has run.
	/// </summary>
	void Awake()
	{
		eyes = gameObject.AddComponent<HUD_Eyes>();
		helmetOnPrompt = gameObject.AddComponent<HUD_HelmetOnPrompt>();
		success = gameObject.AddComponent<HUD_Success>();
		tryAgain = gameObject.AddComponent<HUD_TryAgain>();
		jumpStats = gameObject.AddComponent<HUD_JumpStats>();
		title = gameObject.AddComponent<HUD_Title>();
		data = gameObject.AddComponent<HUD_Data>();
		speedo = gameObject.AddComponent<HUD_Speedo>();
	}

	public void Reset()
	{
		helmetOnPrompt.Disable();
		eyes.Reset();
		success.Reset();
		tryAgain.Reset();
		jumpStats.Reset();

		SetHUDState(HUDState.HS_FIXED);
	}

	public void EnableDataReadout()
	{
		data.Enable();
	}

	public void DisableDataReadout()
	{
		data.Disable();
	}

	public void EnableHelmetPrompt()
	{
		helmetOnPrompt.Enable();
	}

	public void OpenEyes()
	{
		helmetOnPrompt.Disable();
		eyes.OpenEyes();
		
		SetHUDState(HUDState.HS_INWORLD);
	}

	public void ShowSuccess()
	{
		success.Enable();
	}

	public void ShowTryAgain()
	{
		tryAgain.Enable();
	}

	public void ShowStats()
	{
		jumpStats.Enable();
	}

	/// <summary>
	/// The fail reason goes only to the try-again panel and the numbers only to the stats panel.
	/// Both are set whether or not the jump succeeded.
	/// </summary>
	public void SetJumpStats(float distance, float speed, float airTime, JumpFailReason failReason, float score)
	{
		tryAgain.SetFailReason(failReason);
		jumpStats.SetStats(distance, speed, airTime, score);
	}

	public void DisableTitle()
	{
		title.Disable();
	}

	public void SetHUDState(HUDState newState)
	{
		hudState = newState;
		// Setting parent keeps the plane's current world pose. After that it moves with whichever
		// transform is its new parent.
		mainRenderPlane.parent = (hudState == HUDState.HS_FIXED) ? cameraObj : cameraController;
	}
}
