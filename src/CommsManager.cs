/*
 * Base class for the client's server connection: subclasses own the socket, while this class
 * routes incoming messages to typed listeners and tracks requests awaiting replies. Requests are
 * queued by the ID of their expected response type, and only the head of each queue is started.
 * When the head is answered or times out, it leaves the queue and the next head is sent. A running
 * total and the screen's waiting shield are kept in step with these queues. RxNetCommsManager
 * drives UpdateInProgressRequests from its Update and calls FailAllRequestsDueToDisconnect when
 * the connection ends.
 */
using System.Collections.Generic;
using System;
using Engine.Network;
using Assets.Scripts.Core_Library.Screen_Management;
using UnityEngine;
using Messages.login;

public abstract class CommsManager : MonoBehaviour
{
    public abstract bool CanConnect { get; }
    /// <summary>
    /// Requests added while this is false get extra login time. Their sends are held until it turns
    /// true.
    /// </summary>
    public abstract bool IsConnected { get; }

    public const float ADDITIONAL_LOGIN_TIMEOUT = 10.0f;   // 10 seconds allowed for login till first server response.  If a request arises and we're not connected, the first request clock starts when we are connected, but subsequent requests will start immediately.

    /// <summary>
    /// On success the status code carries no meaning. On failure the code and reason describe why.
    /// </summary>
    public delegate void OnServerConnected(bool success, RxLogin_LoginStatus statusCode, string failReason);

    public abstract void Connect(string host, int port, OnServerConnected connectionCallback);
    public abstract void Disconnect();

    public abstract void SendServerMessage(RxNetMessageBase msg);
    public abstract void ReceiveServerMessage(RxNetMessageBase msg);

    public delegate void OnSocketDisconnectedByClientCallback();
    public delegate void OnSocketDisconnectedUnexpectedlyCallback();

    public abstract void RegisterOnSocketDisconnectedByClientCallback(OnSocketDisconnectedByClientCallback callback);
    public abstract void RegisterOnSocketDisconnectedUnexpectedlyCallback(OnSocketDisconnectedUnexpectedlyCallback callback);

    public abstract void _DEBUG_KillSocket();

    /// <summary>
    /// In RxNetCommsManager, IsConnected stays false until this is called, even with an open
    /// socket. Only connect and login messages can be sent before then.
    /// </summary>
    public abstract void BeginAllowingAllMessages();

    /// <summary>
    /// Maps each incoming message type to the listeners registered for it.
    /// </summary>
    RxNetMessageDistributor m_messageDistributor = new RxNetMessageDistributor();

    private delegate void QueuedServerRequestCallback();
    
    /// <summary>
    /// Key is a response type ID and the list is first-in first-out. Index 0 is the only request
    /// that has been started and is being timed.
    /// </summary>
    Dictionary<ushort, List<ITimeoutRequest>> m_inProgressRequests = new Dictionary<ushort, List<ITimeoutRequest>>();

    public static CommsManager Instance
    {
        get
        {
            // Returns the subclass singleton, created on first access, or null once it has been
            // destroyed.
            return RxNetCommsManager.Instance;
        }
    }

    /// <summary>
    /// The listener is returned so the caller can keep it and pass the same object to
    /// RemoveServerMessageListener.
    /// </summary>
    public Listener<TMsg> AddServerMessageListener<TMsg>(Listener<TMsg> listener) where TMsg : RxNetMessageBase, new()
    {
        return m_messageDistributor.AddListener<TMsg>(listener);
    }

    public void RemoveServerMessageListener<TMsg>(Listener<TMsg> listener) where TMsg : RxNetMessageBase, new()
    {
        m_messageDistributor.RemoveListener<TMsg>(listener);
    }

    protected void DistributeServerMessage(RxNetMessageBase msg)
    {
        m_messageDistributor.Distribute(msg);
    }

    /// <summary>
    /// Distributes immediately, unlike RxNetCommsManager.ReceiveServerMessage, which queues
    /// messages until its next Update.
    /// </summary>
    public void ReceiveForwardedServerMessage(RxNetMessageBase msg)
    {
        DistributeServerMessage(msg);
    }

    /// <summary>
    /// The timeout is in seconds of unscaled time. With the default shield, every added request
    /// must be matched by one release, on finish or on cancel. With autoRetry a
    /// request that times out is sent again instead of failing.
    /// </summary>
    public void RequestServerResponse<ResponseType>(RxNetMessageBase message, CommsManagerNetMessageResponse<ResponseType> response, bool requestsTapShield = true, float timeout = 10f, bool autoRetry = false) where ResponseType : RxNetMessageBase, new()
    {
        RequestServerResponse<ResponseType>(message, new CommsManagerRequest<ResponseType>(message, response, requestsTapShield, timeout, autoRetry));
    }

    private void RequestServerResponse<ResponseType>(RxNetMessageBase message, CommsManagerRequest<ResponseType> requestToAdd) where ResponseType : RxNetMessageBase, new()
    {
        // Gets or creates the queue for ResponseType.
        List<ITimeoutRequest> inProgressResponses = GetInProgressRequestsForResponseType<ResponseType>();

        inProgressResponses.Add(requestToAdd);

        // Counts queued and started requests across all types. It is decremented when a request
        // finishes or is cancelled.
        _inProgressRequestsTotal++;

        if (!IsConnected)
        {
            // A default 10-second request added while disconnected gets a 20-second timeout.
            requestToAdd.AddAdditionalTimeoutForRelogin(CommsManager.ADDITIONAL_LOGIN_TIMEOUT);
        }

        if (requestToAdd.RequestsTapShield)
        {
            // The shield is taken as soon as the request is queued, before it is sent.
            ScreenDirector.Director.RequestWaitingShield();
        }

        // A count of 1 means the queue was empty, so this request becomes the head and is sent
        // now. A second request for the same response type waits until the first finishes.
        if (inProgressResponses.Count == 1)
        {
            ushort responseTypeID = 0;
            RxNetMessageDistributor.ExtractMessageIDFromType(typeof(ResponseType), out responseTypeID);
            SendNextRequestWithResponseTypeID(responseTypeID);
        }
    }

    /// <summary>
    /// Builds a debug snapshot keyed by full type name. For a type X with two queued requests and
    /// the head 3.4 s into a 10 s timeout, the value is "X: 2 - 3.4/10".
    /// </summary>
    public Dictionary<string, string> GetInProgressRequestData()
    {
        Dictionary<string, string> requestData = new Dictionary<string, string>();

        foreach (ushort id in m_inProgressRequests.Keys)
        {
            Type requestType;
            RxNetMessageDistributor.ExtractTypeFromID(id, out requestType);

            requestData[requestType.ToString()] = requestType.ToString().Split('.').SafeGetLastValue<string>() + ": " + m_inProgressRequests[id].Count;

            // Empty queues can stay in the dictionary after cancellation, so the timing part is
            // added only when a head exists.
            if (m_inProgressRequests[id].Count > 0)
            {
                requestData[requestType.ToString()] += " - " + m_inProgressRequests[id][0].TimeElapsed.ToString("F1") + "/" + m_inProgressRequests[id][0].TimeoutTime;
            }
        }

        return requestData;
    }

    int _inProgressRequestsTotal = 0;
    public int TotalInProgressRequests { get { return _inProgressRequestsTotal; } }

    private List<ITimeoutRequest> GetInProgressRequestsForResponseType<ResponseType>() where ResponseType : RxNetMessageBase, new()
    {
        ushort responseTypeID = 0;
        RxNetMessageDistributor.ExtractMessageIDFromType(typeof(ResponseType), out responseTypeID);
        return GetInProgressRequestsForResponseWithTypeId(responseTypeID);
    }

    /// <summary>
    /// Asking for an unknown ID inserts an empty list. Callers that end up with an empty queue
    /// remove the key themselves where needed.
    /// </summary>
    private List<ITimeoutRequest> GetInProgressRequestsForResponseWithTypeId(ushort typeID)
    {
        if (m_inProgressRequests.ContainsKey(typeID))
        {
            return m_inProgressRequests[typeID];
        }
        else
        {
            List<ITimeoutRequest> newRequestList = new List<ITimeoutRequest>();
            m_inProgressRequests[typeID] = newRequestList;
            return newRequestList;
        }
    }
    
    /// <summary>
    /// Called by a request's response listener and by UpdateInProgressRequests on timeout. In both
    /// cases it pops the head of that type's queue.
    /// </summary>
    public void RequestDidFinishWithResponseTypeID(ushort responseTypeID)
    {
        List<ITimeoutRequest> inProgressResponses = GetInProgressRequestsForResponseWithTypeId(responseTypeID);

        if (inProgressResponses.Count > 0)
        {
            ITimeoutRequest request = inProgressResponses[0];            
            inProgressResponses.RemoveAt(0);
            
            _inProgressRequestsTotal--;
            
            if (request.RequestsTapShield)
            {
                ScreenDirector.Director.ReleaseConnectionBasedWaitingShield();
            }
        }

        // An emptied queue is dropped, so the next RequestServerResponse for this type sees a
        // count of 1 and sends at once.
        if (inProgressResponses.Count > 0)
        {
            SendNextRequestWithResponseTypeID(responseTypeID);
        }
        else
        {
            m_inProgressRequests.Remove(responseTypeID);
        }
    }

    /// <summary>
    /// Starts only the current head. It warns, locally and remotely, when the type has no queue or
    /// the queue is empty.
    /// </summary>
    private void SendNextRequestWithResponseTypeID(ushort responseTypeID)
    {
        if (m_inProgressRequests.ContainsKey(responseTypeID))
        {
            List<ITimeoutRequest> inProgressResponses = GetInProgressRequestsForResponseWithTypeId(responseTypeID);

            // Handle the stale request that may exist at position 0 due to async calls firing on reentry in progress check.
            ITimeoutRequest requestToBeSent = inProgressResponses.NullSafeGetFirstValue();

            if (requestToBeSent != null)
            {
                requestToBeSent.StartRequest();
            }
            else
            {
                Type type;
                RxNetMessageDistributor.ExtractTypeFromID(responseTypeID, out type);
                RxLog.Warning("Unable to find a request to send for response type " + type.ToString(), RxLog.ReportingMethod.LocalAndRemote, true, null);
            }
        }
        else
        {
            Type type;
            RxNetMessageDistributor.ExtractTypeFromID(responseTypeID, out type);
            RxLog.Warning("No requests ever sent for response type " + type.ToString(), RxLog.ReportingMethod.LocalAndRemote, true, null);
        }
    }

    /// <summary>
    /// The shield is released if the request was still queued, started or not, since every
    /// request took a shield when added.
    /// </summary>
    private void RequestDidCancel(ushort responseTypeId, ITimeoutRequest request)
    {
        List<ITimeoutRequest> inProgressResponses = GetInProgressRequestsForResponseWithTypeId(responseTypeId);

        // Cancelling removes the request wherever it sits in the queue, not only at the head.
        bool wasQueued = inProgressResponses != null && inProgressResponses.Contains(request);
        if (wasQueued)
        {
            inProgressResponses.Remove(request);

            _inProgressRequestsTotal--;
        }
        else
        {
            RxLog.Warning("Unable to remove a cancelled request becuase we couldn't find it.", RxLog.ReportingMethod.LocalOnly, new Dictionary<string, string>() { { "requestType", request.ToString() } });
        }

        // Runs even when the request was not found, so its response callback still receives a
        // failure.
        request.CancelRequest();

        if (wasQueued && request.RequestsTapShield)
        {
            ScreenDirector.Director.ReleaseConnectionBasedWaitingShield();
        }
    }

    /// <summary>
    /// Reused buffer, so no new list is allocated each frame.
    /// </summary>
    List<List<ITimeoutRequest>> inProgressRequests = new List<List<ITimeoutRequest>>();
    protected void UpdateInProgressRequests()
    {
        if (m_inProgressRequests.Values.Count > 0)
        {
            List<ITimeoutRequest> requestsThatTimedOut = null;

            // The queues are snapshotted first because a request's Update can run callbacks that
            // add new response types to the dictionary during iteration.
            inProgressRequests.Clear();
            
            foreach (List<ITimeoutRequest> list in m_inProgressRequests.Values)
            {
                inProgressRequests.Add(list);
            }
            
            foreach (List<ITimeoutRequest> responseList in inProgressRequests)
            {
                ITimeoutRequest request = responseList.NullSafeGetFirstValue();

                if (request != null)
                {
                    request.Update();

                    // With autoRetry, Update has already reset the clock, so a retried request is
                    // not reported here.
                    if (request.IsTimedOut)
                    {
                        if (requestsThatTimedOut == null)
                        {
                            requestsThatTimedOut = new List<ITimeoutRequest>();
                        }
                        
                        requestsThatTimedOut.Add(request);
                    }
                }
            }
            
            if (requestsThatTimedOut != null)
            {
                // Finishing is deferred until after the loop because it removes dictionary entries
                // and starts the next request.
                for (int i = 0; i < requestsThatTimedOut.Count; i++)
                {
                    RequestDidFinishWithResponseTypeID(requestsThatTimedOut[i].responseTypeID);
                }
            }
        }
    }

    protected virtual void FailAllRequestsDueToDisconnect()
    {
        if (m_inProgressRequests.Values.Count > 0)
        {
            Dictionary<ushort, List<ITimeoutRequest>> copyRequests = new Dictionary<ushort, List<ITimeoutRequest>>(); // copy values since we are going to destroy the original dictionary as we cancel the requests.

            foreach (ushort typeId in m_inProgressRequests.Keys)
            {
                List<ITimeoutRequest> list = m_inProgressRequests[typeId];
                // Each list is copied because RequestDidCancel removes from the live lists. The
                // keys remain with empty lists afterwards.
                copyRequests[typeId] = new List<ITimeoutRequest>(list);
            }

            foreach (ushort typeId in copyRequests.Keys)
            {
                List<ITimeoutRequest> list = copyRequests[typeId];
                foreach (ITimeoutRequest request in list)
                {
                    // Each cancel releases its shield and fails its callback. The next head is not
                    // started here.
                    RequestDidCancel(typeId, request);
                }
            }
        }
    }
}
