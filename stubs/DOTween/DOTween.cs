// Stand-in for DOTween (DG.Tweening): not DOTween, only the members that the game's code calls.
// Tweens advance each frame from a hidden MonoBehaviour, as DOTween's own does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// A runner made on the first Add advances each tween every frame: it waits out its delay,
    /// applies progress from 0 to 1, then calls its completion action and is dropped.
    /// </summary>
    public class Tween
    {
        internal float delay, duration, elapsed;
        internal Action<float> apply;
        internal Action complete;

        // Returns true once the tween has run to its end.
        internal bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            if (elapsed < delay) return false;
            var progress = duration <= 0 ? 1f : Mathf.Min(1f, (elapsed - delay) / duration);
            apply?.Invoke(progress);
            if (progress < 1f) return false;
            complete?.Invoke();
            return true;
        }
    }

    public class Tweener : Tween { }

    public class Sequence : Tween
    {
        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }
    }

    public static class DOTween
    {
        private static TweenRunner runner;

        public static Sequence Sequence() => Add(new Sequence());

        internal static T Add<T>(T tween) where T : Tween
        {
            if (runner == null)
                runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            runner.tweens.Add(tween);
            return tween;
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        private void Update()
        {
            foreach (var tween in tweens.ToArray())
                if (tween.Advance(Time.deltaTime))
                    tweens.Remove(tween);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Scales from the scale that the transform has when the tween starts, after its delay.</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3? from = null;
            var end = Vector3.one * endValue;
            return DOTween.Add(new Tweener
            {
                duration = duration,
                apply = t =>
                {
                    from ??= target.localScale;
                    // Progress is applied linearly here, unlike DOTween, whose default ease is
                    // OutQuad.
                    target.localScale = from.Value + (end - from.Value) * t;
                }
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.delay = delay;
            return tween;
        }

        public static T OnComplete<T>(this T tween, Action action) where T : Tween
        {
            tween.complete = action;
            return tween;
        }
    }
}
