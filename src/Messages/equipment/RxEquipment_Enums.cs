namespace Messages.equipment
{
	/// <summary>
	/// After vamp = 10 the numbering goes on implicitly, so ancientaim is 11 and none is 22. The
	/// zero value is Unknown, not none. characterArtifact (23) is a filter choice of the inventory
	/// lists: artifacts made for the focused hero's archetype, whatever their set.
	/// </summary>
	public enum RxEquipment_SetType : byte
	{
		Unknown = 0,
		power = 1,
		armor = 2,
		hp = 3,
		crit = 4,
		amp = 5,
		speed = 6,
		aim = 7,
		dodge = 8,
		counter = 9,
		vamp = 10,
		ancientaim, 
		ancientarmor, 
		ancienthp, 
		ancientcrit, 
		ancientblock, 
		ancientpower, 
		heal, 
		salvo, 
		supercrit, 
		criteffect, 
		guardian,
		none,
		characterArtifact,
	}

	/// <summary>
	/// none is 0, so an unset slot reads as none.
	/// </summary>
	public enum RxEquipment_SlotType : byte
	{
		none = 0,
		helm,
		chest,
		boots,
		weapon,
		ring,
		gloves,
		crown
	}

	public enum RxEquipment_StatType : byte
	{
		Unknown = 0,
		powerFlat = 1,
		powerPercent,
		armorFlat,
		armorPercent,
		hpFlat,
		hpPercent,
		speedFlat,
		critPercent,
		ampPercent,
		aimPercent,
		dodgePercent,
		speedPercent,
		ability
	}

	public enum RxEquipment_Rarity : byte
	{
		Normal = 0,
		Uncommon,
		Rare,
		Epic,
		Legendary
	}

	public enum RxEquipment_JewelShape : byte
	{
		triangle = 0,
		square,
		circle,
		diamond,
		invTriangle,
		pentagon,
		oval,
		crown
	}

	public enum RxEquipment_JewelType : byte
	{
		Power = 0,
		HP,
		Armor,
		Crit,
		Amp,
		Speed,
		AimDodge,
		Ability
	}
}
