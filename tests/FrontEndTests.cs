/*
 * Drives the front end through the host's key, button and wait commands and checks what each stage
 * shows. The stages are the blinking title prompt, the held fly-by with the bike locked at its
 * start, the typed briefing, and the helmet prompt with its camera swap. The last is the eyelid
 * intro, which ends by unlocking the controls. Each test starts from the title of a fresh scene
 * that Play builds.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Title, fly-by, helmet prompt and the eyelid intro.
/// </summary>
public class FrontEndTests : Play
{
	[Fact]
	public void TitlePromptBlinksAndStartOpensTheFlyBy()
	{
		// Shown at 0.5 s and hidden at 1.5 s, so the prompt blinks rather than staying up.
		host.Run("wait 0.5");
		Assert.True(Shown("TitlePressSpaceLabel"));
		host.Run("wait 1");
		Assert.False(Shown("TitlePressSpaceLabel"));
		host.Run("button Start");
		Assert.False(Shown("TitlePanel"));
		Assert.True(Shown("DataPanel"));
	}

	[Fact]
	public void TitleHoldsTheFlyByStillAndLocksTheBikeAtItsStartUntilTheGame()
	{
		// At 1.9 s the fly-by camera is active but its spline is off, and the bike, posed away at
		// 0.1 s, is not yet frozen.
		host.Run("wait 0.1", "pose 5 0 -400 0 90 0", "wait 1.8");
		Assert.False(scene.riderCamera.activeInHierarchy);
		Assert.True(scene.flybyCamera.activeSelf);
		Assert.False(scene.flybyCamera.GetComponent<SplineInterpolator>().enabled);
		Assert.Equal(RigidbodyConstraints.None, scene.bike.rigidbody.constraints);
		// By 2.1 s the bike is back at Scene.kBikeStart, unturned and frozen. It stays frozen
		// through the helmet prompt, and only the Space that starts the ride frees it.
		host.Run("wait 0.2");
		Assert.Equal(Scene.kBikeStart, scene.bike.transform.position);
		Assert.Equal(Quaternion.identity, scene.bike.transform.rotation);
		Assert.Equal(RigidbodyConstraints.FreezeAll, scene.bike.rigidbody.constraints);
		ToHelmetPrompt();
		Assert.Equal(RigidbodyConstraints.FreezeAll, scene.bike.rigidbody.constraints);
		host.Run("key Space");
		Assert.Equal(RigidbodyConstraints.None, scene.bike.rigidbody.constraints);
	}

	[Fact]
	public void FlyByTypesTheBriefingHidesTheBillboardAndSpaceMovesOn()
	{
		// At 3.9 s the location line is fully typed while the bike line is still empty. The
		// billboard is still up then and gone 0.2 s later.
		host.Run("key Space", "wait 3.9");
		Assert.True(scene.flybyCamera.GetComponent<SplineInterpolator>().enabled);
		Assert.False(Shown("TitlePanel"));
		Assert.Equal("Location: Pirates Memorial Stadium, Eagleton, Florida.", Text("DataLocationLabel"));
		Assert.Equal("", Text("DataBikeLabel"));
		Assert.True(Playing("Print") > 54);
		Assert.True(Shown("billboard"));
		host.Run("wait 0.2");
		Assert.False(Shown("billboard"));
		host.Run("wait 12");
		Assert.Equal("Bike selection: Hardley Botherin ZX 480.", Text("DataBikeLabel"));
		// The prompt's state is read first and compared a second later, so the blink is checked
		// without depending on its phase.
		bool promptShown = Shown("DataPressSpaceLabel");
		host.Run("wait 1");
		Assert.NotEqual(promptShown, Shown("DataPressSpaceLabel"));
		host.Run("key Space");
		Assert.True(Shown("HelmetOnPromptPanel"));
	}

	[Fact]
	public void GamepadStartMustBeReleasedBeforeItSkipsTheFlyBy()
	{
		// Holding Start for 0.5 s only opens the briefing. Start must be released and pressed
		// again to skip on to the helmet prompt.
		host.Run("button Start 0.5");
		Assert.True(Shown("DataPanel"));
		Assert.False(Shown("HelmetOnPromptPanel"));
		host.Run("wait 0.1", "button Start");
		Assert.True(Shown("HelmetOnPromptPanel"));
	}

	[Fact]
	public void HelmetPromptSwapsToTheRiderCameraAndSpaceOpensTheEyes()
	{
		ToHelmetPrompt();
		Assert.False(scene.flybyCamera.activeSelf);
		Assert.True(scene.riderCamera.activeInHierarchy);
		Assert.False(Shown("DataPanel"));
		Assert.False(Shown("billboard"));
		Assert.True(Shown("HelmetOnPromptPanel"));
		host.Run("key Space");
		Assert.False(Shown("HelmetOnPromptPanel"));
		Assert.True(Shown("EyesPanel"));
	}

	[Fact]
	public void RideStartsAndTheEyelidIntroUnlocksTheControls()
	{
		// The headset is turned 30 degrees first, so the identity check after Space shows that
		// starting the ride resets it.
		OVRDevice.orientation = Quaternion.Euler(0f, 30f, 0f);
		ToHelmetPrompt();
		host.Run("key Space");
		Assert.Equal(RigidbodyConstraints.None, scene.bike.rigidbody.constraints);
		Assert.Equal(1, Playing("BikeStart"));
		Assert.Equal(1, Playing("AnnouncerIntro"));
		Assert.Equal(Quaternion.identity, OVRDevice.orientation);
		Transform top = GameObject.Find("EyelidTop").transform;
		Transform bottom = GameObject.Find("EyelidBottom").transform;
		// After Space the lids are still shut at 4.9 s and open to 9–10 (top) and −10 to −9
		// (bottom) at 6 s. At 7.4 s they are back to 0.5 with the controls still locked, and at
		// 8.4 s they are fully open at 30 with control allowed.
		host.Run("wait 4.9");
		Assert.Equal(0f, top.localPosition.y);
		host.Run("wait 1.1");
		Assert.InRange(top.localPosition.y, 9f, 10f);
		Assert.InRange(bottom.localPosition.y, -10f, -9f);
		host.Run("wait 1.4");
		Assert.Equal(0.5f, top.localPosition.y, 0.001f);
		Assert.False(scene.car.allowControl);
		host.Run("wait 1");
		Assert.Equal(30f, top.localPosition.y, 0.001f);
		Assert.True(scene.car.allowControl);
		Assert.False(Shown("EyesPanel"));
	}

	[Fact]
	public void EJumpsTheEyesFullyOpen()
	{
		ToHelmetPrompt();
		host.Run("key Space", "wait 0.1");
		Transform top = GameObject.Find("EyelidTop").transform;
		// E skips the intro: 0.6 s later the lids are at 30 and control is on, the same state
		// Play.Ride relies on.
		host.Run("key E", "wait 0.6");
		Assert.Equal(30f, top.localPosition.y, 0.001f);
		Assert.True(scene.car.allowControl);
	}

	[Fact]
	public void HudIsFixedToTheHeadUntilTheEyesOpenAndAgainAfterReset()
	{
		Transform plane = scene.hudManager.mainRenderPlane;
		ToHelmetPrompt();
		// The HUD plane hangs from cameraObj during the prompt and from cameraController once
		// Space opens the eyes. After R resets, it hangs from cameraObj again.
		Assert.Equal(scene.hudManager.cameraObj, plane.parent);
		host.Run("key Space");
		Assert.Equal(scene.hudManager.cameraController, plane.parent);
		host.Run("wait 0.1", "key R");
		Assert.Equal(scene.hudManager.cameraObj, plane.parent);
	}
}
