using System.Linq;
using UnityEngine;

/// <summary>
/// Each test plays a fresh scene through the example's host, with its commands.
/// </summary>
public abstract class Play
{
	protected const string kRampNormal = "0 0.9397 0.342";

	protected readonly Host host = new Host();

	protected Scene scene
	{
		get { return host.scene; }
	}

	protected void ToHelmetPrompt()
	{
		host.Run("key Space", "wait 0.1", "key Space", "wait 0.1");
	}

	/// <summary>
	/// From the title to riding with the controls unlocked, skipping the eyelid intro.
	/// </summary>
	protected void Ride()
	{
		ToHelmetPrompt();
		host.Run("key Space", "key E", "wait 0.6");
	}

	/// <summary>
	/// Takes off at 53 m/s (119 mph), flies for a second and touches down on the landing ramp, 100 m
	/// on, in the given pose.
	/// </summary>
	protected void Jump(string pitchYawRoll, string layer = "11")
	{
		host.Run("pose 0 8 -290 -20 0 0", "speed 53", "takeoff", "ground off", "wait 1",
			"pose 0 10 -190 " + pitchYawRoll, "ground on", "land " + layer + " " + kRampNormal);
	}

	protected static bool Shown(string name)
	{
		return GameObject.Find(name) != null;
	}

	protected static string Text(string label)
	{
		return GameObject.Find(label).GetComponent<UILabel>().text;
	}

	protected static int Playing(string audioID)
	{
		return AudioController.GetPlayingAudioObjects().Count(a => a.audioID == audioID);
	}
}
