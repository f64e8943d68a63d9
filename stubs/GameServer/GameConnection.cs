// Stand-in of the game's server.
// One client's game connection. A frame is [uint32 big-endian payload length][uint16 big-endian
// message id][payload], the payload being what the message's own ToBinary writes and FromBinary reads.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using Engine.Network;
using UnityEngine;

namespace GameServer
{
	public sealed class GameConnection
	{
		readonly TcpClient m_client;
		readonly NetworkStream m_stream;
		readonly Replies m_replies;
		readonly object m_sendLock = new object();

		public GameConnection(TcpClient client, Replies replies)
		{
			m_client = client;
			m_stream = client.GetStream();
			m_replies = replies;
			m_replies.Push = Send;
		}

		/// <summary>Reads requests and answers each until the client hangs up.</summary>
		public void Run()
		{
			try
			{
				byte[] header = new byte[6];
				while (ReadExactly(header))
				{
					uint length = BinaryPrimitives.ReadUInt32BigEndian(header);
					ushort id = BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(4));
					byte[] payload = new byte[length];
					if (!ReadExactly(payload)) break;
					Type type = MessageCatalog.RequestType(id);
					if (type == null)
					{
						Debug.LogWarning("GameServer: unknown message id " + id);
						continue;
					}
					RxNetMessageBase request = (RxNetMessageBase)Activator.CreateInstance(type);
					request.FromBinary(new BinaryReader(new MemoryStream(payload)), DateTime.UtcNow);
					foreach (RxNetMessageBase reply in m_replies.Answer(request)) Send(reply);
				}
			}
			catch (IOException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			finally
			{
				m_client.Close();
			}
		}

		public void Send(RxNetMessageBase message)
		{
			MemoryStream payload = new MemoryStream();
			message.ToBinary(new BinaryWriter(payload), DateTime.UtcNow);
			byte[] frame = new byte[6 + payload.Length];
			BinaryPrimitives.WriteUInt32BigEndian(frame, (uint)payload.Length);
			BinaryPrimitives.WriteUInt16BigEndian(frame.AsSpan(4), message.Id);
			payload.ToArray().CopyTo(frame, 6);
			lock (m_sendLock) m_stream.Write(frame, 0, frame.Length);
		}

		public void Close() { m_client.Close(); }

		bool ReadExactly(byte[] buffer)
		{
			int read = 0;
			while (read < buffer.Length)
			{
				int n = m_stream.Read(buffer, read, buffer.Length - read);
				if (n == 0) return false;
				read += n;
			}
			return true;
		}
	}
}
