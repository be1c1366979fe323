// Stand-in for the Unity engine (plain, for running the game's scripts in a console host).
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 position;
        public int pointerId;

        /// <summary>
        /// The event system argument is ignored, while Unity's event data keeps it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        /// <summary>
        /// Carries only the hit object; Unity's result also holds the raycaster module, distance,
        /// depth and sorting values.
        /// </summary>
        public GameObject gameObject;
    }

    public class EventSystem : MonoBehaviour
    {
        private IPointerClickHandler _pressed;

        public static EventSystem current
        {
            get
            {
                foreach (EventSystem eventSystem in FindObjectsOfType<EventSystem>())
                {
                    if (eventSystem.isActiveAndEnabled)
                    {
                        return eventSystem;
                    }
                }
                return null;
            }
        }

        // Active, enabled graphics with raycastTarget under the point, front-most (drawn last) first;
        // graphics at or behind the UI camera's near plane are skipped.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            Camera uiCamera = UiCamera();
            var drawOrder = new List<Graphic>();
            foreach (GameObject go in EngineHost.SceneObjects)
            {
                if (go.transform.parent == null)
                {
                    CollectGraphics(go.transform, drawOrder);
                }
            }
            for (int i = drawOrder.Count - 1; i >= 0; i--)
            {
                Graphic graphic = drawOrder[i];
                if (!graphic.isActiveAndEnabled || !graphic.raycastTarget || !graphic.ContainsScreenPoint(eventData.position))
                {
                    continue;
                }
                if (uiCamera != null && uiCamera.WorldToScreenPoint(graphic.transform.position).z <= uiCamera.nearClipPlane)
                {
                    continue;
                }
                raycastResults.Add(new RaycastResult { gameObject = graphic.gameObject });
            }
        }

        private static void CollectGraphics(Transform t, List<Graphic> drawOrder)
        {
            if (!t.gameObject.activeSelf)
            {
                return;
            }
            Graphic graphic = t.GetComponent<Graphic>();
            if (graphic != null)
            {
                drawOrder.Add(graphic);
            }
            for (int i = 0; i < t.childCount; i++)
            {
                CollectGraphics(t.GetChild(i), drawOrder);
            }
        }

        // The first enabled camera that is not Camera.main.
        private static Camera UiCamera()
        {
            Camera main = Camera.main;
            foreach (Camera camera in FindObjectsOfType<Camera>())
            {
                if (camera.isActiveAndEnabled && camera != main)
                {
                    return camera;
                }
            }
            return null;
        }

        // A press and a release whose first hits lead to the same click handler make a click.
        private void Update()
        {
            // Unity passes clicks through an input module and also raises pointer down, up, enter,
            // exit and drag events. Here the event system itself turns left-button presses into
            // clicks, and no other pointer event is sent.
            if (!Input.GetMouseButtonDown(0) && !Input.GetMouseButtonUp(0))
            {
                return;
            }
            var eventData = new PointerEventData(this) { position = Input.mousePosition };
            var results = new List<RaycastResult>();
            RaycastAll(eventData, results);
            IPointerClickHandler handler = results.Count > 0 ? ClickHandler(results[0].gameObject) : null;
            if (Input.GetMouseButtonDown(0))
            {
                _pressed = handler;
            }
            if (Input.GetMouseButtonUp(0))
            {
                IPointerClickHandler pressed = _pressed;
                _pressed = null;
                if (handler != null && handler == pressed)
                {
                    try
                    {
                        handler.OnPointerClick(eventData);
                    }
                    catch (Exception exception)
                    {
                        Debug.LogException(exception);
                    }
                }
            }
        }

        private static IPointerClickHandler ClickHandler(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                IPointerClickHandler handler = t.GetComponent<IPointerClickHandler>();
                if (handler != null && (!(handler is Behaviour behaviour) || behaviour.isActiveAndEnabled))
                {
                    return handler;
                }
            }
            return null;
        }
    }
}
