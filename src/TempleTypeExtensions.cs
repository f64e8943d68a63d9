
/// <summary>
/// Maps a temple type to its localized list title; EquipmentDungeon and LostDungeon share one, and
/// None returns an empty string.
/// </summary>
internal static class TempleTypeExtensions {
	public static string GetTitle(this TempleType tt) {
		var retStr = string.Empty;
		switch (tt) {
			case TempleType.ElementalTemple:
				retStr = "worldmap_temples_title";
				break;

			case TempleType.EquipmentDungeon:
			case TempleType.LostDungeon:
				retStr = "worldmap_guild_temples_title";
				break;
			case TempleType.None:
				return retStr;
		}
		return GameDataManager.getLocalizedString(retStr);
	}
}
