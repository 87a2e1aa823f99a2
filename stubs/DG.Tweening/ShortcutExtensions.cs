// Stand-in for the DOTween library: the shortcut methods (DOMove, DOScale, DORotate, DOFade, DOColor, DOAnchorPos...).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    // Each shortcut tweens from the target's value when the tween starts (after its delay) to the end
    // value; the object it is called on is the target for DOTween.Kill and DOTween.IsTweening.
    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOTween's DOMove takes an optional snapping flag that rounds values to whole numbers.
        /// This stub has no snapping parameter, and neither do its other move, anchor and punch
        /// shortcuts, so a call that passes one will not compile here.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Make(target, duration, () => target.position, v => target.position = v, endValue, Vector3.LerpUnclamped);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Tweener.Make(target, duration, () => target.position.x, v => { Vector3 p = target.position; p.x = v; target.position = p; }, endValue, Tweener.LerpFloat);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Tweener.Make(target, duration, () => target.position.y, v => { Vector3 p = target.position; p.y = v; target.position = p; }, endValue, Tweener.LerpFloat);
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration)
        {
            return Tweener.Make(target, duration, () => target.position.z, v => { Vector3 p = target.position; p.z = v; target.position = p; }, endValue, Tweener.LerpFloat);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Make(target, duration, () => target.localPosition, v => target.localPosition = v, endValue, Vector3.LerpUnclamped);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Tweener.Make(target, duration, () => target.localPosition.x, v => { Vector3 p = target.localPosition; p.x = v; target.localPosition = p; }, endValue, Tweener.LerpFloat);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Tweener.Make(target, duration, () => target.localPosition.y, v => { Vector3 p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, Tweener.LerpFloat);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Make(target, duration, () => target.localScale, v => target.localScale = v, endValue, Vector3.LerpUnclamped);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Tweener.Make(target, duration, () => target.localScale.x, v => { Vector3 s = target.localScale; s.x = v; target.localScale = s; }, endValue, Tweener.LerpFloat);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Tweener.Make(target, duration, () => target.localScale.y, v => { Vector3 s = target.localScale; s.y = v; target.localScale = s; }, endValue, Tweener.LerpFloat);
        }

        // Fast: to Quaternion.Euler(endValue) the short way round on each axis.
        // LocalAxisAdd: turns by endValue (euler degrees) around the object's own axes.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.Fast)
            {
                return Tweener.Make(target, duration, () => target.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, LerpAngles);
            }
            return Tweener.Custom(target, duration, () =>
            {
                Quaternion start = target.rotation;
                return t => target.rotation = start * Quaternion.Euler(endValue * t);
            }, () =>
            {
                Quaternion start = target.rotation;
                target.rotation = start * Quaternion.Euler(endValue);
                return t => target.rotation = start * Quaternion.Euler(endValue * (1 - t));
            });
        }

        // Shakes the local position around its start value, decaying, and ends exactly on it.
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return Tweener.Custom(target, duration, () =>
            {
                Vector3 start = target.localPosition;
                return t =>
                {
                    float u = Mathf.Clamp01(t);
                    float swing = MathF.Sin(u * Math.Max(1, vibrato) * MathF.PI);
                    if (swing < 0)
                    {
                        swing *= elasticity;
                    }
                    target.localPosition = start + punch * (swing * (1 - u));
                };
            }, null);
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return Tweener.Make(target, duration, () => target.color, c => target.color = c, endValue, Color.LerpUnclamped);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Tweener.Make(target, duration, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, Tweener.LerpFloat);
        }

        static Vector3 LerpAngles(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + Mathf.DeltaAngle(a.x, b.x) * t, a.y + Mathf.DeltaAngle(a.y, b.y) * t, a.z + Mathf.DeltaAngle(a.z, b.z) * t);
        }
    }

    // The UI shortcuts: anchored position of a RectTransform, colour and alpha of a Text or Image.
    public static class ShortcutExtensionsUI
    {
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return Tweener.Make(target, duration, () => target.anchoredPosition.x, v => { Vector2 p = target.anchoredPosition; p.x = v; target.anchoredPosition = p; }, endValue, Tweener.LerpFloat);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return Tweener.Make(target, duration, () => target.anchoredPosition.y, v => { Vector2 p = target.anchoredPosition; p.y = v; target.anchoredPosition = p; }, endValue, Tweener.LerpFloat);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Tweener.Make(target, duration, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, Tweener.LerpFloat);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Tweener.Make(target, duration, () => target.color, c => target.color = c, endValue, Color.LerpUnclamped);
        }
    }
}
