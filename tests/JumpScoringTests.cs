/*
 * Scores single landings without the host: a bare bike carrying JumpMonitor and Car is posed, then
 * EvaluateJumpAtLanding runs against a surface normal. The private score and failReason fields are
 * read back by reflection. Tests run one at a time because all of them share the static
 * Engine.objects list.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// JumpMonitor.EvaluateJumpAtLanding on a bike posed by the test, on a ramp sloping 20 degrees.
/// </summary>
public class JumpScoringTests
{
	/// <summary>
	/// This is (0, cos 20°, sin 20°), so a pitch of 20 lines the bike up with the ramp.
	/// </summary>
	static readonly Vector3 rampNormal = new Vector3(0f, 0.9397f, 0.3420f);

	readonly JumpMonitor monitor;

	public JumpScoringTests()
	{
		// xUnit makes a new instance for each test, so each one clears the engine and adds its
		// components before Engine.Load. While unloaded, AddComponent sends no Awake itself.
		Engine.Unload();
		GameObject bike = new GameObject("Bike");
		monitor = bike.AddComponent<JumpMonitor>();
		monitor.bikeDynamics = bike.AddComponent<Car>();
		Engine.Load();
	}

	bool Land(float pitch, float yaw, float roll, Vector3 normal)
	{
		monitor.transform.position = new Vector3(2f, 0f, 0f);
		monitor.transform.rotation = Quaternion.Euler(pitch, yaw, roll);
		return monitor.EvaluateJumpAtLanding(normal);
	}

	T Private<T>(string field)
	{
		// GetField returns null for a missing name, so a mistyped field throws here.
		return (T)typeof(JumpMonitor).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(monitor);
	}

	[Fact]
	public void CleanLandingPassesAndScoresEachPart()
	{
		Assert.True(Land(20f, 0f, 0f, rampNormal));
		// Yaw, roll and pitch 1000 each, distance (0 - 315) / 135 * 1000, centring 2 units off: 840.
		Assert.Equal(3000f - 2333.33f + 840f, Private<float>("score"), 0.5f);
	}

	[Theory]
	[InlineData(20f, 45f, 0f, false, JumpFailReason.JFR_YAW)]
	[InlineData(20f, 0f, -25f, false, JumpFailReason.JFR_ROLL)]
	[InlineData(20f, 0f, 0f, true, JumpFailReason.JFR_OVERSHOT)]
	[InlineData(50f, 0f, 0f, false, JumpFailReason.JFR_PITCH)]
	[InlineData(20f, 45f, 25f, false, JumpFailReason.JFR_YAW)]
	public void EachFailedCheckKeepsTheFirstReasonAndScoresZero(float pitch, float yaw, float roll, bool flatGround, JumpFailReason reason)
	{
		// The last row breaks both yaw and roll yet expects JFR_YAW, so yaw is checked before
		// roll.
		Assert.False(Land(pitch, yaw, roll, flatGround ? Vector3.up : rampNormal));
		Assert.Equal(reason, Private<JumpFailReason>("failReason"));
		Assert.Equal(0f, Private<float>("score"));
	}
}
