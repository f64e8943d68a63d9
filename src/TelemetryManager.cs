using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using Engine.Network;
using Messages.telemetry;

/// <summary>
/// Sends the client's telemetry events: one JSON object per event, POSTed to the build's
/// TELEMETRY_URL. Event names come from RxTelemetry_Events and field keys from RxTelemetry_Fields.
/// Every event carries its type, a timestamp, this app session's ID, the build number and, once
/// the game launch has named the player, the account ID; the caller's fields follow. Telemetry
/// is best effort: a failed send is logged on the device and dropped.
/// </summary>
public class TelemetryManager
{
    private const string kInstallTrackedPref = "TelemetryInstallTracked";
    private const string kFirstAppOpenTrackedPref = "TelemetryFirstAppOpenTracked";

    private static TelemetryManager s_instance;

    public static TelemetryManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new TelemetryManager();
            }
            return s_instance;
        }
    }

    /// <summary>
    /// New for every start of the app; sent with every event and with the login's client info.
    /// </summary>
    public RxGukey SessionID { get; private set; }

    private int _loginAttempt = 0;
    private float _loginAttemptStartTime;
    private float _loginToServerStartTime;

    private TelemetryManager()
    {
        SessionID = RxGukey.NewRandom();
    }

    public void TrackEvent(string eventName, JsonObject parameters = null)
    {
        JsonObject evt = new JsonObject();
        evt.PutString(RxTelemetry_Fields.EVENT_TYPE, eventName);
        evt.PutLong(RxTelemetry_Fields.TIMESTAMP, (long)(ClientTime.CurrentTime() - TimeTools.javaStartDate).TotalMilliseconds);
        evt.PutString(RxTelemetry_Fields.SESSION_ID, SessionID.ToString());
        evt.PutString(RxTelemetry_Fields.BUILD_NUMBER, VelmeTix.GetBuildNumber());
        evt.PutString(RxTelemetry_Fields.OS, VelmeTix.GetChannelId());

        GameLaunchData launchData = LoginManager.Instance.LastServerConnectionData;
        if (launchData != null && launchData.RumplayerGukey != null)
        {
            evt.PutString(RxTelemetry_Fields.ACCOUNT_ID, launchData.RumplayerGukey);
        }

        if (parameters != null)
        {
            foreach (string key in parameters.Keys)
            {
                evt[key] = parameters[key];
            }
        }

        string url = BuildConfig.GetStrConfigValue("TELEMETRY_URL");
        if (url == null)
        {
            return;
        }
        CoroutineExecutor.StartCoroutine(SendEvent(url, eventName, evt.ToJson()));
    }

    /// <summary>
    /// One step of the current login attempt, e.g. "finding_server", with the attempt's number
    /// and the milliseconds since it started.
    /// </summary>
    public void TrackLoginProgressEvent(string loginStatus, JsonObject parameters = null)
    {
        JsonObject evt = parameters != null ? new JsonObject(parameters) : new JsonObject();
        evt.PutString(RxTelemetry_Fields.LOGIN_STATUS, loginStatus);
        evt.PutInt(RxTelemetry_Fields.LOGIN_ATTEMPT, _loginAttempt);
        evt.PutLong(RxTelemetry_Fields.ELAPSED_MS, (long)((Time.realtimeSinceStartup - _loginAttemptStartTime) * 1000f));
        TrackEvent(RxTelemetry_Events.LOGIN_PROGRESS, evt);
    }

    public void StartingNewLoginAttempt()
    {
        _loginAttempt++;
        _loginAttemptStartTime = Time.realtimeSinceStartup;
    }

    public void WillLoginToServer()
    {
        _loginToServerStartTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Starts the telemetry session of a logged-in player; the elapsed time is how long the server
    /// login took.
    /// </summary>
    public void DidLoginSuccessfully()
    {
        JsonObject evt = new JsonObject();
        evt.PutBool(RxTelemetry_Fields.HAS_LOGGED_IN, true);
        evt.PutInt(RxTelemetry_Fields.LOGIN_ATTEMPT, _loginAttempt);
        evt.PutLong(RxTelemetry_Fields.ELAPSED_MS, (long)((Time.realtimeSinceStartup - _loginToServerStartTime) * 1000f));
        TrackEvent(RxTelemetry_Events.SESSION_STARTED, evt);
    }

    /// <summary>
    /// Sent once per installation, the first time the app opens.
    /// </summary>
    public void TrackFirstEverAppOpen()
    {
        if (PlayerPrefs.GetInt(kFirstAppOpenTrackedPref, 0) == 0)
        {
            PlayerPrefs.SetInt(kFirstAppOpenTrackedPref, 1);
            PlayerPrefs.Save();
            TrackInstallStep(RxTelemetry_Constants.INSTALL_STEP_FIRST_EVER_APP_OPEN);
        }
    }

    /// <summary>
    /// Sent once per installation, after its first successful game launch.
    /// </summary>
    public void TrackInstallEvent()
    {
        if (PlayerPrefs.GetInt(kInstallTrackedPref, 0) == 0)
        {
            PlayerPrefs.SetInt(kInstallTrackedPref, 1);
            PlayerPrefs.Save();
            TrackInstallStep(RxTelemetry_Constants.INSTALL_STEP_INITIAL_INSTALL);
        }
    }

    public void TrackDownloadRequested()
    {
        TrackInstallStep(RxTelemetry_Constants.INSTALL_STEP_INITIAL_DOWNLOAD_REQUESTED);
    }

    /// <summary>
    /// includeMemoryInfo adds the memory the game's managed heap holds.
    /// </summary>
    public void TrackDidReceiveMemoryWarning(bool includeMemoryInfo)
    {
        JsonObject evt = new JsonObject();
        if (includeMemoryInfo)
        {
            evt.PutLong(RxTelemetry_Fields.MEMORY_USED, GC.GetTotalMemory(false));
        }
        TrackEvent(RxTelemetry_Events.MEMORY_WARNING, evt);
    }

    private void TrackInstallStep(string installStep)
    {
        JsonObject evt = new JsonObject();
        evt.PutString(RxTelemetry_Fields.INSTALL_STEP, installStep);
        TrackEvent(RxTelemetry_Events.INSTALL, evt);
    }

    private static IEnumerator SendEvent(string url, string eventName, string json)
    {
        using (UnityWebRequest request = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(json))))
        {
            request.SetRequestHeader("Content-Type", "application/json");
            yield return request.SendWebRequest();

            if (request.isNetworkError || request.isHttpError)
            {
                RxLog.Warning("Telemetry event " + eventName + " not sent: " + request.error, RxLog.ReportingMethod.LocalOnly);
            }
        }
    }
}
