namespace Assets.Scripts.Game.Quest {
	/// <summary>
	/// One item reward of a quest: the item key and how many are given.
	/// </summary>
	public class QuestRewardItem {
		public string name;
		public int amount;
	}
}
