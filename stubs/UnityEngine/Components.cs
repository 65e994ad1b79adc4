// Stand-in for Unity's physics, particle, light, material and GUI types: only the members the game's
// scripts call, plus what the host sets and reads. Nothing is simulated or rendered. Not Unity's
// code.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezeAll = 126
	}

	public enum ForceMode
	{
		Force = 0
	}

	/// <summary>
	/// Keeps the velocities the host and scripts set; the pose is never moved by them.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public RigidbodyConstraints constraints { get; set; }

		/// <summary>
		/// Turns the body's own-axis torque into angular velocity over this step (unit inertia),
		/// unless the body is frozen.
		/// </summary>
		public void AddRelativeTorque(Vector3 torque, ForceMode mode)
		{
			if (constraints != RigidbodyConstraints.FreezeAll)
			{
				angularVelocity = angularVelocity + transform.rotation * torque * Time.deltaTime;
			}
		}
	}

	public class Collider : Component
	{
	}

	public struct WheelHit
	{
	}

	/// <summary>
	/// The host says whether the wheel touches the ground.
	/// </summary>
	public class WheelCollider : Collider
	{
		public bool isGrounded { get; set; }

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			return isGrounded;
		}
	}

	public struct ContactPoint
	{
		public Vector3 normal;
	}

	/// <summary>
	/// Made by the host when it reports a contact.
	/// </summary>
	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class Light : Behaviour
	{
		public Color color { get; set; }
		public float intensity { get; set; }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		public float GetFloat(string name)
		{
			return floats.GetValueOrDefault(name);
		}

		public void SetColor(string name, Color value)
		{
			colors[name] = value;
		}

		public Color GetColor(string name)
		{
			return colors.GetValueOrDefault(name);
		}
	}

	public class MeshRenderer : Component
	{
		public Material[] materials = new Material[0];
	}

	public static class RenderSettings
	{
		public static Color fogColor { get; set; }
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; } = new Color(0f, 0f, 0f, 1f);
	}

	public class GUIStyle
	{
		public int fontSize { get; set; }
		public GUIStyleState normal { get; } = new GUIStyleState();
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class GUI
	{
		/// <summary>
		/// Host: the labels the last frame's OnGUI drew, in drawing order.
		/// </summary>
		public static readonly List<(Rect position, string text)> drawn = new List<(Rect, string)>();

		public static void Label(Rect position, string text, GUIStyle style)
		{
			drawn.Add((position, text));
		}
	}
}
