// Stand-in for UnityEngine.UI (Unity engine): widgets as state holders; the host fires their events.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material { get; set; }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// Setting value fires no event in this stub, while Unity's Slider invokes onValueChanged
        /// when the value changes.
        /// </summary>
        float m_Value;

        // within the default range 0..1
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }

        public string text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();
    }

    public class ScrollRect : MonoBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        float m_Horizontal;

        public Vector2 velocity;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        // Moving the content reports the new normalized position.
        public float horizontalNormalizedPosition
        {
            get => m_Horizontal;
            set { if (value == m_Horizontal) return; m_Horizontal = value; onValueChanged.Invoke(new Vector2(value, 0f)); }
        }
    }

    public class GridLayoutGroup : MonoBehaviour { }

    public class RectMask2D : MonoBehaviour { }
}
