using System;
using System.Collections.Generic;

/// <summary>
/// Named events: handlers added under a name are called when that name is invoked, with the
/// argument when there is one.
/// </summary>
public static class NotificationCenter
{
	private static readonly Dictionary<string, Delegate> handlers = new Dictionary<string, Delegate>();

	public static void Add(string name, Action handler)
	{
		AddHandler(name, handler);
	}

	public static void Add<T>(string name, Action<T> handler)
	{
		AddHandler(name, handler);
	}

	public static void Remove(string name, Action handler)
	{
		RemoveHandler(name, handler);
	}

	public static void Remove<T>(string name, Action<T> handler)
	{
		RemoveHandler(name, handler);
	}

	public static void Invoke(string name)
	{
		var handler = Get(name) as Action;
		if (handler != null)
		{
			handler();
		}
	}

	public static void Invoke<T>(string name, T argument)
	{
		var handler = Get(name) as Action<T>;
		if (handler != null)
		{
			handler(argument);
		}
	}

	private static Delegate Get(string name)
	{
		Delegate handler;
		handlers.TryGetValue(name, out handler);
		return handler;
	}

	private static void AddHandler(string name, Delegate handler)
	{
		handlers[name] = Delegate.Combine(Get(name), handler);
	}

	private static void RemoveHandler(string name, Delegate handler)
	{
		var rest = Delegate.Remove(Get(name), handler);
		if (rest == null)
		{
			handlers.Remove(name);
		}
		else
		{
			handlers[name] = rest;
		}
	}
}
