/*
 * Reads the character's AttackOrder stat in the constructor, or from JSON. When the step fires, it
 * writes that number onto the shown character through setStatBaseValue.
 */
using Engine.Network;

/// <summary>
/// Shows a character's place in the turn order as it stood when the step was built.
/// </summary>
public class EffectSequence_UpdateAttackOrder : EffectSequence
{
	RxGukey uniqueID;
	float attackOrder;

	public EffectSequence_UpdateAttackOrder(Character c, float offset = 0f)
		: base(offset, 0f)
	{
		uniqueID = c.uniqueID;
		// getStatValue is read here but setStatBaseValue is written at fire, so the captured value
		// becomes the stat's base value on the character shown.
		attackOrder = c.getStatValue(Character.StatType.AttackOrder);
	}

	protected EffectSequence_UpdateAttackOrder(JsonObject obj)
		: base(obj)
	{
		uniqueID = new RxGukey(obj.GetString("uniqueID"));
		attackOrder = obj.GetFloat("attackOrder");
	}

	public override JsonObject ToJson(JsonObject ret = null)
	{
		if (ret == null)
			ret = VisualScriptController.createJsonObject(this.GetType().Name);

		base.ToJson(ret);
		ret.PutString("uniqueID", uniqueID.ToString());
		ret.PutFloat("attackOrder", attackOrder);
		return ret;
	}

	public static EffectSequence_UpdateAttackOrder FactoryFromJson(JsonObject obj)
	{
		return new EffectSequence_UpdateAttackOrder(obj);
	}

	public override void fire(VisualScriptController controller)
	{
		base.fire(controller);
		CharacterSpawnController spawner = getSpawner(controller, uniqueID);
		if (spawner != null)
		{
			// A missing character skips the write and leaves its current order in place.
			spawner.character.setStatBaseValue(Character.StatType.AttackOrder, attackOrder);
		}
	}
}
