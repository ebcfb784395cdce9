// Stand-in for DOTween's TweenSettingsExtensions (DG.Tweening): the chained settings the game puts on its tweens.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        // isIndependentUpdate: run on unscaled time (ignores Time.timeScale)
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null)
            {
                t.isIndependentUpdate = isIndependentUpdate;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
            {
                t.ease = ease;
            }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.started)
            {
                t.delay = delay;
            }
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onUpdate = action;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onComplete = action;
            }
            return t;
        }

        // The given end value becomes the start: the target jumps there now and tweens back to where it was.
        public static T From<T>(this T t) where T : Tweener
        {
            if (t != null && !t.started)
            {
                t.MakeFrom();
            }
            return t;
        }
    }
}
