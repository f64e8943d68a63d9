using UnityEngine;

namespace AssetBundles
{
	/// <summary>
	/// A loaded bundle and the number of its users. It starts with one; AssetBundleManager unloads
	/// the bundle when the count drops to zero.
	/// </summary>
	public class LoadedAssetBundle
	{
		public AssetBundle m_AssetBundle;
		public int m_ReferencedCount;

		public LoadedAssetBundle(AssetBundle assetBundle)
		{
			m_AssetBundle = assetBundle;
			m_ReferencedCount = 1;
		}
	}
}
