/// <summary>
/// Sent when redeeming a voucher has failed
/// </summary>
public class VoucherRedeemFailureMessage : EventManagerEvent { public VoucherRedeemFailureMessage() { } }
