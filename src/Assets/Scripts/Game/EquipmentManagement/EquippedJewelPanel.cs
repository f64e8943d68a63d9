/*
 * Holds inspector references for an equipped-jewel panel's jewel view, stat texts, compare arrow
 * and buttons; it has no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

using BitwiseString = System.String;

using Messages.equipment;

namespace Assets.Scripts.Game.EquipmentManagement
{
	public class EquippedJewelPanel : MonoBehaviour
	{
		public JewelVis jewelVis;
		public Text statText;
		public Text statAmountText;
		public CompareArrow compareArrow;

		public Button upgradeButton;
		public Button unequipButton;
	}
}
