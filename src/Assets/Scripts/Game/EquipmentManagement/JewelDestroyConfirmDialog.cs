/*
 * Confirmation dialog for a slot that already holds a jewel. It shows the existing and incoming
 * jewels and the soft-currency cost of removing the existing one. It adds a second confirm path,
 * onDialogConfirmedReplace, beside the base confirm. Which of the two replace buttons shows
 * depends on whether the player can pay. setJewel must run before
 * OnUndeadReplacementButtonClicked, which reads the cached existing jewel.
 */
using UnityEngine;
using Assets.Scripts.Core_Library.Screen_Management;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Assets.Scripts.Game.EquipmentManagement
{
    /// <summary>
    /// Serializable so Unity can show the replace event in the Inspector and let listeners be wired
    /// there.
    /// </summary>
    [System.Serializable]
    public class OnDialogConfirmedReplaceJewelEvent : UnityEvent<ScreenDialogController>
    {

    }

    public class JewelDestroyConfirmDialog : ScreenDialogController
    {
        // change
        public JewelVis                     existingVis;
        public JewelVis                     replacementVis;
        public Button                       replacementButton;
        public TextMeshProUGUI              replacementCostText;
        public OnDialogConfirmedReplaceJewelEvent  onDialogConfirmedReplace;
        public Button                       undeadReplacementButton;
        public TextMeshProUGUI              undeadReplacementCostText;

        public Button                       destroyButton;

        private Jewel                       _existingJewel;

        /// <summary>
        /// existing must be non-null, because its stars and level price the removal. With no
        /// replacement the replacement view is hidden, and showDestroy toggles destroyButton.
        /// </summary>
        public void setJewel(Jewel existing, Jewel replacement = null, bool showDestroy = true)
        {
            _existingJewel = existing;

            if (existingVis != null)
            {
                existingVis.setJewel(existing, existing.jewelType);
            }

            if (replacementVis != null)
            {
                if(replacement != null)
                {
                    replacementVis.setJewel(replacement, replacement.jewelType);
                }
                else
                {
                    replacementVis.gameObject.SetActive(false);
                }
            }

            // show remove cost
            int cost                            = GameDataManager.getUnequipCostForJewel(existing.stars, existing.level);
            string currencyToBeUsed             = Currency.soft_currency;
            long playersHeldCurrency            = ClientAccountData.LocalPlayer.currency.getCurrency(currencyToBeUsed);

            // Example: a cost of 120 with 100 soft currency held shows only
            // undeadReplacementButton; both cost labels show the same number either way.
            bool hasEnoughBitgems           = cost <= playersHeldCurrency;

            replacementButton.NullSafeSetActive(hasEnoughBitgems);
            undeadReplacementButton.NullSafeSetActive(!hasEnoughBitgems);
           
            if (replacementCostText != null)
            {
                replacementCostText.text = "" + cost;
            }

            if (undeadReplacementCostText != null)
            {
                undeadReplacementCostText.text = "" + cost;
            }

            if(!destroyButton.IsNull())
            {
                destroyButton.gameObject.NullSafeSetActive(showDestroy);
            }
        }

        /// <summary>
        /// Raises the replace event first, then pops only if DismissAutomatically is set and this
        /// is still the top dialog, so a dialog pushed by a listener is left alone.
        /// </summary>
        public virtual void DialogDidConfirmReplace()
        {
            // notify owner this occurred
            onDialogConfirmedReplace.Invoke(this);

            // dismiss self if required
            if (DismissAutomatically)
            {
                if(ScreenDirector.Director.currentDialog == this) { ScreenDirector.Director.PopDialog(); }
            }

        }

        /// <summary>
        /// Recomputes the cost from the cached jewel and opens the soft currency store only when
        /// the player still cannot pay; otherwise the click has no effect.
        /// </summary>
        public void OnUndeadReplacementButtonClicked()
        {
            // Debug
            RxLog.Log("OnUndeadReplacementButtonClicked");

            // check the player's currency
            string currencyToBeUsed = Currency.soft_currency;
            int cost                = GameDataManager.getUnequipCostForJewel(_existingJewel.stars, _existingJewel.level);
            long playersHeldCurrency= ClientAccountData.LocalPlayer.currency.getCurrency(currencyToBeUsed);

            // if the player does not have the required currency
            if (playersHeldCurrency < cost)
            {
                StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", currencyToBeUsed);
            }
        }
    }
}
