using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Engine.Network;
using Messages;
using Messages.pvp;
using Messages.login;
using System;


#if UNITY_EDITOR
using UnityEditor;
#endif

public class RxNetCommsManager : CommsManager
{
	private static RxNetCommsManager s_instance = null;
    private static bool s_staticManagerInstanceHasBeenDestroyed;
	
    RxNetMessageSocket m_socket;

    OnSocketDisconnectedByClientCallback _onSocketDisconnectedByClientCallback;
    OnSocketDisconnectedUnexpectedlyCallback _onSocketDisconnectedUnexpectedlyCallback;

    public RxNetCommsManager() : base() { }
	
    public new static RxNetCommsManager Instance
	{
		get
		{
            if (s_instance == null && s_staticManagerInstanceHasBeenDestroyed == false)
			{
                GameObject go = new GameObject("RxNetCommsManager");
				DontDestroyOnLoad(go);
                s_instance = go.AddComponent<RxNetCommsManager>();

                RxRegisterAllMessages.Register();
			}
			return s_instance;
		}
	}

    public override void RegisterOnSocketDisconnectedByClientCallback(OnSocketDisconnectedByClientCallback callback)
    {
        if (_onSocketDisconnectedByClientCallback != null)
        {
            RxLog.Log("Attempt to Re-register OnSocketDisconnectedByClientCallback");
            return;
        }

        _onSocketDisconnectedByClientCallback = callback;
    }

    public override void RegisterOnSocketDisconnectedUnexpectedlyCallback(OnSocketDisconnectedUnexpectedlyCallback callback)
    {
        if (_onSocketDisconnectedUnexpectedlyCallback != null)
        {
            RxLog.Log("Attempt to Re-register OnSocketDisconnectedUnexpectedlyCallback");
            return;
        }

        _onSocketDisconnectedUnexpectedlyCallback = callback;
    }

    private void OnDestroy()
    {
        s_staticManagerInstanceHasBeenDestroyed = true;
    }

    public override bool CanConnect
    {
        get
        {
            return m_socket == null;
        }
    }

    public override void Connect(string host, int port, OnServerConnected connectionCallback)
    {
        if (m_socket == null)
        {
            GameObject socketGO = new GameObject("RxNetSocket");
            socketGO.transform.SetParent(this.transform);

            m_socket = socketGO.AddComponent<RxNetMessageSocket>();

            m_socket.CurrentTimeDelegate = () =>
            {
                return ClientTime.CurrentTime();
            };

            m_socket.Connected += () => _OnSocketConnected(connectionCallback);

            m_socket.ConnectingFailed += () =>
            {
                _DestroySocket();
                connectionCallback(false, RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR, "Unable to connect to server.");
            };

            m_socket.ConnectingCancelledSocketDestroyed += () =>
            {
                m_socket = null;
                connectionCallback(false, RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR, "Unable to connect to server.");
            };

            m_socket.Disconnected += OnSocketDisconnectedUnexpectedly;

            m_socket.ReceivedMessage += ReceiveServerMessage;

            m_socket.Connect(host, port);
        }
        else
        {
            RxLog.Warning("Connection attempted while a socket was already created.");
        }
    }

    private void _OnSocketConnected(OnServerConnected connectionCallback)
    {
        StartCoroutine(_SendConnectMessage(connectionCallback));
    }

    private IEnumerator _SendConnectMessage(OnServerConnected connectionCallback)
    {
        yield return new WaitForEndOfFrame();

        string connectData = string.Format("0|{0}|{1}|{2}", VelmeTix.GetClientType(), "CLIENT_HASH_KEY_PLACEHOLDER", VelmeTix.GetBuildNumber());

	    RequestServerResponse<RxLogin_ConnectStatusMessage>( new RxLogin_ConnectMessage() {connectData = connectData},
            (success, response) =>
        {
            if (success && response.statusCode == RxLogin_LoginStatus.STATUS_LOGIN_CONNECT_SUCCEEDED)
            {
                connectionCallback(true, RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR, null);
            }
            else
            {
                if (m_socket != null)
                {
                    m_socket.Disconnect();
                }
                _DestroySocket();

                connectionCallback(            
                    false,
                                response != null ? response.statusCode : RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR,
                                response != null ? response.statusString : LoginManager.ConditionallyLocalizeFailMessage("errormessage_unabletoconnect")
                                );
            }

        },
        requestsTapShield: false);
    }

    public override void _DEBUG_KillSocket()
    {
        m_socket.Disconnect(true);
    }

    private void _DestroySocket()
    {
        _beginAllowingAllMessages = false;

        if (m_socket != null)
        {
            GameObject socketGO = m_socket.gameObject;
            UnityEngine.Object.Destroy(socketGO);
        }
        m_socket = null;
    }

    public override void Disconnect()
    {
        if (m_socket != null && m_socket.IsConnected)
        {
            m_socket.Disconnect();

            FailAllRequestsDueToDisconnect();

            _DestroySocket();
        }
        else if (m_socket != null)
        {
            FailAllRequestsDueToDisconnect();

            _DestroySocket();
        }
        else
        {
            FailAllRequestsDueToDisconnect();

            RxLog.Warning("Disconnect called but we are already disconnected");
        }

        if (_onSocketDisconnectedByClientCallback != null)
        {
            _onSocketDisconnectedByClientCallback();
        }
    }

    private void OnSocketDisconnectedUnexpectedly()
    {
        if (!s_staticManagerInstanceHasBeenDestroyed)
        {
            FailAllRequestsDueToDisconnect();

            _DestroySocket();

            if (_onSocketDisconnectedUnexpectedlyCallback != null)
            {
                _onSocketDisconnectedUnexpectedlyCallback();
            }
        }
    }

    List<RxNetMessageBase> incomingMessages = new List<RxNetMessageBase>();
    void Update()
    {
        UpdateInProgressRequests();
        
        if (incomingMessages == null || incomingMessages.Count == 0)
        {
            return;
        }

        List<RxNetMessageBase> messagesToProcess = incomingMessages;

        incomingMessages = new List<RxNetMessageBase>();
        
        for (int i = 0; i < messagesToProcess.Count; i++)
        {
            RxNetMessageBase msg = messagesToProcess[i];
            DistributeServerMessage(msg);
        }
    }

    public override void SendServerMessage(RxNetMessageBase msg)
    {
        if (IsConnected || msg is RxLogin_ConnectMessage || msg is RxLogin_LoginPlayerRequest)
        {
            m_socket.SendMessage(msg);
        }  
    }

    public override void ReceiveServerMessage(RxNetMessageBase msg)
    {
        if (incomingMessages != null)
        {
            incomingMessages.Add(msg);
        }
    }

    bool _beginAllowingAllMessages;

    public override bool IsConnected
    {
        get
        {
            return _beginAllowingAllMessages && m_socket != null && m_socket.IsConnected;
        }
    }

    public override void BeginAllowingAllMessages()
    {
        _beginAllowingAllMessages = true;
    }
}
