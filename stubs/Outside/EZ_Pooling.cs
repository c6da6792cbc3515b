// Stands in for the EZ_Pooling asset (EZ_PoolManager): a working pool of prefab clones.
using System.Collections.Generic;
using UnityEngine;

namespace EZ_Pooling
{
	public static class EZ_PoolManager
	{
		static readonly Dictionary<Transform, List<Transform>> pools = new Dictionary<Transform, List<Transform>>(ReferenceEqualityComparer.Instance);
		static readonly HashSet<Transform> clones = new HashSet<Transform>(ReferenceEqualityComparer.Instance);

		public static Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			if (!pools.TryGetValue(prefab, out var pool)) pools[prefab] = pool = new List<Transform>();
			foreach (Transform t in pool) if (t == null) clones.Remove(t);
			pool.RemoveAll(t => t == null);
			Transform clone = pool.Find(t => !t.gameObject.activeSelf);
			if (clone == null)
			{
				clone = (Transform)UnityEngine.Object.Instantiate(prefab, pos, rot);
				pool.Add(clone);
				clones.Add(clone);
			}
			clone.position = pos;
			clone.rotation = rot;
			clone.gameObject.SetActive(true);
			clone.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
			return clone;
		}

		public static void Despawn(Transform t)
		{
			if (t == null) return;
			if (clones.Contains(t))
			{
				if (!t.gameObject.activeSelf) return;
				t.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
			}
			t.gameObject.SetActive(false);
		}
	}
}
