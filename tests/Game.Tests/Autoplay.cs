namespace Game.Tests
{
	/// <summary>
	/// The battle HUD's autoplay. The game keeps the player's last autoplay choice and speed for the next
	/// battle, so a battle may start playing itself already.
	/// </summary>
	static class Autoplay
	{
		/// <summary>Taps the autoplay button if the battle does not play itself, then the speed button up to the fastest speed.</summary>
		public static void Fastest(AutoplayHUD hud, BaseMissionData mission)
		{
			if (mission.autoPlayState == BaseMissionData.AutoplayState.Off) GameSession.Click(hud.autoplayButton);
			for (int i = 0; i < 3 && mission.autoPlaySpeed != BaseMissionData.AutoplaySpeedSettings.Fastest; i++) GameSession.Click(hud.autoplaySpeedButton);
		}
	}
}
