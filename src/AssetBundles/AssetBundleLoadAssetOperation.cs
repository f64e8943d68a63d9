namespace AssetBundles
{
	/// <summary>
	/// A load of one asset. GetAsset gives null until the load is done, and after a failed one.
	/// </summary>
	public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
	{
		public abstract T GetAsset<T>() where T : UnityEngine.Object;
	}
}
