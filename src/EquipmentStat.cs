/*
 * Holds one equipment bonus. The constructor maps the message stat type to the character stat it
 * targets and decides whether the amount is a percentage, and getStatMod turns that into the
 * amount added to a matching character stat.
 */
using Messages.equipment;

public class EquipmentStat
{
	/// <summary>
	/// perc starts true, so only the Flat cases clear it. A type missing from the switch keeps perc
	/// true and targetStat at its default. Percent inputs are divided by 100, so 15 becomes 0.15.
	/// </summary>
	public EquipmentStat(RxEquipment_StatType type, int data)
	{
		this.equipmentStatType = type;
		switch (this.equipmentStatType)
		{
		case RxEquipment_StatType.powerFlat:
			this.targetStat = Character.StatType.Power;
			this.perc = false;
			break;
		case RxEquipment_StatType.powerPercent:
			this.targetStat = Character.StatType.Power;
			break;
		case RxEquipment_StatType.armorFlat:
			this.targetStat = Character.StatType.Armor;
			this.perc = false;
			break;
		case RxEquipment_StatType.armorPercent:
			this.targetStat = Character.StatType.Armor;
			break;
		case RxEquipment_StatType.hpFlat:
			this.targetStat = Character.StatType.HP;
			this.perc = false;
			break;
		case RxEquipment_StatType.hpPercent:
			this.targetStat = Character.StatType.HP;
			break;
		case RxEquipment_StatType.speedFlat:
			this.targetStat = Character.StatType.Speed;
			this.perc = false;
			break;
		case RxEquipment_StatType.speedPercent:
			this.targetStat = Character.StatType.Speed;
			this.perc = true;
			break;
		case RxEquipment_StatType.critPercent:
			this.targetStat = Character.StatType.Crit;
			break;
		case RxEquipment_StatType.ampPercent:
			this.targetStat = Character.StatType.Amp;
			break;
		case RxEquipment_StatType.aimPercent:
			this.targetStat = Character.StatType.Aim;
			break;
		case RxEquipment_StatType.dodgePercent:
			this.targetStat = Character.StatType.Dodge;
			break;
		}
		if (this.perc)
		{
			this.data = data / 100f;
		}
		else
		{
			this.data = data;
		}
	}

	/// <summary>
	/// Compares equipment stat types, so powerFlat and powerPercent do not match even though both
	/// target Power.
	/// </summary>
	public bool sameStatTypeAs(EquipmentStat otherStat)
	{
		return otherStat.equipmentStatType == this.equipmentStatType;
	}

	public string getStatText()
	{
		if (this.perc)
		{
			return GameDataManager.getLocalizedString("equipment_bonus_percent_amount", new object[]
			{
				this.data
			});
		}
		return GameDataManager.getLocalizedString("equipment_bonus_amount", new object[]
		{
			this.data
		});
	}

	public float statAmount
	{
		get
		{
			return this.data;
		}
	}

	public bool isStatPercentageOfBase()
	{
		return this.perc;
	}

	/// <summary>
	/// Stats that Character treats as percentages take the amount as is. Other stats get base value
	/// times a percent amount, or the flat amount. Example: powerPercent 20 gives 0.2, and a base
	/// power of 500 yields 100.
	/// </summary>
	public float getStatMod(Character.Stat stat)
	{
		if (this.targetStat != stat.statType)
		{
			return 0f;
		}
		if (Character.isStatPercentage(this.targetStat))
		{
			return this.data;
		}
		if (this.perc)
		{
			return stat.getBaseValue(false) * this.data;
		}
		return this.data;
	}

	public Character.StatType targetStat;

	public float data;

	public RxEquipment_StatType equipmentStatType = RxEquipment_StatType.hpFlat;

	protected bool perc = true;
}
