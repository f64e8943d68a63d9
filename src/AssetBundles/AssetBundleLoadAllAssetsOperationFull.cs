using UnityEngine;

namespace AssetBundles
{
	/// <summary>
	/// Loads every asset of a bundle with an asynchronous request, started once the bundle and its
	/// dependencies are loaded.
	/// </summary>
	public class AssetBundleLoadAllAssetsOperationFull : AssetBundleLoadAllAssetsOperation
	{
		protected string m_AssetBundleName;
		protected string m_DownloadingError;
		protected AssetBundleRequest m_Request = null;

		public AssetBundleLoadAllAssetsOperationFull(string bundleName)
		{
			m_AssetBundleName = bundleName;
		}

		public override Object[] GetAllAssets()
		{
			if (m_Request != null && m_Request.isDone)
				return m_Request.allAssets;
			else
				return new Object[0];
		}

		public override bool Update()
		{
			if (m_Request != null)
				return false;

			LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
			if (bundle != null)
			{
				m_Request = bundle.m_AssetBundle.LoadAllAssetsAsync(typeof(Object));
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
