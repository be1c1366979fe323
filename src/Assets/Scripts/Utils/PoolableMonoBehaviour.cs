/*
 * Recycle resets the object, deactivates it and hands it back to the pool that created it; an
 * object with no pool is only deactivated.
 */
using Assets.Scripts.Utils.ObjectPool;
using UnityEngine;

namespace Assets.Scripts.Utils
{
	public abstract class PoolableMonoBehaviour<T> : MonoBehaviour where T : PoolableMonoBehaviour<T>
	{
		internal ObjectPool<T> Pool { get; set; }

		protected abstract void ResetObject();

		public void Recycle()
		{
			ResetObject();
			gameObject.SetActive(false);
			Pool?.Return((T)this);
		}
	}
}
