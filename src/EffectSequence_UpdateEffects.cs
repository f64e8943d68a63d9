/*
 * Records a character's effects as JSON in the constructor. When fired, it rebuilds CombatEffect
 * objects from that JSON and swaps them in as the shown character's effect list.
 */
using System.Collections.Generic;
using Engine.Network;

/// <summary>
/// Shows the effects a character carried when the step was built: display copies of them replace
/// the effects of the character shown, whose billboard then redraws its icons.
/// </summary>
public class EffectSequence_UpdateEffects : EffectSequence
{
	RxGukey uniqueID;
	JsonArray effects = new JsonArray();

	public EffectSequence_UpdateEffects(Character c, float offset = 0f)
		: base(offset, 0f)
	{
		uniqueID = c.uniqueID;
		foreach (CombatEffect effect in c.effects)
		{
			// Only effects with a positive duration are kept, so expired or zero-length effects
			// drop out of the display.
			if (effect.duration > 0)
			{
				effects.AddJsonObject(effect.ToJson());
			}
		}
	}

	protected EffectSequence_UpdateEffects(JsonObject obj)
		: base(obj)
	{
		uniqueID = new RxGukey(obj.GetString("uniqueID"));
		effects = obj.GetJsonArray("effects");
	}

	public override JsonObject ToJson(JsonObject ret = null)
	{
		if (ret == null)
			ret = VisualScriptController.createJsonObject(this.GetType().Name);

		base.ToJson(ret);
		ret.PutString("uniqueID", uniqueID.ToString());
		ret.PutJsonArray("effects", effects);
		return ret;
	}

	public static EffectSequence_UpdateEffects FactoryFromJson(JsonObject obj)
	{
		return new EffectSequence_UpdateEffects(obj);
	}

	public override void fire(VisualScriptController controller)
	{
		base.fire(controller);
		CharacterSpawnController spawner = getSpawner(controller, uniqueID);
		if (spawner == null)
		{
			return;
		}

		List<CombatEffect> shown = new List<CombatEffect>();
		for (int i = 0; i < effects.Count; i++)
		{
			// The objects are rebuilt from the stored JSON each time the step fires.
			shown.Add(CombatEffect.FactoryFromJson(effects.GetJsonObject(i)));
		}
		// The whole list is replaced, so an effect absent from the snapshot vanishes from the
		// display even if the character still showed it.
		spawner.character.effects = shown;
		// A new GUID differs from the previous signature, so the change is seen even when the
		// effect list is identical.
		spawner.character.effectsSig = System.Guid.NewGuid().ToString();
	}
}
