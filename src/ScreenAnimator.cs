/*
 * Plays the ScreenAnimation components under a screen: entrances start one after another, and
 * exits are waited for before a callback runs.
 */
using System;

using UnityEngine;

using DG.Tweening;

namespace UI
{
    public class ScreenAnimator
    {
        private ScreenAnimation[] animations;

        public void Setup(Transform parent)
        {
            // Collected once, inactive children included; later Setup calls keep this first list.
            if (animations == null)
                animations = parent.GetComponentsInChildren<ScreenAnimation>(true);
        }

        public void Animate(bool skip = false)
        {
            for (int index = 0; index < animations.Length; index++)
            {
                if (animations[index].SkipEntrance || animations[index].PlayOnEnable || !animations[index].gameObject.activeInHierarchy)
                    continue;

                // The delay follows the component's position in the list, counting skipped ones,
                // so index 3 starts after 0.3 s.
                animations[index].Animate(index * 0.1f, skip);
            }
        }

        public void AnimateOut(Action completeCallback)
        {
            var max = 0f;

            for (int index = 0; index < animations.Length; index++)
            {
                if (animations[index].gameObject.activeInHierarchy)
                    max = Mathf.Max(animations[index].AnimateOut(), max);
            }

            // Waits as long as the longest exit started above, then calls back. With no active
            // animations, the wait is zero.
            var s = DOTween.Sequence();
            s.AppendInterval(max);
            s.OnComplete(() =>
            {
                completeCallback?.Invoke();
            });
        }
    }
}
