/*
 * Declares the calls that report user sign-in, profile update, id change and deposit events to a
 * tracker. Each takes a DTO, an optional sync flag and optional completion and error callbacks.
 */
using Braredex.Tracker.Client.Dto;
using System;

namespace Braredex.Tracker.Client
{
    public interface ITrackerClient
    {
        int ConnectionLimit { get; set; }

        /// <summary>
        /// The sync flag defaults to false and both callbacks default to null, so callers may omit
        /// them.
        /// </summary>
        void TrackUserSignedIn(TrackerUserSignedInDto dto, bool sync = false, Action onComplete = null, Action<Exception> onError = null);
        void TrackUserUpdated(TrackerUserUpdatedDto dto, bool sync = false, Action onComplete = null, Action<Exception> onError = null);
        void TrackUserUidUpdated(TrackerUserUidUpdatedDto dto, bool sync = false, Action onComplete = null, Action<Exception> onError = null);
        /// <summary>
        /// The deposit call takes the same DTO type as TrackUserUpdated.
        /// </summary>
        void TrackUserDeposit(TrackerUserUpdatedDto dto, bool sync = false, Action onComplete = null, Action<Exception> onError = null);
    }
}
