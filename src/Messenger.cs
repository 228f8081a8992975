using System;
using System.Collections.Generic;

/// <summary>
/// Named broadcasts: Broadcast calls every listener of that name, in the order they were added.
/// </summary>
public static class Messenger
{
	public static void AddListener(string name, Action listener)
	{
		Listeners<Action>.Add(name, listener);
	}

	public static void RemoveListener(string name, Action listener)
	{
		Listeners<Action>.Remove(name, listener);
	}

	public static void Broadcast(string name)
	{
		foreach (Action listener in Listeners<Action>.Of(name))
			listener();
	}
}

public static class Messenger<T>
{
	public static void AddListener(string name, Action<T> listener)
	{
		Listeners<Action<T>>.Add(name, listener);
	}

	public static void RemoveListener(string name, Action<T> listener)
	{
		Listeners<Action<T>>.Remove(name, listener);
	}

	public static void Broadcast(string name, T arg)
	{
		foreach (Action<T> listener in Listeners<Action<T>>.Of(name))
			listener(arg);
	}
}

/// <summary>
/// The listeners of each name, for one kind of listener.
/// </summary>
static class Listeners<D> where D : Delegate
{
	static Dictionary<string, List<D>> ByName = new Dictionary<string, List<D>>();

	public static void Add(string name, D listener)
	{
		if (!ByName.ContainsKey(name))
			ByName[name] = new List<D>();
		ByName[name].Add(listener);
	}

	public static void Remove(string name, D listener)
	{
		if (ByName.ContainsKey(name))
			ByName[name].Remove(listener);
	}

	/// <summary>
	/// A copy, so a listener may add or remove listeners while it runs.
	/// </summary>
	public static D[] Of(string name)
	{
		return ByName.ContainsKey(name) ? ByName[name].ToArray() : new D[0];
	}
}
