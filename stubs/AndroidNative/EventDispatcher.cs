// Stand-in for the Android Native plug-in's event dispatching (EventDispatcher, CEvent,
// Singletone): listeners by event name, called at the start of the next frame, as the plug-in's
// callbacks from Java would be.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CEvent
{
	public string name;
	public object data;
}

public class EventDispatcher
{
	readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

	public void addEventListener(string eventName, Action handler)
	{
		Listeners(eventName).Add(handler);
	}

	public void addEventListener(string eventName, Action<CEvent> handler)
	{
		Listeners(eventName).Add(handler);
	}

	public void removeEventListener(string eventName, Action handler)
	{
		Listeners(eventName).Remove(handler);
	}

	public void removeEventListener(string eventName, Action<CEvent> handler)
	{
		Listeners(eventName).Remove(handler);
	}

	List<Delegate> Listeners(string eventName)
	{
		if (!listeners.ContainsKey(eventName))
			listeners[eventName] = new List<Delegate>();
		return listeners[eventName];
	}

	protected void dispatch(string eventName, object data)
	{
		Console.Error.WriteLine("Android plug-in: " + eventName);
		CEvent e = new CEvent();
		e.name = eventName;
		e.data = data;
		Engine.At(Time.time, () =>
		{
			foreach (Delegate handler in Listeners(eventName).ToArray())
			{
				if (handler is Action<CEvent>)
					((Action<CEvent>)handler)(e);
				else
					((Action)handler)();
			}
		});
	}
}

public class Singletone<T> where T : new()
{
	static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
				_instance = new T();
			return _instance;
		}
	}
}

public class AndroidMessage
{
	public static AndroidMessage Create(string title, string message)
	{
		// Only printed here; the plug-in shows a native Android dialog.
		Console.Error.WriteLine("Android dialog: " + title + ": " + message);
		return new AndroidMessage();
	}
}
