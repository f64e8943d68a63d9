/// <summary>
/// Asks the visible mission to move to its next autoplay speed.
/// </summary>
public class RequestAutoplaySpeedShiftMessage : EventManagerEvent { public RequestAutoplaySpeedShiftMessage() { okToIgnoreJson = true; } }
