/// <summary>
/// Sent when the player's account has reached a new level
/// </summary>
public class AccountLevelUpMessage : EventManagerEvent {
	public int newLevel;

	public AccountLevelUpMessage(int newLevel) {
		this.newLevel = newLevel;
	}
}
