/*
 * Small store tile that shows a localized new-item label on wake; Init loads the offer image from
 * the ui-store bundle and sets the title.
 */
using UnityEngine.UI;

public class StoreItemVis : UnityEngine.MonoBehaviour {
    public Image offerImage;
    public TMPro.TextMeshProUGUI title;
    public TMPro.TextMeshProUGUI unlockedText;

    public void Awake() {
        unlockedText.text = GameDataManager.getLocalizedString("new_store_item");
    }

    public void Init(string imagePath, string text) {
        offerImage.SafeSetSpriteAsync("ui-store", StoreManager.GetImageNameForStoreOfferImageString(imagePath), null);
        title.text = text;
    }
}
