// Stand-in for the Unity engine (UnityEngine.Collider, BoxCollider, Rigidbody, Physics): no forces; after each fixed step,
// as Unity's physics does, a trigger that starts (stops) overlapping another collider, where one of the two has a
// Rigidbody on its object or above, sends OnTriggerEnter (OnTriggerExit) to both objects. Box bounds follow the transform.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
	}

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
	}

	public static class Physics
	{
		private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Simulate()
		{
			var all = Engine.FindLive(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).ToArray();
			var bodies = all.Select(c => c.attachedRigidbody).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					if (!(all[i].isTrigger || all[j].isTrigger) || (!bodies[i] && !bodies[j]) || bodies[i] == bodies[j] && bodies[i]) continue;
					Bounds a = all[i].bounds, b = all[j].bounds;
					if (a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z)
						now.Add((all[i], all[j]));
				}
			foreach (var pair in now.Where(p => !touching.Contains(p)).ToArray()) Send(pair, "OnTriggerEnter");
			foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2).ToArray()) Send(pair, "OnTriggerExit");
			touching = now;
		}

		private static void Send((Collider, Collider) pair, string message)
		{
			if (pair.Item1 && pair.Item1.gameObject.activeInHierarchy) pair.Item1.gameObject.SendMessage(message, pair.Item2, SendMessageOptions.DontRequireReceiver);
			if (pair.Item2 && pair.Item2.gameObject.activeInHierarchy) pair.Item2.gameObject.SendMessage(message, pair.Item1, SendMessageOptions.DontRequireReceiver);
		}
	}
}
