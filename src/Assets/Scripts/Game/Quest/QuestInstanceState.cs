namespace Assets.Scripts.Game.Quest {
	/// <summary>
	/// Where one quest stands for the local player. ClientSideCompleted is a client quest finished
	/// locally and not yet synced to the server; the sync moves it on to Rewarded.
	/// </summary>
	public enum QuestInstanceState {
		Invalid,
		NotStarted,
		NewlyActive,
		Active,
		Completed,
		ClientSideCompleted,
		Rewarded,
		Expired,
		Unknown
	}
}
