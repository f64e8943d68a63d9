/// <summary>
/// Sent after the current locale has changed, so localized texts can refresh themselves
/// </summary>
public class LocaleChanged : EventManagerEvent { public LocaleChanged() { } }
