/*
 * Reads commands from standard input, one per line, and drives a single Scene with them until the
 * input ends. Run strips anything after '#', splits each line on spaces and passes the words to
 * Command, which dispatches on the first word. Some commands set input or bike state and then
 * advance whole 60 Hz frames. Others send collision or trigger messages to the bike's components,
 * and "show" prints the scene's state as text. A malformed line is reported by Main and reading
 * continues with the next line.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays the game from commands, one a line, typed or piped in: the host's part of running frames
/// at 60 a second and feeding input and the bike's physics events. See the README for the commands.
/// </summary>
public class Host
{
	public const float kFrameTime = 1f / 60f;

	public readonly Scene scene = new Scene();

	static void Main()
	{
		Host host = new Host();
		string line;
		// ReadLine returns null at the end of input, which ends the loop and the program.
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				host.Run(line);
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("Cannot read \"" + line + "\": " + e.Message);
			}
		}
	}

	public void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			// Text after '#' is a comment, so "wait 1 # pause" becomes ["wait", "1"]; blank and
			// comment-only lines yield no words and are skipped.
			string[] w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length > 0)
			{
				Command(w);
			}
		}
	}

	void Command(string[] w)
	{
		Transform bike = scene.bike.transform;
		switch (w[0])
		{
			case "wait":
				Frames(Number(w[1]));
				break;
			case "key":
				// Several keys are joined with '+', so "key LeftShift+UpArrow 0.5" holds both keys
				// for 30 frames. An unknown key name throws ArgumentException, which Main reports.
				KeyCode[] keys = w[1].Split('+').Select(Enum.Parse<KeyCode>).ToArray();
				// The keys are added before any frame runs, so GetKeyDown sees them on the first
				// frame. They are removed after the last frame; the default hold is one frame.
				Engine.keys.UnionWith(keys);
				Frames(w.Length > 2 ? Number(w[2]) : kFrameTime);
				Engine.keys.ExceptWith(keys);
				break;
			case "button":
				int button = (int)Enum.Parse<OVRGamepadController.Button>(w[1]);
				OVRGamepadController.buttons[button] = true;
				Frames(w.Length > 2 ? Number(w[2]) : kFrameTime);
				OVRGamepadController.buttons[button] = false;
				break;
			case "axis":
				// No frames run here, and the axis keeps this value until another axis command
				// changes it.
				OVRGamepadController.axes[(int)Enum.Parse<OVRGamepadController.Axis>(w[1])] = Number(w[2]);
				break;
			case "speed":
				// This replaces the velocity rather than adding to it, along whatever way the bike
				// faces now; "speed 20" gives 20 m/s forward.
				scene.bike.rigidbody.velocity = bike.forward * Number(w[1]);
				break;
			case "pose":
				bike.position = new Vector3(Number(w[1]), Number(w[2]), Number(w[3]));
				bike.rotation = Quaternion.Euler(Number(w[4]), Number(w[5]), Number(w[6]));
				break;
			case "ground":
				// Every word other than "on" puts all four wheels off the ground.
				Array.ForEach(scene.car.wheels, wheel => wheel.collider.isGrounded = w[1] == "on");
				break;
			case "takeoff":
				scene.bike.SendMessage("OnTriggerEnter", scene.ground[Scene.kTakeoffLayer].GetComponent<Collider>());
				break;
			case "land":
				Vector3 normal = new Vector3(Number(w[2]), Number(w[3]), Number(w[4]));
				// The format is "land layer nx ny nz", for example "land 11 0 1 0" for a flat
				// landing on the ramp.
				scene.bike.SendMessage("OnCollisionEnter", Contact(w[1], normal));
				break;
			case "leave":
				// Leaving always reports an upward normal, since the handlers only need to know
				// which object was left.
				scene.bike.SendMessage("OnCollisionExit", Contact(w[1], Vector3.up));
				break;
			case "show":
				Console.Write(Show());
				break;
			default:
				throw new ArgumentException("no such command");
		}
	}

	static float Number(string text)
	{
		// The invariant culture makes "0.5" parse the same on every system locale.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static void Frames(float seconds)
	{
		// The frame count is rounded, so 0.5 s gives 30 frames, 0.005 s rounds to 0 and runs
		// nothing, and negative times also run nothing.
		for (int i = (int)Math.Round(seconds / kFrameTime); i > 0; i--)
		{
			Engine.Frame(kFrameTime);
		}
	}

	Collision Contact(string layer, Vector3 normal)
	{
		// A non-numeric layer throws FormatException, a layer outside 0 to 31 throws
		// IndexOutOfRangeException, and an empty slot throws ArgumentException. Main reports all
		// three.
		GameObject hit = scene.ground[int.Parse(layer)] ?? throw new ArgumentException("nothing on layer " + layer);
		return new Collision { gameObject = hit, contacts = new[] { new ContactPoint { normal = normal } } };
	}

	/// <summary>
	/// What the screen shows and the speakers play, as text.
	/// </summary>
	public string Show()
	{
		StringBuilder s = new StringBuilder();
		string camera = scene.riderCamera.activeInHierarchy ? "rider" : "fly-by, path " +
			(scene.flybyCamera.GetComponent<SplineInterpolator>().enabled ? "moving" : "still");
		s.AppendLine("camera: " + camera + ", HUD under " + scene.hudManager.mainRenderPlane.parent.gameObject.name);
		foreach (GameObject go in scene.ui.Where(go => go.activeInHierarchy))
		{
			UILabel label = go.GetComponent<UILabel>();
			// Top-level panels are indented two spaces and their children four. A child without a
			// UILabel, such as an eyelid, shows its local y instead of text.
			string indent = go.transform.parent ? "    " : "  ";
			s.AppendLine(indent + go.name + (label ? " \"" + label.text + "\"" : go.transform.parent ? " y " + Format(go.transform.localPosition.y) : ""));
		}
		// GUI.drawn is cleared at the start of each frame, so this lists only the last frame's
		// OnGUI labels.
		s.AppendLine("drawn: " + string.Join(", ", GUI.drawn.Select(label => "\"" + label.text + "\" at " + label.position.x + "," + label.position.y)));
		Rigidbody body = scene.bike.rigidbody;
		s.AppendLine("bike: at " + scene.bike.transform.position + " turned " + scene.bike.transform.eulerAngles +
			", speed " + Format(body.velocity.magnitude) + " m/s" +
			(body.constraints == RigidbodyConstraints.FreezeAll ? ", locked" : "") +
			(scene.car.allowControl ? ", controls unlocked" : ", controls locked") +
			(scene.bike.GetComponent<SoundController>().running ? ", engine sound on" : ""));
		s.AppendLine("lean: rider camera moved " + (scene.riderCamera.transform.localPosition - Scene.kRiderCameraRest) +
			" from rest, bike turning " + body.angularVelocity);
		// Playing sounds are grouped by id with a count, for example "Boo x2".
		s.AppendLine("audio: " + string.Join(", ", AudioController.GetPlayingAudioObjects().GroupBy(a => a.audioID)
			.Select(g => g.Key + (g.Count() > 1 ? " x" + g.Count() : ""))) +
			"; Commentary volume " + Format(AudioController.GetCategoryVolume("Commentary")) +
			", Crowd volume " + Format(AudioController.GetCategoryVolume("Crowd")));
		s.AppendLine("particles: " + string.Join(", ", scene.fireworks.Where(p => p.isPlaying).Select(p => p.gameObject.name)));
		// The time is truncated to whole seconds, so 37020.7 prints as 10:17:00.
		s.AppendLine("time of day: " + TimeSpan.FromSeconds((int)scene.timeOfDay.timeOfDay).ToString(@"hh\:mm\:ss") +
			", light " + scene.timeOfDay.mainLight.color + " at " + Format(scene.timeOfDay.mainLight.intensity) +
			", sun at " + scene.timeOfDay.sunObject.transform.position);
		Material sky = scene.timeOfDay.GetComponent<MeshRenderer>().materials[0];
		s.AppendLine("sky: day/night blend " + Format(sky.GetFloat("_DayNightBlend")) + ", dusk blend " +
			Format(sky.GetFloat("_DuskBlend")) + ", fog " + RenderSettings.fogColor);
		s.AppendLine("blimp: at " + GameObject.Find("Blimp").transform.position);
		return s.ToString();
	}

	static string Format(float value)
	{
		return value.ToString("F2", CultureInfo.InvariantCulture);
	}
}
