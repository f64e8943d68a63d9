/*
 * Pairs a character id with a list of ability cooldowns copied in the constructor or loaded from
 * JSON. When fired, it sends both through EventManager in a SelectCharacterMessage.
 */
using System.Collections.Generic;
using Engine.Network;

/// <summary>
/// Marks the character whose turn it is, with its abilities' cooldowns as they stood when the step
/// was built.
/// </summary>
public class EffectSequence_SelectCharacter : EffectSequence
{
	RxGukey uniqueID;
	List<int> abilityCooldowns = new List<int>();

	public EffectSequence_SelectCharacter(Character c, float offset = 0f)
		: base(offset, 0f)
	{
		uniqueID = c.uniqueID;
		foreach (Ability ability in c.abilities)
		{
			// One entry per ability in the character's ability order, so index i of the list
			// matches ability i.
			abilityCooldowns.Add(ability.cooldownRemaining);
		}
	}

	protected EffectSequence_SelectCharacter(JsonObject obj)
		: base(obj)
	{
		uniqueID = new RxGukey(obj.GetString("uniqueID"));
		abilityCooldowns = new List<int>(obj.GetIntArray("abilityCooldowns"));
	}

	public override JsonObject ToJson(JsonObject ret = null)
	{
		if (ret == null)
			ret = VisualScriptController.createJsonObject(this.GetType().Name);

		base.ToJson(ret);
		ret.PutString("uniqueID", uniqueID.ToString());
		ret.PutIntArray("abilityCooldowns", abilityCooldowns.ToArray());
		return ret;
	}

	public static EffectSequence_SelectCharacter FactoryFromJson(JsonObject obj)
	{
		return new EffectSequence_SelectCharacter(obj);
	}

	public override void fire(VisualScriptController controller)
	{
		base.fire(controller);
		// The stored list itself goes into the message, so every firing of this step hands out the
		// same list object.
		EventManager.fire(new SelectCharacterMessage(uniqueID, abilityCooldowns));
	}
}
