/// <summary>
/// Sent when the player's account has reached a new VIP level
/// </summary>
public class AccountVIPLevelUpMessage : EventManagerEvent {
	public int newVIPLevel;

	public AccountVIPLevelUpMessage(int newVIPLevel) {
		this.newVIPLevel = newVIPLevel;
	}
}
