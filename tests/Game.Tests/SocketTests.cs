/*
 * Tests the message socket against a loopback TcpListener served on a background task, whose
 * frames use the same big-endian length, id and payload layout. Each test drives engine frames
 * until the socket's events fire, then checks what both ends saw. Cleanup destroys the socket's
 * GameObject and runs one more frame, since Unity finishes a Destroy at the end of a frame.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Engine.Network;
using Messages.account;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// One engine frame loop: tests that run frames take turns.
	public class SocketTests
	{
		static SocketTests()
		{
			// Puts both message types the tests exchange into the id-to-type registry before any
			// socket is made.
			RxNetMessageBase.RegisterMessage(RxAccount_DateRequest.messageId, typeof(RxAccount_DateRequest));
			RxNetMessageBase.RegisterMessage(RxAccount_DateResponse.messageId, typeof(RxAccount_DateResponse));
		}

		static RxNetMessageSocket NewSocket()
		{
			RxNetMessageSocket socket = new GameObject("RxNetSocket").AddComponent<RxNetMessageSocket>();
			socket.CurrentTimeDelegate = () => DateTime.UtcNow;
			return socket;
		}

		/// <summary>Reads one frame: [uint32 BE payload length][uint16 BE message id][payload].</summary>
		static ushort ReadFrame(Stream stream, out byte[] payload)
		{
			// Left undisposed: disposing a BinaryReader closes its stream, which the caller still
			// uses.
			BinaryReader reader = new BinaryReader(stream);
			// BinaryReader reads little-endian, so the swap restores big-endian order: bytes 00 00
			// 00 05 read as 0x05000000 and swap to 5.
			uint length = Endian.Swap(reader.ReadUInt32());
			ushort id = Endian.Swap(reader.ReadUInt16());
			payload = reader.ReadBytes((int)length);
			return id;
		}

		static void WriteFrame(Stream stream, RxNetMessageBase msg)
		{
			// The payload is written to memory first so its length is known before the header goes
			// out.
			MemoryStream payload = new MemoryStream();
			msg.ToBinary(new BinaryWriter(payload), DateTime.UtcNow);
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(Endian.Swap((uint)payload.Length));
			writer.Write(Endian.Swap(msg.Id));
			writer.Write(payload.ToArray());
			writer.Flush();
		}

		[Fact]
		public void DateRequestIsAnsweredWithTheServersDateResponse()
		{
			// Port 0 lets the operating system pick a free port, read back two lines later.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			ushort receivedId = 0;
			int receivedPayloadLength = -1;
			Task server = Task.Run(() =>
			{
				using (TcpClient client = listener.AcceptTcpClient())
				{
					NetworkStream stream = client.GetStream();
					byte[] payload;
					receivedId = ReadFrame(stream, out payload);
					receivedPayloadLength = payload.Length;
					WriteFrame(stream, new RxAccount_DateResponse { success = true, dateMS = 1600000000123L, offsetSeconds_DEBUG = 3600 });
					// ReadByte blocks until the client closes, keeping the connection open while
					// the test asserts.
					stream.ReadByte();   // wait for the client to close
				}
			});

			RxNetMessageSocket socket = NewSocket();
			RxAccount_DateResponse response = null;
			// Sending from the Connected handler means the request goes out only once the
			// connection is up.
			socket.Connected += () => socket.SendMessage(new RxAccount_DateRequest());
			socket.ReceivedMessage += msg => response = msg as RxAccount_DateResponse;
			socket.Connect("127.0.0.1", port);

			Assert.True(EngineLoop.RunUntil(() => response != null, 10f));
			Assert.True(socket.IsConnected);
			Assert.Equal(RxAccount_DateRequest.messageId, receivedId);
			// The date request carries no fields, so its payload is zero bytes.
			Assert.Equal(0, receivedPayloadLength);
			Assert.True(response.success);
			Assert.Equal(1600000000123L, response.dateMS);
			Assert.Equal(3600, response.offsetSeconds_DEBUG);

			socket.Disconnect();
			// Wait returns false if the server task is still blocked after five seconds.
			Assert.True(server.Wait(5000));
			listener.Stop();
			UnityEngine.Object.Destroy(socket.gameObject);
			EngineLoop.Frame();
		}

		[Fact]
		public void MessagesSentBeforeTheServerClosesArriveBeforeDisconnected()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Task server = Task.Run(() =>
			{
				using (TcpClient client = listener.AcceptTcpClient())
				{
					// Disposing the client right after writing closes the connection, so the frame
					// and the close reach the socket back to back.
					WriteFrame(client.GetStream(), new RxAccount_DateResponse { success = true, dateMS = 5L });
				}
			});

			RxNetMessageSocket socket = NewSocket();
			// Each event handler appends to this string, recording the order the events fired.
			string order = "";
			socket.ReceivedMessage += msg => order += "message;";
			socket.Disconnected += () => order += "disconnected;";
			socket.Connect("127.0.0.1", port);

			Assert.True(EngineLoop.RunUntil(() => order.Contains("disconnected"), 10f));
			Assert.Equal("message;disconnected;", order);
			Assert.False(socket.IsConnected);

			Assert.True(server.Wait(5000));
			listener.Stop();
			UnityEngine.Object.Destroy(socket.gameObject);
			EngineLoop.Frame();
		}

		[Fact]
		public void ARefusedConnectionRaisesConnectingFailed()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			// With the listener stopped, connecting to its port is refused.
			listener.Stop();   // nothing listens on the port any more

			RxNetMessageSocket socket = NewSocket();
			bool failed = false;
			bool connected = false;
			socket.ConnectingFailed += () => failed = true;
			socket.Connected += () => connected = true;
			socket.Connect("127.0.0.1", port);

			Assert.True(EngineLoop.RunUntil(() => failed, 10f));
			Assert.False(connected);
			Assert.False(socket.IsConnected);

			UnityEngine.Object.Destroy(socket.gameObject);
			EngineLoop.Frame();
		}
	}
}
