/*
 * Base class for full screens. Initialize hides the screen, Show activates it and plays its child
 * animations, and Hide plays them out before deactivating it and calling the callback. Each frame,
 * pressing Escape calls the subclass's OnBackPressed.
 */
using System;

using UnityEngine;

namespace UI
{
    public abstract class Screen : MonoBehaviour
    {
        protected ScreenController Controller;
        protected ScreenAnimator Animator = new ScreenAnimator();


        public virtual void Initialize(ScreenController controller)
        {
            Controller = controller;
            gameObject.SetActive(false);
        }

        public virtual void Show(bool skipAnimation = false)
        {
            // The screen is activated first because the animator skips animations whose objects
            // are inactive in the hierarchy.
            gameObject.SetActive(true);

            Animator.Setup(transform);
            Animator.Animate(skipAnimation);
        }

        public virtual void Hide(Action callback, bool skipAnimation = false)
        {
            Animator.Setup(transform);

            // With skipAnimation, the screen hides and the callback runs at once, without the out
            // animations.
            if (skipAnimation)
            {
                gameObject.SetActive(false);
                OnHideComplete(callback);
                return;
            }

            Animator.AnimateOut(() =>
            {
                gameObject.SetActive(false);
                OnHideComplete(callback);
            });
        }

        protected virtual void OnHideComplete(Action callback)
        {
            callback?.Invoke();
        }

        protected void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
                OnBackPressed();
        }

        protected abstract void OnBackPressed();
    }
}
