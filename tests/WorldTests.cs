/*
 * Checks world effects that run beside the ride: the proximity cannon, the timed victory waves,
 * the time-of-day keys with the sun and light they place, the drawn clock, the drifting blimp, and
 * the menu's log when it is built without references.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Fireworks, time of day, the blimp and the menu's wiring check.
/// </summary>
public class WorldTests : Play
{
	[Fact]
	public void CannonFiresOnceWhenTheBikeComesNear()
	{
		// At z −200 the cannon stays quiet. At −190 it fires, starting two Firework sounds and
		// fireworks[14].
		host.Run("pose 0 10 -200 0 0 0", "wait 0.1");
		Assert.Equal(0, Playing("Firework"));
		host.Run("pose 0 10 -190 0 0 0", "wait 1");
		Assert.Equal(2, Playing("Firework"));
		Assert.True(scene.fireworks[14].isPlaying);
	}

	[Fact]
	public void FFiresTheVictoryWavesInOrder()
	{
		Ride();
		host.Run("wait 3");
		Assert.False(scene.fireworks.Exists(p => p.isPlaying));
		// The first wave plays about 3 s after F and the next 0.3 s later; the last, index 13, is
		// playing by 6.95 s.
		host.Run("key F", "wait 3.05");
		Assert.True(scene.fireworks[0].isPlaying);
		Assert.False(scene.fireworks[1].isPlaying);
		host.Run("wait 0.3");
		Assert.True(scene.fireworks[1].isPlaying);
		Assert.False(scene.fireworks[2].isPlaying);
		host.Run("wait 3.6");
		Assert.True(scene.fireworks[13].isPlaying);
	}

	[Fact]
	public void TFastForwardsShiftTRewindsAndNRestoresTheClock()
	{
		TimeOfDayController clock = scene.timeOfDay;
		host.Run("key T 1");
		// From 37020 s (10:17), holding T for a second adds 14800 s, and holding Shift+T for two
		// seconds takes off 29600 s.
		Assert.Equal(37020f + 14800f, clock.timeOfDay, 1f);
		host.Run("key LeftShift+T 2");
		// 06:10, early in the dawn: the light blends from night towards dawn and the sun is low.
		Assert.Equal(37020f - 14800f, clock.timeOfDay, 1f);
		host.Run("wait 0.05");
		// 22220 s is 4220 s past 18000 s, so the light is 4220/5400 of the way from night to dawn
		// and the sun's height is 1000·sin(4220/57600·π). The light's forward is opposite the
		// sun's direction.
		Assert.Equal(Color.Lerp(clock.nightLightColour, clock.dawnLightColour, 4220f / 5400f).ToString(), clock.mainLight.color.ToString());
		Assert.Equal(RenderSettings.fogColor, clock.mainLight.color);
		Vector3 sun = clock.sunObject.transform.position;
		Assert.Equal(1000f * MathF.Sin(4220f / 57600f * MathF.PI), sun.y, 1f);
		Assert.Equal(-1f, Vector3.Dot(clock.mainLight.transform.forward, sun.normalized), 0.001f);
		clock.localTimeScale = 100f;
		float before = clock.timeOfDay;
		// N puts the time scale back from 100 to 1, so one second of waiting moves the clock about
		// 61/60 s rather than about 100.
		host.Run("key N", "wait 1");
		Assert.Equal(1f, clock.localTimeScale);
		Assert.Equal(before + 61f / 60f, clock.timeOfDay, 0.1f);
	}

	[Fact]
	public void ClockIsDrawnOverItsShadow()
	{
		host.Run("wait 1.5");
		Assert.Equal(2, GUI.drawn.Count);
		Assert.All(GUI.drawn, label => Assert.Equal("10:17.01", label.text));
		// The first draw sits further right and later draws cover earlier ones, so it is the
		// shadow under the clock.
		Assert.True(GUI.drawn[0].position.x > GUI.drawn[1].position.x);
	}

	[Fact]
	public void BlimpDriftsAlongX()
	{
		host.Run("wait 2");
		// Two seconds of drift move the blimp 2.8 along x from −200.
		Assert.Equal(-200f + 2.8f, GameObject.Find("Blimp").transform.position.x, 0.01f);
	}

	[Fact]
	public void MenuLogsEachMissingReference()
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		// Console output is captured only while the menu is built and restored before the asserts
		// run.
		Console.SetOut(log);
		new GameObject("Menu").AddComponent<NguiOvrMenu>();
		Console.SetOut(console);
		Assert.Contains("You must assign the OVRCameraController!", log.ToString());
		Assert.Contains("You must assign a NGUI render plane object!", log.ToString());
	}
}
