using UnityEngine;

using DG.Tweening;

namespace UI
{
    /// <summary>
    /// Scales its object up from zero on entrance and back to zero on the way out.
    /// </summary>
    public class ScaleScreenAnimation : ScreenAnimation
    {
        [SerializeField] private float duration = 0.3f;

        protected override void OnEnable()
        {
            if (PlayOnEnable)
                Animate(0f);
        }

        public override void Animate(float delay, bool skip = false)
        {
            if (skip)
            {
                transform.localScale = Vector3.one;
                return;
            }

            transform.localScale = Vector3.zero;
            transform.DOScale(1f, duration).SetDelay(delay);
        }

        public override float AnimateOut()
        {
            transform.DOScale(0f, duration);
            return duration;
        }
    }
}
