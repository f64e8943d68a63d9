// The game's server stand-in, run as a console program:
//   dotnet run --project stubs/GameServer [player.json]
// It serves the launch reply and the asset bundles over HTTP and the game connection over TCP, on
// 127.0.0.1 at the game's own settings (BuildConfig.json), until stopped (Ctrl+C).
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
	static class Program
	{
		static int Main(string[] args)
		{
			string playerFile = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "player.json");
			ServerSettings settings = ServerSettings.FromBuildConfig(ServerSettings.FindBuildConfig());
			using (Server server = new Server(PlayerState.Load(playerFile), settings))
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
