/*
 * Fills a dialog's title and message from localized strings, inserting the localized form of the
 * given character's name into the message text.
 */
using UnityEngine;
using Assets.Scripts.Game;
using Assets.Scripts.Core_Library.Screen_Management;

namespace Assets.Scripts.Game.Combat
{
	public class NoEquipmentDialog : BasicDialogController {

		public void init(Character c)
		{
			DialogTitleText.text = GameDataManager.getLocalizedString("no_equipment_title");

			DialogMessage.text = GameDataManager.getLocalizedString ("no_equipment_message", GameDataManager.getLocalizedString (c.getName ()));
		}
	}
}
