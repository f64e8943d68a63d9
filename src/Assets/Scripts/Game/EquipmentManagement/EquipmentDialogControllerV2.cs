/*
 * Runs a hero equipment screen: it shows the focused hero's equipped items, inventory lists for
 * equipment, jewels, artifacts and crowns, and info panels for a picked item. BeginScreen resets
 * which views are visible, sets up the hero chooser, and subscribes to event-manager events and
 * the server's equip response; EndScreen removes those same listeners, so the two calls must pair.
 * The focused hero lives in _focusedCharacter, is set only through SelectedCharacter, and is read
 * when inventory info views and auto-equip requests are filled. Crown-related views and the tab
 * group are null-checked before use. A small dropdown option type carrying an equipment set type
 * sits alongside.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Shared;
using Messages.equipment;
using Messages.hero;
using Messages.item;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.EquipmentManagement
{

    public class EquipmentDialogControllerV2 : ScreenController
    {
        [RequiredForScreen]
        [SerializeField]
        public EquippedItemsPanel equippedItemsPanel;

        [RequiredForScreen]
        [SerializeField]
        public ItemInfoView equippedItemInfoView;

        [RequiredForScreen]
        [SerializeField]
        public ItemInfoView equippedArtifactItemInfoView;

        /// <summary>
        /// Not marked RequiredForScreen; every use below checks it for null first.
        /// </summary>
        [SerializeField]
        public ItemInfoView equippedCrownItemInfoView;

        [RequiredForScreen]
        [SerializeField]
        public InventoryEquipmentScrollView inventoryEquipmentScrollView;

        [RequiredForScreen]
        [SerializeField]
        public InventoryJewelScrollView inventoryJewelScrollView;

        [RequiredForScreen]
        [SerializeField]
        public InventoryArtifactScrollView inventoryArtifactScrollView;

        /// <summary>
        /// Same type as the main equipment list; BeginScreen fixes its slot filter to crown, so it
        /// lists crowns only.
        /// </summary>
        [RequiredForScreen]
        [SerializeField]
        public InventoryEquipmentScrollView inventoryCrownScrollView;

        [RequiredForScreen]
        [SerializeField]
        public EquipJewelScrollView equipJewelsScrollView;

        [RequiredForScreen]
        [SerializeField]
        public ItemInfoView inventoryItemInfoView;

        [RequiredForScreen]
        [SerializeField]
        public ItemInfoView inventoryArtifactItemInfoView;

        [SerializeField]
        public ItemInfoView inventoryCrownItemInfoView;

        [SerializeField]
        public ItemInfoView inventoryCrownJewelItemInfoView;

        [RequiredForScreen]
        [SerializeField]
        public EquipmentSetPanel equipmentSetPanel;

        [RequiredForScreen]
        [SerializeField]
        public EquipmentSetPanel artifactSetPanel;

        [RequiredForScreen]
        [SerializeField]
        public JewelTypePanel jewelTypePanel;

        [RequiredForScreen]
        [SerializeField]
        public CharacterPortraitContainer characterContainer;

        [RequiredForScreen]
        [SerializeField]
        public Button changeHeroButton;

        [RequiredForScreen]
        [SerializeField]
        public TMPro.TextMeshProUGUI changeHeroButtonText;

        [RequiredForScreen]
        [SerializeField]
        public CharacterChooserScrollViewController characterChooser;

        [RequiredForScreen]
        [SerializeField]
        public Button sellItemsModeButton;

        [RequiredForScreen]
        [SerializeField]
        public TMPro.TextMeshProUGUI sellItemsModeButtonText;

        /// <summary>
        /// Only ever hidden, in BeginScreen.
        /// </summary>
        [RequiredForScreen]
        [SerializeField]
        public Image equipmentInfoViewBlocker;


        [RequiredForScreen]
        [SerializeField]
        public TMPro.TextMeshProUGUI equipmentCapText;

        /// <summary>
        /// Optional; SetSelectedSlotType uses it to switch to the "crowns" tab when a crown slot is
        /// chosen.
        /// </summary>
        [SerializeField]
        public TabButtonGroup equipmentTypeTabGroup;

        /// <summary>
        /// Null until the first SelectedCharacter call with selected set; OnAutoEquipClicked reads
        /// its uniqueID with no null check.
        /// </summary>
        Character _focusedCharacter = null;
        
        void Start()
        {
            // Registered once per component lifetime, unlike the other listeners, which
            // BeginScreen adds and EndScreen removes.
            changeHeroButton.onClick.AddListener(onChangeHeroButtonClicked);
        }
#region Init
        /// <summary>
        /// With a null target, the hero at chooser index 0 is used. SelectedCharacter then does
        /// real work only if that hero differs from the current one.
        /// </summary>
        public void InitializeEquipmentScreen(Character target, RxEquipment_SlotType slot)
        {
            if (target == null) { target = characterChooser.GetCharacterDisplayedAtIndex(0); }
            // Runs Refresh and CloseDialogs before the slot filter below is applied, so the lists
            // refresh once with the old filter first.
            SelectedCharacter(target, true);
            // Keeps the chooser's highlighted entry in step with the hero picked in code.
            characterChooser.SelectCharacterByID(target.uniqueID);

            // Applied last, so the filter or crown tab chosen here is what stays visible.
            SetSelectedSlotType(slot);
        }

        /// <summary>
        /// Restores the default layout each time the screen opens: the equipped panel and equipment
        /// list are shown; the info views, other lists and chooser are hidden.
        /// </summary>
        public override void BeginScreen ()
        {
            equippedItemsPanel.gameObject.SetActive (true);
            equippedItemInfoView.gameObject.SetActive (false);
            equippedArtifactItemInfoView.gameObject.SetActive (false);
            if (equippedCrownItemInfoView != null) equippedCrownItemInfoView.gameObject.SetActive (false);
            inventoryEquipmentScrollView.gameObject.SetActive (true);
            inventoryJewelScrollView.gameObject.SetActive (false);
            inventoryArtifactScrollView.gameObject.SetActive (false);
            if (inventoryCrownScrollView != null) inventoryCrownScrollView.gameObject.SetActive (false);
            inventoryItemInfoView.gameObject.SetActive (false);
            if (inventoryCrownItemInfoView != null) inventoryCrownItemInfoView.gameObject.SetActive (false);
            equipmentInfoViewBlocker.gameObject.SetActive (false);
            characterChooser.gameObject.SetActive (false);
            if (inventoryCrownScrollView != null) inventoryCrownScrollView.SetInventorySlotTypeFilter (RxEquipment_SlotType.crown);
            // The jewel list was just hidden, so RefreshCapText takes its equipment branch here.
            RefreshCapText ();
            changeHeroButtonText.text = GameDataManager.getLocalizedString ("equipment_inventory_change_hero");
            // The chooser calls SelectedCharacter on a pick; heroes are fetched through the
            // lambda, not passed as a fixed list, and only those passing
            // CharacterFilter_Equippable are offered, with four localized sort labels.
            characterChooser.Init (1,ScreenKey, SelectedCharacter, () => ClientAccountData.LocalPlayer.getAllHeroes (), null,
                                   new List<CharacterFilter> { new CharacterFilter_Equippable () }, null, false,
                                   new List<string>
                                   {
                                       GameDataManager.getLocalizedString ("panel_character_chooser_sort_by_stars"),
                                       GameDataManager.getLocalizedString ("panel_character_chooser_sort_by_level"),
                                       GameDataManager.getLocalizedString ("panel_character_chooser_sort_by_element"),
                                       GameDataManager.getLocalizedString ("panel_character_chooser_sort_by_hero")
                                   });

            // Each listener added here has a matching removeListener in EndScreen; a new
            // subscription needs both halves.
            EventManager.addListener<RefreshEquipmentScreenEvent> (onRefreshEquipmentScreenEvent);
            EventManager.addListener<ShowItemInfoViewEvent> (onShowItemInfoViewEvent);
            EventManager.addListener<ShowInventoryJewelScrollViewEvent> (onShowInventoryJewelScrollViewEvent);
            EventManager.addListener<EquipJewelResponseEvent> (onEquipJewelResponseEvent);
            EventManager.addListener<CloseEquipJewelScollViewEvent> (onCloseEquipJewelsScrollViewEvent);

            // Server equip results arrive here while the screen is active, whatever part of the
            // screen sent the request.
            CommsManager.Instance.AddServerMessageListener<RxHero_EquipEquipmentResponse> (onEquipEquipmentResponseMessage);
        }

        public override void EndScreen ()
        {
            EventManager.removeListener<RefreshEquipmentScreenEvent> (onRefreshEquipmentScreenEvent);
            EventManager.removeListener<ShowItemInfoViewEvent> (onShowItemInfoViewEvent);
            EventManager.removeListener<ShowInventoryJewelScrollViewEvent> (onShowInventoryJewelScrollViewEvent);
            EventManager.removeListener<EquipJewelResponseEvent> (onEquipJewelResponseEvent);
            EventManager.removeListener<CloseEquipJewelScollViewEvent> (onCloseEquipJewelsScrollViewEvent);

            CommsManager.Instance.RemoveServerMessageListener<RxHero_EquipEquipmentResponse>(onEquipEquipmentResponseMessage);
        }
#endregion
#region Functionality

        /// <summary>
        /// RefreshCapText re-reads whether the jewel list is active in the hierarchy, so calling it
        /// after a tab switch keeps the count label in line with the shown list.
        /// </summary>
        public void OnTabSelected(ITabButton button)
        {
            RefreshCapText();
        }

        /// <summary>
        /// The equipped panel and inventory lists are refreshed unconditionally. Info views and the
        /// jewel-equip list only refresh when their own object is active (activeSelf, which ignores
        /// parents), so hidden panels are left alone.
        /// </summary>
        public void Refresh()
        {
            equippedItemsPanel.Refresh ();
            inventoryEquipmentScrollView.Refresh ();
            inventoryJewelScrollView.Refresh ();
            inventoryArtifactScrollView.Refresh ();
            if (inventoryCrownScrollView != null) inventoryCrownScrollView.Refresh ();
            if (equippedItemInfoView.gameObject.activeSelf)
            {
                equippedItemInfoView.Refresh ();
            }
            if (equippedArtifactItemInfoView.gameObject.activeSelf)
            {
                equippedArtifactItemInfoView.Refresh ();
            }
            if (equippedCrownItemInfoView != null && equippedCrownItemInfoView.gameObject.activeSelf)
            {
                equippedCrownItemInfoView.Refresh ();
            }
            if (inventoryItemInfoView.gameObject.activeSelf)
            {
                inventoryItemInfoView.Refresh ();
            }
            if (inventoryArtifactItemInfoView.gameObject.activeSelf)
            {
                inventoryArtifactItemInfoView.Refresh ();
            }
            if (inventoryCrownItemInfoView != null && inventoryCrownItemInfoView.gameObject.activeSelf)
            {
                inventoryCrownItemInfoView.Refresh ();
            }
            if (equipJewelsScrollView.gameObject.activeSelf)
            {
                equipJewelsScrollView.Refresh ();
            }
            RefreshCapText ();
        }

        public void OnEquipmentSlotButtonClicked(EquippedItemSlot button)
        {
            SetSelectedSlotType(button.slotType);
        }

        /// <summary>
        /// Three cases: none only refreshes the equipped panel; crown only switches tabs, and does
        /// nothing when no tab group is set; any other slot filters both inventory lists and the
        /// equipped panel to that slot. Example: choosing a weapon-type slot narrows all three
        /// views, while choosing crown leaves their filters as they were.
        /// </summary>
        private void SetSelectedSlotType(RxEquipment_SlotType slot)
        {
            if (slot == RxEquipment_SlotType.none)
            {
                equippedItemsPanel.Refresh ();
            }
            else if (slot == RxEquipment_SlotType.crown)
            {
                if (equipmentTypeTabGroup != null) equipmentTypeTabGroup.setSelectedByData("crowns");
            }
            else
            {
                inventoryEquipmentScrollView.SetInventorySlotTypeFilter (slot);
                inventoryArtifactScrollView.SetInventorySlotTypeFilter (slot);
                equippedItemsPanel.SetEquipmentFilterType (slot);
            }
        }

        public void OnUpgradeSlotButtonClicked(EquippedItemSlot button)
        {
            var item = button.GetEquipment ();
            // Crown is tested first, and only if the crown view exists; without it a crown falls
            // through to the artifactKey test. An empty artifactKey selects the plain view,
            // otherwise the artifact view. The same order appears in onShowItemInfoViewEvent's
            // equipped branch.
            if (item.IsCrown() && equippedCrownItemInfoView != null)
            {
                equippedCrownItemInfoView.gameObject.SetActive (true);
                equippedCrownItemInfoView.SetItem (_focusedCharacter, item);
            }
            else if (item.artifactKey.IsNullOrEmpty ())
            {
                equippedItemInfoView.gameObject.SetActive (true);
                equippedItemInfoView.SetItem (_focusedCharacter, item);
            }
            else
            {
                equippedArtifactItemInfoView.gameObject.SetActive (true);
                equippedArtifactItemInfoView.SetItem (_focusedCharacter, item);
            }
        }
        /// <summary>
        /// Shows "count / limit" for jewels when the jewel list is active in the hierarchy,
        /// otherwise for equipment.
        /// </summary>
        void RefreshCapText()
        {
            string equipment_count_and_cap = null;
            if (inventoryJewelScrollView.gameObject.activeInHierarchy)
            {
                // The localized format receives two arguments: the current item count and the
                // player's limit for that inventory type.
                equipment_count_and_cap = GameDataManager.getLocalizedString ("jewel_max",
                                                                              InventoryData.GetCurrentNumItems (RxItem_InventoryType.Jewel),
                                                                              ClientAccountData.LocalPlayer.GetInventoryData().GetInventoryLimit(RxItem_InventoryType.Jewel));
            }
            else
            {
                equipment_count_and_cap = GameDataManager.getLocalizedString ("equipment_max",
                                                                              InventoryData.GetCurrentNumItems (RxItem_InventoryType.Equipment),
                                                                              ClientAccountData.LocalPlayer.GetInventoryData().GetInventoryLimit(RxItem_InventoryType.Equipment));
            }

            // The text is built even when the label is missing; only the assignment is skipped.
            if (equipmentCapText != null) equipmentCapText.text = equipment_count_and_cap;
        }

        /// <summary>
        /// Toggles between the hero chooser and the equipped panel, which never show together here;
        /// while the chooser is open the button reads as a cancel action.
        /// </summary>
        void onChangeHeroButtonClicked()
        {
            if (characterChooser.gameObject.activeSelf)
            {
                changeHeroButtonText.text = GameDataManager.getLocalizedString ("equipment_inventory_change_hero");
                characterChooser.gameObject.SetActive (false);
                equippedItemsPanel.gameObject.SetActive (true);
            }
            else
            {
                changeHeroButtonText.text = GameDataManager.getLocalizedString ("equipment_inventory_change_hero_cancel");
                characterChooser.gameObject.SetActive (true);
                equippedItemsPanel.gameObject.SetActive (false);
            }
        }

        /// <summary>
        /// Deselect calls are ignored. Picking the hero already focused, matched by uniqueID, is
        /// also ignored, so no refresh or dialog closing happens.
        /// </summary>
        void SelectedCharacter(Character c, bool selected)
        {
            if (selected)
            {
                if (_focusedCharacter == null || _focusedCharacter.uniqueID != c.uniqueID)
                {
                    _focusedCharacter = c;
                    // Update all views
                    equippedItemsPanel.SetFocusedCharacter (_focusedCharacter);
                    characterContainer.setCharacter(_focusedCharacter);
                    // Closes the chooser after a pick, the same steps as the closing branch of
                    // onChangeHeroButtonClicked, so the button text and panels stay consistent.
                    if (characterChooser.gameObject.activeSelf)
                    {
                        changeHeroButtonText.text = GameDataManager.getLocalizedString ("equipment_inventory_change_hero");
                        characterChooser.gameObject.SetActive (false);
                        equippedItemsPanel.gameObject.SetActive (true);
                    }
                    if (inventoryArtifactScrollView != null)
                    {
                        // Narrows the artifact list to the new hero's archetype.
                        inventoryArtifactScrollView.SetArchetype (_focusedCharacter.archetype);
                    }

                    // Refresh runs while the previous hero's info views may still be active, so
                    // those refresh too before CloseDialogs hides them.
                    Refresh ();
                    CloseDialogs ();
                }
            }
        }

        /// <summary>
        /// Asks the server for an auto-equip proposal for the focused hero, retrying automatically.
        /// The confirm dialog is pushed only when the transport succeeded and the response reports
        /// success; otherwise nothing is shown.
        /// </summary>
        void OnAutoEquipClicked()
        {
            // Request an Auto-Equip proposal...
            RxEquipment_AutoEquipSetupRequest req = new RxEquipment_AutoEquipSetupRequest ();
            req.heroID = _focusedCharacter.uniqueID;
            CommsManager.Instance.RequestServerResponse<RxEquipment_AutoEquipSetupResponse> (req, (bool success, RxEquipment_AutoEquipSetupResponse response) =>
                {
                    if (success && response.success)
                    {
                        ScreenDirector.Director.PushDialogWithKey ("AutoEquipConfirmDialog",
                                                                   (ScreenDialogController controller) =>
                            {
                                var dialog = controller as AutoEquipConfirmDialogController_Old;
                                // Only the equipment IDs are passed on, in the order the server
                                // proposed them.
                                List<RxGukey> equips = new List<RxGukey> ();
                                foreach (var equipmentToEquip in response.proposedEquipment)
                                {
                                    equips.Add (equipmentToEquip.equipmentID);
                                }
                                dialog.SetData (_focusedCharacter, equips);
                            });
                    }
                }, autoRetry: true);
        }
#endregion
#region Callbacks

        /// <summary>
        /// Lists refresh only on success, but all six info views close either way, so a failed
        /// equip still dismisses the open panel. The jewel-equip list is not touched here.
        /// </summary>
        void onEquipEquipmentResponseMessage (RxHero_EquipEquipmentResponse msg)
        {
            if (msg.success)
            {
                equippedItemsPanel.Refresh ();
                inventoryEquipmentScrollView.Refresh ();
                inventoryArtifactScrollView.Refresh ();
                if (inventoryCrownScrollView != null) inventoryCrownScrollView.Refresh ();
            }

            equippedItemInfoView.gameObject.SetActive (false);
            equippedArtifactItemInfoView.gameObject.SetActive (false);
            if (equippedCrownItemInfoView != null) equippedCrownItemInfoView.gameObject.SetActive (false);
            inventoryItemInfoView.gameObject.SetActive (false);
            inventoryArtifactItemInfoView.gameObject.SetActive (false);
            if (inventoryCrownItemInfoView != null) inventoryCrownItemInfoView.gameObject.SetActive (false);
        }

        void onRefreshEquipmentScreenEvent(RefreshEquipmentScreenEvent evt)
        {
            Refresh ();
        }

        void onShowItemInfoViewEvent(ShowItemInfoViewEvent evt)
        {
            // Equipped items are shown for evt.character; inventory items below are shown for
            // _focusedCharacter.
            if (evt.equipped)
            {
                if (evt.item.IsCrown() && equippedCrownItemInfoView != null)
                {
                    equippedCrownItemInfoView.gameObject.SetActive (true);
                    equippedCrownItemInfoView.SetItem (evt.character, evt.item);
                }
                else if (evt.item.artifactKey.IsNullOrEmpty ())
                {
                    equippedItemInfoView.gameObject.SetActive (true);
                    equippedItemInfoView.SetItem (evt.character, evt.item);
                }
                else
                {
                    equippedArtifactItemInfoView.gameObject.SetActive (true);
                    equippedArtifactItemInfoView.SetItem (evt.character, evt.item);
                }
            }
            else
            {
                // In the inventory branch a non-empty abilityKey, not IsCrown, routes to the crown
                // view. If that view is missing, such an item opens no panel at all.
                if (!(evt.item.abilityKey.IsNullOrEmpty ()))
                {
                    if (inventoryCrownItemInfoView != null)
                    {
                        inventoryCrownItemInfoView.gameObject.SetActive (true);
                        inventoryCrownItemInfoView.SetItem (_focusedCharacter, evt.item);
                    }
                }
                else if (evt.item.artifactKey.IsNullOrEmpty ())
                {
                    inventoryItemInfoView.gameObject.SetActive (true);
                    inventoryItemInfoView.SetItem (_focusedCharacter, evt.item);
                }
                else
                {
                    inventoryArtifactItemInfoView.gameObject.SetActive (true);
                    inventoryArtifactItemInfoView.SetItem (_focusedCharacter, evt.item);
                }
            }
        }

        /// <summary>
        /// Opens the jewel picker for the socket number, jewel type and host item carried by the
        /// event.
        /// </summary>
        void onShowInventoryJewelScrollViewEvent(ShowInventoryJewelScrollViewEvent evt)
        {
            equipJewelsScrollView.gameObject.SetActive (true);
            equipJewelsScrollView.InitializeForSlot (evt.slotNum, evt.type, evt.forItem);
        }

        void onEquipJewelResponseEvent(EquipJewelResponseEvent evt)
        {
            // Hidden before Refresh, so Refresh skips the picker because its activeSelf check now
            // fails.
            equipJewelsScrollView.gameObject.SetActive (false);
            Refresh ();
        }

        void onCloseEquipJewelsScrollViewEvent(CloseEquipJewelScollViewEvent evt)
        {
            equipJewelsScrollView.gameObject.SetActive (false);
        }

        /// <summary>
        /// Hides every info view and the jewel picker; the lists, equipped panel and chooser keep
        /// their state.
        /// </summary>
        void CloseDialogs()
        {
            inventoryItemInfoView.gameObject.SetActive (false);
            inventoryArtifactItemInfoView.gameObject.SetActive (false);
            if (inventoryCrownItemInfoView != null) inventoryCrownItemInfoView.gameObject.SetActive (false);
            equipJewelsScrollView.gameObject.SetActive (false);
            equippedItemInfoView.gameObject.SetActive (false);
            equippedArtifactItemInfoView.gameObject.SetActive (false);
            if (equippedCrownItemInfoView != null) equippedCrownItemInfoView.gameObject.SetActive (false);

        }
#endregion
    }
    /// <summary>
    /// Dropdown option that carries an equipment set type next to its label, so a chosen entry can
    /// be mapped back to a type.
    /// </summary>
    public class EquipmentSetDropdown : UnityEngine.UI.Dropdown.OptionData
	{
		public RxEquipment_SetType type;

		/// <summary>
		/// The label goes to the base OptionData; the type is stored only in this class.
		/// </summary>
		public EquipmentSetDropdown(RxEquipment_SetType type, string label)
			: base(label)
		{
			this.type = type;
		}
    }
}
