/*
 * Checks the network state every frame to decide whether to show a connection-status overlay, and
 * keeps a periodic ping running while the player is logged in. When logged in, Update starts a
 * ping coroutine if none is pending and hides the overlay. While reconnecting, it shows the
 * overlay unless a mission instance is visible or the player has dismissed it since the app last
 * regained focus. Each successful ping's round-trip time is queued, and after ten samples their
 * average is sent to the server and the queue is emptied. Any exception in Update is logged with
 * the last progress step reached.
 */
using Messages.performance;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class NetworkPerformanceManager : MonoBehaviour
{
    [SerializeField]
    private GameObject overlay;
    /// <summary>
    /// The number of ping samples averaged per report.
    /// </summary>
    private readonly int PING_AVERAGE_REPORT_SAMPLE_SIZE = 10;

    [SerializeField]
    private float PingCheckDelay = 5f;

    [SerializeField]
    private float PingTolerance = 3f;

    /// <summary>
    /// Set when a ping coroutine starts and cleared when it ends, so Update runs only one ping at a
    /// time.
    /// </summary>
    private bool _requestInProgress;
    /// <summary>
    /// Set by the dismiss button. It is cleared when the app regains focus and on the first frame
    /// after the player is seen as logged out, so a new disconnection shows the overlay again.
    /// </summary>
    private bool _dismissedSinceLastApplicationPause;
    private bool _noticedReconnecting;
    /// <summary>
    /// Reset to -1 each frame and moved through steps 1 to 11, so the logged value shows how far
    /// Update got before an exception.
    /// </summary>
    private int progressTracker = -1;

    [SerializeField]
    private TextMeshProUGUI _notificationText;

    // track the last 10ish responses and report each player's average
    private Queue<float> _lastResponseTimes = new Queue<float>();

    private void OnApplicationFocus(bool focused)
    {
        if (focused)
            _dismissedSinceLastApplicationPause = false;
    }

    public void OnDismissClicked()
    {
        _dismissedSinceLastApplicationPause = true;
    }

    private void Update()
    {
        progressTracker = -1;
        try
        {
            progressTracker = 1;
            if (GameDataManager.Instance.IsDataLoaded)
            {
                // This default text stays only when the player is logged out and not reconnecting;
                // the other branches replace it.
                _notificationText.NullSafeSetText(GameDataManager.getLocalizedString("networknotif_network_error"));

                progressTracker = 2;
                // if we are logged in, hide the overlay always
                if (LoginManager.Instance.IsLoggedIn)
                {
                    _noticedReconnecting = false;
                    if (!_requestInProgress)
                    {
                        progressTracker = 3;
                        StartCoroutine(StartPingRequest());
                    }

                    // active is false, so showDisconnectedUi is false on both paths and the
                    // overlay is hidden whenever the player is logged in.
                    var active = false;

                    var showDisconnectedUi = active;
                    progressTracker = 4;
                    if(ClientAccountData.LocalPlayer.MissionManager != null)
                    {
                        progressTracker = 5;
                        showDisconnectedUi = active && ClientAccountData.LocalPlayer.MissionManager.currentVisibleInstance == null;
                    }

                    overlay.NullSafeSetActive(showDisconnectedUi);
                    _notificationText.NullSafeSetText(GameDataManager.getLocalizedString("networknotif_slow_connection"));
                }
                else
                {
                    progressTracker = 6;
                    // Runs once per logged-out stretch, because the flag is only reset to false
                    // after a frame where the player is logged in.
                    if (!_noticedReconnecting)
                    {
                        _noticedReconnecting = true;
                        _dismissedSinceLastApplicationPause = false;
                    }

                    progressTracker = 7;
                    if (LoginManager.Instance.State == LoginManager.LoginState.LoggingInReconnecting)
                    {
                        progressTracker = 8;
                        if(ClientAccountData.LocalPlayer.NonNull())
                        {
                            progressTracker = 9;
                            overlay.NullSafeSetActive(ClientAccountData.LocalPlayer.MissionManager.currentVisibleInstance == null && !_dismissedSinceLastApplicationPause);
                        }
                        _notificationText.NullSafeSetText(GameDataManager.getLocalizedString("networknotif_reconnecting"));
                    }
                    else
                    {
                        // currently disconnected and not reconnecting
                        overlay.NullSafeSetActive(false);
                    }

                    StopCoroutine(StartPingRequest());
                }
            }
            else
            {
                progressTracker = 10;
                overlay.NullSafeSetActive(false);
            }

            progressTracker = 11;
        }
        catch (System.Exception e)
        {
            // The report records which singletons were non-null, to show which lookup failed. The
            // mission-manager entry reads false when there is no local player.
            RxLog.Error("Exception in NetworkPerformanceManager", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>()
            {
                { "message", e.Message },
                { "stackTrace", e.StackTrace },
                { "non-null: gamedataManager", GameDataManager.Instance.NonNull() + "" },
                { "non-null: loginManager", LoginManager.Instance.NonNull() + "" },
                { "non-null: localPlayer", ClientAccountData.LocalPlayer.NonNull() + "" },
                { "non-null: missionManager", ClientAccountData.LocalPlayer.NonNull() ? ClientAccountData.LocalPlayer.MissionManager.NonNull() + "" : false + ""},
                { "progress", progressTracker.ToString() }
            });
        }
    }

    private System.Collections.IEnumerator StartPingRequest()
    {
        _requestInProgress = true;

        yield return new WaitForSeconds(PingCheckDelay);
        // Login is checked again after the wait, since the player may have logged out during it.
        if (LoginManager.Instance.IsLoggedIn)
        {
            // Unscaled time keeps the measurement independent of the game's time scale.
            var startTime = Time.unscaledTime;
            CommsManager.Instance.RequestServerResponse<RxPerformance_PingResponse>(new RxPerformance_PingRequest(), new CommsManagerNetMessageResponse<RxPerformance_PingResponse>(
                (bool success, RxPerformance_PingResponse response) =>
                {
                    if (success)
                    {
                        var diff = Time.unscaledTime - startTime;
                        _lastResponseTimes.Enqueue(diff);

                        // The queue is only added to here and is cleared once it reaches ten, so
                        // it never holds more than ten samples. For example, ten samples of 0.2 s
                        // add up to 2.0, and 0.2 is reported.
                        if (_lastResponseTimes.Count == PING_AVERAGE_REPORT_SAMPLE_SIZE)
                        {
                            var total = 0f;

                            foreach (var val in _lastResponseTimes)
                                total += val;

                            total /= PING_AVERAGE_REPORT_SAMPLE_SIZE;

                            CommsManager.Instance.SendServerMessage(new RxPerformance_ReportAveragePingTime { pingAverage = total, clientRegion = LoginManager.Instance.LastServerConnectionData.CountryCode });

                            _lastResponseTimes.Clear();
                        }
                    }

                    // Cleared whether or not the ping succeeded, so a later Update can start the
                    // next ping.
                    _requestInProgress = false;
                }
            ), false, PingTolerance);
        }
        else
        {
            // If the player is not logged in after the wait, the flag is cleared without sending a
            // request.
            _requestInProgress = false;
            yield break;
        }
    }
}
