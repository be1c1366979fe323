/*
 * Base for pooled UI items that track a world object. Bind stores the target, aims the required
 * CanvasFollowWorldObject at its transform and lets the subclass set itself up. Once the target is
 * destroyed, LateUpdate recycles the item, and its reset clears the follow target.
 */
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.UI
{
    [RequireComponent(typeof(CanvasFollowWorldObject))]
    public abstract class BindableFollowWorldObjectUiItem<TSelf, TBound> : PoolableMonoBehaviour<TSelf>
        where TSelf : BindableFollowWorldObjectUiItem<TSelf, TBound>
        where TBound : Component
    {
        public TBound BoundObject { get; private set; }

        public void Bind(TBound toBind, Vector2 offset)
        {
            BoundObject = toBind;
            GetComponent<CanvasFollowWorldObject>().SetTarget(toBind.transform, offset);
            BindInternal(toBind);
        }

        private void LateUpdate()
        {
            if (BoundObject == null)
                Recycle();
        }

        protected abstract void BindInternal(TBound toBind);

        protected abstract void ResetObjectInternal();

        protected override void ResetObject()
        {
            // ReferenceEquals still runs the subclass cleanup for a destroyed target, which
            // Unity's == would report as null. It skips the cleanup when nothing was bound.
            if (!ReferenceEquals(BoundObject, null))
                ResetObjectInternal();

            BoundObject = null;
            GetComponent<CanvasFollowWorldObject>().SetTarget(null, Vector2.zero);
        }
    }
}
