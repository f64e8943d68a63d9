/// <summary>
/// Asks the visible mission to switch autoplay on or off.
/// </summary>
public class RequestAutoplayToggleMessage : EventManagerEvent { public RequestAutoplayToggleMessage() { okToIgnoreJson = true; } }
