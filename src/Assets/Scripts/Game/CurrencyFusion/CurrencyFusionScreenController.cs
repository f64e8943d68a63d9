/*
 * Shows one fusion recipe at a time from GameDataManager.essenceFusionData and sends a single
 * fusion request for it. The scroll list gets its rows through the data-source methods, and a tap
 * on a row goes back into setRecipeID, which fills the destination, source and cost panels and
 * chooses between the go button and the alternative button. BeginScreen must run before anything
 * else, since it fills recipeIDs, selects the first recipe and registers both button listeners.
 * selectedRecipeID is the state shared by the cell rendering, the request and the alternative
 * button. After a successful fusion the same recipe is redrawn against the new balances.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Engine.Network;
using Messages.currency;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;


namespace Assets.Scripts.Game.CurrencyFusion
{
    /// <summary>
    /// Older single-screen fusion view: the list picks a recipe, and the go button asks the server
    /// to fuse it once.
    /// </summary>
    public class CurrencyFusionScreenController : ScreenController, IScrollViewContentControllerDataSource
    {
        public Image destinationCurrencyImage;
        public TextMeshProUGUI destinationCurrencyText;
        public TextMeshProUGUI destinationCurrencyCountText;
        public TextMeshProUGUI destinationCurrencyTotalCountText;
        public Image sourceCurrencyImage;
        public TextMeshProUGUI sourceCurrencyText;
        public TextMeshProUGUI sourceCurrencyCountText;
        public TextMeshProUGUI costCurrencyText;
        /// <summary>
        /// setRecipeID shows exactly one of goButton and undeadGoButton, depending on the two
        /// balances.
        /// </summary>
        public Button goButton;
        public TextMeshProUGUI undeadCostCurrencyText;
        public Button undeadGoButton;
        public ScrollViewContentController scrollController;

        /// <summary>
        /// Order follows the enumeration of the recipe table's keys, and a cell index is an index
        /// into this list.
        /// </summary>
        private List<string> recipeIDs = new List<string>();
        /// <summary>
        /// Stays empty until BeginScreen selects the first recipe.
        /// </summary>
        private string selectedRecipeID = string.Empty;

        public override void BeginScreen()
        {
            base.BeginScreen();

            // Keys are appended on every BeginScreen; indexing [0] below requires at least one
            // recipe.
            foreach (string recipeID in GameDataManager.essenceFusionData.Keys)
            {
                recipeIDs.Add(recipeID);
            }
            setRecipeID(recipeIDs[0]);

            goButton.onClick.AddListener(() => {
                // The request carries only the recipe ID; the server decides the cost and outcome.
                // Nothing happens on failure.
                CommsManager.Instance.RequestServerResponse<RxCurrency_CurrencyFusionResponse>(new RxCurrency_CurrencyFusionRequest { fusionRecipeID = selectedRecipeID }, new CommsManagerNetMessageResponse<RxCurrency_CurrencyFusionResponse>((bool transmitOK, RxCurrency_CurrencyFusionResponse response) => {
                    if (transmitOK && response.success)
                    {
                        BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString ("currency_fusion_success_title"), GameDataManager.getLocalizedString ("currency_fusion_success_message"), null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
                        // Fired so other listeners reload balances before the list and the
                        // selected recipe are redrawn.
                        EventManager.fire(new AccountCurrencyData.Updated());
                        scrollController.ReconfigureAllCells();
                        // Re-running setRecipeID with the same ID reads the balances again, so the
                        // owned counts and the button choice reflect the fusion just made.
                        setRecipeID(selectedRecipeID);
                    }
                }), true, 10.0f);
            });

            undeadGoButton.onClick.AddListener(OnUndeadButtonClicked);
        }

        /// <summary>
        /// One cell per collected recipe ID.
        /// </summary>
        public int NumberOfCellsInTable()
        {
            return recipeIDs.Count;
        }

        /// <summary>
        /// Every cell must be a CurrencyFusionContentCell, because the as-cast yields null for any
        /// other type and the call on it then throws.
        /// </summary>
        public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
        {
            (cell as CurrencyFusionContentCell).setRecipeID(recipeIDs[index]);
            (cell as CurrencyFusionContentCell).setSelected(recipeIDs[index] == selectedRecipeID);
        }

        /// <summary>
        /// The recipe comes from the cell's own recipeID, not from recipeIDs[index].
        /// </summary>
        public void CellSelected(ScrollViewContentCell cell, int index)
        {
            setRecipeID((cell as CurrencyFusionContentCell).recipeID);
        }

        private void setRecipeID(string recipeID)
        {
            selectedRecipeID = recipeID;
            // Redraws all cells so the check mark moves to the new selection.
            scrollController.ReconfigureAllCells();


            CSVDataRow recipeData = GameDataManager.essenceFusionData[recipeID];

            
            int destinationCurrencyCount = (int)recipeData["destination_currency_count"];
            destinationCurrencyImage.SafeSetSpriteAsync("atlas-items", AccountCurrencyData.GetIconSpritePathForCurrencyKey(recipeData["destination_currency_key"].ToString()));
            // This is the amount from a single fusion, because this screen fuses once per press.
            destinationCurrencyCountText.text = GameDataManager.getLocalizedString("currency_fusion_dest_will_get_amount", destinationCurrencyCount);
            destinationCurrencyText.text = GameDataManager.getLocalizedString(GameDataManager.currencyData[recipeData["destination_currency_key"].ToString()].GetStringWithDefault("titleSingular"));
            
            string sourceCurrencyID = recipeData["source_currency_key"].ToString();
            int sourceCurrencyAmountInAccount = (int)ClientAccountData.LocalPlayer.currency.getCurrency(sourceCurrencyID);
            int sourceCurrencyCount = (int)recipeData["source_currency_count"];
            // The go button is the default, and it is swapped for the alternative button below
            // only when a balance falls short.
            goButton.NullSafeSetActive(true);
            undeadGoButton.NullSafeSetActive(false);
            bool enoughSourceCurrency = sourceCurrencyAmountInAccount >= sourceCurrencyCount;
            // The hex colour is passed into the localized string, so owned 5 against 10 needed
            // shows red and owned 10 shows green.
            string sourceCurrencyToSourceAmountColorHex = enoughSourceCurrency ? "00FF00" : "FF0000"; //green or red
            string costCurrencyID = recipeData["cost_currency_key"].ToString();
            // Same perk discount as the row element: base cost times (1 minus perk), rounded to
            // the nearest integer.
            long costCurrencyAmount = Mathf.RoundToInt(recipeData.GetFloatWithDefault("cost_currency_count", 0.0f) * (1.0f - ClientAccountData.LocalPlayer.perkManager.getPerkData(Messages.account.RxAccount_PerkType.EssenceFusionCostDecrease)));
            long costCurrencyAmountInAccount = ClientAccountData.LocalPlayer.currency.getCurrency(costCurrencyID);
            // An exact match counts as enough, e.g. a cost of 22 with 22 owned.
            bool enoughCostCurrency = costCurrencyAmount <= costCurrencyAmountInAccount;
            // The quest gate is not checked here, only the two balances.
            bool canGo = enoughCostCurrency && enoughSourceCurrency;
            if (!canGo)
            {
                goButton.NullSafeSetActive(false);
                undeadGoButton.NullSafeSetActive(true);
            }
            // The arguments are the colour, the amount owned and the amount required, in that
            // order.
            sourceCurrencyCountText.text = GameDataManager.getLocalizedString("currency_fusion_source_amount", sourceCurrencyToSourceAmountColorHex, sourceCurrencyAmountInAccount, sourceCurrencyCount);

            sourceCurrencyImage.SafeSetSpriteAsync("atlas-items", AccountCurrencyData.GetIconSpritePathForCurrencyKey(sourceCurrencyID));
            sourceCurrencyText.text = GameDataManager.getLocalizedString(GameDataManager.currencyData[sourceCurrencyID].GetStringWithDefault("titleSingular"));

            // Both price labels keep their old text when the cost currency has no icon string.
            string costCurrencyIconString = GameDataManager.currencyData[costCurrencyID].GetStringWithDefault("iconString");
            if (!costCurrencyIconString.IsNullOrEmpty())
            {
                // This is the same value as costCurrencyAmount, so the price shown matches the
                // amount checked above.
                int calculatedCostCurrencyCount = Mathf.RoundToInt(recipeData.GetFloatWithDefault("cost_currency_count", 0.0f) * (1.0f - ClientAccountData.LocalPlayer.perkManager.getPerkData(Messages.account.RxAccount_PerkType.EssenceFusionCostDecrease)));
                if (costCurrencyText.NonNull())
                {
                    costCurrencyText.text = GameDataManager.getLocalizedString("currency_fusion_button_with_price", GameDataManager.getLocalizedString(costCurrencyIconString), calculatedCostCurrencyCount);
                }
                if (undeadCostCurrencyText.NonNull())
                {
                    undeadCostCurrencyText.text = GameDataManager.getLocalizedString("currency_fusion_button_with_price", GameDataManager.getLocalizedString(costCurrencyIconString), calculatedCostCurrencyCount);
                }
            }

            
        }

        /// <summary>
        /// Both balances are recomputed at click time instead of reusing the values from
        /// setRecipeID, so a balance change since the last redraw decides the branch.
        /// </summary>
        private void OnUndeadButtonClicked()
        {
            RxLog.Log("OnUndeadButtonClicked", RxLog.ReportingMethod.LocalOnly, true, null);

            CSVDataRow recipeData = GameDataManager.essenceFusionData[selectedRecipeID];

            string costCurrencyID = recipeData["cost_currency_key"].ToString();
            long costCurrencyAmount = Mathf.RoundToInt(recipeData.GetFloatWithDefault("cost_currency_count", 0.0f) * (1.0f - ClientAccountData.LocalPlayer.perkManager.getPerkData(Messages.account.RxAccount_PerkType.EssenceFusionCostDecrease)));
            long costCurrencyAmountInAccount = ClientAccountData.LocalPlayer.currency.getCurrency(costCurrencyID);
            bool enoughCostCurrency = costCurrencyAmount <= costCurrencyAmountInAccount;
            // The cost currency is checked first; if it suffices, the button was shown because the
            // source materials fell short.
            if (!enoughCostCurrency)
            {
                // Opens the store dialog for the missing cost currency, with no presented or
                // response callbacks.
                StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", costCurrencyID, null, null);
            }
            else
            {
                string sourceCurrencyID = recipeData["source_currency_key"].ToString();
                // The plural title of the source currency is placed into the insufficient-items
                // message.
                string sourceItemName = GameDataManager.getLocalizedString(GameDataManager.currencyData[sourceCurrencyID].GetStringWithDefault("titlePlural"));
                string message = GameDataManager.getLocalizedString("currency_fusion_error_insufficient_items_message", sourceItemName);
                BasicDialogPresenter.PresentDefaultBasicDialog("currency_fusion_error_insufficient_items_title", message, null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
            }
        }
    }
}
