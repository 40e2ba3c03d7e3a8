// Stand-in for the "Advanced C# Messenger" event hub (Unity wiki library, not rebuilt): listeners by message name.
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);

/// <summary>
/// One table of listeners keyed by message name, shared by Messenger, Messenger&lt;T&gt; and Messenger&lt;T,U&gt;.
/// Broadcasting a message nobody listens to does nothing; mixing signatures under one name throws.
/// </summary>
public static class Messenger {
	static readonly Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

	public static void AddListener(string eventType, Callback handler) { Add(eventType, handler); }
	public static void RemoveListener(string eventType, Callback handler) { Remove(eventType, handler); }
	public static void Broadcast(string eventType) { Get<Callback>(eventType)?.Invoke(); }

	/// <summary>Forgets every listener (fresh world).</summary>
	public static void Cleanup() { listeners.Clear(); }

	internal static void Add(string eventType, Delegate handler) {
		listeners[eventType] = Delegate.Combine(Get(eventType, handler.GetType()), handler);
	}

	internal static void Remove(string eventType, Delegate handler) {
		Delegate rest = Delegate.Remove(Get(eventType, handler.GetType()), handler);
		if (rest == null) listeners.Remove(eventType); else listeners[eventType] = rest;
	}

	internal static T Get<T>(string eventType) where T : Delegate { return (T)Get(eventType, typeof(T)); }

	static Delegate Get(string eventType, Type type) {
		Delegate d;
		listeners.TryGetValue(eventType, out d);
		if (d != null && d.GetType() != type)
			throw new InvalidOperationException("Messenger: message \"" + eventType + "\" has listeners of type "
				+ Name(d.GetType()) + " but is used as " + Name(type));
		return d;
	}

	static string Name(Type t) {
		if (!t.IsGenericType) return t.Name;
		return "Callback<" + string.Join(",", Array.ConvertAll(t.GetGenericArguments(), a => a.Name)) + ">";
	}
}

public static class Messenger<T> {
	public static void AddListener(string eventType, Callback<T> handler) { Messenger.Add(eventType, handler); }
	public static void RemoveListener(string eventType, Callback<T> handler) { Messenger.Remove(eventType, handler); }
	public static void Broadcast(string eventType, T arg1) { Messenger.Get<Callback<T>>(eventType)?.Invoke(arg1); }
}

public static class Messenger<T, U> {
	public static void AddListener(string eventType, Callback<T, U> handler) { Messenger.Add(eventType, handler); }
	public static void RemoveListener(string eventType, Callback<T, U> handler) { Messenger.Remove(eventType, handler); }
	public static void Broadcast(string eventType, T arg1, U arg2) { Messenger.Get<Callback<T, U>>(eventType)?.Invoke(arg1, arg2); }
}
