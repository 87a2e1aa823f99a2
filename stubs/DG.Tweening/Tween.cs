// Stand-in for the DOTween library: the tween core (Tween, Tweener, Sequence), eases and the chained settings.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    // A float-progress tween: waits for its delay, then plays duration seconds per loop and feeds the
    // eased progress to apply (set up when it starts, so start values are read after the delay).
    public class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal TweenCallback onStart;
        internal TweenCallback onComplete;
        internal bool ignoreTimeScale;
        internal bool started;
        internal bool completed;
        internal bool killed;
        internal bool nested;
        internal Func<Action<float>> startup;
        internal Action<float> apply;
        float waited;
        float elapsed;

        internal Tween()
        {
        }

        internal bool IsAlive
        {
            get { return !killed && !completed; }
        }

        // Advances by dt seconds. Returns the time left over once finished, or -1 while still running.
        internal float Advance(float dt)
        {
            if (!IsAlive)
            {
                return dt;
            }
            if (target is UnityEngine.Object obj && obj == null)
            {
                killed = true;
                return dt;
            }
            if (!started)
            {
                waited += dt;
                if (waited < delay)
                {
                    return -1;
                }
                dt = waited - delay;
                Begin();
                if (!IsAlive)
                {
                    return dt;
                }
            }
            return Run(dt);
        }

        internal void Begin()
        {
            started = true;
            if (apply == null && startup != null)
            {
                apply = startup();
            }
            if (onStart != null)
            {
                onStart();
            }
        }

        internal virtual float Run(float dt)
        {
            elapsed += dt;
            if (loops < 0 && duration > 0 && elapsed >= 2 * duration)
            {
                // Endless loops: drop whole forward-and-back pairs so the clock stays small.
                elapsed -= 2 * duration * MathF.Floor(elapsed / (2 * duration));
            }
            if (loops >= 0 && elapsed >= duration * loops)
            {
                float left = elapsed - duration * loops;
                Finish();
                return left;
            }
            if (apply != null)
            {
                if (duration <= 0)
                {
                    apply(Eased(1));
                }
                else
                {
                    int loop = (int)(elapsed / duration);
                    float u = (elapsed - loop * duration) / duration;
                    // Yoyo: the 1st, 3rd... loops go forward, the 2nd, 4th... play it back.
                    if (loopType == LoopType.Yoyo && loop % 2 == 1)
                    {
                        u = 1 - u;
                    }
                    apply(Eased(u));
                }
            }
            return -1;
        }

        // Jumps to the end of the last loop, then runs OnComplete (marked complete first, so a Kill
        // from inside the callback does not run it again).
        internal void Finish()
        {
            if (apply != null)
            {
                apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? Eased(0) : Eased(1));
            }
            completed = true;
            if (onComplete != null)
            {
                onComplete();
            }
        }

        internal float Eased(float t)
        {
            if (curve != null)
            {
                return curve.Evaluate(t);
            }
            return EaseValue(ease, t);
        }

        internal static float EaseValue(Ease e, float t)
        {
            const float pi = MathF.PI;
            switch (e)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2 - t);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2 * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) / 2;
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.InOutCubic:
                    return t < 0.5f ? 4 * t * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) * (2 - 2 * t) / 2;
                case Ease.InSine:
                    return 1 - MathF.Cos(t * pi / 2);
                case Ease.OutSine:
                    return MathF.Sin(t * pi / 2);
                case Ease.InOutSine:
                    return (1 - MathF.Cos(t * pi)) / 2;
                case Ease.OutExpo:
                    return t >= 1 ? 1 : 1 - MathF.Pow(2, -10 * t);
                case Ease.OutBack:
                {
                    const float s = 1.70158f;
                    float u = t - 1;
                    return 1 + (s + 1) * u * u * u + s * u * u;
                }
                case Ease.OutBounce:
                {
                    const float n = 7.5625f;
                    const float d = 2.75f;
                    if (t < 1 / d)
                    {
                        return n * t * t;
                    }
                    if (t < 2 / d)
                    {
                        t -= 1.5f / d;
                        return n * t * t + 0.75f;
                    }
                    if (t < 2.5f / d)
                    {
                        t -= 2.25f / d;
                        return n * t * t + 0.9375f;
                    }
                    t -= 2.625f / d;
                    return n * t * t + 0.984375f;
                }
                case Ease.OutElastic:
                    if (t <= 0 || t >= 1)
                    {
                        return t <= 0 ? 0 : 1;
                    }
                    return MathF.Pow(2, -10 * t) * MathF.Sin((t * 10 - 0.75f) * (2 * pi / 3)) + 1;
            }
            return t;
        }
    }

    // A tween of one value of a target; the shortcuts are built through Make.
    public class Tweener : Tween
    {
        // For From(): jumps the target to the end value and returns the apply that tweens back.
        internal Func<Action<float>> from;

        internal static Tweener Make<V>(object target, float duration, Func<V> get, Action<V> set, V end, Func<V, V, float, V> lerp)
        {
            return Custom(target, duration, () =>
            {
                V start = get();
                return t => set(lerp(start, end, t));
            }, () =>
            {
                V current = get();
                set(end);
                return t => set(lerp(end, current, t));
            });
        }

        // startup reads the start value when the tween starts and returns apply(eased t).
        internal static Tweener Custom(object target, float duration, Func<Action<float>> startup, Func<Action<float>> from)
        {
            Tweener tw = new Tweener();
            tw.target = target;
            tw.duration = duration;
            tw.startup = startup;
            tw.from = from;
            DOTween.Register(tw);
            return tw;
        }

        internal static float LerpFloat(float a, float b, float t)
        {
            return a + (b - a) * t;
        }
    }

    // Plays appended tweens and callbacks one after another; appended tweens are driven only by it.
    public class Sequence : Tween
    {
        readonly List<Tween> steps = new List<Tween>();
        int index;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        public Sequence Append(Tween t)
        {
            if (t != null)
            {
                t.nested = true;
                DOTween.Unregister(t);
                steps.Add(t);
            }
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            Tween step = new Tween();
            step.nested = true;
            step.onComplete = callback;
            steps.Add(step);
            return this;
        }

        internal override float Run(float dt)
        {
            while (index < steps.Count)
            {
                float left = steps[index].Advance(dt);
                if (left < 0)
                {
                    return -1;
                }
                dt = left;
                index++;
                if (!IsAlive)
                {
                    return dt;
                }
            }
            Finish();
            return dt;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            t.curve = null;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween
        {
            t.curve = curve;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        // loops: -1 plays for ever (and never completes).
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            t.loopType = loopType;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        // Jumps the target to the end value now and tweens back to the value it had.
        public static T From<T>(this T t) where T : Tweener
        {
            if (t.from != null && !t.started)
            {
                t.apply = t.from();
                t.from = null;
            }
            return t;
        }
    }
}
