using UnityEngine;

namespace AssetBundles
{
	/// <summary>
	/// Loads one asset from a bundle with an asynchronous request, started once the bundle and its
	/// dependencies are loaded. A bundle that failed to download ends the operation with no asset.
	/// </summary>
	public class AssetBundleLoadAssetAsyncOperationFull : AssetBundleLoadAssetOperation
	{
		protected string m_AssetBundleName;
		protected string m_AssetName;
		protected string m_DownloadingError;
		protected System.Type m_Type;
		protected AssetBundleRequest m_Request = null;

		public AssetBundleLoadAssetAsyncOperationFull(string bundleName, string assetName, System.Type type)
		{
			m_AssetBundleName = bundleName;
			m_AssetName = assetName;
			m_Type = type;
		}

		public override T GetAsset<T>()
		{
			if (m_Request != null && m_Request.isDone)
				return m_Request.asset as T;
			else
				return null;
		}

		public override bool Update()
		{
			if (m_Request != null)
				return false;

			LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
			if (bundle != null)
			{
				m_Request = bundle.m_AssetBundle.LoadAssetAsync(m_AssetName, m_Type);
				return false;
			}

			// Keep waiting while the bundle is still on its way.
			return m_DownloadingError == null;
		}

		public override bool IsDone()
		{
			if (m_Request == null && m_DownloadingError != null)
			{
				RxLog.Error(m_DownloadingError);
				return true;
			}

			return m_Request != null && m_Request.isDone;
		}
	}
}
