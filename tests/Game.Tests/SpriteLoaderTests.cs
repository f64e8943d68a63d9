using System;
using System.IO;
using System.Linq;
using AssetBundles;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Images given their sprites through the game's sprite loading, which shares one load between the
	/// images asking for the same sprite and lets an image's latest request win.
	/// </summary>
	public class SpriteLoaderTests
	{
		[Fact]
		public void AnImagesNewerRequestCancelsOneWaitingOnASharedLoad()
		{
			GameSession.Start();
			// A bundle not loaded yet is fetched over several frames.
			string bundle = Directory.GetDirectories(TestPlayer.BundleFolder("")).Select(Path.GetFileName).First(b => AssetBundleManager.GetLoadedAssetBundle(b, out string error) == null);
			string icon = "icon_" + Guid.NewGuid().ToString("N");
			Image first = new GameObject("FirstIcon").AddComponent<Image>();
			Image second = new GameObject("SecondIcon").AddComponent<Image>();
			try
			{
				// The first image's load of the icon starts on the next frame; while it runs, the second image
				// asks for the same icon, which waits on that load, and then for another one.
				bool firstDone = false;
				first.SafeSetSpriteAsync(bundle, icon, image => firstDone = true);
				EngineLoop.Frame();
				Assert.False(firstDone);
				bool staleDone = false;
				second.SafeSetSpriteAsync(bundle, icon, image => staleDone = true);
				bool newerDone = false;
				second.SafeSetSpriteAsync(bundle, icon + "_other", image => newerDone = true);

				Assert.True(GameSession.RunUntil(() => firstDone && newerDone, 10f), "the loads did not end");
				Assert.False(staleDone);
			}
			finally
			{
				UnityEngine.Object.Destroy(first.gameObject);
				UnityEngine.Object.Destroy(second.gameObject);
			}
		}
	}
}
