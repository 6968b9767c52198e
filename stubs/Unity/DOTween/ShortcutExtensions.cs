// Stands in for DOTween's shortcut extensions on Transform and Graphic (Image, SkeletonGraphic): the ones the game calls.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly System.Random shakeRandom = new System.Random(1);

        /// <summary>
        /// snapping is ignored here and in the local moves below, whereas in DOTween a true value
        /// makes the tween round its values to integers.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(t, duration, () => t.position, v => t.position = v, endValue);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(t, duration, () => t.localPosition, v => t.localPosition = v, endValue);
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return To(t, duration, () => t.localPosition.x, x => { Vector3 p = t.localPosition; p.x = x; t.localPosition = p; }, endValue);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return To(t, duration, () => t.localPosition.y, y => { Vector3 p = t.localPosition; p.y = y; t.localPosition = p; }, endValue);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return To(t, duration, () => t.localScale, v => t.localScale = v, endValue);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleZ(this Transform t, float endValue, float duration)
        {
            return To(t, duration, () => t.localScale.z, z => { Vector3 s = t.localScale; s.z = z; t.localScale = s; }, endValue);
        }

        // Shakes localScale by up to strength, fading out, and ends on the start scale.
        public static Tweener DOShakeScale(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90)
        {
            // vibrato and randomness are ignored, and each update draws a new offset for each
            // axis; in DOTween, vibrato sets how many times the target shakes.
            Vector3 from = Vector3.zero;
            return TweenRunner.Add(new Tweener(t, duration, () => from = t.localScale, e =>
            {
                float k = 1 - e;
                t.localScale = new Vector3(from.x + Shake() * strength.x * k, from.y + Shake() * strength.y * k, from.z + Shake() * strength.z * k);
            })).SetEase(Ease.Linear);
        }

        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return To(g, duration, () => g.color.a, a => { Color c = g.color; c.a = a; g.color = c; }, endValue);
        }

        static float Shake() { return (float)(shakeRandom.NextDouble() * 2 - 1); }

        static Tweener To(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            Vector3 from = Vector3.zero;
            return TweenRunner.Add(new Tweener(target, duration, () => from = get(), e => set(from + (end - from) * e)));
        }

        static Tweener To(UnityEngine.Object target, float duration, Func<float> get, Action<float> set, float end)
        {
            float from = 0;
            return TweenRunner.Add(new Tweener(target, duration, () => from = get(), e => set(from + (end - from) * e)));
        }
    }
}
