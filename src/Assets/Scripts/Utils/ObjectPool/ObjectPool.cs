/*
 * Keeps one pool per prefab in a static map. Get reuses a recycled instance or instantiates a new
 * one tied to this pool, and Return stacks the items that Recycle hands back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Utils.ObjectPool
{
	public class ObjectPool<T> where T : PoolableMonoBehaviour<T>
	{
		private static readonly Dictionary<T, ObjectPool<T>> Pools = new Dictionary<T, ObjectPool<T>>();

		private readonly T _prefab;
		private readonly Stack<T> _recycled = new Stack<T>();

		private ObjectPool(T prefab)
		{
			_prefab = prefab;
		}

		public static ObjectPool<T> GetOrCreatePool(T prefab)
		{
			// Entries whose prefab was destroyed compare equal to null under Unity's ==, so they
			// are dropped first.
			foreach (T destroyedPrefab in Pools.Keys.Where(key => key == null).ToList())
				Pools.Remove(destroyedPrefab);

			if (!Pools.TryGetValue(prefab, out ObjectPool<T> pool))
			{
				pool = new ObjectPool<T>(prefab);
				Pools[prefab] = pool;
			}

			return pool;
		}

		public T Get()
		{
			// Recycled items that were destroyed in the meantime are discarded until a live one
			// turns up.
			while (_recycled.Count > 0)
			{
				T item = _recycled.Pop();
				if (item != null)
				{
					item.gameObject.SetActive(true);
					return item;
				}
			}

			if (_prefab == null)
				return null;

			T created = Object.Instantiate(_prefab);
			created.Pool = this;
			created.gameObject.SetActive(true);
			return created;
		}

		internal void Return(T item)
		{
			// Contains stops an item recycled twice from being stacked twice and handed to two
			// callers.
			if (!_recycled.Contains(item))
				_recycled.Push(item);
		}
	}
}
