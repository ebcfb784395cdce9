// Stand-in for DOTween's shortcut extensions (DG.Tweening ShortcutExtensions and the UI module): DO* tweens on Transform, Camera, CanvasGroup, Image, SpriteRenderer, ScrollRect.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            TweenerCore<T> tween = new TweenerCore<T>(getter, setter, endValue, duration, lerp);
            tween.target = target;
            DOTween.Add(tween);
            return tween;
        }

        private static float LerpFloat(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        private static Vector3 LerpVector(Vector3 a, Vector3 b, float t, bool snapping)
        {
            Vector3 v = new Vector3(LerpFloat(a.x, b.x, t), LerpFloat(a.y, b.y, t), LerpFloat(a.z, b.z, t));
            if (snapping)
            {
                v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
            }
            return v;
        }

        private static Color LerpColor(Color a, Color b, float t)
        {
            return new Color(LerpFloat(a.r, b.r, t), LerpFloat(a.g, b.g, t), LerpFloat(a.b, b.b, t), LerpFloat(a.a, b.a, t));
        }

        private static float Snap(float value, bool snapping)
        {
            return snapping ? (float)Math.Round(value) : value;
        }

        // ---- Transform ----

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.position, v => target.position = v, endValue, duration, (a, b, t) => LerpVector(a, b, t, snapping));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.position.x, x => { Vector3 p = target.position; target.position = new Vector3(x, p.y, p.z); }, endValue, duration, (a, b, t) => Snap(LerpFloat(a, b, t), snapping));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.position.y, y => { Vector3 p = target.position; target.position = new Vector3(p.x, y, p.z); }, endValue, duration, (a, b, t) => Snap(LerpFloat(a, b, t), snapping));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, (a, b, t) => LerpVector(a, b, t, snapping));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; target.localPosition = new Vector3(x, p.y, p.z); }, endValue, duration, (a, b, t) => Snap(LerpFloat(a, b, t), snapping));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; target.localPosition = new Vector3(p.x, y, p.z); }, endValue, duration, (a, b, t) => Snap(LerpFloat(a, b, t), snapping));
        }

        // Turns along the shortest way on each axis (Euler angles in degrees).
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => ToEuler(target.localRotation), e => target.localRotation = Quaternion.Euler(e.x, e.y, e.z), endValue, duration,
                (a, b, t) => new Vector3(LerpAngle(a.x, b.x, t), LerpAngle(a.y, b.y, t), LerpAngle(a.z, b.z, t)));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return Make(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration, (a, b, t) => LerpVector(a, b, t, false));
        }

        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            BlendableTweener tween = new BlendableTweener(d => target.position = target.position + d, byValue, duration);
            tween.target = target;
            DOTween.Add(tween);
            return tween;
        }

        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            BlendableTweener tween = new BlendableTweener(d => target.localPosition = target.localPosition + d, byValue, duration);
            tween.target = target;
            DOTween.Add(tween);
            return tween;
        }

        // ---- Camera, renderers, UI ----

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return Make(target, () => target.orthographicSize, v => target.orthographicSize = v, endValue, duration, LerpFloat);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return Make(target, () => target.color, c => target.color = c, endValue, duration, LerpColor);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Make(target, () => target.alpha, v => target.alpha = v, endValue, duration, LerpFloat);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Make(target, () => target.color.a, a => { Color c = target.color; target.color = new Color(c.r, c.g, c.b, a); }, endValue, duration, LerpFloat);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            if (endValue > 1f)
            {
                endValue = 1f;
            }
            else if (endValue < 0f)
            {
                endValue = 0f;
            }
            return Make(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration, LerpFloat);
        }

        public static Tweener DOVerticalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.verticalNormalizedPosition, v => target.verticalNormalizedPosition = v, endValue, duration, (a, b, t) => Snap(LerpFloat(a, b, t), snapping));
        }

        // Kills the tweens started on this component (with complete they first jump to their end); returns how many.
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.KillTarget(target, complete);
        }

        private static float LerpAngle(float a, float b, float t)
        {
            float delta = (b - a) % 360f;
            if (delta > 180f)
            {
                delta -= 360f;
            }
            else if (delta < -180f)
            {
                delta += 360f;
            }
            return a + delta * t;
        }

        // Unity's Euler order (Z, then X, then Y) read back from a quaternion, in degrees 0..360.
        private static Vector3 ToEuler(Quaternion q)
        {
            double sinX = 2.0 * (q.w * q.x - q.y * q.z);
            sinX = Math.Max(-1.0, Math.Min(1.0, sinX));
            double x = Math.Asin(sinX);
            double y = Math.Atan2(2.0 * (q.w * q.y + q.x * q.z), 1.0 - 2.0 * (q.x * q.x + q.y * q.y));
            double z = Math.Atan2(2.0 * (q.w * q.z + q.x * q.y), 1.0 - 2.0 * (q.x * q.x + q.z * q.z));
            return new Vector3(Degrees(x), Degrees(y), Degrees(z));
        }

        private static float Degrees(double radians)
        {
            float d = (float)(radians * 180.0 / Math.PI) % 360f;
            return d < 0f ? d + 360f : d;
        }
    }
}
