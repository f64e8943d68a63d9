using AssetBundles;
using Assets.Scripts.Core_Library.Screen_Management;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BasicUI
{
    /// <summary>
    /// Component that allows controlling the rotation of a screen.  Useful for showing communication with
    /// the server is in process.
    /// </summary>
    public class WaitingSpinner : BasicWaitingSpinner
    {
        /// <summary>
        /// Shows this text after a few seconds.  Useful for letting users know something is wrong with it's been too long.
        /// </summary>
        [SerializeField]
        private Text ConnectionErrorText;

        [SerializeField]
        private Image background;

        /// <summary>
        /// Time that has elapsed since this spinner has been enabled.  Affects color and darkness of background.
        /// </summary>
        [HideInInspector]
        public float timeEnabled;

        [SerializeField]
        private Color defaultColor = new Color(0.188f, 0.961f, 0.961f);

        [SerializeField]
        public float backgroundDarknessFactor = 2.0f;

        #region Asset Bundles

        public Slider DownloadingSlider;
        public TextMeshProUGUI DownloadingStatusText;
        #endregion

        private Color defaultBackgroundColor;

        private void Awake()
        {
            defaultBackgroundColor = background.color;
        }

        private void OnEnable()
        {
            timeEnabled = 0.0f;
            // Resets the timer and applies the colors at once, so a reused spinner does not keep
            // last time's red.
            Update();
        }

        protected override void Update()
        {
            //Base to handle rotation
            base.Update();

            //Increment by deltatime
            timeEnabled += Time.deltaTime;

            //Fade from defaultColor to red
            if (waitingSpinner.NonNull())
            {
                // Redness ramps up over 10 s: 0.5 at 5 s, capped at 1. Past 0.3 (3 s), and only
                // for connection waits, the spinner turns from yellow toward red.
                float redness = Mathf.Min(1.0f, timeEnabled / 10.0f);
                if (redness > 0.3f && ScreenDirector.Director != null && ScreenDirector.Director.IsNonConnectionBasedWaitingShield == false)
                {
                    waitingSpinner.color = new Color(1.0f, 1.0f - redness, 0.0f);
                }
                else
                {
                    waitingSpinner.color = defaultColor;
                }

                //Reveal connection troubles message and background dimmer if we've been waiting for a long time.
                if (ScreenDirector.Director != null && ScreenDirector.Director.IsNonConnectionBasedWaitingShield == false)
                {
                    // The error text shows from 5 s on. Background alpha is redness /
                    // backgroundDarknessFactor, so with the default of 2 it is 0.5 at 10 s.
                    ConnectionErrorText.NullSafeSetActive(timeEnabled >= 5.0f);
                    background.color =
                        new Color(background.color.r, background.color.g, background.color.b,
                            redness / backgroundDarknessFactor);
                }
                else
                {
                    ConnectionErrorText.NullSafeSetActive(false);
                    // Non-connection waits restore the background color captured in Awake.
                    background.color = defaultBackgroundColor;
                }
            }

            //Update labels for asset bundle downloads.  We only want to do so if at least one asset bundle is still downloading.
            if (ScreenDirector.Director.NonNull() && AssetBundleManager.AllAssetBundlesCached == false)
            {
                // Only reached while some bundle is not cached. Each widget shows only while
                // progress is strictly between 0 and 1.
                var downloadProgress = ScreenDirector.Director.ScreenDownloadingProgress;
                if (DownloadingSlider.NonNull())
                {
                    DownloadingSlider.NullSafeSetActive(downloadProgress > 0.0f && downloadProgress < 1.0f);
                    DownloadingSlider.value = downloadProgress;
                }

                if (DownloadingStatusText.NonNull())
                {
                    DownloadingStatusText.NullSafeSetActive(downloadProgress > 0.0f && downloadProgress < 1.0f);
                    
                }
            }
            else
            {
                // Hidden when there is no director or every bundle is already cached.
                DownloadingSlider.NullSafeSetActive(false);
                DownloadingStatusText.NullSafeSetActive(false);
            }
        }
    }
}
