// Stand-in for the DOTween library: the static entry points (DOTween, DOVirtual), the enums and the frame-loop runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InSine,
        OutSine,
        InOutSine,
        OutExpo,
        OutBack,
        OutBounce,
        OutElastic
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast,
        LocalAxisAdd
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenRunner runner;

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Register(s);
            return s;
        }

        // Tweens a plain float through a setter, e.g. Time.timeScale.
        public static Tweener To(Action<float> setter, float startValue, float endValue, float duration)
        {
            float current = startValue;
            return Tweener.Make<float>(null, duration, () => current, v => { current = v; setter(v); }, endValue, Tweener.LerpFloat);
        }

        // Stops every tween of the target; with complete, jumps each to its end and runs its OnComplete.
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null)
            {
                return 0;
            }
            DropIfRunnerGone();
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.IsAlive || t.nested || !ReferenceEquals(t.target, targetOrId))
                {
                    continue;
                }
                count++;
                if (complete && t.loops >= 0)
                {
                    if (!t.started)
                    {
                        t.Begin();
                    }
                    if (t.IsAlive)
                    {
                        t.Finish();
                    }
                }
                t.killed = true;
            }
            tweens.RemoveAll(t => !t.IsAlive || t.nested);
            return count;
        }

        // True while a tween of the target is running or waiting for its delay.
        public static bool IsTweening(object targetOrId)
        {
            if (targetOrId == null)
            {
                return false;
            }
            DropIfRunnerGone();
            foreach (Tween t in tweens)
            {
                if (t.IsAlive && !t.nested && ReferenceEquals(t.target, targetOrId))
                {
                    return true;
                }
            }
            return false;
        }

        internal static void Register(Tween t)
        {
            DropIfRunnerGone();
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                runner = go.AddComponent<DOTweenRunner>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            tweens.Add(t);
        }

        internal static void Unregister(Tween t)
        {
            tweens.Remove(t);
        }

        // The engine's reset destroys the runner between launches: the old launch's tweens go with it.
        static void DropIfRunnerGone()
        {
            if (runner == null)
            {
                runner = null;
                tweens.Clear();
            }
        }

        internal static void Tick(DOTweenRunner caller)
        {
            if (caller != runner)
            {
                return;
            }
            // A snapshot, since callbacks may create, kill or complete tweens during the pass.
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.IsAlive || t.nested)
                {
                    continue;
                }
                try
                {
                    t.Advance(t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (Exception e)
                {
                    t.killed = true;
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => !t.IsAlive || t.nested);
        }
    }

    public static class DOVirtual
    {
        // Calls back after delay seconds; unscaled time unless ignoreTimeScale is false (the library's default is true).
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Tween t = new Tween();
            t.duration = delay;
            t.ease = Ease.Linear;
            t.onComplete = callback;
            t.ignoreTimeScale = ignoreTimeScale;
            DOTween.Register(t);
            return t;
        }
    }

    // Created on first use; advances every tween once per frame.
    public class DOTweenRunner : MonoBehaviour
    {
        void Update()
        {
            DOTween.Tick(this);
        }
    }
}
