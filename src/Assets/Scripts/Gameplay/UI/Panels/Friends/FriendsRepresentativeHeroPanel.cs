/*
 * Panel that shows the local player's representative hero and has a button that opens the
 * FriendsShareHero dialog with OnHeroChanged as its confirm callback. A confirmed hero is sent to
 * FriendsManager only if it is non-null and differs from the current representative. The portrait
 * is redrawn only after the server reports success.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Logic;
using UnityEngine;
using UnityEngine.UI;
namespace Assets.Scripts.Gameplay.UI.Panels.Friends
{
	public class FriendsRepresentativeHeroPanel : MonoBehaviour
	{
		public CharacterPortraitContainer characterPortrait;

		public Button setRepHeroButton;

		private void Start()
		{
			setRepHeroButton.onClick.AddListener(OnSetRepHeroClicked);
			UpdateRepresentativeHero();
		}

		private void UpdateRepresentativeHero()
		{
			FriendsManager friendsManager = ClientAccountData.LocalPlayer.GetFriendsManager();
			Character hero = ClientAccountData.LocalPlayer.getHeroByID(friendsManager.GetLocalRepresentativeHeroGukey(), false);
			characterPortrait.setCharacter(hero, 1);
		}

		private void OnSetRepHeroClicked()
		{
			ScreenDirector.Director.PushDialogWithKey("FriendsShareHero", delegate(ScreenDialogController controller)
			{
				FriendsRepresentativeHeroChooser friendsRepresentativeHeroChooser = controller as FriendsRepresentativeHeroChooser;
				friendsRepresentativeHeroChooser.SetCallback(OnHeroChanged);
			});
		}

		private void OnHeroChanged(Character c)
		{
			if (c != null)
			{
				FriendsManager friendsManager = ClientAccountData.LocalPlayer.GetFriendsManager();
				RxGukey localRepresentativeHeroGukey = friendsManager.GetLocalRepresentativeHeroGukey();
				// Comparing against the cached representative key avoids a server round trip when
				// the player confirms the hero that is already set.
				if (c.uniqueID != localRepresentativeHeroGukey)
				{
					friendsManager.RequestSetRepresentative(c, delegate(bool success)
					{
						if (success)
						{
							UpdateRepresentativeHero();
						}
					});
				}
			}
		}
	}
}
