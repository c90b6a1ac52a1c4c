/*
 * Turns Unity's per-frame touch list into three per-finger events. Adding a handler through any
 * public event finds or creates the singleton, so subscribing is enough to get Update running. A
 * finger's TouchInfo is made on Began, kept by finger id, updated in place on Moved and removed on
 * Ended or Canceled, so handlers see the same object in every phase.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the screen's touches each frame and raises began, move and ended for each finger. It is
/// created when the first handler subscribes.
/// </summary>
public class TouchManager : SingletonMonoBehaviour<TouchManager>
{
	private static event Action<TouchInfo> touchBegan;
	private static event Action<TouchInfo> touchMove;
	private static event Action<TouchInfo> touchEnded;

	private readonly Dictionary<int, TouchInfo> touches = new Dictionary<int, TouchInfo>();

	public static event Action<TouchInfo> TouchBeganEvent
	{
		add { touchBegan += value; EnsureInstance(); }
		remove { touchBegan -= value; }
	}

	public static event Action<TouchInfo> TouchMoveEvent
	{
		add { touchMove += value; EnsureInstance(); }
		remove { touchMove -= value; }
	}

	public static event Action<TouchInfo> TouchEndedEvent
	{
		add { touchEnded += value; EnsureInstance(); }
		remove { touchEnded -= value; }
	}

	private static void EnsureInstance()
	{
		// Reading Instance is what finds or creates the manager object.
		var manager = Instance;
	}

	private void Update()
	{
		foreach (var touch in Input.touches)
		{
			TouchInfo info;
			switch (touch.phase)
			{
			case TouchPhase.Began:
				info = new TouchInfo { fingerId = touch.fingerId, startPosition = touch.position, position = touch.position };
				// Indexer assignment replaces any record left for a reused finger id.
				touches[touch.fingerId] = info;
				Raise(touchBegan, info);
				break;

			case TouchPhase.Moved:
				// Moves of a finger whose Began was not seen here are dropped.
				if (touches.TryGetValue(touch.fingerId, out info))
				{
					info.position = touch.position;
					info.delta = touch.deltaPosition;
					Raise(touchMove, info);
				}
				break;

			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				if (touches.TryGetValue(touch.fingerId, out info))
				{
					info.position = touch.position;
					info.delta = touch.deltaPosition;
					// Removed before raising, so a handler sees the finger already gone from the
					// table.
					touches.Remove(touch.fingerId);
					Raise(touchEnded, info);
				}
				break;
			}
		}
	}

	private static void Raise(Action<TouchInfo> handler, TouchInfo info)
	{
		if (handler != null)
		{
			handler(info);
		}
	}
}
