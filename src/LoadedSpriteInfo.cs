/*
 * Records on an Image's GameObject which asset bundle and asset name were last loaded into it.
 * IsSpriteLoaded compares a requested pair with that record, and Clear sets both fields to null.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadedSpriteInfo : MonoBehaviour
{
	private string assetBundle;
	private string assetName;

	public static void SetLoadedSpriteInfo(Image target, string assetBundle, string assetName)
	{
		// Reuses an existing info component or adds one, so repeated calls overwrite a single
		// record.
		LoadedSpriteInfo info = target.gameObject.AddMissingComponent<LoadedSpriteInfo>();
		info.assetBundle = assetBundle;
		info.assetName = assetName;
	}

	public static bool IsSpriteLoaded(Image target, string assetBundle, string assetName)
	{
		bool loaded = false;

		if (target == null)
		{
			return loaded;
		}

		LoadedSpriteInfo info = target.gameObject.GetComponent<LoadedSpriteInfo>();
		
		// A missing component, or fields nulled by Clear, leaves the result false.
		if (info != null && info.assetBundle != null && info.assetName != null)
		{
			loaded = info.assetBundle.Equals(assetBundle) && info.assetName.Equals(assetName);
		}
		
		return loaded;
	}

	public static void Clear(Image target)
	{
		if (target != null)
		{
			LoadedSpriteInfo info = target.gameObject.AddMissingComponent<LoadedSpriteInfo>();
			info.assetBundle = null;
			info.assetName = null;
		}
	}
}
