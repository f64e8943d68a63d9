/*
 * Loads a sprite for one UI Image from an asset bundle or a sprite atlas, optionally fades it in
 * over 15 frames, then fires a one-time callback. Loads are shared through a static cache keyed by
 * bundle and asset. The first loader for a key creates the cache entry and issues the request.
 * Later loaders either get the stored result at once or wait in the entry's pending list, until
 * FinishSpriteLoading hands the result to every waiter that is still valid. Something outside must
 * call Update every frame to move a loader from Preload through Loading or Fading to Complete.
 */
using System;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;
using UnityEngine.UI;

public class SpriteLoader
{
    /// <summary>
    /// Fade colors are stored by frame index and shared by all loaders.
    /// </summary>
    private static Dictionary<int, Color> _fadeColorsCache = new Dictionary<int, Color>();
        
	private Image _target;

	private bool _fadeIn;

	private string _bundleName;

	private string _assetName;

	private Color _targetColor;

	private int _fadingFramesPassed;

	private OnSpriteLoadedAsyncCallback _callback;

	private SpriteLoadState _state;

	private bool _isValid = true;

	/// <summary>
	/// A failed load stores a null asset. Later lookups for the same key report failure without
	/// retrying, until ClearCache removes the entry.
	/// </summary>
	private static Dictionary<string, SpriteCacheData> _spriteCache = new Dictionary<string, SpriteCacheData>();

	/// <summary>
	/// Keys added here survive ClearCache.
	/// </summary>
	private static HashSet<string> _keepInCacheKeys = new HashSet<string>();

	private class SpriteCacheData
	{
		public UnityEngine.Object asset;

		public bool isLoading;

		public List<SpriteLoader> pendingLoaders = new List<SpriteLoader>();
	}

	public enum SpriteLoadState
	{
		Preload,
		Loading,
		Fading,
		Complete
	}

	public SpriteLoader(Image target, bool fadeIn, string bundleName, string assetName, Color targetColor, OnSpriteLoadedAsyncCallback callback)
	{
		_target = target;
		_fadeIn = fadeIn;
		_bundleName = AssetBundleManager.FixAssetBundleName(bundleName, assetName);
		_assetName = assetName;
		_targetColor = targetColor;
		_fadingFramesPassed = 0;
		_state = SpriteLoadState.Preload;
		_callback = callback;
		// The image starts empty and transparent, so nothing shows until the sprite arrives;
		// Complete restores _targetColor even when the load fails.
		_target.sprite = null;
		_target.color = Color.clear;
	}

	public static void KeepInCache(string bundle, string asset)
	{
		string cacheKey = GetCacheKey(bundle, asset);
		if (!_keepInCacheKeys.Contains(cacheKey))
		{
			_keepInCacheKeys.Add(cacheKey);
		}
	}

	public static void ClearCache()
	{
		// Iterates over a copy of the keys because entries are removed during the loop; entries
		// still loading are kept so their pending loaders still receive the result.
		foreach (string cacheKey in _spriteCache.Keys.ToArray())
		{
			SpriteCacheData spriteCacheData = _spriteCache[cacheKey];
			if (!_keepInCacheKeys.Contains(cacheKey) && !spriteCacheData.isLoading)
			{
				_spriteCache.Remove(cacheKey);
			}
		}
	}

	/// <summary>
	/// Returns true whenever a cache entry exists, including one that is still loading, in which
	/// case this loader is queued. A finished result is delivered synchronously before this method
	/// returns.
	/// </summary>
	public bool CheckLoaded()
	{
		string cacheKey = GetCacheKey(_bundleName, _assetName);
		if (_spriteCache.ContainsKey(cacheKey))
		{
			SpriteCacheData spriteCacheData = _spriteCache[cacheKey];
			if (spriteCacheData.isLoading)
			{
				spriteCacheData.pendingLoaders.Add(this);
			}
			else if (spriteCacheData.asset == null)
			{
				OnAssetLoaded(success: false, null);
			}
			else
			{
				OnAssetLoaded(success: true, spriteCacheData.asset);
			}
			return true;
		}
		return false;
	}

	public static string GetCacheKey(string bundleName, string assetName)
	{
		// Example: bundle "ui" and asset "icon" give the key "ui|icon".
		return $"{bundleName}|{assetName}";
	}

	public void Invalidate()
	{
		// Clearing _target makes Update return early, and _isValid = false makes
		// FinishSpriteLoading skip this loader.
		_isValid = false;
		LoadedSpriteInfo.Clear(_target);
		_target = null;
	}

	public SpriteLoadState Update()
	{
		if (_target.IsNull())
		{
			return _state;
		}
		if (_state == SpriteLoadState.Preload)
		{
			// A missing bundle or asset name completes at once, leaving the image with
			// _targetColor and no sprite.
			if (_bundleName.IsNullOrEmpty() || _assetName.IsNullOrEmpty())
			{
				Complete();
				return _state;
			}
			_state = SpriteLoadState.Loading;
			string cacheKey = GetCacheKey(_bundleName, _assetName);
			if (!CheckLoaded())
			{
				SpriteCacheData scd = new SpriteCacheData
				{
					asset = null,
					isLoading = true
				};
				scd.pendingLoaders.Add(this);
				// The entry is added before the request goes out, so other loaders for the same
				// key join its pending list instead of starting a second request.
				_spriteCache.Add(cacheKey, scd);
				// Bundles prefixed "atlas-" go straight to the atlas; any other bundle is tried
				// first, with the atlas used as a fallback when no asset comes back.
				if (_bundleName.StartsWith("atlas-"))
				{
					TryLoadFromAtlas(scd, _bundleName, _assetName);
				}
				else
				{
					AssetBundleManager.RequestAssetFromBundle(_bundleName, _assetName, delegate(bool success, float secondsSinceRequest, UnityEngine.Object asset, string error)
					{
						if (asset == null)
						{
							TryLoadFromAtlas(scd, _bundleName, _assetName);
						}
						else
						{
							FinishSpriteLoading(scd, asset);
						}
					}, true);
				}
			}
		}
		if (_state == SpriteLoadState.Fading)
		{
			// Example: frame 0 has alpha 0, frame 7 has a*7/15 and frame 14 has a*14/15; the next
			// Fading update completes and sets the full _targetColor.
			if (_target != null && _fadingFramesPassed < 15f)
			{
				Color fadeColor;
				if(!_fadeColorsCache.TryGetValue(_fadingFramesPassed, out fadeColor))
				{
					fadeColor = new Color(_targetColor.r, _targetColor.g, _targetColor.b, _targetColor.a * _fadingFramesPassed / 15f);
					_fadeColorsCache.Add(_fadingFramesPassed, fadeColor);
				}
				_target.color = fadeColor;
				_fadingFramesPassed++;
			}
			else
			{
				Complete();
			}
		}
		return _state;
	}

	private void TryLoadFromAtlas(SpriteCacheData scd, string bundleName, string assetName)
	{
		SpriteAtlasLoader.GetSpriteFromAtlas(bundleName, assetName, delegate(Sprite sprite)
		{
			FinishSpriteLoading(scd, sprite);
		});
	}

	private void FinishSpriteLoading(SpriteCacheData scd, UnityEngine.Object asset)
	{
		scd.asset = asset;
		scd.isLoading = false;
		bool success = asset != null;
		for (int i = 0; i < scd.pendingLoaders.Count; i++)
		{
			SpriteLoader spriteLoader = scd.pendingLoaders[i];
			if (spriteLoader._isValid)
			{
				spriteLoader.OnAssetLoaded(success, asset);
			}
		}
		// Clearing the list means no loader is notified twice for the same entry.
		scd.pendingLoaders.Clear();
	}

	private void Complete()
	{
		if (_target != null)
		{
			_target.color = _targetColor;
		}
		// The state check makes the callback fire at most once, even though a single load can
		// reach Complete more than once.
		if (_state != SpriteLoadState.Complete && _callback != null)
		{
			_callback(_target);
			_callback = null;
		}
		_state = SpriteLoadState.Complete;
	}

	private void CreateAndSetSpriteOnTarget(UnityEngine.Object asset)
	{
		if (_isValid)
		{
			Sprite sprite = null;
			// A Texture2D becomes a sprite covering the whole texture with the default pivot; any
			// asset that is neither Texture2D nor Sprite gives null and leaves the image
			// unchanged.
			if (asset is Texture2D)
			{
				Texture2D texture = asset as Texture2D;
				sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), SpriteExtensions.DEFAULT_PIVOT);
			}
			else
			{
				sprite = (asset as Sprite);
			}
			if (sprite != null && _target != null)
			{
				_target.sprite = sprite;
				LoadedSpriteInfo.SetLoadedSpriteInfo(_target, _bundleName, _assetName);
			}
		}
		if (_fadeIn && _target != null)
		{
			_state = SpriteLoadState.Fading;
		}
		else
		{
			Complete();
		}
	}

	private void OnAssetLoaded(bool success, UnityEngine.Object asset)
	{
		if (success)
		{
			CreateAndSetSpriteOnTarget(asset);
			if (_fadeIn)
			{
				_state = SpriteLoadState.Fading;
			}
			else
			{
				Complete();
			}
		}
		else
		{
			Complete();
		}
	}
}
