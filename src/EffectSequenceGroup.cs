using System.Collections.Generic;
using Engine.Network;

/// <summary>
/// The steps one sequence item plays together when it activates.
/// </summary>
public class EffectSequenceGroup
{
	public List<EffectSequence> effects = new List<EffectSequence>();

	public EffectSequenceGroup()
	{
	}

	/// <summary>
	/// Steps that cannot be written (their ToJson gives null) are left out of the replay.
	/// </summary>
	public JsonObject ToJson()
	{
		JsonObject ret = new JsonObject();
		JsonArray arr = new JsonArray();
		foreach (EffectSequence effect in effects)
		{
			if (effect == null)
			{
				continue;
			}
			JsonObject effectObj = effect.ToJson();
			if (effectObj != null)
			{
				arr.AddJsonObject(effectObj);
			}
		}
		ret.PutJsonArray("effects", arr);
		return ret;
	}

	public static EffectSequenceGroup FactoryFromJson(JsonObject obj)
	{
		EffectSequenceGroup group = new EffectSequenceGroup();
		if (obj == null || !obj.ContainsKey("effects"))
		{
			return group;
		}

		JsonArray arr = obj.GetJsonArray("effects");
		for (int i = 0; i < arr.Count; i++)
		{
			EffectSequence effect = EffectSequence.FactoryFromJson(arr.GetJsonObject(i));
			if (effect != null)
			{
				group.effects.Add(effect);
			}
		}
		return group;
	}
}
