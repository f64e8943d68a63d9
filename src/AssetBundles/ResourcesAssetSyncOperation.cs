using UnityEngine;

namespace AssetBundles
{
	/// <summary>
	/// Serves an asset whose bundle is not in the manifest from Resources instead, at
	/// "bundle name/asset name", loaded at once. A missing asset gives null.
	/// </summary>
	public class ResourcesAssetSyncOperation : AssetBundleLoadAssetOperation
	{
		protected Object m_Asset;

		public ResourcesAssetSyncOperation(string bundleName, string assetName, System.Type type)
		{
			m_Asset = Resources.Load(bundleName + "/" + assetName, type);
		}

		public override T GetAsset<T>()
		{
			return m_Asset as T;
		}

		public override bool Update()
		{
			return false;
		}

		public override bool IsDone()
		{
			return true;
		}
	}
}
