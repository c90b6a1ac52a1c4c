/*
 * One instance, made on first access to Instance, keeps a stack of set-aside components per type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Components put aside for reuse, by type.
/// </summary>
public class ComponentsPool
{
	private static ComponentsPool instance;

	private readonly Dictionary<Type, Stack<Component>> pools = new Dictionary<Type, Stack<Component>>();

	public static ComponentsPool Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ComponentsPool();
			}
			return instance;
		}
	}

	public void Push<T>(T component) where T : Component
	{
		Stack<Component> pool;
		// Keyed by T, not the runtime type: a subclass pushed as its base lands in the base's
		// stack.
		if (!pools.TryGetValue(typeof(T), out pool))
		{
			pool = new Stack<Component>();
			pools.Add(typeof(T), pool);
		}
		pool.Push(component);
	}
}
