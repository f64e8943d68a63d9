namespace Assets.Scripts.Core_Library.Screen_Management
{
    using System.Collections;
    using UnityEngine;

    /// <summary>
    ///     Encapsulates a job that should be loaded.  This encapsulation provides a convenient way to track
    ///     progress of various tasks that must be resolved before a loading screen is allowed to exit.
    ///     Additionally, a string is provided to describe what job is currently being executed.  If we had more
    ///     details about progress we could perhaps show more specific debugging string breakdowns of how many
    ///     jobs were found in a JSON file, etc.
    /// </summary>
    public class LoadingJob
    {
        /// <summary>
        /// The job gets its own LoadingJob so it can report progress while it runs.
        /// </summary>
        public delegate IEnumerator OnPerformLoadingJob(LoadingJob job);

        private readonly OnPerformLoadingJob _job;
        private readonly string _jobDescription;

        private float _progress;

        public LoadingJob(string jobDescription, OnPerformLoadingJob loadingJob)
        {
            _jobDescription = jobDescription;
            _job = loadingJob;
        }

        /// <summary>
        /// Without a description, JobDescription returns null.
        /// </summary>
        public LoadingJob(OnPerformLoadingJob loadingJob)
        {
            _job = loadingJob;
        }

        public float progress
        {
            get { return _progress; }
            // Clamped to 0..1, so 1.4 is stored as 1 and -0.2 as 0.
            set { _progress = Mathf.Min(1.0f, Mathf.Max(value, 0.0f)); }
        }

        public string JobDescription
        {
            get { return _jobDescription; }
        }

        public IEnumerator ExecuteJob()
        {
            // Yields the job's enumerator, so the calling coroutine waits until the job has
            // finished.
            yield return _job(this);
        }
    }
}
