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
        public Vector2 velocity;

        public void StopMovement()
        {
            velocity = Vector2.zero;
        }

        // Scrollable width: content width minus the width of this view's own RectTransform.
        float HiddenWidth()
        {
            RectTransform viewport = transform as RectTransform;
            float viewportWidth = viewport != null ? viewport.rect.width : 0f;
            return content.rect.width - viewportWidth;
        }

        public float horizontalNormalizedPosition
        {
            get
            {
                if (content == null)
                {
                    return 0f;
                }
                float hidden = HiddenWidth();
                return hidden > 0f ? -content.anchoredPosition.x / hidden : 0f;
            }
            set
            {
                if (content != null)
                {
                    content.anchoredPosition = new Vector2(-HiddenWidth() * value, content.anchoredPosition.y);
                }
                onValueChanged.Invoke(new Vector2(value, 0f));
            }
        }
    }
}
