// The server stand-in: the launch service (HTTP) and the game connection (TCP), both on 127.0.0.1,
// sharing one player's state.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Messages;
using UnityEngine;

namespace GameServer
{
	public sealed partial class Server : IDisposable
	{
		readonly TcpListener m_gameListener;
		readonly LaunchService m_launch;
		readonly GameTables m_tables;
		readonly List<GameConnection> m_connections = new List<GameConnection>();
		Thread m_acceptThread;

		/// <summary>A port of 0 takes a free one; <see cref="LaunchPort"/> and <see cref="GamePort"/> tell which.</summary>
		public Server(PlayerState player, ServerSettings settings)
		{
			RxRegisterAllMessages.Register();
			Player = player;
			m_tables = new GameTables(settings.BundleFolder);
			m_gameListener = new TcpListener(IPAddress.Loopback, settings.GamePort);
			m_gameListener.Start();
			GamePort = ((IPEndPoint)m_gameListener.LocalEndpoint).Port;
			m_launch = new LaunchService(settings.LaunchPort == 0 ? FreePort() : settings.LaunchPort, settings.LaunchPath, settings.TelemetryPath, GamePort, settings.ChatHost, player, settings.BundleFolder);
			m_launch.AccountRegistryEnabled = settings.AccountRegistryEnabled;
		}

		public PlayerState Player { get; private set; }
		public int GamePort { get; private set; }
		public int LaunchPort { get { return m_launch.Port; } }

		/// <summary>The address of the launch reply.</summary>
		public string LaunchUrl { get { return m_launch.LaunchUrl; } }

		public void Start()
		{
			m_launch.Start();
			m_acceptThread = new Thread(Accept) { IsBackground = true, Name = "GameServer accept" };
			m_acceptThread.Start();
			Debug.Log("GameServer: launch on " + LaunchUrl + ", game connection on 127.0.0.1:" + GamePort);
		}

		void Accept()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = m_gameListener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					return;
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				client.NoDelay = true;
				GameConnection connection = new GameConnection(client, new Replies(Player, m_tables));
				lock (m_connections) m_connections.Add(connection);
				new Thread(connection.Run) { IsBackground = true, Name = "GameServer connection" }.Start();
			}
		}

		/// <summary>Sends a message the client listens for without asking (an update of the player) on every game connection.</summary>
		public void Send(Engine.Network.RxNetMessageBase message)
		{
			DataBinder.Fill(message);
			lock (m_connections)
			{
				foreach (GameConnection c in m_connections)
				{
					try
					{
						c.Send(message);
					}
					catch (System.IO.IOException)
					{
						// A client that hung up gets nothing.
					}
					catch (ObjectDisposedException)
					{
					}
				}
			}
		}

		/// <summary>Closes every game connection, as the server going down does; the listener still takes the client's reconnect.</summary>
		public void DropConnections()
		{
			lock (m_connections)
			{
				foreach (GameConnection c in m_connections) c.Close();
				m_connections.Clear();
			}
		}

		public void Dispose()
		{
			m_gameListener.Stop();
			m_launch.Stop();
			lock (m_connections)
			{
				foreach (GameConnection c in m_connections) c.Close();
				m_connections.Clear();
			}
		}

		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}
	}
}
