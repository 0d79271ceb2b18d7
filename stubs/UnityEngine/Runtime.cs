// Stand-in for the Unity engine's runtime services (not the engine): time, touches, screen, log,
// application, vibration and scene loading, plus the inspector attributes, which only carry their
// arguments.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>One frame is one fixed step of 0.02 s.</summary>
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime => 0.02f;
		public static float fixedDeltaTime => 0.02f;
	}

	public enum TouchPhase { Began, Stationary }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		/// <summary>What the host set for the next frame; cleared after it.</summary>
		public static Touch[] touches = new Touch[0];
	}

	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		/// <summary>The folder named by PERSISTENT_DATA_PATH, or ./save, made when asked for.</summary>
		public static string persistentDataPath
			=> Directory.CreateDirectory(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "save").FullName;

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.quit = true;
		}
	}

	public static class Handheld
	{
		public static void Vibrate() { }
	}

	public class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	public class TooltipAttribute : Attribute
	{
		public readonly string tooltip;
		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}

	public class RangeAttribute : Attribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	public class SpaceAttribute : Attribute
	{
		public readonly float height;
		public SpaceAttribute(float height) { this.height = height; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Debug.Log($"Scene '{sceneName}' is not part of this build");
	}
}

// The scripts name these two namespaces and use nothing from them.
namespace UnityEngine.Audio
{
	public class AudioMixer : Object { }
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour { }
}
