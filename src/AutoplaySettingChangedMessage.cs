/// <summary>
/// Sent after autoplay was switched on or off.
/// </summary>
public class AutoplaySettingChangedMessage : EventManagerEvent { public AutoplaySettingChangedMessage() { okToIgnoreJson = true; } }
