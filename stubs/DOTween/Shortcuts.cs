// Stands in for DOTween's shortcut extensions (DG.Tweening): tweens of Transform, CanvasGroup and Image
// values, started from the value they hold when the tween starts.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Tween.Create(target, () => target.position, v => target.position = v, endValue, duration, Vector3.Lerp);
        }

        // The callers never snap.
        public static Tween DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            // The snapping argument is ignored here, while DOTween rounds the tweened value to
            // whole numbers when snapping is true.
            return MoveAxis(target, false, false, endValue, duration);
        }

        public static Tween DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return MoveAxis(target, false, true, endValue, duration);
        }

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return MoveAxis(target, true, false, endValue, duration);
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return MoveAxis(target, true, true, endValue, duration);
        }

        /// <summary>Moves x (or y) of the position (or the local position) alone.</summary>
        private static Tween MoveAxis(Transform target, bool local, bool y, float endValue, float duration)
        {
            return Tween.Create(target, () =>
            {
                Vector3 position = local ? target.localPosition : target.position;
                return y ? position.y : position.x;
            }, value =>
            {
                Vector3 position = local ? target.localPosition : target.position;
                if (y) position.y = value; else position.x = value;
                if (local) target.localPosition = position; else target.position = position;
            }, endValue, duration, Tween.Lerp);
        }

        /// <summary>Turns each axis the short way round to the end angles.</summary>
        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Tween.Create(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration,
                (from, to, t) => from + new Vector3(Turn(from.x, to.x), Turn(from.y, to.y), Turn(from.z, to.z)) * t);
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tween.Create(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.Lerp);
        }

        private static float Turn(float from, float to)
        {
            float delta = (to - from) % 360f;
            return delta > 180f ? delta - 360f : delta < -180f ? delta + 360f : delta;
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Tween.Create(target, () => target.alpha, a => target.alpha = a, endValue, duration, Tween.Lerp);
        }

        public static Tween DOColor(this Image target, Color endValue, float duration)
        {
            return Tween.Create(target, () => target.color, c => target.color = c, endValue, duration,
                (from, to, t) => new Color(Tween.Lerp(from.r, to.r, t), Tween.Lerp(from.g, to.g, t), Tween.Lerp(from.b, to.b, t), Tween.Lerp(from.a, to.a, t)));
        }

        public static Tween DOFillAmount(this Image target, float endValue, float duration)
        {
            return Tween.Create(target, () => target.fillAmount, f => target.fillAmount = f, Mathf.Clamp01(endValue), duration, Tween.Lerp);
        }
    }
}
