// Stand-in for UnityEngine's Application, Time, Input, Screen, SystemInfo and Debug: a simulated
// clock, input that the host sets for the next frame, and logs to standard error.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Log,
		Exception
	}

	public enum KeyCode
	{
		P
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback logCallback;
		public static string dataPath = Directory.GetCurrentDirectory();

		public static void LoadLevel(string name)
		{
			Engine.pendingLevel = name;
		}

		public static void RegisterLogCallback(LogCallback handler)
		{
			logCallback = handler;
		}

		// A blank renderer: the screenshot is an empty file.
		public static void CaptureScreenshot(string filename, int superSize)
		{
			File.WriteAllBytes(filename, new byte[0]);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Write(LogType.Log, message, string.Empty);
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, message, Environment.StackTrace);
		}

		internal static void Write(LogType type, object message, string stackTrace)
		{
			Console.Error.WriteLine(type + ": " + message);
			if (Application.logCallback != null)
				Application.logCallback(message + string.Empty, stackTrace, type);
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		internal static float levelLoadTime;

		public static float smoothDeltaTime
		{
			get { return deltaTime; }
		}

		public static float timeSinceLevelLoad
		{
			get { return time - levelLoadTime; }
		}

		public static float realtimeSinceStartup
		{
			get { return time; }
		}
	}

	public static class Screen
	{
		public static int width
		{
			get { return 960; }
		}

		public static int height
		{
			get { return 540; }
		}
	}

	public static class SystemInfo
	{
		public static string operatingSystem
		{
			get { return Environment.OSVersion.ToString(); }
		}

		public static string deviceModel
		{
			get { return Environment.MachineName; }
		}
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		static bool button;
		static bool buttonBefore;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		// Host: where the mouse is and whether its button is held, from the next frame on.
		public static void SetMouse(Vector3 position, bool held)
		{
			mousePosition = position;
			button = held;
		}

		// Host: the key goes down in the next frame.
		public static void PressKey(KeyCode key)
		{
			keys.Add(key);
		}

		public static bool GetMouseButton(int index)
		{
			return button;
		}

		public static bool GetMouseButtonDown(int index)
		{
			return button && !buttonBefore;
		}

		public static bool GetMouseButtonUp(int index)
		{
			return !button && buttonBefore;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keys.Contains(key);
		}

		internal static void EndFrame()
		{
			buttonBefore = button;
			keys.Clear();
		}
	}

	public class Event
	{
		public static Event current = new Event();

		public Vector2 mousePosition
		{
			get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); }
		}
	}
}
