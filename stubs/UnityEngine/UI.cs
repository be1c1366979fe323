// Stand-in for the Unity engine (plain, for running the game's scripts in a console host).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Placed in screen pixels: the RectTransform's world position is the centre, sizeDelta (times the
    // world scale) the size.
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform => GetComponent<RectTransform>();

        internal bool ContainsScreenPoint(Vector2 point)
        {
            RectTransform rect = rectTransform;
            if (rect == null)
            {
                return false;
            }
            Vector3 centre = rect.position;
            Vector3 scale = rect.lossyScale;
            float halfWidth = Mathf.Abs(rect.sizeDelta.x * scale.x) / 2f;
            float halfHeight = Mathf.Abs(rect.sizeDelta.y * scale.y) / 2f;
            return Mathf.Abs(point.x - centre.x) <= halfWidth && Mathf.Abs(point.y - centre.y) <= halfHeight;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] private float _fillAmount = 1f;

        public float fillAmount
        {
            get => _fillAmount;
            set => _fillAmount = Mathf.Clamp01(value);
        }
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor;
        public Color disabledColor;

        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = Color.white,
            disabledColor = new Color(0.78431f, 0.78431f, 0.78431f, 0.5f)
        };
    }

    public class Selectable : MonoBehaviour
    {
        /// <summary>
        /// Changing interactable here alters no colours; Unity's Selectable tints its target
        /// graphic with the ColorBlock's disabled colour when it becomes false.
        /// </summary>
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        [SerializeField] private Graphic _targetGraphic;

        // Like the engine, the graphic on the same object when none was given.
        public Graphic targetGraphic
        {
            get
            {
                if (_targetGraphic == null)
                {
                    _targetGraphic = GetComponent<Graphic>();
                }
                return _targetGraphic;
            }
            set => _targetGraphic = value;
        }

        public Image image
        {
            get => targetGraphic as Image;
            set => targetGraphic = value;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => _onClick;
            set => _onClick = value;
        }

        /// <summary>
        /// The event data is ignored here, so any pointer button triggers onClick; Unity's Button
        /// reacts only to the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable)
            {
                _onClick.Invoke();
            }
        }
    }

    // Places the active children of its RectTransform in LateUpdate: child i in row i / columns and
    // column i % columns, from the top-left corner of the container's rect; each child's sizeDelta = cellSize.
    public class GridLayoutGroup : MonoBehaviour
    {
        public enum Constraint
        {
            Flexible = 0,
            FixedColumnCount = 1,
            FixedRowCount = 2
        }

        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing = Vector2.zero;
        public Constraint constraint = Constraint.Flexible;
        public int constraintCount = 2;

        private void LateUpdate()
        {
            RectTransform container = GetComponent<RectTransform>();
            int count = 0;
            foreach (Transform child in container)
            {
                if (child.gameObject.activeSelf)
                {
                    count++;
                }
            }
            int columns = Columns(container.sizeDelta.x, count);
            int index = 0;
            foreach (Transform child in container)
            {
                if (!child.gameObject.activeSelf)
                {
                    continue;
                }
                float x = -container.sizeDelta.x / 2f + (index % columns) * (cellSize.x + spacing.x) + cellSize.x / 2f;
                float y = container.sizeDelta.y / 2f - (index / columns) * (cellSize.y + spacing.y) - cellSize.y / 2f;
                child.localPosition = new Vector3(x, y, 0f);
                RectTransform rect = child.GetComponent<RectTransform>();
                if (rect != null)
                {
                    rect.sizeDelta = cellSize;
                }
                index++;
            }
        }

        private int Columns(float width, int count)
        {
            switch (constraint)
            {
                case Constraint.FixedColumnCount:
                    return Mathf.Max(1, constraintCount);
                case Constraint.FixedRowCount:
                    return Mathf.Max(1, Mathf.CeilToInt(count / (float)Mathf.Max(1, constraintCount)));
                default:
                    return Mathf.Max(1, Mathf.FloorToInt((width + spacing.x) / (cellSize.x + spacing.x)));
            }
        }
    }
}
