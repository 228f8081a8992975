using System;
using System.Collections.Generic;

/// <summary>
/// Named broadcasts: Broadcast calls every listener of that name, in the order they were added.
/// </summary>
public static class Messenger
{
	static Dictionary<string, List<Action>> Listeners = new Dictionary<string, List<Action>>();

	public static void AddListener(string name, Action listener)
	{
		if (!Listeners.ContainsKey(name))
			Listeners[name] = new List<Action>();
		Listeners[name].Add(listener);
	}

	public static void RemoveListener(string name, Action listener)
	{
		if (Listeners.ContainsKey(name))
			Listeners[name].Remove(listener);
	}

	public static void Broadcast(string name)
	{
		if (!Listeners.ContainsKey(name))
			return;
		// A copy, so a listener may add or remove listeners while it runs.
		foreach (Action listener in Listeners[name].ToArray())
			listener();
	}
}

public static class Messenger<T>
{
	static Dictionary<string, List<Action<T>>> Listeners = new Dictionary<string, List<Action<T>>>();

	public static void AddListener(string name, Action<T> listener)
	{
		if (!Listeners.ContainsKey(name))
			Listeners[name] = new List<Action<T>>();
		Listeners[name].Add(listener);
	}

	public static void RemoveListener(string name, Action<T> listener)
	{
		if (Listeners.ContainsKey(name))
			Listeners[name].Remove(listener);
	}

	public static void Broadcast(string name, T arg)
	{
		if (!Listeners.ContainsKey(name))
			return;
		foreach (Action<T> listener in Listeners[name].ToArray())
			listener(arg);
	}
}
