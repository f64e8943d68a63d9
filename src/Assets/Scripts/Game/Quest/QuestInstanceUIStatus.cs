using System;

namespace Assets.Scripts.Game.Quest {
	/// <summary>
	/// Flags for what the player has already seen of a quest in the HUD; several can be set at once.
	/// </summary>
	[Flags]
	public enum QuestInstanceUIStatus {
		None = 0,
		ViewedSummary = 1,
		ViewedHudInfo = 2
	}
}
