/*
 * Runs a list of loading jobs one after another behind a progress bar, then calls a completion
 * callback once they are all done and a minimum time has passed. Jobs are registered before the
 * first Update, which starts the ExecuteJobs coroutine; jobs added later are only logged. Each
 * frame, Update blends the average job progress with elapsed time into the slider. It also swaps
 * the downloading and tip labels by bundle download progress, and checks the shared completedJobs
 * counter for completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

namespace Assets.Scripts.Core_Library.Screen_Management
{
    /// <summary>
    /// This screen controller is the primary component of the loading screen we use to initiate asset bundles
    /// requests.  This will be the first screen that we run into.
    /// </summary>
    public class LoadScreenController : ScreenController
    {
        [RequiredForScreen]
        public Transform loadingScreenPrefab;

        [RequiredForScreen]
        public Slider loadingBarSlider;

        [RequiredForScreen]
        public TextMeshProUGUI TitleText;

        [RequiredForScreen]
        public TextMeshProUGUI DownloadingText;

        /// <summary>
        /// Seconds, counted in unscaled time, that the screen stays up even if all jobs finish
        /// sooner; the last fifth of the bar fills over this span.
        /// </summary>
        public float minimumLoadTime = 2.0f;

        [Tooltip("The text that is shown for tips.")]
        public TextMeshProUGUI LoadingDescriptionText;

        private List<LoadingJob> _loadingJobs = new List<LoadingJob>();
        private float timeElapsed;
        private int completedJobs = 0;

        public delegate void OnCompletionCallback();

        private OnCompletionCallback _onCompletionCallback = null;
        private bool _loadingStarted = false;
        private bool _requiresCanvasOverlay = false;
        private bool _finished;
        private bool _completionCalled;

        public override bool RequiresCanvasOverlay
        {
            get { return _requiresCanvasOverlay; }
        }

        public void SetOnCompletionCallback(OnCompletionCallback callback)
        {
            _onCompletionCallback = callback;
        }

        public void SetTitleText(string text)
        {
            TitleText.text = text;
        }

        public void AddLoadingJobs(List<LoadingJob> loadingJobs)
        {
            // Jobs can only be added before the first Update starts ExecuteJobs, because the
            // coroutine iterates over this list.
            if (_loadingStarted == false)
            {
                _loadingJobs.AddRange(loadingJobs);
            }
            else
            {
                RxLog.Error("Loading Jobs added after loading started and will not be executed.", RxLog.ReportingMethod.LocalOnly, true, null);
            }
        }

        public void AddLoadingJob(LoadingJob job)
        {
            if (_loadingStarted == false)
            {
                _loadingJobs.Add(job);
            }
            else
            {
                RxLog.Error("Loading Jobs added after loading started and will not be executed.", RxLog.ReportingMethod.LocalOnly, true, null);
            }
        }

       
        public override void BeginScreen()
        {
            // Clears the bar and the download label each time the screen begins.
            loadingBarSlider.value = 0.0f;
            DownloadingText.text = string.Empty;
        }

        private void Update()
        {
            // Unscaled time keeps the minimum wait moving even when Time.timeScale is zero.
            timeElapsed += Time.unscaledDeltaTime;

            // With all jobs done at 1.0 s of a 2.0 s minimum, the bar is 0.8 * 1.0 + 0.2 * 1.0 /
            // 2.0 = 0.9. The flag needs timeElapsed below minimumLoadTime, so the division never
            // runs with a zero minimum.
            bool minimumSecondsHaveNotTransitioned = completedJobs == _loadingJobs.Count && timeElapsed < minimumLoadTime;
            loadingBarSlider.value = ((minimumSecondsHaveNotTransitioned ? 0.8f : 1.0f) * AverageJobProgress) +
                                     ((minimumSecondsHaveNotTransitioned ? 0.2f*Mathf.Min(timeElapsed, minimumLoadTime)/minimumLoadTime : 0.0f));
            
            // The coroutine sets _loadingStarted before its first yield, so it is started only
            // once, on the first frame.
            if (_loadingStarted == false)
            {
                StartCoroutine(ExecuteJobs());
            }

            // With no jobs this is true as soon as minimumLoadTime passes. Finishing takes two
            // frames: the first sets _finished, and the next frame collects garbage and calls
            // the callback once.
            if (completedJobs == _loadingJobs.Count && timeElapsed >= minimumLoadTime)
            {
                if (_finished && !_completionCalled)
                {
                    _completionCalled = true;
                    System.GC.Collect();
                    if (_onCompletionCallback != null)
                    {
                        _onCompletionCallback();
                    }
                }
                _finished = true;
            }


            if (Director.NonNull())
            {
                // The download label shows only while the average download is strictly between 0
                // and 1; at 0 or 1 the tip text shows instead.
                float resourceDownloadingProgress = AssetBundleManager.GetAverageAssetBundleDownloadProgress();
                if (DownloadingText.NonNull())
                {
                    DownloadingText.NullSafeSetActive(resourceDownloadingProgress > 0.0f && resourceDownloadingProgress < 1.0f);
                }

                if (LoadingDescriptionText.NonNull())
                {
                    LoadingDescriptionText.NullSafeSetActive(!(resourceDownloadingProgress > 0.0f && resourceDownloadingProgress < 1.0f));
                }
            }
            else
            {
                DownloadingText.NullSafeSetActive(false);
                LoadingDescriptionText.NullSafeSetActive(true);
            }
        }

        public float AverageJobProgress
        {
            get
            {
                // Mean of the clamped job progress values: 1.0, 0.5 and 0 give 0.5. With no jobs
                // the result is 0.
                float jProgress = 0.0f;
                if (_loadingJobs.Count > 0)
                {
                    foreach (LoadingJob loadingJob in _loadingJobs)
                    {
                        jProgress += loadingJob.progress;
                    }
                    jProgress /= _loadingJobs.Count;
                }
                return jProgress;
            }
        }

        private IEnumerator ExecuteJobs()
        {
            _loadingStarted = true;
            // Frees unused assets before the jobs start loading new ones.
            Resources.UnloadUnusedAssets();
            foreach (LoadingJob job in _loadingJobs)
            {
                // Each job's enumerator finishes before the next job begins. Its progress is then
                // forced to 1, whatever the job reported, and the counter rises only here.
                yield return job.ExecuteJob();
                job.progress = 1.0f;
                ++completedJobs;
            }
       }

        public override void OnBackButtonClicked()
        {
            //Ignore back button for this screen.
        }
    }
}
