/*
 * Info tab of the barracks: it accepts every hero and shows the hero's details, rating controls
 * and lock state. Power-up replaces the screen with Fusion and sends the hero there. The lock
 * toggle sends a lock request to the server when it differs from the hero's stored state.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Messages.hero;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Barracks
{
	public class Barracks_InfoPanel : PanelBase
	{
		[RequiredForScreen]
		public HeroInfoControl heroInfo; // left panel
		[RequiredForScreen]
		[Tooltip ("Reference to a Button object jumping to the Fusion screen")]
		public Button powerUpButton;
		[Tooltip ("Toggle showing whether or not the hero is locked")]
		public Toggle lockedToggle;
        public HeroRatingPanel heroRatingPanel;
        public Button rateButton;
        public TextMeshProUGUI rateHeroUnavailable;

		public void OnPowerUpClicked ()
		{
			// The message is fired in the callback, after the Fusion screen replaces this one, and
			// carries the panel's current hero.
			ScreenDirector.Director.ReplaceCurrentScreenWithKey ("Fusion", delegate(ScreenController controller) {
				EventManager.fire (new ShowFusionMessage (_currentCharacter));
			});
		}

		public override bool CanDisplayHero (Character hero)
		{
			// Returning true means the Info tab stays interactable for every hero.
			return true;
		}

		/// <summary>
		/// Set the character that this panel should display.
		/// </summary>
		/// <param name="c"></param>
		public override void setCharacter (Character c)
		{
			base.setCharacter (c);
            heroInfo.SetHero(c);
            if(heroRatingPanel.NonNull())
            {
                // Rating is allowed when viewing the local player, or when the hero's base name is
                // in the local player's collection.
                bool canRateXml = BarrackManager.Instance.ViewingLocalPlayer() || ClientAccountData.LocalPlayer.isHeroInCollection(c.baseXMLName);
                heroRatingPanel.NullSafeSetActive(true);
                heroRatingPanel.Init( c.baseXMLName);
                rateButton.interactable = canRateXml;
                rateHeroUnavailable.NullSafeSetActive(!canRateXml);
            }

            // Overrides the activation above: rating is visible only for combat heroes.
            heroRatingPanel.NullSafeSetActive(c.isCombatHero);
            lockedToggle.isOn = _currentCharacter.IsLocked;
		}

        public void OnRateButtonClicked()
        {
            // The xml name is captured before the dialog opens and passed into its setup callback.
            string xmlName = heroRatingPanel.GetCurrentXML();
            ScreenDirector.Director.PushDialogWithKey("HeroRating", delegate (ScreenDialogController controller)
                {
                    // This local shadows the field and refers to the dialog's own rating panel.
                    HeroRatingPanel heroRatingPanel = controller.gameObject.GetComponent<HeroRatingPanel>(); 
                    if (heroRatingPanel != null)
                    {
                        heroRatingPanel.Init(xmlName);
                        heroRatingPanel.SetCloseDialog(true);
                    }
                }
            );
        }

		public void OnLockedValueChanged ()
		{
			// A request is sent only when the toggle differs from IsLocked, so setting the toggle
			// from IsLocked in setCharacter causes no request.
			if (_currentCharacter != null && _currentCharacter.IsLocked != lockedToggle.isOn) {
				RxHero_LockHeroRequest request = new RxHero_LockHeroRequest();
				request.heroID = _currentCharacter.uniqueID;
				request.isLocked = lockedToggle.isOn;
				CommsManager.Instance.RequestServerResponse<RxHero_LockHeroResponse>(request, delegate(bool success, RxHero_LockHeroResponse response) {
					if (success) 
					{
						// On success the toggle is reset from IsLocked; on failure it keeps the
						// value the user set.
						lockedToggle.isOn = _currentCharacter.IsLocked;
					} 
				}, false);
			}
		}
	}
}
