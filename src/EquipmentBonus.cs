
/// <summary>
/// Pairs a BonusType with a float amount; the class itself applies no rule to either.
/// </summary>
public class EquipmentBonus
{
    public enum BonusType { Armor, ArmorPerc, Power, PowerPerc, HP, HPPerc, Speed, AimPerc, DodgePerc, CritPerc, AmpPerc };
    public BonusType bonusType;
    public float bonus;

    public EquipmentBonus(BonusType type, float amt)
    {
        bonusType = type;
        bonus = amt;
    }
}
