/// <summary>
/// Sent whenever the player's vouchers have changed
/// </summary>
public class VoucherDataChangeMessage : EventManagerEvent { public VoucherDataChangeMessage() { } }
