// Stand-in for the Facebook SDK's callback object: the SDK answers its calls on a later frame, as the platform
// dialogs and Graph requests do; this object runs the queued answers in the next Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	internal class FacebookCallbacks : MonoBehaviour
	{
		private static FacebookCallbacks instance;

		private readonly Queue<Action> pending = new Queue<Action>();

		internal static void Enqueue(Action answer)
		{
			if (instance == null)
			{
				GameObject go = new GameObject("UnityFacebookSDKPlugin");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<FacebookCallbacks>();
			}
			instance.pending.Enqueue(answer);
		}

		private void Update()
		{
			for (int n = pending.Count; n > 0; n--)
			{
				pending.Dequeue()();
			}
		}
	}
}
