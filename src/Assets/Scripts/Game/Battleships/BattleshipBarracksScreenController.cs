/*
 * Drives a screen that lists the local player's battleships in a single-select chooser and shows
 * the chosen ship in whichever tab panel can display it. BeginScreen subscribes to roster changes
 * and sets up the chooser with four localized sort labels and a select callback that routes into
 * showBattleship. It then shows the first listed ship and marks it selected without running that
 * callback a second time. showBattleship is the only place that stores the current ship; it
 * enables just the tabs whose PanelBase accepts the ship and falls back to the default tab when
 * the open one refuses it. Dialog and appear events forward to every tab's panel and redisplay the
 * stored ship.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Shared;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Battleships
{
    public class BattleshipBarracksScreenController : ScreenController
    {
        [SerializeField]
        protected TabButtonGroup tabButtonGroup;
        [SerializeField]
        protected TextMeshProUGUI dialogTitleText;
        [SerializeField]
        protected Image ascendAvailableBadge;
        [SerializeField]
        protected BattleshipChooserScrollViewController chooser;
        [SerializeField]
        protected GameObject goldCurrency;


        Battleship _currentBattleship;

        public override void BeginScreen()
        {
            // The listener added here is removed in EndScreen; the two must stay paired or a
            // dismissed screen keeps reacting to roster messages.
            EventManager.addListener<BattleshipRosterChangeMessage>(OnBattleshipRosterChangeMessage);

            var sortStyles = new List<string>();
            sortStyles.Add(GameDataManager.getLocalizedString("panel_character_chooser_sort_by_stars"));
            sortStyles.Add(GameDataManager.getLocalizedString("panel_character_chooser_sort_by_level"));
            sortStyles.Add(GameDataManager.getLocalizedString("panel_character_chooser_sort_by_element"));
            sortStyles.Add(GameDataManager.getLocalizedString("panel_character_chooser_sort_by_battleship"));
            // With maxSelected 1 the chooser keeps exactly one ship selected and swaps it on a new
            // pick, so deselection is refused and selectFunc can ignore its flag. listFunc is
            // called on every sort, so the roster is re-read each time the chooser reconfigures.
            chooser.Init(
                    maxSelected: 1,
                    optionsContext: ScreenKey,
                    selectFunc: (bs, selected) => showBattleship(bs),
                    listFunc: () => ClientAccountData.LocalPlayer.getAllBattleships(),
                    filters: null,
                    optionStrings: sortStyles
                    );

            goldCurrency.NullSafeSetActive(true);


            if (dialogTitleText.NonNull())
            {
                dialogTitleText.text = GameDataManager.getLocalizedString("battleship_barracks_title_local_player");
            }

            // On an empty roster this passes null to both calls; SelectBattleship ignores null,
            // and false stops it from calling showBattleship again.
            showBattleship(chooser.GetBattleshipAtIndex(0));
            chooser.SelectBattleship(_currentBattleship, false);

            UpdateChooserShipCounts();
        }

        public override void EndScreen()
        {
            EventManager.removeListener<BattleshipRosterChangeMessage>(OnBattleshipRosterChangeMessage);
        }

        void OnBattleshipRosterChangeMessage(BattleshipRosterChangeMessage msg)
        {
            // Re-reads and re-sorts the roster but keeps the existing cells; the cells refresh on
            // the chooser's next Update.
            chooser.ReconfigureAllCells();
        }

        public override void ScreenDidPresentDialog()
        {
            foreach (TabButton tb in tabButtonGroup.tabButtonList)
            {
                PanelBase panel = tb.tabContentObject.GetComponent<PanelBase>(true);
                if (panel != null)
                {
                    panel.ParentScreenDidPresentDialog();
                }
            }
        }

        public override void ScreenDidHideDialog()
        {
            if (ClientAccountData.LocalPlayer == null)
            {
                // Local player signed out
                return;
            }
            foreach (TabButton tb in tabButtonGroup.tabButtonList)
            {
                PanelBase panel = tb.tabContentObject.GetComponent<PanelBase>(true);
                if (panel != null)
                {
                    panel.ParentScreenDidHideDialog();
                }
            }

            // The ship may have changed while the dialog was up, so its panel is refreshed and the
            // cells are rebuilt rather than only reconfigured.
            showBattleship(_currentBattleship);

            chooser.RecreateAllCells();
        }

        public override void ScreenDidAppear()
        {
            base.ScreenDidAppear();
            showBattleship(_currentBattleship);
        }

        void showBattleship(Battleship bs)
        {
            _currentBattleship = bs;

            foreach (TabButton tb in tabButtonGroup.tabButtonList)
            {
                var panel = tb.tabContentObject.GetComponent<PanelBase>(true);
                if (panel != null)
                {
                    // A tab is clickable only when its panel accepts the ship; PanelBase refuses
                    // every ship, so a panel must override CanDisplayBattleship to be reachable.
                    tb.interactable = panel.CanDisplayBattleship(bs);
                }
            }
            var currentPanel = tabButtonGroup.CurrentlySelectedTabButton.tabContentObject.GetComponent<PanelBase>(true);
            if (currentPanel != null)
            {
                if (!currentPanel.CanDisplayBattleship(bs))
                {
                    // The default tab's panel is used without asking whether it accepts the ship.
                    tabButtonGroup.SetDefaultTabSelected();
                    currentPanel = tabButtonGroup.defaultTab.tabContentObject.GetComponent<PanelBase>(true);
                }
                currentPanel.NullSafeSetActive(true);
                currentPanel.SetBattleship(bs);
            }

            tabButtonGroup.RefreshVisualState();
        }

        /// <summary>
        /// Hands the stored ship to the panel of the tab just chosen, because showBattleship only
        /// fed the panel that was open at the time.
        /// </summary>
        public void OnTabSelected()
        {
            PanelBase currentPanel = tabButtonGroup.CurrentlySelectedTabButton.tabContentObject.GetComponent<PanelBase>(true);
            if (currentPanel != null)
            {
                currentPanel.SetBattleship(_currentBattleship);
            }
        }

        void UpdateChooserShipCounts()
        {
            var data = ClientAccountData.LocalPlayer.GetInventoryData();
            // The limit comes from the inventory cap for the Battleship type and is formatted into
            // the label after the player's current ship count.
            var characterLimit = data.GetInventoryLimit(Messages.item.RxItem_InventoryType.Battleship);

            chooser.ShowShipCountText(true, GameDataManager.getLocalizedString("battleship_barracks_count", ClientAccountData.LocalPlayer.GetBattleshipCount(), characterLimit));
        }
    }
}
