/*
 * Countdown that shows whole seconds as a two-digit number beside an image that turns
 * lockinImageColor when ReachedLockIn is called. StartTimer shows the starting value. Update
 * lowers it by one each time more than RefreshRate seconds pass and shows 00 when the duration
 * runs out. Init hides the image, clears the text and restores the default colour.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Logger = Pelrevel.Utils.Logging.Logger;

namespace Pelrevel.Roulette.UI
{
    public class TimerWithNumberDisplay : Timer
    {
        public TMP_Text text;

        public Image image;

        public Color lockinImageColor = Color.red;
        public Color defaultImageColor = Color.white;


        /// <summary>
        /// Seconds left to display; lowered in whole steps rather than derived from CurrentTime.
        /// </summary>
        private float _displayValue;


        private void Awake()
        {
            if (text == null)
            {
                Logger.LogError(this, "text is not set.");
            }

            if (image == null)
            {
                Logger.LogError(this, "image is not set.");
            }
        }

        protected override void Update()
        {
            if (IsActive)
            {
                CurrentTime += Time.deltaTime;

                if (CurrentTime >= Duration)
                {
                    text.text = $"{0:D2}";
                    StopTimer();
                }

                // A tick needs strictly more than one second since the last one; StartTimer(10)
                // shows 10, then 09 on the first frame past 1 s, 08 past the next second, and so
                // on.
                if (CurrentTime > LastRefreshTime + RefreshRate)
                {
                    _displayValue -= 1f;
                    text.text = ((int)_displayValue).ToString("D2");
                    LastRefreshTime = CurrentTime;
                }
            }
        }

        public override void Init()
        {
            base.Init();
            image.enabled = false;
            text.text = "";
            SetImageColor(defaultImageColor);
        }

        public override void StartTimer(float duration)
        {
            Logger.Log(this, "Starting Timer");
            image.enabled = true;
            _displayValue = duration;
            // The cast truncates and D2 pads to two digits, so 9.7 shows as 09 and 5 as 05.
            text.text = ((int)_displayValue).ToString("D2");
            base.StartTimer(duration);
        }

        public void SetImageColor(Color color)
        {
            image.color = color;
        }

        public override void ReachedLockIn()
        {
            SetImageColor(lockinImageColor);
        }
    }
}
