// Stands in for DOTween (Demigiant, namespace DG.Tweening): tweens that a hidden behaviour advances with
// Time.deltaTime, eased, looped, ending exactly on their target value, then OnComplete once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public class Tween
    {
        private readonly object target;
        private readonly float duration;
        private readonly Action startup;
        private readonly Action<float> apply;
        private Ease ease = Ease.OutQuad; // DOTween's default ease
        private int loops = 1;
        private LoopType loopType;
        private Action onComplete;
        private Action onStepComplete;
        private float elapsed;
        private int completedLoops;
        private bool started;
        internal bool playing = true;

        private Tween(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
            DOTweenDriver.Instance.tweens.Add(this);
        }

        /// <summary>
        /// A tween from the getter's value when the tween starts (its first step) to endValue; the
        /// first and last steps set the start and end values exactly.
        /// </summary>
        internal static Tween Create<T>(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            T start = default;
            return new Tween(target, duration, () => start = getter(),
                t => setter(t >= 1f ? endValue : t <= 0f ? start : lerp(start, endValue, t)));
        }

        internal static float Lerp(float from, float to, float t)
        {
            return from + (to - from) * t;
        }

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>Called at the end of every loop, the last one included.</summary>
        public Tween OnStepComplete(Action action)
        {
            onStepComplete = action;
            return this;
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        /// <summary>loops -1 repeats for ever.</summary>
        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tween Pause()
        {
            playing = false;
            return this;
        }

        /// <summary>Advances the tween; true once it is over (completed, or its target destroyed).</summary>
        internal bool Update(float deltaTime)
        {
            if (target is UnityEngine.Object unityTarget && unityTarget == null)
            {
                return true; // DOTween's safe mode kills a tween whose target is gone
            }
            if (!playing)
            {
                return false;
            }
            if (!started)
            {
                started = true;
                startup();
            }
            elapsed += deltaTime;
            while (elapsed >= duration)
            {
                apply(Backwards ? 0f : 1f);
                completedLoops++;
                onStepComplete?.Invoke();
                if (loops >= 0 && completedLoops >= loops)
                {
                    onComplete?.Invoke();
                    return true;
                }
                elapsed -= duration;
            }
            float position = elapsed / duration;
            apply(Eased(Backwards ? 1f - position : position));
            return false;
        }

        /// <summary>A Yoyo loop runs every other loop from the end back to the start.</summary>
        private bool Backwards => loopType == LoopType.Yoyo && completedLoops % 2 == 1;

        private float Eased(float t)
        {
            switch (ease)
            {
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2f - t);
                default:
                    return t;
            }
        }
    }

    public static class DOTween
    {
        public static Tween To(Func<int> getter, Action<int> setter, int endValue, float duration)
        {
            return Tween.Create(null, getter, setter, endValue, duration, (from, to, t) => (int)Math.Round(Tween.Lerp(from, to, t)));
        }

        public static void PlayAll()
        {
            DOTweenDriver.Instance.tweens.ForEach(tween => tween.playing = true);
        }

        public static void PauseAll()
        {
            DOTweenDriver.Instance.tweens.ForEach(tween => tween.playing = false);
        }
    }

    public static class DOVirtual
    {
        /// <summary>Tweens a value from one number to another, handing it to onVirtualUpdate at each step.</summary>
        public static Tween Float(float from, float to, float duration, Action<float> onVirtualUpdate)
        {
            return Tween.Create(null, () => from, onVirtualUpdate, to, duration, Tween.Lerp);
        }
    }

    /// <summary>The hidden behaviour that runs the tweens, made on first use (again after a reset destroyed it).</summary>
    internal sealed class DOTweenDriver : MonoBehaviour
    {
        private static DOTweenDriver instance;

        internal readonly List<Tween> tweens = new List<Tween>();

        internal static DOTweenDriver Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("[DOTween]");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<DOTweenDriver>();
                }
                return instance;
            }
        }

        // LateUpdate, so a tween made in this frame's Update or coroutines takes its first step (a
        // zero duration one completes) in the same frame.
        private void LateUpdate()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                bool over;
                try
                {
                    over = tween.Update(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    over = true;
                }
                if (over)
                {
                    tweens.Remove(tween);
                }
            }
        }
    }
}
