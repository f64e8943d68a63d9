/*
 * Schedules SpriteLoader instances and keeps at most one current loader per Image. A new request
 * cancels the earlier loader for the same target. Loaders that are not served straight from the
 * cache wait in a first-in, first-out queue. Each frame, Update admits loaders from the queue up
 * to ten loading at once, drives them, moves fading ones to a separate list and drops finished
 * ones. Instance is set in Start, so static calls made before then find it null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpriteLoaderManager : MonoBehaviour
{
	private const int MAX_SIMULTANEOUS_LOADS = 10;

	public static SpriteLoaderManager Instance
	{
		get;
		private set;
	}

	private List<SpriteLoader> _waitingToLoadSprites = new List<SpriteLoader>();

	private List<SpriteLoader> _loadingSprites = new List<SpriteLoader>();

	private List<SpriteLoader> _fadingSprites = new List<SpriteLoader>();

	private Dictionary<Image, SpriteLoader> m_currentLoaders = new Dictionary<Image, SpriteLoader>();

	private void Start()
	{
		// A second manager only logs an error; it never becomes Instance, and static requests
		// never reach it.
		if (Instance == null)
		{
			Instance = this;
		}
		else
		{
			Debug.LogError("Duplicate SpriteLoaderManager created");
		}
	}

	private void Update()
	{
		// Example: with 25 waiting and 4 loading, 6 are admitted this frame and 19 stay queued.
		while (_waitingToLoadSprites.Count > 0 && _loadingSprites.Count < MAX_SIMULTANEOUS_LOADS)
		{
			_loadingSprites.Add(_waitingToLoadSprites[0]);
			_waitingToLoadSprites.RemoveAt(0);
		}
		// Walking a snapshot backwards keeps index i valid in the live list after removals at
		// higher indexes.
		SpriteLoader[] snapshot = _loadingSprites.ToArray();
		for (int i = snapshot.Length - 1; i >= 0; i--)
		{
			SpriteLoader.SpriteLoadState spriteLoadState = snapshot[i].Update();
			if (spriteLoadState != SpriteLoader.SpriteLoadState.Complete)
			{
				// A loader that has reached Fading is moved, so from the next frame the fading
				// loop drives it; loaders still Loading stay in this list.
				if (spriteLoadState == SpriteLoader.SpriteLoadState.Fading)
				{
					_fadingSprites.Add(snapshot[i]);
					_loadingSprites.RemoveAt(i);
				}
				continue;
			}
			_loadingSprites.RemoveAt(i);
		}
		snapshot = _fadingSprites.ToArray();
		for (int i = snapshot.Length - 1; i >= 0; i--)
		{
			SpriteLoader.SpriteLoadState spriteLoadState = snapshot[i].Update();
			if (spriteLoadState == SpriteLoader.SpriteLoadState.Complete)
			{
				_fadingSprites.RemoveAt(i);
			}
		}
	}

	private void stopLoadersFor(Image target)
	{
		if (m_currentLoaders.ContainsKey(target))
		{
			SpriteLoader spriteLoader = m_currentLoaders[target];
			spriteLoader.Invalidate();
			m_currentLoaders.Remove(target);
			// The old loader is invalidated and removed from every list, so a late shared-load
			// result no longer touches the image.
			_waitingToLoadSprites.Remove(spriteLoader);
			_loadingSprites.Remove(spriteLoader);
			_fadingSprites.Remove(spriteLoader);
		}
	}

	public static void LoadSpriteAsyncToTarget(Image target, string bundleName, string assetName, Vector2 pivot, bool fadeIn, Color targetColor, OnSpriteLoadedAsyncCallback callback = null)
	{
		Instance.stopLoadersFor(target);
		// An image that already shows this bundle and asset only gets its callback, and no new
		// loader is created.
		if (LoadedSpriteInfo.IsSpriteLoaded(target, bundleName, assetName))
		{
			if (callback != null)
			{
				callback(target);
			}
		}
		else
		{
			if (target == null)
			{
				return;
			}
			SpriteLoader spriteLoader = new SpriteLoader(target, fadeIn, bundleName, assetName, targetColor, callback);
			if (fadeIn && targetColor == Color.clear)
			{
				RxLog.Warning("Sprite is being faded into a fully clear color.  This is almost certainly wrong.");
			}
			// Also true when the shared load is still running; the loader then waits in the
			// entry's pending list, and is kept so that a newer request can cancel it. Only fading
			// loaders need per-frame updates here.
			if (spriteLoader.CheckLoaded())
			{
				if (fadeIn)
				{
					Instance._fadingSprites.Add(spriteLoader);
				}
				Instance.m_currentLoaders[target] = spriteLoader;
			}
			else
			{
				Instance._waitingToLoadSprites.Add(spriteLoader);
				Instance.m_currentLoaders[target] = spriteLoader;
			}
		}
	}
}
