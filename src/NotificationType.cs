/// <summary>
/// Kinds of local reminder. The name of each value is the key a reminder is scheduled under, so
/// scheduling a kind again can replace the earlier reminder of that kind.
/// </summary>
public enum NotificationType
{
	RiftExploration,
	Raid,
	RiftDump,
	MineExpires,
	MineRaided,
	EnergyFull,
	TempleKeysFull,
	ArenaEnergyFull,
	HeroEventEnergyFull,
	UnassignedAirships,
	Epic,
	RetentionNotif,
	GlobalEvent,
	HeroEventEnds,
	HeroEventBegins,
	GuildWarBegins,
	GuildWarEnds,
	GuildWarEnergyFull,
	GuildContribution
}
