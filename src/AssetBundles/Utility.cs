using UnityEngine;

namespace AssetBundles
{
	/// <summary>
	/// Names used in the asset bundle layout. Bundles are built per platform; the platform name is
	/// the folder the bundles of this platform sit in on the CDN and the name of its manifest bundle.
	/// </summary>
	public class Utility
	{
		public static string GetPlatformName()
		{
			return GetPlatformForAssetBundles(Application.platform);
		}

		/// <summary>
		/// Null for a platform no bundles are built for.
		/// </summary>
		private static string GetPlatformForAssetBundles(RuntimePlatform platform)
		{
			switch (platform)
			{
				case RuntimePlatform.Android:
					return "Android";
				case RuntimePlatform.IPhonePlayer:
					return "iOS";
				case RuntimePlatform.WindowsPlayer:
					return "Windows";
				case RuntimePlatform.OSXPlayer:
					return "OSX";
				case RuntimePlatform.LinuxPlayer:
					return "Linux";
				default:
					return null;
			}
		}
	}
}
