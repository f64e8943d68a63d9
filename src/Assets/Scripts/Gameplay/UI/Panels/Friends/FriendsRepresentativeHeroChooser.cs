/*
 * Dialog that lets the local player pick one of their own heroes and passes the pick back through
 * a callback when the dialog is confirmed. BeginScreen fills the chooser with all of the player's
 * heroes that pass the usable-in-combat filter. If a representative hero is set, it is
 * preselected; otherwise the viewer is cleared and the info panel is hidden. Selections reported
 * by the chooser go through SelectedCharacter, which tracks the focused hero. DialogDidConfirm
 * hands that hero, or null if none was focused, to the callback registered with SetCallback.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Logic;
using System.Collections.Generic;
namespace Assets.Scripts.Gameplay.UI.Panels.Friends
{
	public class FriendsRepresentativeHeroChooser : ScreenDialogController
	{
		public delegate void CharacterSelectedDelegate(Character c);

		[RequiredForScreen]
		public CharacterChooserScrollViewController characterChooser;

		public HeroViewer heroViewer;

		public HeroInfoControl infoControl;

		private CharacterSelectedDelegate _callback;

		private Character _focusedCharacter;

		public override void BeginScreen()
		{
			base.BeginScreen();
			characterChooser.Init(1, ScreenKey, delegate(Character c, bool selected)
			{
				SelectedCharacter(c, selected);
			}, () => ClientAccountData.LocalPlayer.getAllHeroes(), null, new List<CharacterFilter>
			{
				new CharacterFilter_UsableInCombat()
			}, null, false, new List<string>
			{
				GameDataManager.getLocalizedString("panel_character_chooser_sort_by_stars"),
				GameDataManager.getLocalizedString("panel_character_chooser_sort_by_level"),
				GameDataManager.getLocalizedString("panel_character_chooser_sort_by_element"),
				GameDataManager.getLocalizedString("panel_character_chooser_sort_by_hero")
			});
			RxGukey localRepresentativeHeroGukey = ClientAccountData.LocalPlayer.GetFriendsManager().GetLocalRepresentativeHeroGukey();
			if (localRepresentativeHeroGukey.NonNull() && localRepresentativeHeroGukey != default(RxGukey))
			{
				Character heroByID = ClientAccountData.LocalPlayer.getHeroByID(localRepresentativeHeroGukey, true);
				characterChooser.SelectCharacter(heroByID, true);
			}
			else
			{
				heroViewer.SetHero(null);
				infoControl.gameObject.SetActive(false);
			}
		}

		public void SetCallback(CharacterSelectedDelegate callback)
		{
			_callback = callback;
		}

		private void SelectedCharacter(Character c, bool selected)
		{
			// Only selecting a hero whose uniqueID differs from the focused one refreshes the
			// views. Deselect events and reselecting the same hero are ignored, so once a hero is
			// focused the focus never goes back to null.
			if (selected && (_focusedCharacter == null || _focusedCharacter.uniqueID != c.uniqueID))
			{
				_focusedCharacter = c;
				heroViewer.SetHero(c);
				infoControl.gameObject.SetActive(true);
				infoControl.SetHero(c);
			}
		}

		public override void DialogDidConfirm()
		{
			base.DialogDidConfirm();
			if (_callback != null)
			{
				_callback(_focusedCharacter);
			}
		}
	}
}
