/*
 * Turns mouse input into drag and drop of merge turret UI items. With nothing held, a press over
 * an item starts a drag: the item is reparented to _activeInstanceContainer and follows the cursor
 * each frame. On release the drop is tried first on the UI, either merging into another item or
 * hitting the delete button, and only then on a turret base in the 3D scene. Either way the item
 * goes back to its original parent at local zero. _active is the single drag state, so only one
 * item is held at a time.
 */
using Assets.Scripts._1_Merge.Turret;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.UI.Merge
{
    public class MergeUiTouchController : MonoSingleton<MergeUiTouchController>
    {
        private const int _maxTurretLevel = 30;

        [SerializeField] private Camera _worldCamera;
        [SerializeField] private RectTransform _activeInstanceContainer;
        public Camera Camera;
        private MergeTurretInstanceUi _active;
        private Transform _activeItemOriginalContainer;

        [SerializeField] private ParticleSystem _returnParticlesPrefab;
        
        private void Update()
        {
            // TryHandleMouseClick returns false only while an item is held, so the follow and
            // release code below never runs with a null _active.
            if (TryHandleMouseClick())
            {
                return;
            }

            _active.transform.position = Camera.ScreenToWorldPoint(Input.mousePosition);

            if (Input.GetMouseButtonUp(0))
            {
                HandleReleaseActiveInstance();
            }
        }

        private bool TryHandleMouseClick()
        {
            if (_active != null)
            {
                return false;
            }

            if (!Input.GetMouseButtonDown(0))
            {
                return true;
            }

            // Nothing is held at this point, so _active is null and no hit is skipped.
            MergeTurretInstanceUi hitMerge = GetHitGraphic(_active);

            // A non-empty item that is not available has a turret on a base, which this recalls;
            // the code below then still picks the same item up for dragging.
            if (hitMerge != null && hitMerge.Level > 0 && !hitMerge.IsAvailable)
            {
                ReturnTurretToUI(hitMerge);
            }
            
            // Chest items are not dragged; TurretInstanceClicked handles them.
            if (hitMerge == null || hitMerge.IsInChest)
            {
                return true;
            }

            TryClickTurretInstance(hitMerge);
            return true;
        }

        private void HandleReleaseActiveInstance()
        {
            // A world drop is tried only when the UI did not take the drop.
            if (!TryHandleDropOnUi())
            {
                TryHandleDropOnWorldItem();
            }

            // Whatever the drop did, the held item returns to its original parent at local zero
            // and the drag state is cleared.
            _active.OnDragEnd();
            _active.transform.SetParent(_activeItemOriginalContainer);
            _active.transform.localPosition = Vector3.zero;
            _active = null;
        }

        private void TryHandleDropOnWorldItem()
        {
            MergeTurretBase mergeTurretBase = GetHitTurretBase();

            // Only an empty base accepts a turret.
            if (mergeTurretBase == null || mergeTurretBase.ActiveTurret != null)
            {
                return;
            }

            // Casts the cursor ray again to get the point passed to SnapTurret as the spawn
            // position.
            Physics.Raycast(
                Camera.main.ScreenPointToRay(Input.mousePosition),
                out RaycastHit hit,
                Mathf.Infinity);

            Vector3 turretSpawnPosition = hit.point;
            mergeTurretBase.SnapTurret(_active.Level, turretSpawnPosition);
            // The second argument is false here and true in ReturnTurretToUI, which recalls a
            // placed turret.
            _active.Owner.Set(_active.Level, false, mergeTurretBase.Id, _active.IsInChest);
        }

        private bool TryHandleDropOnUi()
        {
            // The held item sits under the cursor, so it is passed as the hit to skip.
            MergeTurretInstanceUi mergeHit = GetHitGraphic(_active);

            if (mergeHit == null)
            {
                DeleteButton deleteButton = GetHitGraphic<DeleteButton>();
                if (deleteButton != null)
                {
                    // Dropping on the delete button sets the held item's level to 0 and counts as
                    // handled, so no world drop follows.
                    _active.SetLevel(0);
                    return true;
                }

                return false;
            }

            // At level 30 merging is refused, and returning false lets the release fall through to
            // a world drop.
            if (_active.Level == _maxTurretLevel)
            {
                return false;
            }

            // The held item itself decides whether the two items merge.
            return _active.TryHandleDroppedOnOtherInstance(mergeHit);
        }

        private bool TryClickTurretInstance(MergeTurretInstanceUi instance)
        {
            if (instance == null)
            {
                return false;
            }

            if (_active != null)
            {
                return false;
            }

            _active = instance;
            _active.OnDragStart();
            _activeItemOriginalContainer = _active.transform.parent;
            _active.transform.SetParent(_activeInstanceContainer, true);
            return true;
        }

        private MergeTurretBase GetHitTurretBase()
        {
            // Input.mousePosition counts from the bottom, so only the upper half of the screen can
            // reach a base; on a 1920-pixel-high screen the cursor y must be at least 960.
            bool aboveCenter = Input.mousePosition.y >= Screen.height / 2;
            if (!aboveCenter)
            {
                return null;
            }

            bool hitSomething = Physics.Raycast(
                Camera.main.ScreenPointToRay(Input.mousePosition),
                out RaycastHit hit,
                Mathf.Infinity);

            if (!hitSomething)
            {
                return null;
            }

            MergeTurretBase mergeTurretBase = hit.transform.GetComponent<MergeTurretBase>();
            // When the ray hits something that is not a base, the empty, active base nearest to
            // the hit point is chosen instead.
            if (mergeTurretBase == null)
            {
                // if best instance not in focus, then just place in nearest
                var free = TurretManager.instance.Turrets.ToList()
                    .FindAll(c => c.ActiveTurret == null && c.isActiveAndEnabled);

                // Bases 1000 units or more from the hit point are never picked; if none is closer,
                // null is returned.
                float bestDistance = 1000;
                foreach (MergeTurretBase emptySpot in free)
                {
                    float d = Vector3.Distance(emptySpot.transform.position, hit.point);
                    if (d < bestDistance)
                    {
                        mergeTurretBase = emptySpot;
                        bestDistance = d;
                    }
                }
            }

            return mergeTurretBase;
        }

        /// <summary>
        /// Walks the UI raycast results from the topmost down. The first result with no T in its
        /// parents ends the search with null, so an item under other UI is not found; a result
        /// equal to toIgnore is skipped and the next one tried.
        /// </summary>
        private T GetHitGraphic<T>(T toIgnore = null) where T : class
        {
            PointerEventData pointerData = new PointerEventData(EventSystem.current)
            {
                position = Input.mousePosition,
                pointerId = -1
            };

            var hitObjects = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointerData, hitObjects);

            foreach (RaycastResult result in hitObjects)
            {
                T target = result.gameObject.GetComponentInParent<T>();
                if (target == null)
                {
                    return null;
                }

                if (target != toIgnore)
                {
                    return target;
                }
            }

            return null;
        }

        protected override void InternalInit()
        {
            AnalyticsManager.SetMaxRobotLevel(MergeProgress.Instance.HighestUpgradeLevel);
        }

        protected override void InternalOnDestroy()
        {
        }
        
        /// <summary>
        /// The item's slot data gives the id of the base that holds the turret, and AssignTurret(0)
        /// clears that base before the item is marked back in the UI.
        /// </summary>
        public void ReturnTurretToUI(MergeTurretInstanceUi clickedInstance)
        {
            MergeTurretBase placedTurret = TurretManager.instance.GetTurretById(MergeProgress.Instance.GetInventorySlotData(clickedInstance.Owner.SlotIndex).TurretId);
            placedTurret.AssignTurret(0);
            
            ParticleSystem returnParticles = Instantiate(_returnParticlesPrefab, transform);
            returnParticles.transform.position = Camera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(placedTurret.transform.position)); // converting screen position to world point with the maincam, then to world pos with the merge cam (_マ_)

            
            Vector3 pos = clickedInstance.transform.position;
            // The particles travel toward the UI item's world position on an ease-in curve.
            LeanTween.move(returnParticles.gameObject, pos, 0.23f)
                .setEaseInCirc()
                .setOnComplete(() =>
                {
                    returnParticles.Stop();
                });
            // Destroys the particles' object after 1 second; the tween has stopped emission by 0.23
            // seconds.
            Destroy(returnParticles.gameObject, 1f);
            
            clickedInstance.Owner.Set(clickedInstance.Level, true);
        }

        public void TurretInstanceClicked(MergeTurretInstanceUi clickedInstance)
        {
            // A chest item is set to its own level with two extra flags, and the tutorial is told
            // only while it is not yet done.
            if (clickedInstance.IsInChest)
            {
                clickedInstance.SetLevel(clickedInstance.Level, true, false);

                if (MergeProgress.Instance.DidTutorial)
                {
                    return;
                }

                TutorialManager.instance.ChestOpened();
            }
            else
            {
                // Empty items and items without a placed turret are ignored; any other click
                // recalls the placed turret.
                if (clickedInstance.Level <= 0 || clickedInstance.IsAvailable)
                {
                    return;
                }

                ReturnTurretToUI(clickedInstance);
            }
        }
    }
}
