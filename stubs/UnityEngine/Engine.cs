// Stand-in for the Unity player: Engine is this stand-in's own host API (not Unity's) that loads a
// built scene, runs frames and unloads; Time, Input, KeyCode and Debug are the Unity members the
// game's scripts call. Nothing is rendered and no physics is simulated. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static bool loaded;

		/// <summary>
		/// Keys the host holds down this frame.
		/// </summary>
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysLastFrame = new HashSet<KeyCode>();

		/// <summary>
		/// Awakes every component made so far, in creation order, with its fields already set; from
		/// here on AddComponent awakes a new component at once.
		/// </summary>
		public static void Load()
		{
			loaded = true;
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					Send(c, "Awake");
				}
			}
		}

		/// <summary>
		/// One frame of step seconds, scaled by Time.timeScale: Start before a behaviour's first
		/// update, then FixedUpdate, Update and OnGUI of enabled behaviours on active objects.
		/// </summary>
		public static void Frame(float step)
		{
			Time.deltaTime = step * Time.timeScale;
			GUI.drawn.Clear();
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.started && Runs(b))
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			foreach (string message in new[] { "FixedUpdate", "Update", "OnGUI" })
			{
				foreach (MonoBehaviour b in Behaviours())
				{
					if (b.started && Runs(b))
					{
						Send(b, message);
					}
				}
			}
			keysLastFrame.Clear();
			keysLastFrame.UnionWith(keys);
		}

		/// <summary>
		/// Destroys every object and clears the engine's statics, ready for a new scene.
		/// </summary>
		public static void Unload()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				go.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			loaded = false;
			keys.Clear();
			keysLastFrame.Clear();
			Time.timeScale = 1f;
			Time.deltaTime = 0f;
			RenderSettings.fogColor = new Color();
			GUI.drawn.Clear();
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour b)
					{
						list.Add(b);
					}
				}
			}
			return list;
		}

		static bool Runs(MonoBehaviour b)
		{
			return b && b.enabled && b.gameObject.activeInHierarchy;
		}

		/// <summary>
		/// Calls the component's method of that name, public or not, if it has one.
		/// </summary>
		internal static void Send(Component c, string message, object value = null)
		{
			MethodInfo method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public enum KeyCode
	{
		None,
		Space,
		Escape,
		E,
		F,
		N,
		R,
		S,
		T,
		W,
		UpArrow,
		DownArrow,
		RightArrow,
		LeftArrow,
		LeftShift
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key)
		{
			return Engine.keys.Contains(key);
		}

		/// <summary>
		/// True on the first frame the key is held.
		/// </summary>
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.keys.Contains(key) && !Engine.keysLastFrame.Contains(key);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}
}
