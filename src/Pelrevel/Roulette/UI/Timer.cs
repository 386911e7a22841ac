/*
 * Abstract countdown base: StartTimer sets the duration and activates the timer, and Update adds
 * frame time until CurrentTime reaches Duration and then stops. LastRefreshTime marks the last
 * tick, advanced once more than RefreshRate seconds have passed, for subclasses that update a
 * display per tick. Subclasses extend Init and StartTimer and replace Update.
 */
using UnityEngine;

namespace Pelrevel.Roulette.UI
{
    public abstract class Timer : MonoBehaviour
    {
        protected bool IsActive;

        protected const float RefreshRate = 1f;
        protected float Duration;
        protected float CurrentTime;
        protected float LastRefreshTime;

        protected virtual void Update()
        {
            if (!IsActive) return;

            CurrentTime += Time.deltaTime;

            if (CurrentTime >= Duration)
            {
                StopTimer();
            }

            if (CurrentTime > LastRefreshTime + RefreshRate)
            {
                LastRefreshTime = CurrentTime;
            }
        }

        public virtual void Init()
        {
            IsActive = false;
        }

        public virtual void StartTimer(float duration)
        {
            Duration = duration;
            CurrentTime = 0f;
            LastRefreshTime = 0f;
            IsActive = true;
        }

        protected void StopTimer()
        {
            IsActive = false;
        }

        /// <summary>
        /// Hook with no effect in the base class.
        /// </summary>
        public virtual void ReachedLockIn()
        {
        }
    }
}
