// Stand-in for the Unity engine: UI components (graphics, text, images, scroll views) as plain data.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        Color current = Color.white;

        public virtual Color color
        {
            get { return current; }
            set { current = value; }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class ScrollRect : MonoBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        public RectTransform content;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        // No inertia is simulated, so there is no movement to stop.
        public void StopMovement()
        {
        }

        // Scrollable width: content width minus the width of this view's own RectTransform.
        float HiddenWidth()
        {
            return content.rect.width - ((RectTransform)transform).rect.width;
        }

        public float horizontalNormalizedPosition
        {
            set
            {
                content.anchoredPosition = new Vector2(-HiddenWidth() * value, content.anchoredPosition.y);
                onValueChanged.Invoke(new Vector2(value, 0f));
            }
        }
    }
}
