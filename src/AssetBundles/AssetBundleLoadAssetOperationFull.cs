using UnityEngine;

namespace AssetBundles
{
	/// <summary>
	/// Loads one asset from a bundle as soon as the bundle and its dependencies are loaded, in the
	/// same frame. A bundle that failed to download ends the operation with no asset.
	/// </summary>
	public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
	{
		protected string m_AssetBundleName;
		protected string m_AssetName;
		protected string m_DownloadingError;
		protected System.Type m_Type;
		protected Object m_Asset;
		protected bool m_Loaded;

		public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, System.Type type)
		{
			m_AssetBundleName = bundleName;
			m_AssetName = assetName;
			m_Type = type;
		}

		public override T GetAsset<T>()
		{
			return m_Asset as T;
		}

		public override bool Update()
		{
			if (m_Loaded)
				return false;

			LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
			if (bundle != null)
			{
				m_Asset = bundle.m_AssetBundle.LoadAsset(m_AssetName, m_Type);
				m_Loaded = true;
				return false;
			}

			// Keep waiting while the bundle is still on its way.
			return m_DownloadingError == null;
		}

		public override bool IsDone()
		{
			if (!m_Loaded && m_DownloadingError != null)
			{
				RxLog.Error(m_DownloadingError);
				return true;
			}

			return m_Loaded;
		}
	}
}
