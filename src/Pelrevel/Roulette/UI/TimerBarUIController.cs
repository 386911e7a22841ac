/*
 * Countdown that drains an image's fill from 1 to 0 over the duration, replacing the base Update
 * with one that also refreshes the fill each frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pelrevel.Roulette.UI
{
    public class TimerBarUIController : Timer
    {
        [SerializeField]
        private Image image;

        protected override void Update()
        {
            if (!IsActive) return;

            CurrentTime += Time.deltaTime;

            // The fill is the remaining fraction, clamped at 0; a 20 s duration after 5 s gives
            // 0.75.
            image.fillAmount = Mathf.Max(0f, (Duration - CurrentTime) / Duration);

            if (!(CurrentTime >= Duration)) return;

            image.fillAmount = 0f;
            StopTimer();
        }

        public override void Init()
        {
            base.Init();
            image.fillAmount = 1f;
        }

        public override void StartTimer(float duration)
        {
            base.StartTimer(duration);
            image.fillAmount = 1f;
        }
    }
}
