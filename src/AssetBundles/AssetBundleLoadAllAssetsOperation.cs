namespace AssetBundles
{
	/// <summary>
	/// A load of every asset in a bundle. GetAllAssets gives an empty list until the load is done,
	/// and after a failed one.
	/// </summary>
	public abstract class AssetBundleLoadAllAssetsOperation : AssetBundleLoadOperation
	{
		public abstract UnityEngine.Object[] GetAllAssets();
	}
}
