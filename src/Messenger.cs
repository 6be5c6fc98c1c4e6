/*
 * Routes named events to handler methods through a Hashtable that maps each event name to a
 * GameEvent holding target and MethodInfo pairs. Handlers join either through Register with a
 * parameterless Action or through RegisterAll, which reflects over an object's methods for Handler
 * attributes. Invoke calls each handler whose MonoBehaviour's GameObject is active, or which asked
 * to play while disabled, provided the parameter count matches. Handlers whose object has been
 * destroyed are dropped.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;

public class Messenger
{
	private class GameEvent
	{
		class EventHandlerData
		{
			public bool playWhenDisabled;
			public object handle;
			public MethodInfo method;
		}

		public string eventName;
		private readonly List<EventHandlerData> eventHandlers = new List<EventHandlerData>();

		public void Invoke(object[] args)
		{
			for (int i = 0; i < eventHandlers.Count; i++)
			{
				EventHandlerData eventHandle = eventHandlers[i];
				MonoBehaviour mono = (MonoBehaviour) eventHandle.handle;


				// Equals(null) is true for a destroyed Unity object whose C# reference is still
				// set, so destroyed listeners reach the removal branch.
				if (mono != null && !mono.Equals(null))
				{
					if (mono.gameObject.activeSelf || eventHandle.playWhenDisabled)
					{
						
						MethodInfo method = eventHandle.method;
						 
						ParameterInfo[] parInfo = method.GetParameters();
						// Only the parameter count is checked. E.g. Invoke("X", 5) on a
						// parameterless handler logs an error and skips it, while an argument of
						// the wrong type with the right count reaches MethodInfo.Invoke.
						if (args.Length != parInfo.Length)
						{
							Debug.LogError(
								"Type mismatch! Event: " + eventName +
								" Handler: " + eventHandle.handle +
								" GameObject Listener: " + mono.name);
							continue;
						}
					
						method.Invoke(eventHandle.handle, args);
					}
				}
				else
				{
					eventHandlers.Remove(eventHandlers[i]);
					// Stepping back keeps the element that moved into slot i from being skipped.
					i--;
				}
			}
		}

		public void RegisterHandler(object handler, MethodInfo method, bool playWhenDisabled = false)
		{
			foreach (EventHandlerData data in eventHandlers)
			{
				// A target and method pair registered twice is kept only once.
				if (data.handle == handler && data.method == method)
				{
					return;
				}
			}
			
			eventHandlers.Add(new EventHandlerData
			{
				handle = handler,
				method = method,
				playWhenDisabled = playWhenDisabled
			});
		}

		public void UnregisterHandler(object handler, MethodInfo method)
		{
			foreach (EventHandlerData data in eventHandlers)
			{
				if (data.handle == handler && data.method == method)
				{
					eventHandlers.Remove(data);
					// Stops right after removing, because continuing a foreach over a modified
					// List throws.
					break;
				}
			}
		}
	}

	/// <summary>
	/// Event name to GameEvent; an entry is created on first registration and is never removed.
	/// </summary>
	private static readonly Hashtable eventsHashtable = new Hashtable();

	public static bool debug = false;

	public Messenger ()
	{
	}

	public static void Register(string eventName, Action action, bool playWhenDisabled = false)
	{
		if (!eventsHashtable.ContainsKey(eventName))
		{
			GameEvent gameEvent = new GameEvent {eventName = eventName};
			eventsHashtable.Add(eventName, gameEvent);
		}

		GameEvent s = (GameEvent) eventsHashtable[eventName];
		s.RegisterHandler(action.Target, action.Method, playWhenDisabled);
	}

	public static void Unregister(string eventName, Action action)
	{
		if (!eventsHashtable.ContainsKey(eventName))
		{
			return;
		}

		GameEvent s = (GameEvent) eventsHashtable[eventName];
		s.UnregisterHandler(action.Target, action.Method);
	}

	public static void Invoke(string eventName, params object[] args)
	{
		if (debug)
		{
			Debug.Log("Messenger: " + eventName);
		}

		if (!eventsHashtable.ContainsKey(eventName))
		{
			return;
		}

		GameEvent s = (GameEvent) eventsHashtable[eventName];
		s.Invoke(args);
	}

	/// <summary>
	/// NonPublic lets private handler methods, such as those in LevelHelper, be found.
	/// </summary>
	static BindingFlags bindingFlags = BindingFlags.Public
	                                   | BindingFlags.NonPublic
	                                   | BindingFlags.Instance
	                                   | BindingFlags.Static
	                                   | BindingFlags.FlattenHierarchy;


	/// <summary>
	/// AllowMultiple lets one method listen to several events.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public class Handler : Attribute
	{
		public Handler(string eventName, bool playWhenDisabled = false)
		{
			EventName = eventName;
			PlayWhenDisabled = playWhenDisabled;
		}

		public string EventName { get; set; }
		public bool PlayWhenDisabled { get; set; }
	}

	public static void RegisterAll(object handler)
	{
		
		MethodInfo[] methods = handler.GetType().GetMethods(bindingFlags);
		foreach (MethodInfo method in methods)
		{
			Handler[] attributes;

			if ((attributes = (Handler[]) method.GetCustomAttributes(typeof (Handler), true)).Length > 0)
				foreach (var attribute in attributes)
				{
					string eventName = attribute.EventName;

					if (!eventsHashtable.ContainsKey(eventName))
					{
						GameEvent gameEvent = new GameEvent {eventName = eventName};
						eventsHashtable.Add(eventName, gameEvent);
					}

					GameEvent s = (GameEvent) eventsHashtable[eventName];
					s.RegisterHandler(handler, method, attribute.PlayWhenDisabled);
				}
		}
	}
}
