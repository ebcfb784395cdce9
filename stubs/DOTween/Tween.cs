// Stand-in for DOTween's Tween/Tweener (DG.Tweening): a tween that moves one value from its start to its end over time on the virtual clock, with ease, delay and callbacks.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InSine,
        InOutSine,
        InQuad,
        OutQuad,
        OutCubic,
        OutQuart,
        OutQuint
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal float elapsed;          // time spent past the delay
        internal float delayElapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool isIndependentUpdate;
        internal bool started;
        internal bool killed;
        internal bool completed;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;

        // Sets the value for the eased position 0..1 (the start value is taken when the tween starts).
        internal abstract void Begin();
        internal abstract void Apply(float easedPosition);

        internal bool TargetGone()
        {
            UnityEngine.Object unityTarget = target as UnityEngine.Object;
            // a destroyed Unity object compares equal to null while the reference is still there
            return unityTarget is not null && unityTarget == null;
        }

        // Advances the tween by dt seconds; returns false once it is over.
        internal bool Step(float dt)
        {
            if (killed)
            {
                return false;
            }
            if (TargetGone())
            {
                killed = true;
                return false;
            }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay)
                {
                    return true;
                }
                dt = delayElapsed - delay;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            elapsed += dt;
            float position = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
            Apply(EaseCurve.Evaluate(ease, position));
            Invoke(onUpdate);
            if (killed)
            {
                return false;
            }
            if (position >= 1f)
            {
                completed = true;
                killed = true;
                Invoke(onComplete);
                return false;
            }
            return true;
        }

        internal void Finish()
        {
            if (killed)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            Apply(1f);
            Invoke(onUpdate);
            completed = true;
            killed = true;
            Invoke(onComplete);
        }

        private static void Invoke(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("DOTween callback error: " + e);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal abstract void MakeFrom();
    }

    // One value of type T between a start and an end, read and written through getter/setter.
    internal class TweenerCore<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private T startValue;
        private T endValue;
        private bool fromApplied;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Begin()
        {
            if (!fromApplied)
            {
                startValue = getter();
            }
        }

        internal override void Apply(float easedPosition)
        {
            setter(lerp(startValue, endValue, easedPosition));
        }

        internal override void MakeFrom()
        {
            // the given value becomes the start: jump there now and go back to where the target is
            T current = getter();
            startValue = endValue;
            endValue = current;
            fromApplied = true;
            setter(startValue);
        }
    }

    // A relative move: adds its share of the offset each step, so several of them on one target add up.
    internal class BlendableTweener : Tweener
    {
        private readonly Action<UnityEngine.Vector3> addOffset;
        private UnityEngine.Vector3 by;
        private float appliedPosition;

        internal BlendableTweener(Action<UnityEngine.Vector3> addOffset, UnityEngine.Vector3 by, float duration)
        {
            this.addOffset = addOffset;
            this.by = by;
            this.duration = duration;
        }

        internal override void Begin()
        {
        }

        internal override void Apply(float easedPosition)
        {
            float share = easedPosition - appliedPosition;
            appliedPosition = easedPosition;
            addOffset(by * share);
        }

        internal override void MakeFrom()
        {
            addOffset(by);
            by = by * -1f;
        }
    }

    internal static class EaseCurve
    {
        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            switch (ease)
            {
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.OutCubic:
                    t -= 1f;
                    return t * t * t + 1f;
                case Ease.OutQuart:
                    t -= 1f;
                    return -(t * t * t * t - 1f);
                case Ease.OutQuint:
                    t -= 1f;
                    return t * t * t * t * t + 1f;
                default:
                    return t;
            }
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<T>();

    public delegate void DOSetter<T>(T pNewValue);
}
