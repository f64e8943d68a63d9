// The game's server stand-in, run as a console program:
//   dotnet run --project stubs/GameServer [--launch-port N] [--game-port N] [--player FILE]
// It serves the launch reply and the asset bundles over HTTP and the game connection over TCP, on
// 127.0.0.1, until stopped (Ctrl+C).
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
	static class Program
	{
		public const int DefaultLaunchPort = 8080;
		public const int DefaultGamePort = 9001;

		static int Main(string[] args)
		{
			int launchPort = DefaultLaunchPort;
			int gamePort = DefaultGamePort;
			string playerFile = Path.Combine(AppContext.BaseDirectory, "player.json");
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "--launch-port": launchPort = int.Parse(args[i + 1]); break;
					case "--game-port": gamePort = int.Parse(args[i + 1]); break;
					case "--player": playerFile = args[i + 1]; break;
					default:
						Console.Error.WriteLine("usage: GameServer [--launch-port N] [--game-port N] [--player FILE]");
						return 2;
				}
			}

			using (Server server = new Server(PlayerState.Load(playerFile), launchPort, gamePort, Server.FindBundleFolder()))
			{
				ManualResetEvent stop = new ManualResetEvent(false);
				Console.CancelKeyPress += (sender, e) =>
				{
					e.Cancel = true;
					stop.Set();
				};
				server.Start();
				stop.WaitOne();
			}
			return 0;
		}
	}
}
