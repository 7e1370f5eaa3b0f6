// Stands in for Unity's static services (Time, Random, Screen, Input, Application, Debug), its enums and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time;
		internal static double s_UnscaledTime;
		static float s_TimeScale = 1f;

		public static float deltaTime { get { return Engine.FrameTime * s_TimeScale; } }
		public static float unscaledTime { get { return (float)s_UnscaledTime; } }
		public static int frameCount { get; internal set; }
		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void Reset()
		{
			s_Time = 0;
			s_UnscaledTime = 0;
			s_TimeScale = 1f;
			frameCount = 0;
		}
	}

	public static class Random
	{
		static System.Random s_Rng = new System.Random();

		/// <summary>An int in [min, max); min when max &lt;= min.</summary>
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return s_Rng.Next(min, max);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1920 by 1080, unlike Unity, which reports the real screen or window
		/// size.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Current = new HashSet<KeyCode>();

		public static bool multiTouchEnabled { get; set; } = true;

		public static bool GetKey(KeyCode key) { return s_Current.Contains(key); }
		/// <summary>
		/// True in any frame where the key counts as held, just as GetKey is, whereas Unity's
		/// GetKeyUp is true only in the frame the key is released.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return s_Current.Contains(key); }
		/// <summary>
		/// Always false here, with no button ever pressed, unlike Unity, which reads the named
		/// button from the input settings.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return false; }

		internal static void Press(KeyCode key) { s_Pending.Add(key); }

		internal static void BeginFrame()
		{
			s_Current.Clear();
			s_Current.UnionWith(s_Pending);
			s_Pending.Clear();
		}

		internal static void EndFrame() { s_Current.Clear(); }

		internal static void Reset()
		{
			s_Pending.Clear();
			s_Current.Clear();
			multiTouchEnabled = true;
		}
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return Engine.Platform; } }
		public static string persistentDataPath { get; internal set; } = "";
		public static string identifier { get { return "com.example.cardgame"; } }

		public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Error(message); }
		public static void LogException(Exception exception) { Error(exception); }

		static void Error(object message)
		{
			Engine.Errors.Add(message == null ? "Null" : message.ToString());
			Write("Error: ", message);
		}

		static void Write(string prefix, object message)
		{
			if (Engine.LogToStderr)
				Console.Error.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public enum RuntimePlatform
	{
		Android, IPhonePlayer, OSXPlayer,
	}

	public enum TextAnchor
	{
		UpperLeft, UpperRight,
	}

	public enum KeyCode
	{
		Escape, Return, KeypadEnter,
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
