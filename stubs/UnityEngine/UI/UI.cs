// Stand-in for Unity's UI (UnityEngine.UI) and its event system interfaces: components that hold what they show and the buttons' click events.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class PointerEventData { }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;

        /// <summary>
        /// Gives null when the object's transform is a plain Transform. In Unity, a UI graphic
        /// always has a RectTransform.
        /// </summary>
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent { }
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        public float value { get; set; }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    public class ScrollRect : UIBehaviour
    {
        float position = 1f;

        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        /// <summary>Scrolling the list (by a drag, or by setting the position) tells onValueChanged.</summary>
        public float verticalNormalizedPosition
        {
            get => position;
            set
            {
                if (position == value) return;
                position = value;
                onValueChanged.Invoke(new Vector2(0, value));
            }
        }

        public class ScrollRectEvent : UnityEvent<Vector2> { }
    }
}
