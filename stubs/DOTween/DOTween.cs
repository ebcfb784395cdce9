// Stand-in for DOTween's DOTween class (DG.Tweening): makes generic tweens and runs every live tween once per frame on the virtual clock (UnityEngine.Engine.onUpdate).
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            UnityEngine.Engine.onUpdate += Update;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return (Tweener)Add(new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return (Tweener)Add(new TweenerCore<int>(getter, setter, endValue, duration, (a, b, t) => (int)System.Math.Round(a + (b - a) * (double)t)));
        }

        internal static Tween Add(Tween tween)
        {
            tweens.Add(tween);
            return tween;
        }

        // Kills the tweens of a target; with complete they first jump to their end.
        internal static int KillTarget(object target, bool complete)
        {
            int count = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.killed && ReferenceEquals(tween.target, target))
                {
                    if (complete)
                    {
                        tween.Finish();
                    }
                    tween.killed = true;
                    count++;
                }
            }
            tweens.RemoveAll(t => t.killed);
            return count;
        }

        private static void Update()
        {
            if (tweens.Count == 0)
            {
                return;
            }
            float scaled = UnityEngine.Time.deltaTime;
            float unscaled = UnityEngine.Time.unscaledDeltaTime;
            foreach (Tween tween in tweens.ToArray())
            {
                try
                {
                    tween.Step(tween.isIndependentUpdate ? unscaled : scaled);
                }
                catch (System.Exception e)
                {
                    // a tween whose getter/setter fails is dropped, like DOTween's safe mode does
                    tween.killed = true;
                    UnityEngine.Debug.LogError("DOTween tween error: " + e);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }
}
