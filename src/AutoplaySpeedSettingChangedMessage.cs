/// <summary>
/// Sent after the autoplay speed changed.
/// </summary>
public class AutoplaySpeedSettingChangedMessage : EventManagerEvent { public AutoplaySpeedSettingChangedMessage() { okToIgnoreJson = true; } }
