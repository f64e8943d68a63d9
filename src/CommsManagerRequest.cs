/*
 * Tracks one request awaiting a typed server response, for CommsManager's per-type queue.
 * StartRequest attaches a listener for the response type, begins a background task, and sends the
 * message at once. When disconnected, and unless it is a connect or login message, it instead
 * stores a starter for Update to fire once connected. Update runs each frame for the queue head,
 * advancing a clamped clock and either resending or failing the request on timeout. Finishing,
 * timing out and cancelling each take their callback and null it before running it, so each
 * callback runs at most once.
 */
using System;
using Messages;
using Engine.Network;
using Messages.login;
using UnityEngine;
using System.Collections.Generic;



public class CommsManagerRequest<ResponseType> : ITimeoutRequest where ResponseType : RxNetMessageBase, new()
{
    float _requestTime = 0.0f;   // 0 to _timeout.  _timeout seconds before we're timed out
    float _timeout;      // How long to let an unanswered request sit before it's timed out

    public delegate void OnRequestDidFinish();
    public delegate void RequestStarter();

    CommsManagerNetMessageResponse<ResponseType> _response;

    RxNetMessageBase _message;
    
    bool _requestsTapShield;

    /// <summary>
    /// When set, a timeout resends the message instead of failing the request.
    /// </summary>
    bool _autoRetry;

    /// <summary>
    /// Set by StartRequest. It ends the background task and removes the listener. It is null before
    /// the request starts and after it has run.
    /// </summary>
    OnRequestDidFinish m_onRequestDidFinish;

    bool _isStarted = false;

    /// <summary>
    /// Holds the deferred send. It is set only when StartRequest ran while disconnected.
    /// </summary>
    RequestStarter _requestStarter;

    public CommsManagerRequest( RxNetMessageBase message, CommsManagerNetMessageResponse<ResponseType> response, bool requestsTapShield, float timeout = 10f, bool autoRetry = false )
    {
        _message = message;
        _response = response;
        _timeout = timeout;
        _requestsTapShield = requestsTapShield;
        _autoRetry = autoRetry;
    }
    
    public RxNetMessageBase Message
    {
        get { return _message; }
    }

    /// <summary>
    /// For example, a 10-second timeout becomes 20 with the 10-second login allowance.
    /// </summary>
    public void AddAdditionalTimeoutForRelogin(float additionalTimeout)
    {
        _timeout += additionalTimeout;
    }

    public bool IsTimedOut
    {
        get { return _requestTime >= _timeout; }
    }

    public bool IsStarted
    {
        get { return _isStarted; }
    }

    public float TimeoutTime
    {
        get { return _timeout; }
    }

    public float TimeElapsed
    {
        get { return _requestTime; }
    }
    
    public bool RequestsTapShield { get { return _requestsTapShield; } }

    /// <summary>
    /// Recomputed from ResponseType on every read.
    /// </summary>
    public ushort responseTypeID
    {
        get
        {
            ushort responseTypeID = 0;
            RxNetMessageDistributor.ExtractMessageIDFromType(typeof(ResponseType), out responseTypeID);
            return responseTypeID;
        }
    }
    
    public void Update()
    {
        // A single frame adds at most 1 second, so a 5-second stall advances the clock by only 1.
        _requestTime += Mathf.Min(Time.unscaledDeltaTime, 1f);

        // A retry restarts the clock, so this request never reports IsTimedOut to CommsManager.
        if (_requestTime >= _timeout && _autoRetry)
        {
            // The message is sent again and the clock restarts; the listener stays attached, so
            // an answer to either send finishes the request.
            RxLog.Warning("Request timed out, retrying: Expected - { " + typeof(ResponseType) + "}", RxLog.ReportingMethod.LocalOnly, true, null);
            _requestTime = 0.0f;
            CommsManager.Instance.SendServerMessage(_message);
        }
        else if (_requestTime >= _timeout)
        {
            RxLog.Warning("Request timed out: Expected - { " + typeof(ResponseType) + "}", RxLog.ReportingMethod.LocalOnly, true, null);

            try
            {
                // Null means this callback already ran or StartRequest never set it. An error is
                // logged, but the response callback is still failed below.
                if (m_onRequestDidFinish != null)
                {
                    OnRequestDidFinish callback = m_onRequestDidFinish;

                    m_onRequestDidFinish = null;

                    callback();
                }
                else
                {
                    RxLog.Error("Request cancelled twice", RxLog.ReportingMethod.LocalAndRemote, true, null);
                }

                if (_response != null)
                {
                    CommsManagerNetMessageResponse<ResponseType> callback = _response;
                    _response = null;
                    callback(false, null);
                }

            }
            catch (Exception ex)
            {
                // Exceptions from either callback are logged remotely with the expected response
                // type. The inner exception message is included when present.
                string responseExceptionMessageType = typeof(ResponseType).ToString();

                if (ex.InnerException != null)
                {
                    Dictionary<string, string> dic = new Dictionary<string, string>() 
					{ 
						{ "timeoutException", ex.Message },
						{ "innerException", ex.InnerException.Message },
						{ "timeoutResponseType", responseExceptionMessageType }
					};

                    RxLog.Error("Exception in Message Timeout: ", RxLog.ReportingMethod.LocalAndRemote, dic);
                }
                else
                {
                    Dictionary<string, string> dic = new Dictionary<string, string>()
					{
						{ "timeoutException", ex.Message },
						{ "timeoutResponseType", responseExceptionMessageType }
					};

                    RxLog.Error("Exception in Message Timeout: ", RxLog.ReportingMethod.LocalAndRemote, dic);
                }
            }
        }
        else
        {
            // A deferred send fires on the first Update after the connection is up.
            if (null != _requestStarter)
            {
                if (CommsManager.Instance.IsConnected)
                {
                    RequestStarter starter = _requestStarter;
                    _requestStarter = null; // Trigger GC on this request

                    starter();
                }
                else
                {
                    // Undoes this frame's increment while waiting to reconnect. It uses the same 1s
                    // clamp as the increment above.
                    _requestTime -= Mathf.Min(Time.unscaledDeltaTime, 1f);     // Don't allow our timer to start incrementing until we request until we've logged in.
                }
            }
        }
    }

    /// <summary>
    /// Called by CommsManager.RequestDidCancel. It fails the response like a timeout, but logs
    /// nothing when already finished and logs exceptions only locally.
    /// </summary>
    public void CancelRequest()
    {
        try
        {
            if (m_onRequestDidFinish != null)
            {
                OnRequestDidFinish callback = m_onRequestDidFinish;
                
                m_onRequestDidFinish = null;
                
                callback();
            }
            
            if (_response != null)
            {
                CommsManagerNetMessageResponse<ResponseType> callback = _response;
                _response = null;
                callback(false, null);
            }
        }
        catch (Exception ex)
        {
            string responseExceptionMessageType = typeof(ResponseType).ToString();

            if (ex.InnerException != null)
            {
                Dictionary<string, string> dic = new Dictionary<string, string>()
					{
						{ "timeoutException", ex.Message },
						{ "innerException", ex.InnerException.Message },
						{ "timeoutResponseType", responseExceptionMessageType }
					};

                RxLog.Error("Exception in Message Timeout: ", RxLog.ReportingMethod.LocalOnly, dic);
            }
            else
            {
                Dictionary<string, string> dic = new Dictionary<string, string>()
					{
						{ "timeoutException", ex.Message },
						{ "timeoutResponseType", responseExceptionMessageType }
					};

                RxLog.Error("Exception in Message Timeout: ", RxLog.ReportingMethod.LocalOnly, dic);
            }
        }
    }

    public void StartRequest()
    {
        _isStarted = true;

        Listener<ResponseType> callback = new Listener<ResponseType>(message =>
        {
            // Answers arriving after the clock reached the timeout are ignored, and the timeout
            // path reports the failure instead.
            if (_requestTime < _timeout)
            {
                OnRequestDidFinish onRequestDidFinish = m_onRequestDidFinish;
                m_onRequestDidFinish = null;

                if (onRequestDidFinish != null)
                {
                    // Ends the background task and detaches this listener, so later messages of
                    // this type do not reach this request.
                    onRequestDidFinish();
                }
                
                // Exceptions from the response callback are logged here so the queue still
                // advances below.
                try
                {
                    var response = _response;
                    _response = null;
                    response(true, message);
                }
                catch (Exception ex)
                {
                    RxLog.Error("Exception in Message Response: " + message.GetType().ToString(), RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>() { { "responseExceptionMessageType", message.GetType().ToString() }, { "responseException", ex.ToString() } });
                }

                ushort responseTypeID = 0;
                RxNetMessageDistributor.ExtractMessageIDFromType(typeof(ResponseType), out responseTypeID);
                // Pops this request from the head of its type's queue and starts the next one.
                CommsManager.Instance.RequestDidFinishWithResponseTypeID(responseTypeID);
            }
        });

        // The background task stays open until the finish callback runs on answer, timeout or
        // cancel.
        long backgroundTaskID = VelmeTixIOSApplicationAdditions.BeginBackgroundTask();

        m_onRequestDidFinish = () =>
        {
            VelmeTixIOSApplicationAdditions.EndBackgroundTask(backgroundTaskID);
            CommsManager.Instance.RemoveServerMessageListener(callback);
        };

        CommsManager.Instance.AddServerMessageListener(callback);

        RequestStarter starter = () =>
        {
            CommsManager.Instance.SendServerMessage(_message);
        };

        // Connect and login messages skip the connected check, matching SendServerMessage in
        // RxNetCommsManager. IsConnected stays false until login allows all messages.
        if (CommsManager.Instance.IsConnected || _message is RxLogin_ConnectMessage || _message is RxLogin_LoginPlayerRequest)
        {
            // If we're connected or we're trying to connect/login, fire the request right away.
            starter();
        }
        else
        {
            // A connection hiccup has occurred.  We must try to re-connect first, so we register this starter request for use later.
            _requestStarter = starter;
        }
    }
}
