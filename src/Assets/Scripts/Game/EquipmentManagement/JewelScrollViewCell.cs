/*
 * List cell for one owned jewel in the inventory jewel list. SetJewel binds it to the jewel and,
 * when opened for a slot, to the target item and slot number. The equip button then equips the
 * jewel into that slot, going through JewelDestroyConfirmDialog when the slot is occupied. In sell
 * mode tapping toggles a check mark and unequipped jewels show their sell price. Every tap also
 * reports the cell as selected to the scroll view.
 */
using UnityEngine;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Engine.Network;
using Messages.equipment;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

namespace Assets.Scripts.Game.EquipmentManagement
{
    public class JewelScrollViewCell : ScrollViewContentCell
    {
        /// <summary>
        /// Shown only when SetJewel received a target item.
        /// </summary>
        public Button                                       equipButton;
        public TextMeshProUGUI                              softCurrencyPriceText;

        // state
        private JewelVis                        jewelVis;
        private Jewel                           forJewel;
        private RxEquipment_JewelType           forType;
        private Equipment                       forItem;
        private int                             forSlotNum;

        // check mark
        public Image                            checkMarkImage;

        // view item button
        private Button                          viewItemButton;

        // sell
        private bool                            sellModeActive = false;
        private bool                            markedForSale = false;

        /// <summary>
        /// The vis and the tap button are both taken from this GameObject; without a Button
        /// component, taps are not handled.
        /// </summary>
        protected override void Awake()
        {
            // get reference to vis component
            jewelVis        = gameObject.GetComponent<JewelVis>();

            // adding listeners
            if (equipButton != null)
            {
                equipButton.onClick.AddListener(onEquipButtonClicked);
            }

            // grab the view item button
            viewItemButton  = gameObject.GetComponent<Button>();

            if (viewItemButton != null)
            {
                viewItemButton.onClick.AddListener(onViewItemClicked);
            }
        }

        /// <summary>
        /// jewel must be non-null. The sell price shows only in sell mode for a jewel whose
        /// equippedEquipmentID is the default ID, meaning it is not on any item. The sale mark is
        /// cleared, so a re-populated cell never keeps an earlier mark.
        /// </summary>
        public void SetJewel(Jewel jewel, RxEquipment_JewelType forType, Equipment item, int forSlotNum, bool isSellMode)
        {
            // cache
            this.forJewel       = jewel;
            this.forType        = forType;
            this.forItem        = item;
            this.forSlotNum     = forSlotNum;
            this.sellModeActive = isSellMode;

            // check if jewel is equipped
            bool jewelIsEquipped    = jewel.equippedEquipmentID != default(RxGukey);

            // activate buttons
            equipButton.NullSafeSetActive(forItem != null);

            // set the vis to represent jewel
            if (jewelVis != null)
            {
                jewelVis.setJewel(jewel, this.forType);
            }

            // set the price text
            if (sellModeActive && !jewelIsEquipped)
            {
                if (softCurrencyPriceText != null)
                {
                    softCurrencyPriceText.text = jewel.GetSellPriceString();
                }
            }
            else
            {
                if (softCurrencyPriceText != null)
                {
                    softCurrencyPriceText.text = string.Empty;
                }
            }

            // mark the mark for sale element back to false
            SetMarkedForSale(false);
        }

        public Jewel GetJewel()
        {
            return this.forJewel;
        }

        /// <summary>
        /// Finds the item's slot by forSlotNum, and nothing happens if none matches. An empty slot
        /// is equipped at once. An occupied slot opens JewelDestroyConfirmDialog, unless the
        /// occupying jewel has the default unique ID, in which case nothing happens.
        /// </summary>
        private void onEquipButtonClicked()
        {
            if (forItem != null)
            {
                // get the jewel slot
                JewelSlot forJewelSlot  = null;
                foreach (JewelSlot slot in forItem.jewelSlots)
                {
                    if (slot.slotNumber == forSlotNum)
                    {
                        forJewelSlot = slot;
                        break;
                    }
                }

                // perform the request message
                if (forJewelSlot != null)
                {
                    // fire confirm dialog
                    if (forJewelSlot.jewel != null)
                    {
                        // check whether the jewel has a uniqueID
                        if (forJewelSlot.jewel.uniqueID != default(RxGukey))
                        {
                            // The destroy button is offered only when the occupying jewel's
                            // primary stat type is not ability.
                            ScreenDirector.Director.PushDialogWithKey("JewelDestroyConfirm", delegate (ScreenDialogController controller)
                            {
                                // cache reference
                                JewelDestroyConfirmDialog jewelDestroyConfirmDialog = controller as JewelDestroyConfirmDialog;


                                // spec dialog
                                jewelDestroyConfirmDialog.setJewel(forJewelSlot.jewel, forJewel, forJewelSlot.jewel.primaryStat.equipmentStatType != RxEquipment_StatType.ability);

                                // attach delegate to "replace"
                                jewelDestroyConfirmDialog.onDialogConfirmed.AddListener(delegate (ScreenDialogController controller2)
                                {
                                    // The plain confirm sends the equip request straight away,
                                    // without first unequipping the jewel in the slot.
                                    sendEquipJewelRequest(forJewel, forJewelSlot);
                                });

                                // attach delegate to "accept loss"
                                jewelDestroyConfirmDialog.onDialogConfirmedReplace.AddListener(delegate (ScreenDialogController controller2)
                                {

                                    // prepare request
                                    RxEquipment_UnequipJewelRequest req = new RxEquipment_UnequipJewelRequest();
                                    // The replace path unequips the occupying jewel first and
                                    // sends the equip request only after the server reports
                                    // success; a timeout or refusal is just logged, and the new
                                    // jewel is not equipped.
                                    req.equipmentID = forItem.uniqueID;
                                    req.jewelID = forJewelSlot.jewel.uniqueID;

                                    // make request
                                    CommsManager.Instance.RequestServerResponse(req, new CommsManagerNetMessageResponse<RxEquipment_UnequipJewelResponse>(delegate (bool receivedResponse, RxEquipment_UnequipJewelResponse response)
                                    {
                                        if (receivedResponse)
                                        {
                                            if (response.success)
                                            {
                                                sendEquipJewelRequest(forJewel, forJewelSlot);
                                            }
                                            else
                                            {
                                                RxLog.Error("** unequip jewel error: " + response.failReasonStr);
                                            }
                                        }
                                        else
                                        {
                                            RxLog.Error("** unequip jewel error: timed out");
                                        }
                                    }));
                                });

                            });
                        }
                    }
                    else
                    {
                        sendEquipJewelRequest(forJewel, forJewelSlot);
                    }
                } // if jewelSlot != null
            }
        }

        /// <summary>
        /// Targets the slot's own equipment and slot number. Only a received response fires
        /// EquipJewelResponseEvent, which carries the response so listeners can read its result; a
        /// timeout is dropped without any message.
        /// </summary>
        private void sendEquipJewelRequest(Jewel jewel, JewelSlot jewelSlot)
        {
            // send response to equip jewel
            CommsManager.Instance.RequestServerResponse(new RxEquipment_EquipJewelRequest()
            {
                jewelID = jewel.uniqueID,
                equipmentID = jewelSlot.equipment.uniqueID,
                slot = jewelSlot.slotNumber
            }, new CommsManagerNetMessageResponse<RxEquipment_EquipJewelResponse>(delegate (bool success, RxEquipment_EquipJewelResponse response)
            {
                if (success)
                {
                    EventManager.fire(new EquipJewelResponseEvent(response));
                }
                else
                {
                }
            }));
        }

        /// <summary>
        /// A mark holds only in sell mode, so passing true outside sell mode stores false. Without
        /// a checkMarkImage the stored flag is left unchanged.
        /// </summary>
        public void SetMarkedForSale(bool marked)
        {
            if (checkMarkImage != null)
            {
                markedForSale = sellModeActive && marked;
                checkMarkImage.gameObject.SetActive(markedForSale);
            }
        }

        /// <summary>
        /// Outside sell mode a tap only selects the cell; in sell mode it first flips the mark, so
        /// a marked cell becomes unmarked.
        /// </summary>
        private void onViewItemClicked()
        {
            if (sellModeActive)
            {
                // toggle the checkbox
                markedForSale = !markedForSale;
                SetMarkedForSale(markedForSale);
            }

            // update the scroll view stuff
            OnContentCellSelected();
        }

    }
}
