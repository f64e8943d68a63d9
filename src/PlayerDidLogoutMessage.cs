/// <summary>
/// Sent once the local player has logged out; carries the player that logged out
/// </summary>
public class PlayerDidLogoutMessage : EventManagerEvent {
	public RxGukey rumPlayerGukey;

	public PlayerDidLogoutMessage(RxGukey rumPlayerGukey) {
		this.rumPlayerGukey = rumPlayerGukey;
	}
}
