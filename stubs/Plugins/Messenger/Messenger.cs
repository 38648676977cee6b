// Stand-in for the Advanced C# Messenger (the Unify community wiki's event system), written from the game's
// callers: listeners by event name (the texts of the game's MessengerEventType), broadcasts with 0 to 2 arguments.
// The game declares the Callback delegates itself (Common_Types.cs), so listeners are taken as any delegate
// (a Callback or a method group) and told apart by method and target. As the original does, a level change
// drops every listener whose event was not marked permanent; the engine's Reset drops those of objects. A broadcast
// nobody listens to does nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.StandIn;

public static class Messenger
{
	static readonly Dictionary<string, List<Delegate>> eventTable = new Dictionary<string, List<Delegate>>();
	static readonly HashSet<string> permanentMessages = new HashSet<string>();

	static Messenger() { Engine.LevelLoading += Cleanup; Engine.Resetting += Reset; }

	/// <summary>A new start: the removed objects' listeners go (they would still be called), and the permanent marks of the
	/// events left with none; what static constructors added stays.</summary>
	static void Reset()
	{
		foreach (List<Delegate> list in eventTable.Values) list.RemoveAll(d => d.Target is UnityEngine.Object);
		foreach (string key in eventTable.Keys.Where(k => eventTable[k].Count == 0).ToList()) eventTable.Remove(key);
		permanentMessages.RemoveWhere(k => !eventTable.ContainsKey(k));
	}

	public static void MarkAsPermanent(string eventType) { permanentMessages.Add(eventType); }

	static void Cleanup()
	{
		foreach (string key in eventTable.Keys.Where(k => !permanentMessages.Contains(k)).ToList()) eventTable.Remove(key);
	}

	static void Add(string eventType, Delegate handler)
	{
		if (!eventTable.TryGetValue(eventType, out List<Delegate> list)) eventTable[eventType] = list = new List<Delegate>();
		list.Add(handler);
	}

	static void Remove(string eventType, Delegate handler)
	{
		if (!eventTable.TryGetValue(eventType, out List<Delegate> list)) return;
		int i = list.FindIndex(d => d.Method == handler.Method && ReferenceEquals(d.Target, handler.Target));
		if (i >= 0) list.RemoveAt(i);
		if (list.Count == 0) eventTable.Remove(eventType);
	}

	static void Send(string eventType, params object[] args)
	{
		if (!eventTable.TryGetValue(eventType, out List<Delegate> list)) return;
		foreach (Delegate d in list.ToList())
		{
			try { d.DynamicInvoke(args); }
			catch (TargetInvocationException ex) { ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); }
		}
	}

	public static void AddListener(string eventType, Delegate handler) { Add(eventType, handler); }
	public static void AddListener<T>(string eventType, Delegate handler) { Add(eventType, handler); }
	public static void AddListener<T, U>(string eventType, Delegate handler) { Add(eventType, handler); }

	public static void RemoveListener(string eventType, Delegate handler) { Remove(eventType, handler); }
	public static void RemoveListener<T>(string eventType, Delegate handler) { Remove(eventType, handler); }
	public static void RemoveListener<T, U>(string eventType, Delegate handler) { Remove(eventType, handler); }

	public static void Broadcast(string eventType) { Send(eventType); }
	public static void Broadcast<T>(string eventType, T arg1) { Send(eventType, arg1); }
	public static void Broadcast<T, U>(string eventType, T arg1, U arg2) { Send(eventType, arg1, arg2); }
}
