// Stand-in for the Unity player loop. The host registers scene builders and prefabs, then runs
// frames: Awake/Start once for each new behaviour, Update, coroutines, OnGUI, then a pending
// Application.LoadLevel. Messages are found by name, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float frameStep = 0.02f;
		public static string loadedLevel = string.Empty;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<float, Action>> timed = new List<KeyValuePair<float, Action>>();
		internal static string pendingLevel;
		internal static int frame;

		public static void AddScene(string name, Action build)
		{
			scenes[name] = build;
		}

		// The prefab and its children leave the scene; Resources.Load hands it out.
		public static void AddPrefab(string path, GameObject prefab)
		{
			foreach (Transform part in prefab.GetComponentsInChildren<Transform>())
				objects.Remove(part.gameObject);
			prefabs[path] = prefab;
		}

		// Clears the scene and builds the named one, as loading a level does.
		public static void LoadLevel(string name)
		{
			foreach (GameObject o in objects.ToArray())
				Object.Destroy(o);
			coroutines.Clear();
			loadedLevel = name;
			Time.levelLoadTime = Time.time;
			scenes[name]();
		}

		// Runs an action at the start of the first frame at or after the given time.
		internal static void At(float time, Action action)
		{
			timed.Add(new KeyValuePair<float, Action>(time, action));
		}

		internal static IEnumerable<Component> Components()
		{
			return objects.ToArray().SelectMany(o => o.components.ToArray()).Where(c => c != null);
		}

		public static void RunFrame()
		{
			RunFrame(frameStep);
		}

		public static void RunFrame(float step)
		{
			frame++;
			Time.deltaTime = step;
			Time.time += step;
			foreach (var due in timed.Where(t => t.Key <= Time.time).ToArray())
			{
				timed.Remove(due);
				Call(due.Value);
			}
			List<Behaviour> fresh;
			while ((fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0)
			{
				foreach (Behaviour b in fresh)
				{
					b.started = true;
					Send(b, "Awake");
					Send(b, "Start");
				}
			}
			foreach (Behaviour b in Behaviours())
				Send(b, "Update");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.owner == null || c.done)
					coroutines.Remove(c);
				else if (c.frame < frame && c.resumeTime <= Time.time)
					Call(c.Step);
			}
			GUI.BeginFrame();
			foreach (Behaviour b in Behaviours())
				Send(b, "OnGUI");
			GUI.EndFrame();
			Input.EndFrame();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
		}

		public static void RunFor(float seconds)
		{
			float end = Time.time + seconds;
			while (Time.time < end - frameStep / 2)
				RunFrame();
		}

		static IEnumerable<Behaviour> Behaviours()
		{
			return Components().OfType<Behaviour>().Where(b => b.enabled).ToArray();
		}

		static void Send(Behaviour b, string message)
		{
			for (Type t = b.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null)
				{
					if (b != null)
						Call(() => method.Invoke(b, null));
					return;
				}
			}
		}

		// Like Unity, an exception in a script is logged and the frame goes on.
		static void Call(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				Debug.Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? string.Empty);
			}
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame
	{
	}

	public class Coroutine
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		internal int frame;
		internal float resumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		// Runs the routine to its next yield and notes when it may go on.
		internal void Step()
		{
			frame = Engine.frame;
			done = !routine.MoveNext();
			WaitForSeconds wait = done ? null : routine.Current as WaitForSeconds;
			resumeTime = wait == null ? 0 : Time.time + wait.seconds;
		}
	}
}
