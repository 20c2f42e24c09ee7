/*
 * Base class for one animated element of a screen. AnimateOut returns how long its exit takes, and
 * the animator waits for that long.
 */
using UnityEngine;

namespace UI
{
    public abstract class ScreenAnimation : MonoBehaviour
    {
        public bool SkipEntrance;
        public bool PlayOnEnable;

        protected abstract void OnEnable();
        public abstract void Animate(float delay, bool skip = false);
        public abstract float AnimateOut();
    }
}
