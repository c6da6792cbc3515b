// Stand-in for the game engine (UnityEngine): plain physics. Rigidbodies move by velocity and gravity
// and land on the top of solid boxes; trigger boxes send OnTriggerEnter/OnTriggerStay. Nothing more.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 min, max;
		public Vector3 center { get { return (min + max) / 2; } }
		public Vector3 size { get { return max - min; } }
		/// <summary>
		/// Every test is strict, so boxes whose faces only touch do not count, unlike Unity, whose
		/// Intersects counts boxes that just touch.
		/// </summary>
		public bool Intersects(Bounds b)
		{
			return min.x < b.max.x && max.x > b.min.x && min.y < b.max.y && max.y > b.min.y && min.z < b.max.z && max.z > b.min.z;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { var rb = t.GetComponent<Rigidbody>(); if (rb != null) return rb; } return null; }
		}
		public virtual Bounds bounds { get { return new Bounds { min = transform.position, max = transform.position }; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		/// <summary>The world-space box around the turned box.</summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo, h = size / 2;
				for (int i = 0; i < 8; i++)
				{
					Vector3 p = transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
					lo = new Vector3(Mathf.Min(lo.x, p.x), Mathf.Min(lo.y, p.y), Mathf.Min(lo.z, p.z));
					hi = new Vector3(Mathf.Max(hi.x, p.x), Mathf.Max(hi.y, p.y), Mathf.Max(hi.z, p.z));
				}
				return new Bounds { min = lo, max = hi };
			}
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>
		/// Bodies only land on the tops of solid boxes: they are never stopped from the side or
		/// from below, and solid contacts send no OnCollisionEnter, unlike Unity's physics.
		/// </summary>
		internal static void Step(float dt)
		{
			var all = Engine.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
			var solid = all.Where(c => !c.isTrigger).ToList();
			foreach (Rigidbody rb in Engine.All.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null && !r.isKinematic))
			{
				if (rb.useGravity) rb.velocity += gravity * dt;
				var own = solid.Where(c => c.attachedRigidbody == rb).ToList();
				float before = own.Count > 0 ? own.Min(c => c.bounds.min.y) : 0;
				rb.transform.position += rb.velocity * dt;
				foreach (Collider c in own)
				{
					Bounds b = c.bounds;
					foreach (Collider ground in solid)
					{
						if (ground.attachedRigidbody == rb) continue;
						Bounds g = ground.bounds;
						bool over = b.min.x < g.max.x && b.max.x > g.min.x && b.min.z < g.max.z && b.max.z > g.min.z;
						if (over && b.min.y < g.max.y && before >= g.max.y - 0.05f)
						{
							rb.transform.position += new Vector3(0, g.max.y - b.min.y, 0);
							if (rb.velocity.y < 0) rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
							b = c.bounds;
						}
					}
				}
			}
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb || !a.bounds.Intersects(b.bounds)) continue;
					now.Add((a, b));
					string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
					Send(a, b, message);
					Send(b, a, message);
				}
			// Pairs that stop overlapping just drop out of the set, so no OnTriggerExit is ever
			// sent, unlike Unity.
			touching = now;
		}

		static void Send(Collider to, Collider other, string message)
		{
			if (to == null || other == null || !to.gameObject.activeInHierarchy) return;
			foreach (MonoBehaviour mb in to.gameObject.components.OfType<MonoBehaviour>().ToList())
				if (mb.enabledCalled) Engine.Call(mb, message, other, false);
		}
	}
}
