using UnityEngine;

namespace AssetBundles
{
	/// <summary>
	/// Serves an asset whose bundle is not in the manifest from Resources instead, at
	/// "bundle name/asset name", with an asynchronous request. A missing asset gives null.
	/// </summary>
	public class ResourcesAssetAsyncOperation : AssetBundleLoadAssetOperation
	{
		protected ResourceRequest m_Request;

		public ResourcesAssetAsyncOperation(string bundleName, string assetName, System.Type type)
		{
			m_Request = Resources.LoadAsync(bundleName + "/" + assetName, type);
		}

		public override T GetAsset<T>()
		{
			if (m_Request.isDone)
				return m_Request.asset as T;
			else
				return null;
		}

		public override bool Update()
		{
			return !m_Request.isDone;
		}

		public override bool IsDone()
		{
			return m_Request.isDone;
		}
	}
}
