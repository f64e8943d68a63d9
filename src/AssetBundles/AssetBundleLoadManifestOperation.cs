using UnityEngine;

namespace AssetBundles
{
	/// <summary>
	/// Loads the manifest from the platform's manifest bundle and hands it to AssetBundleManager,
	/// which from then on knows every bundle, its dependencies and its version.
	/// </summary>
	public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
	{
		public AssetBundleLoadManifestOperation(string bundleName, string assetName, System.Type type)
			: base(bundleName, assetName, type)
		{
		}

		public override bool Update()
		{
			base.Update();

			if (m_Loaded)
			{
				AssetBundleManager.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
				return false;
			}
			else
				return true;
		}
	}
}
