/*
 * Runs the barracks screen, which shows either the local player's heroes or another player's, as
 * BarrackManager reports. BeginScreen subscribes to roster and ascension messages, sets up the
 * chooser, shows or hides the gold, hero collection and title controls for whose barracks is open,
 * then shows the first listed hero. EndScreen removes those listeners and resets the manager's
 * heroes. showCharacter is the central path: it stores the hero, enables each tab whose PanelBase
 * accepts it, falls back to the default tab when the selected one refuses, and hands the hero to
 * the shown panel.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;

using Assets.Scripts.Game.Shared;
using Messages.item;
using Messages.store;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Barracks
{
	public class BarracksScreenController : ScreenController
	{
		[RequiredForScreen]
		public TabButtonGroup tabButtonGroup;

		[Tooltip("The Text object that displays the title of the dialog")]
		public TextMeshProUGUI dialogTitleText;

        public Image ascendAvailableBadge;
		public CharacterChooserScrollViewController chooser;
		public Button heroCollectionButton;
		public GameObject goldCurrency;

		/// <summary>
		/// Null until showCharacter receives a non-null hero; ScreenDidAppear and
		/// ScreenDidHideDialog apply it again.
		/// </summary>
		private Character _currentCharacter = null;

		public override void BeginScreen ()
		{
			// Each listener added here is removed in EndScreen, so the two lists must be kept in
			// step.
			EventManager.addListener<CharacterRosterChangeMessage>(OnCharacterRosterChangeMessage);
			EventManager.addListener<HeroAscendedMessage>(OnHeroAscendedMessage);

			// initialize the character chooser
			chooser.Init(maxSelected: 1, optionsContext: ScreenKey, selectFunc: (c, selected) => 
			{
				// The selected flag is ignored, so any selection event for a hero shows that hero.
				showCharacter (c);
			}, listFunc: () => 
			{
				// Checked each time the chooser asks for its list: the local account's heroes, or
				// the heroes BarrackManager holds for the viewed player.
				if (BarrackManager.Instance.ViewingLocalPlayer()) {
					// viewing local player
					return ClientAccountData.LocalPlayer.getAllHeroes ();
				} else {
					// viewing other player
					return BarrackManager.Instance.GetHeroesInBarracks ();
				}
			}, optionStrings: new List<String> () { GameDataManager.getLocalizedString ("panel_character_chooser_sort_by_stars"), GameDataManager.getLocalizedString ("panel_character_chooser_sort_by_level"), GameDataManager.getLocalizedString ("panel_character_chooser_sort_by_element"), GameDataManager.getLocalizedString ("panel_character_chooser_sort_by_hero") });

			if (BarrackManager.Instance.ViewingLocalPlayer()) {
				// we're viewing our own heroes so we can claim them and heroCollection is available
				goldCurrency.NullSafeSetActive (true);
				heroCollectionButton.NullSafeSetActive (true);
				if (dialogTitleText.NonNull ()) {
					dialogTitleText.text = GameDataManager.getLocalizedString ("barracks_title_local_player");
				}	
			} else {
				// we're viewing another person's heroes so we can't perform a lot of functions
				goldCurrency.NullSafeSetActive (false);
				heroCollectionButton.NullSafeSetActive (false);
				if (dialogTitleText.NonNull ()) {
					dialogTitleText.text = GameDataManager.getLocalizedString ("barracks_title_other_player", BarrackManager.Instance.GetViewedPlayerName ());
				}
			}

			// first select our first hero
			showCharacter (chooser.GetCharacterDisplayedAtIndex (0));
			// If the chooser has no hero at index 0, showCharacter returns early and
			// _currentCharacter keeps its previous value (null on first entry), which is what gets
			// selected here.
			chooser.SelectCharacter(_currentCharacter);

			UpdateChooserHeroCounts();
		}

		public override void EndScreen ()
		{
			EventManager.removeListener<CharacterRosterChangeMessage>(OnCharacterRosterChangeMessage);
			EventManager.removeListener<HeroAscendedMessage>(OnHeroAscendedMessage);
            BarrackManager.Instance.ResetHeroes ();
		}

		void OnCharacterRosterChangeMessage(CharacterRosterChangeMessage msg)
		{
			chooser.ReconfigureAllCells();
		}

        void OnHeroAscendedMessage(HeroAscendedMessage arg)
        {
            chooser.ReconfigureAllCells();
            // Passes the current hero to the selected tab's panel again so it shows the ascended
            // state; the null check below guards only the badge.
            OnTabSelected();
            if(_currentCharacter.NonNull())
            {
                // The badge needs all three: viewing the local player, the hero can be ascended,
                // and the local player can afford it.
                ascendAvailableBadge.NullSafeSetActive(BarrackManager.Instance.ViewingLocalPlayer() && _currentCharacter.canBeAscended && _currentCharacter.CanLocalPlayerAffordAscension);
            }
        }

		public override void ScreenDidPresentDialog ()
		{
			// Each tab's content object is expected to carry a PanelBase component.
			foreach (TabButton tab in tabButtonGroup.tabButtonList) {
				PanelBase panel = tab.tabContentObject.GetComponent<PanelBase> (true);
				panel.ParentScreenDidPresentDialog ();
			}
		}

		public override void ScreenDidHideDialog ()
		{
			// Returning here skips the panels and showCharacter, which reads
			// ClientAccountData.LocalPlayer.
			if(ClientAccountData.LocalPlayer == null)
			{
				// logged out while interacting with barracks! (accidentally)
				return;
			}

			foreach (TabButton tab in tabButtonGroup.tabButtonList) {
				PanelBase panel = tab.tabContentObject.GetComponent<PanelBase> (true);
				panel.ParentScreenDidHideDialog ();
			}
			// Applies the current hero to tabs and panel again, then rebuilds every chooser cell.
			showCharacter (_currentCharacter);
			chooser.RecreateAllCells ();

		}

		public override void ScreenDidAppear ()
		{
			base.ScreenDidAppear ();
			showCharacter (_currentCharacter);
		}

		private void showCharacter(Character c)
		{
			// A null hero is ignored, leaving the previous hero and tab state in place.
			if (c == null) {
				return;
			}

			_currentCharacter = c;

			// disable/enable tabs based on character
			foreach (TabButton tab in tabButtonGroup.tabButtonList) {
				PanelBase panel = tab.tabContentObject.GetComponent<PanelBase> (true);
				tab.interactable = panel.CanDisplayHero (c);
			}

			// reset to default tab if current is disabled
			PanelBase displayedPanel = tabButtonGroup.CurrentlySelectedTabButton.tabContentObject.GetComponent<PanelBase> (true);
			// If the selected tab's panel refuses the hero (PanelBase refuses all by default), the
			// group switches to its default tab, whose panel then receives the hero.
			if (!displayedPanel.CanDisplayHero (c)) {
				tabButtonGroup.SetDefaultTabSelected ();
				displayedPanel = tabButtonGroup.defaultTab.tabContentObject.GetComponent<PanelBase> (true);
			}
			displayedPanel.NullSafeSetActive (true);

			displayedPanel.setCharacter (_currentCharacter);
			tabButtonGroup.RefreshVisualState ();

            ascendAvailableBadge.NullSafeSetActive(BarrackManager.Instance.ViewingLocalPlayer() && c.canBeAscended && c.CanLocalPlayerAffordAscension);
			// Runs whether or not the local player is the one viewed, marking the hero seen on the
			// local account by its xmlName.
			ClientAccountData.LocalPlayer.SetHeroSeen (c.xmlName);
		}

		/// <summary>
		/// Also called after an ascension; passes the stored hero, which may still be null, to the
		/// panel of the selected tab.
		/// </summary>
		public void OnTabSelected()
		{
			PanelBase panel = tabButtonGroup.CurrentlySelectedTabButton.tabContentObject.GetComponent<PanelBase> (true);
			panel.setCharacter (_currentCharacter);
		}

		private void UpdateChooserHeroCounts()
		{
			// The inventory cap is read every time but is shown only for the local player.
			InventoryData inventory = ClientAccountData.LocalPlayer.GetInventoryData();
			int inventoryCap = inventory.GetInventoryLimit(RxItem_InventoryType.Hero);
			chooser.heroCountText.NullSafeSetActive(true);
			// For the local player the text gets the hero count and the cap, e.g. 12 and 50; for
			// another player it gets only the barracks hero count.
			if(BarrackManager.Instance.ViewingLocalPlayer())
			{
                // Viewing Local Player
				chooser.heroCountText.text = GameDataManager.getLocalizedString ("barracks_hero_count", ClientAccountData.LocalPlayer.getHeroesCount(), inventoryCap);
			}
			else
			{
                // Viewing Other Player
				chooser.heroCountText.text = GameDataManager.getLocalizedString ("barracks_hero_count_no_limit", BarrackManager.Instance.GetHeroesInBarracks().Count);
			}
		}
	}
}
