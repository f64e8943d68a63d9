using Assets.Scripts.Core_Library.Screen_Management;
using Messages.equipment;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.EquipmentManagement
{
    /// <summary>
    /// Confirm dialog for a jewel upgrade; it sends the request itself when confirmed.
    /// </summary>
    public class JewelUpgradeDialog : BasicDialogController
    {
        // Necessary UI image changes
        public Image confirmButtonImage;

        // Necessary UI text changes
        public TMPro.TextMeshProUGUI confirmButtonExtraText;
        public TMPro.TextMeshProUGUI confirmButtonDisabledText;

        // jewelvis
        public JewelVis jewelVis;

        // state
        private Messages.equipment.RxEquipment_JewelType jewelType;
        private Jewel jewel;

        #region Unity Update Functions  
//Awake:

        private void Awake()
        {
        }

//Start:
        // use standard ScreenDialogController start
        protected override void Start()
        {
            base.Start();
        }

//Update:
        private void Update()
        {

        }
        #endregion

        public void SetJewel(Jewel forJewel, Messages.equipment.RxEquipment_JewelType forType)
        {
            jewel      = forJewel;
            jewelType   = forType;

            // set the vis to represent jewel
            if (jewelVis != null)
            {
                jewelVis.setJewel(jewel, forType);
            }

            // lock down "confirm button" if theres no more upgrade available
            if (jewel.level >= GameDataManager.getMaxLevelForJewelOfStars(jewel.stars))
            {
                ConfirmButton.interactable          = false;
                ConfirmButtonText.gameObject.SetActive(false);
                confirmButtonImage.gameObject.SetActive(false);
                confirmButtonExtraText.gameObject.SetActive(false);
                confirmButtonDisabledText.gameObject.SetActive(true);
            }
            // show the cost of the upgrade
            else
            {
                // set the expense required to upgrade jewel
                if (ConfirmButtonText != null)
                {
                    int textAddition    = GameDataManager.getUpgradeCostForJewel(jewel.stars, jewel.level, jewelType == Messages.equipment.RxEquipment_JewelType.Ability);

                    ConfirmButtonText.text = GameDataManager.getLocalizedString("label_number", new object[]{ textAddition });

                    // check the client has enough currency to make payment
                    if(textAddition <= ClientAccountData.LocalPlayer.currency.getCurrency(Currency.soft_currency))
                    {
                        ConfirmButton.interactable = true;
                    }
                    else
                    {
                        ConfirmButton.interactable = false;
                    }
                }

                confirmButtonDisabledText.gameObject.SetActive(false);
            }
        }

        public override void DialogDidConfirm()
        {
            // Invoke everything below this dialogue for anything listening to us
            onDialogConfirmed.Invoke(this);

            // send the request to the server
            RxEquipment_UpgradeJewelRequest xMsg    = new RxEquipment_UpgradeJewelRequest();
            xMsg.jewelID                            = this.jewel.uniqueID;
            CommsManager.Instance.RequestServerResponse(xMsg, new CommsManagerNetMessageResponse<RxEquipment_UpgradeJewelResponse>(delegate (bool success, RxEquipment_UpgradeJewelResponse response)
            {
                if (success && response.success)
                {
                    // refresh the jewel
                    SetJewel(this.jewel, jewelType);

                    // refresh the equipment screen
                    EventManager.fire(new RefreshEquipmentScreenEvent());
                }
                else
                {
                    RxLog.Error("** Failed to upgrade jewel: " + this.jewel.name + "  reason = " + (response != null ? response.failReasonStr : "no response"));
                }
            }));
        }
    }
}
