/*
 * Callbacks collect under each key in the order they were added. Call runs them without removing
 * them, so they stay until RemoveAll drops the key.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Callbacks waiting under a key until the key's result is ready.
/// </summary>
public class CallbackCache<T>
{
	private readonly Dictionary<string, List<Action<T>>> callbacks = new Dictionary<string, List<Action<T>>>();

	public void AddCallback(string key, Action<T> callback)
	{
		List<Action<T>> list;
		if (!callbacks.TryGetValue(key, out list))
		{
			list = new List<Action<T>>();
			callbacks.Add(key, list);
		}
		list.Add(callback);
	}

	public void Call(string key, T result)
	{
		List<Action<T>> list;
		if (callbacks.TryGetValue(key, out list))
		{
			// Runs over a copy, so a callback that adds to this key does not break the loop.
			foreach (var callback in list.ToArray())
			{
				if (callback != null)
				{
					callback(result);
				}
			}
		}
	}

	public void RemoveAll(string key)
	{
		callbacks.Remove(key);
	}
}
