/*
 * Plays full runs from the title: throttle and lean once unlocked, the run-up commentary, takeoff
 * judging and slow motion, and landings on and off the ramp. It also covers the success window
 * that a crash can still cancel, the stats reveal, and the reset that re-arms the cannon and
 * cancels pending fireworks. Play.Jump takes off at 53 m/s, flies one second and touches down on
 * ramp layer 11.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Riding, the jump and its result, the stats and the reset.
/// </summary>
public class RideTests : Play
{
	[Fact]
	public void ThrottleWorksOnceUnlockedAndLeaningShiftsWeightAndTorques()
	{
		ToHelmetPrompt();
		// W held for a second while the intro still locks control leaves the bike still.
		host.Run("key Space", "key W 1");
		Assert.Equal(0f, scene.bike.rigidbody.velocity.magnitude);
		// A quarter second of W at Car's kAcceleration of 8 per second gives 8 × 0.25 = 2 m/s
		// along z.
		host.Run("key E", "wait 0.6", "key W 0.25");
		Assert.Equal(2f, scene.bike.rigidbody.velocity.z, 0.01f);
		Assert.Equal("4", Text("SpeedoLabel"));
		Assert.Equal(1, Playing("Ambience"));
		Assert.True(scene.bike.GetComponent<SoundController>().running);
		host.Run("key UpArrow 0.1");
		Assert.Equal(0.2f, scene.weightShift.cogObject.localPosition.z, 0.001f);
		// The vectors are compared as strings, so only the printed digits must match.
		Assert.Equal(new Vector3(0f, 1.08f, -0.12f).ToString(), scene.riderCamera.transform.localPosition.ToString());
		Assert.True(scene.bike.rigidbody.angularVelocity.x > 0f);
		// The right arrow rolls the bike the way the right stick pushed right does.
		host.Run("key RightArrow 0.1");
		float keyRoll = scene.bike.rigidbody.angularVelocity.z;
		host.Run("axis RightXAxis 1", "wait 0.1", "axis RightXAxis 0");
		Assert.True(keyRoll < 0f && scene.bike.rigidbody.angularVelocity.z < keyRoll);
	}

	[Fact]
	public void RunStartStopsTheCommentaryAndFadesTheCrowd()
	{
		Ride();
		// Running at 4 m/s for 1.6 s stops the intro commentary, starts the run commentary and
		// lowers the crowd to 0.65.
		host.Run("speed 4", "wait 1.6");
		Assert.Equal(0, Playing("AnnouncerIntro"));
		Assert.Equal(1, Playing("AnnouncerStartRun"));
		Assert.Equal(0.65f, AudioController.GetCategoryVolume("Crowd"));
	}

	[Fact]
	public void StandingStillBringsBeforeRunCommentaryEvery15SecondsAfter16()
	{
		Ride();
		// Nothing plays at 30 s and one clip plays at 31.5 s, matching a repeat at 16 + 15 = 31 s.
		host.Run("wait 30");
		Assert.Equal(0, Playing("AnnouncerBeforeRun"));
		host.Run("wait 1.5");
		Assert.Equal(1, Playing("AnnouncerBeforeRun"));
	}

	[Fact]
	public void TakeoffJudgesTheRunSlowsTimeAndALandingOffTheRampCrashes()
	{
		Ride();
		// A 40 m/s takeoff is judged bad and a 53 m/s one good, and time runs at 0.4 while
		// airborne.
		host.Run("speed 40", "wait 0.1", "takeoff");
		Assert.Equal(1, Playing("AnnouncerInAirBad"));
		host.Run("speed 53", "takeoff", "ground off", "key T 0.5");
		Assert.Equal(1, Playing("AnnouncerInAirGood"));
		Assert.Equal(0.4f, Time.timeScale);
		// Layer 0 with a flat normal is off the ramp, so the landing crashes and time returns to
		// 1.
		host.Run("wait 0.1", "ground on", "land 0 0 1 0", "wait 0.1");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("Crashed!", Text("FailReasonLabel"));
		Assert.Equal(1, Playing("AnnouncerCrashed"));
	}

	[Fact]
	public void OnTheGroundPast4Point5SecondsAfterTakeoffIsACrash()
	{
		Ride();
		// With the wheels down after takeoff, nothing has failed at 4.4 s, and a crash is reported
		// by 4.6 s.
		host.Run("takeoff", "ground on", "wait 4.4");
		Assert.False(Shown("JumpTryAgainPanel"));
		host.Run("wait 0.2");
		Assert.Equal("Crashed!", Text("FailReasonLabel"));
	}

	[Fact]
	public void CleanLandingSucceedsAfterTwoSecondsThenFireworksAndStats()
	{
		Ride();
		Jump("20 0 0");
		host.Run("wait 0.1");
		// Four Success sounds start at once, but the panel waits two more seconds.
		Assert.Equal(4, Playing("Success"));
		Assert.False(Shown("JumpSuccessPanel"));
		host.Run("wait 2");
		Assert.True(Shown("JumpSuccessPanel"));
		Assert.Equal(1, Playing("AnnouncerSuccess"));
		Assert.Equal(1f, AudioController.GetCategoryVolume("Crowd"));
		host.Run("wait 7");
		Assert.False(Shown("JumpSuccessPanel"));
		Assert.True(Shown("JumpStatsPanel"));
		Assert.True(scene.fireworks.TrueForAll(p => p.isPlaying));
	}

	[Theory]
	[InlineData("leave 11")]
	[InlineData("ground off")]
	public void LosingTheRampOrAllWheelsInTheWindowRescindsTheSuccess(string command)
	{
		Ride();
		Jump("20 0 0");
		// Each command, sent 0.5 s after touchdown, loses either ramp layer 11 or every wheel. By
		// 0.85 s later the run has crashed and the Success sounds have stopped, and the panel
		// never appears.
		host.Run("wait 0.5", command, "wait 0.85");
		Assert.Equal("Crashed!", Text("FailReasonLabel"));
		Assert.Equal(0, Playing("Success"));
		host.Run("wait 2");
		Assert.False(Shown("JumpSuccessPanel"));
	}

	[Fact]
	public void RollingPast50DegreesInTheWindowRescindsTheSuccess()
	{
		Ride();
		Jump("20 0 0");
		// A 30-degree roll keeps the success, while 90 degrees is past the 50-degree limit and
		// crashes.
		host.Run("pose 0 10 -190 20 0 -30", "wait 0.5");
		Assert.Equal(4, Playing("Success"));
		host.Run("pose 0 10 -190 20 0 90", "wait 0.1");
		Assert.Equal("Crashed!", Text("FailReasonLabel"));
		Assert.Equal(0, Playing("Success"));
	}

	[Fact]
	public void FailedLandingShowsTheReasonBooAndThenTheStats()
	{
		Ride();
		// A 45-degree yaw fails alignment, and after 5 s the stats show instead of a try-again
		// panel.
		Jump("20 45 0");
		host.Run("wait 0.1");
		Assert.Equal("Not aligned with landing ramp!", Text("FailReasonLabel"));
		Assert.Equal(1, Playing("Boo"));
		Assert.Equal(1, Playing("AnnouncerFail"));
		host.Run("wait 5");
		Assert.False(Shown("JumpTryAgainPanel"));
		Assert.True(Shown("JumpStatsPanel"));
	}

	void ToStats()
	{
		Ride();
		Jump("20 0 0");
		// At 7.05 s after touchdown the stats panel is up with its labels still hidden.
		host.Run("wait 7.05");
	}

	[Fact]
	public void StatsRevealOneByOneAndSpaceResets()
	{
		ToStats();
		Assert.True(Shown("JumpStatsPanel"));
		Assert.False(Shown("DistanceLabel"));
		host.Run("wait 0.5");
		// The lines appear 0.5 s apart: 100 m reads as 328.1 ft, 53 m/s as 119 mph and one second
		// aloft as 1.00.
		Assert.Equal("Jump Distance: 328.1 ft", Text("DistanceLabel"));
		Assert.False(Shown("TakeoffSpeedLabel"));
		host.Run("wait 0.5");
		Assert.Equal("Take-off Speed: 119 mph", Text("TakeoffSpeedLabel"));
		host.Run("wait 0.5");
		Assert.Equal("Air Time: 1.00 seconds", Text("AirTimeLabel"));
		Assert.False(Shown("ScoreLabel"));
		host.Run("wait 0.5");
		Assert.Equal("Score: 4097", Text("ScoreLabel"));
		Assert.True(Shown("PressSpaceLabel"));
		// The Space prompt blinks off after a second, and Space then resets the bike to its start.
		host.Run("wait 1");
		Assert.False(Shown("PressSpaceLabel"));
		host.Run("key Space");
		Assert.False(Shown("JumpStatsPanel"));
		Assert.Equal(Scene.kBikeStart, scene.bike.transform.position);
	}

	[Fact]
	public void EscapeHidesTheStatsForGood()
	{
		ToStats();
		// Escape, pressed 2.1 s into the stats, stops the reveal: the score and the prompt never
		// appear.
		host.Run("wait 2.1", "key Escape", "wait 1");
		Assert.True(Shown("JumpStatsPanel"));
		Assert.False(Shown("ScoreLabel"));
		Assert.False(Shown("PressSpaceLabel"));
	}

	[Fact]
	public void ResetPutsTheBikeBackAtRestAndReArmsTheCannons()
	{
		Ride();
		Jump("20 0 0");
		host.Run("wait 2.1");
		int fireworks = Playing("Firework");
		host.Run("key R");
		Assert.Equal(Scene.kBikeStart, scene.bike.transform.position);
		Assert.Equal(Quaternion.identity, scene.bike.transform.rotation);
		Assert.Equal(Vector3.zero, scene.bike.rigidbody.velocity);
		Assert.False(Shown("JumpSuccessPanel"));
		Assert.Equal(0, Playing("Success"));
		// The jump's touchdown pose at z −190 already fired the cannon, so two new Firework sounds
		// after R show it was re-armed.
		host.Run("pose 0 10 -190 0 0 0", "wait 0.1");
		Assert.Equal(fireworks + 2, Playing("Firework"));
	}

	[Fact]
	public void ResetWithinTheDelayDisarmsTheVictoryFireworks()
	{
		Ride();
		// F schedules the victory waves, the first starting about 3 s later. R at 1 s cancels
		// them, so nothing plays by 6 s.
		host.Run("key F", "wait 1", "key R", "wait 5");
		Assert.False(scene.fireworks.Exists(p => p.isPlaying));
		Assert.Equal(0, Playing("Firework"));
	}
}
