namespace Assets.Scripts.Core_Library.Screen_Management
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// The loading screen shown while a battle loads: a splash image, chosen by the battle or the
    /// screen's default, and a gameplay tip, chosen by the battle or at random from the loading
    /// tips.
    /// </summary>
    public class TipsAndSplashLoadScreenController : LoadScreenController
    {
        public Image splashImage;

        [Tooltip("The asset bundle the splash images are loaded from.")]
        public string splashBundleName;

        [Tooltip("The splash image shown when the battle names none.")]
        public string defaultSplashAssetName;

        /// <summary>
        /// Shows the default splash image.
        /// </summary>
        public void Init()
        {
            InitWithAssetNamed(null);
        }

        /// <summary>
        /// Null or empty shows the default splash image.
        /// </summary>
        public void InitWithAssetNamed(string splashAssetName)
        {
            string assetName = splashAssetName.IsNullOrEmpty() ? defaultSplashAssetName : splashAssetName;
            if (splashImage.NonNull() && !assetName.IsNullOrEmpty())
            {
                splashImage.SafeSetSpriteAsync(splashBundleName, assetName);
            }
        }

        /// <summary>
        /// tip is a localization key; null or empty picks a random loading tip.
        /// </summary>
        public void SetLoadingTipText(string tip)
        {
            if (tip.IsNullOrEmpty() && GameDataManager.loadingScreensTipData.Count > 0)
            {
                tip = GameDataManager.loadingScreensTipData[Random.Range(0, GameDataManager.loadingScreensTipData.Count)];
            }
            if (LoadingDescriptionText.NonNull())
            {
                LoadingDescriptionText.text = tip.IsNullOrEmpty() ? string.Empty : GameDataManager.getLocalizedString(tip);
            }
        }
    }
}
