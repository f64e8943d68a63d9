/// <summary>
/// Asks the guild main screen to open the screen that sets the friendly duel defense team
/// </summary>
public class GuildOpenSetFriendlyDefenseScreenEvent : EventManagerEvent { public GuildOpenSetFriendlyDefenseScreenEvent() { } }
