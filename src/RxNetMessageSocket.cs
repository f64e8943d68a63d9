using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Engine.Network;

/// <summary>
/// The game's TCP connection to its server. Each message travels as one frame:
/// [uint32 big-endian payload length][uint16 big-endian message id][payload], where the payload is
/// what the message's own ToBinary writes. A background thread connects and reads; everything it
/// finds is queued and handed out on the main thread, in order, from Update, so every event and
/// every received message reaches its listeners on the main thread.
/// </summary>
public class RxNetMessageSocket : MonoBehaviour
{
    private const int kFrameHeaderSize = 6;   // uint32 payload length + uint16 message id

    private enum SocketState { Idle, Connecting, Connected, Closed }

    /// <summary>
    /// What the background thread hands to the main thread.
    /// </summary>
    private class SocketNotice
    {
        public enum Kind { Connected, ConnectingFailed, Dropped, Frame }

        public Kind kind;
        public ushort messageId;
        public byte[] payload;
        public string error;
    }

    /// <summary>
    /// Raised once the connection is open.
    /// </summary>
    public event Action Connected;

    /// <summary>
    /// Raised when the connection could not be opened.
    /// </summary>
    public event Action ConnectingFailed;

    /// <summary>
    /// Raised, from OnDestroy, when the socket is destroyed while still connecting.
    /// </summary>
    public event Action ConnectingCancelledSocketDestroyed;

    /// <summary>
    /// Raised when an open connection is lost without the client closing it (or when
    /// Disconnect(true) asks for it).
    /// </summary>
    public event Action Disconnected;

    public event Listener<RxNetMessageBase> ReceivedMessage;

    /// <summary>
    /// The time used as the reference date when messages are written and read. Without it the
    /// device's UTC time is used.
    /// </summary>
    public Func<DateTime> CurrentTimeDelegate;

    // Changed on the main thread only, as the notices are handed out.
    private SocketState _state = SocketState.Idle;

    private TcpClient _client;
    private NetworkStream _stream;
    private Thread _thread;
    private volatile bool _closedByClient;
    private readonly Queue<SocketNotice> _notices = new Queue<SocketNotice>();

    public bool IsConnected
    {
        get { return _state == SocketState.Connected; }
    }

    public void Connect(string host, int port)
    {
        if (_state != SocketState.Idle)
        {
            RxLog.Warning("Connect called on a socket that was already used.", RxLog.ReportingMethod.LocalOnly);
            return;
        }

        _state = SocketState.Connecting;
        _closedByClient = false;
        TcpClient client = new TcpClient();
        client.NoDelay = true;
        _client = client;

        _thread = new Thread(() => ConnectAndRead(client, host, port));
        _thread.IsBackground = true;
        _thread.Name = "RxNetMessageSocket " + host + ":" + port;
        _thread.Start();
    }

    /// <summary>
    /// Closes the connection. A close by the client raises no event, unless
    /// raiseDisconnectedEvent asks for Disconnected as if the connection had been lost.
    /// </summary>
    public void Disconnect(bool raiseDisconnectedEvent = false)
    {
        bool wasConnected = _state == SocketState.Connected;
        Close();

        if (raiseDisconnectedEvent && wasConnected && Disconnected != null)
        {
            Disconnected();
        }
    }

    /// <summary>
    /// Writes the message's frame at once. A message sent while not connected is dropped; a
    /// failed write counts as a lost connection.
    /// </summary>
    public void SendMessage(RxNetMessageBase msg)
    {
        if (_state != SocketState.Connected)
        {
            RxLog.Warning("Message " + msg.GetType().Name + " dropped: the socket is not connected.", RxLog.ReportingMethod.LocalOnly);
            return;
        }

        byte[] frame;
        using (MemoryStream payloadStream = new MemoryStream())
        {
            using (BinaryWriter payloadWriter = new BinaryWriter(payloadStream))
            {
                msg.ToBinary(payloadWriter, ReferenceDate());
                payloadWriter.Flush();

                using (MemoryStream frameStream = new MemoryStream(kFrameHeaderSize + (int)payloadStream.Length))
                {
                    using (BinaryWriter frameWriter = new BinaryWriter(frameStream))
                    {
                        frameWriter.Write(Endian.Swap((uint)payloadStream.Length));
                        frameWriter.Write(Endian.Swap(msg.Id));
                        frameWriter.Write(payloadStream.GetBuffer(), 0, (int)payloadStream.Length);
                        frameWriter.Flush();
                        frame = frameStream.ToArray();
                    }
                }
            }
        }

        try
        {
            _stream.Write(frame, 0, frame.Length);
        }
        catch (Exception e)
        {
            Enqueue(new SocketNotice { kind = SocketNotice.Kind.Dropped, error = e.Message });
        }
    }

    private DateTime ReferenceDate()
    {
        return CurrentTimeDelegate != null ? CurrentTimeDelegate() : DateTime.UtcNow;
    }

    private void Update()
    {
        while (_state == SocketState.Connecting || _state == SocketState.Connected)
        {
            SocketNotice notice;
            lock (_notices)
            {
                if (_notices.Count == 0)
                {
                    return;
                }
                notice = _notices.Dequeue();
            }

            switch (notice.kind)
            {
                case SocketNotice.Kind.Connected:
                    _state = SocketState.Connected;
                    if (Connected != null)
                    {
                        Connected();
                    }
                    break;

                case SocketNotice.Kind.ConnectingFailed:
                    RxLog.Warning("Unable to connect: " + notice.error, RxLog.ReportingMethod.LocalOnly);
                    Close();
                    if (ConnectingFailed != null)
                    {
                        ConnectingFailed();
                    }
                    break;

                case SocketNotice.Kind.Dropped:
                    RxLog.Warning("Connection lost: " + notice.error, RxLog.ReportingMethod.LocalOnly);
                    Close();
                    if (Disconnected != null)
                    {
                        Disconnected();
                    }
                    break;

                case SocketNotice.Kind.Frame:
                    RxNetMessageBase msg = ReadMessage(notice.messageId, notice.payload);
                    if (msg != null && ReceivedMessage != null)
                    {
                        ReceivedMessage(msg);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Builds the message registered for the id and reads it from the payload. An unknown id or
    /// a payload that does not read is logged and skipped.
    /// </summary>
    private RxNetMessageBase ReadMessage(ushort messageId, byte[] payload)
    {
        Type messageType = RxNetMessageBase.GetMessageType(messageId);
        if (messageType == null)
        {
            RxLog.Warning("Received a message with unknown id " + messageId, RxLog.ReportingMethod.LocalOnly);
            return null;
        }

        try
        {
            RxNetMessageBase msg = (RxNetMessageBase)Activator.CreateInstance(messageType);
            using (BinaryReader reader = new BinaryReader(new MemoryStream(payload)))
            {
                msg.FromBinary(reader, ReferenceDate());
            }
            return msg;
        }
        catch (Exception e)
        {
            RxLog.Error("Unable to read message " + messageType.Name + " (" + payload.Length + " bytes): " + e.Message, RxLog.ReportingMethod.LocalAndRemote);
            return null;
        }
    }

    private void OnDestroy()
    {
        bool wasConnecting = _state == SocketState.Connecting;
        Close();

        if (wasConnecting && ConnectingCancelledSocketDestroyed != null)
        {
            ConnectingCancelledSocketDestroyed();
        }
    }

    private void Close()
    {
        _state = SocketState.Closed;
        _closedByClient = true;
        if (_client != null)
        {
            _client.Close();
        }
        lock (_notices)
        {
            _notices.Clear();
        }
    }

    private void Enqueue(SocketNotice notice)
    {
        lock (_notices)
        {
            _notices.Enqueue(notice);
        }
    }

    // ------------------------------------------------------------------
    // Background thread
    // ------------------------------------------------------------------

    private void ConnectAndRead(TcpClient client, string host, int port)
    {
        try
        {
            client.Connect(host, port);
            _stream = client.GetStream();
        }
        catch (Exception e)
        {
            if (!_closedByClient)
            {
                Enqueue(new SocketNotice { kind = SocketNotice.Kind.ConnectingFailed, error = e.Message });
            }
            return;
        }

        Enqueue(new SocketNotice { kind = SocketNotice.Kind.Connected });

        byte[] header = new byte[kFrameHeaderSize];
        try
        {
            while (true)
            {
                if (!ReadFully(_stream, header, header.Length))
                {
                    break;
                }
                uint payloadLength = ((uint)header[0] << 24) | ((uint)header[1] << 16) | ((uint)header[2] << 8) | header[3];
                ushort messageId = (ushort)((header[4] << 8) | header[5]);

                byte[] payload = new byte[payloadLength];
                if (!ReadFully(_stream, payload, payload.Length))
                {
                    break;
                }
                Enqueue(new SocketNotice { kind = SocketNotice.Kind.Frame, messageId = messageId, payload = payload });
            }

            if (!_closedByClient)
            {
                Enqueue(new SocketNotice { kind = SocketNotice.Kind.Dropped, error = "closed by the server" });
            }
        }
        catch (Exception e)
        {
            if (!_closedByClient)
            {
                Enqueue(new SocketNotice { kind = SocketNotice.Kind.Dropped, error = e.Message });
            }
        }
    }

    /// <summary>
    /// False when the stream ends before count bytes arrive.
    /// </summary>
    private static bool ReadFully(Stream stream, byte[] buffer, int count)
    {
        int read = 0;
        while (read < count)
        {
            int n = stream.Read(buffer, read, count - read);
            if (n <= 0)
            {
                return false;
            }
            read += n;
        }
        return true;
    }
}
