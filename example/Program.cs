// The host: starts the game as the engine would (the first scene, then a frame loop at the target
// frame rate) until the game quits or the host is stopped (Ctrl+C).
//   dotnet run --project example
// The server stand-in (stubs/GameServer) must be running; BuildConfig's settings point the game at it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using Assets.Scripts.Core_Library.Screen_Management;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		static int Main(string[] args)
		{
			bool stopped = false;
			Console.CancelKeyPress += (sender, e) =>
			{
				e.Cancel = true;
				stopped = true;
			};

			FirstScene.Register();
			FirstScene.Load();
			EngineLoop.SetApplicationFocus(true);

			string screen = null;
			Stopwatch clock = Stopwatch.StartNew();
			while (!stopped && !Application.quitRequested)
			{
				double frameStart = clock.Elapsed.TotalSeconds;
				EngineLoop.Frame();

				string current = CurrentScreen();
				if (current != screen)
				{
					screen = current;
					UnityEngine.Debug.Log("Host: the current screen is " + screen);
					if (screen == WorldMapScreenKey) UnityEngine.Debug.Log("Host: " + DescribePlayer());
				}

				double frameTime = 1.0 / Math.Max(1, Application.targetFrameRate);
				double left = frameStart + frameTime - clock.Elapsed.TotalSeconds;
				if (left > 0) Thread.Sleep(TimeSpan.FromSeconds(left));
			}
			// The player leaves the game, as on a phone: the game schedules its reminders.
			EngineLoop.SetApplicationFocus(false);
			PlayerPrefs.Save();
			return 0;
		}

		public const string WorldMapScreenKey = "WorldMap";

		/// <summary>The logged-in player as the game holds it: name, heroes and currencies.</summary>
		public static string DescribePlayer()
		{
			ClientAccountData player = ClientAccountData.LocalPlayer;
			if (player == null) return "no player";
			List<string> heroes = player.getAllHeroes().Select(h => h.baseXMLName).ToList();
			List<string> currencies = player.currency.currencyPairs.Where(c => c.Value != 0).Select(c => c.Key + "=" + c.Value).ToList();
			return player.AccountName + " with " + heroes.Count + " heroes (" + string.Join(", ", heroes) + ") and " + string.Join(", ", currencies);
		}

		/// <summary>The key of the screen on top of the director's stack, or null before the first one.</summary>
		public static string CurrentScreen()
		{
			if (!ScreenDirector.ScreenDirectorIsInitialized || ScreenDirector.Director.currentScreen == null) return null;
			return ScreenDirector.Director.currentScreen.ScreenKey;
		}
	}
}
