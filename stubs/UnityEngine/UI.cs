// Stand-in for Unity's uGUI components in UnityEngine.UI (engine not available here); they hold what a screen shows.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        /// <summary>
        /// Only sizeDelta is set, from the sprite's rect; Unity's also sets anchorMax to anchorMin
        /// and scales by pixels per unit.
        /// </summary>
        public void SetNativeSize()
        {
            if (sprite != null)
                rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;

        protected bool IsClickable() { return interactable && isActiveAndEnabled; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        // Not serialized: a clone gets its own event, as listeners added at run time are not copied.
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        /// <summary>
        /// eventData is ignored, so a click with any mouse button counts; Unity's Button reacts
        /// only to the left one.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsClickable())
                m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public bool isOn;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsClickable())
                isOn = !isOn;
        }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 spacing;
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
    }
}
