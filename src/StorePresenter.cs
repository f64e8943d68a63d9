/*
 * Opens the store screen or a contextual store dialog through ScreenDirector. Each method loads
 * the screen asynchronously, configures the controller in the load callback, and then pushes it.
 * Static tutorial fields can override the shop key and category, and name an offer to wait for, on
 * the next OnPresent call only, because OnPresent clears them after use. The static PresentStore
 * and contextual-dialog methods ignore these tutorial fields.
 */
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Messages.store;
using UnityEngine;
using UnityEngine.Purchasing;

public class StorePresenter : MonoBehaviour
{
    public string CategoryToPresent;
    /// <summary>
    /// Set by TutorialSetForcedShopCategory and consumed by the next OnPresent.
    /// </summary>
    private static string tutorialForcedCategoryToPresent;
    /// <summary>
    /// Default shop used by OnPresent when no tutorial override is pending.
    /// </summary>
    public string ShopKeyToPresent = "Gem";
    private static string tutorialForcedShopKeyToPresent = null;
    private static string tutorialWaitForOfferID;

    public void OnPresent()
    {
        ScreenDirector.Director.LoadScreen("Store", (ScreenController controller) =>
        {
            StoreScreenController storeScreenController = controller as StoreScreenController;
            if (storeScreenController.NonNull())
            {
                // If either tutorial field is set, both are applied and both are cleared. Example:
                // with only the category forced to "X", the controller gets SetShopKey(null) and
                // SetCategory("X").
                if (tutorialForcedShopKeyToPresent == null && tutorialForcedCategoryToPresent == null)
                {
                    storeScreenController.SetShopKey(ShopKeyToPresent);
                    storeScreenController.SetCategory(CategoryToPresent);
                }
                else
                {
                    storeScreenController.SetShopKey(tutorialForcedShopKeyToPresent);
                    storeScreenController.SetCategory(tutorialForcedCategoryToPresent);
                    tutorialForcedShopKeyToPresent = null;
                    tutorialForcedCategoryToPresent = null;
                }

                // Handled separately from the shop and category overrides; it is passed on once,
                // then cleared.
                if (!tutorialWaitForOfferID.IsNullOrEmpty())
                {
                    storeScreenController.SetTutorialWaitForOfferID(tutorialWaitForOfferID);
                    tutorialWaitForOfferID = null;
                }
            }
            else
            {
                RxLog.Warning("Store presented from StorePresenter was not a StoreScreenController");
            }
            ScreenDirector.Director.PushScreen(storeScreenController);
        }
       );
    }

    public static void PresentStore(string shopKey, string categoryKey)
    {
        ScreenDirector.Director.LoadScreen("Store", (controller) =>
            {
                StoreScreenController storeScreenController = controller as StoreScreenController;
                if (storeScreenController.NonNull())
                {
                    storeScreenController.SetShopKey(shopKey);
                    storeScreenController.SetCategory(categoryKey);
                }
                else
                {
                    RxLog.Warning("Store presented from StorePresenter was not a StoreScreenController");
                }
                ScreenDirector.Director.PushScreen(storeScreenController);
            }
        );
    }

    public delegate void OnStoreContextualDialogControllerPresented(StoreContextualDialogController storeContextualDialogController);
    /// <summary>
    /// The shop key and purchase-response callback are set on the loaded dialog before it is
    /// pushed. presentedCallback, if given, runs after the push.
    /// </summary>
    public static void PresentStoreContextualDialog(string dialogName, string shopKey, OnStoreContextualDialogControllerPresented presentedCallback = null, StoreContextualDialogController.OnStoreContextualPurchaseResponse responseCallback = null)
    {
        ScreenDirector.Director.LoadDialogScreen(dialogName, (controller) =>
            {
                StoreContextualDialogController storeContextualDialogController = controller as StoreContextualDialogController;
                if (storeContextualDialogController.NonNull())
                {
                    storeContextualDialogController.SetShopKey(shopKey);
                    storeContextualDialogController.SetPurchaseResponseCallback(responseCallback);
                }
                else
                {
                    RxLog.Warning("Store presented from StorePresenter was not a StoreContextualDialogController");
                }
                ScreenDirector.Director.PushDialog(storeContextualDialogController);
                if (presentedCallback != null)
                    presentedCallback(storeContextualDialogController);
            }
        );
    }

    /// <summary>
    /// Maps a currency to its contextual shop through the currency data's "contextualStoreShopKey"
    /// entry. For an unknown currency or an empty key, nothing opens and presentedCallback receives
    /// null. Otherwise the "StoreContextual" dialog opens for that shop.
    /// </summary>
    public static void PresentStoreContextualDialogForCurrencyID(string dialogName, string currencyID, OnStoreContextualDialogControllerPresented presentedCallback = null, StoreContextualDialogController.OnStoreContextualPurchaseResponse responseCallback = null)
    {
        string shopKey = null;
        if (GameDataManager.currencyData.ContainsKey(currencyID))
        {
            shopKey = GameDataManager.currencyData[currencyID].GetStringWithDefault("contextualStoreShopKey");
        }

        if (shopKey.IsNullOrEmpty())
        {
            if (presentedCallback != null)
                presentedCallback(null);
        }
        else
        {
            StorePresenter.PresentStoreContextualDialog("StoreContextual", shopKey, presentedCallback, responseCallback);
        }
    }

    /// <summary>
    /// Takes effect only on the next OnPresent, which then resets it to null.
    /// </summary>
    public static void TutorialSetForcedShopKey(string shopKey)
    {
        tutorialForcedShopKeyToPresent = shopKey;
    }
    public static void TutorialSetForcedShopCategory(string category)
    {
        tutorialForcedCategoryToPresent = category;
    }

    /// <summary>
    /// Forwarded to the store screen on the next OnPresent and then cleared.
    /// </summary>
    public static void TutorialSetWaitForOfferID(string offerID)
    {
        tutorialWaitForOfferID = offerID;
    }
}
