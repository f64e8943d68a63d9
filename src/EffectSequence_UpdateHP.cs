using Engine.Network;

/// <summary>
/// Shows a character's health as it stood when the step was built: the battle runs ahead of its
/// pictures, so the HP is captured here and written onto the character shown when the step fires.
/// hpChange is the HP share just gained (positive) or lost (negative).
/// </summary>
public class EffectSequence_UpdateHP : EffectSequence
{
	RxGukey uniqueID;
	float hp;
	float hpChange;
	bool dead;

	public EffectSequence_UpdateHP(Character c, float hpChange = 0f, float offset = 0f)
		: base(offset, 0f)
	{
		uniqueID = c.uniqueID;
		hp = c.hp;
		dead = c.dead;
		this.hpChange = hpChange;
	}

	protected EffectSequence_UpdateHP(JsonObject obj)
		: base(obj)
	{
		uniqueID = new RxGukey(obj.GetString("uniqueID"));
		hp = obj.GetFloat("hp");
		hpChange = obj.GetFloat("hpChange", 0f);
		dead = obj.GetBool("dead", false);
	}

	public override JsonObject ToJson(JsonObject ret = null)
	{
		if (ret == null)
			ret = VisualScriptController.createJsonObject(this.GetType().Name);

		base.ToJson(ret);
		ret.PutString("uniqueID", uniqueID.ToString());
		ret.PutFloat("hp", hp);
		ret.PutIfNotDefault("hpChange", hpChange, ret.PutFloat);
		ret.PutIfNotDefault("dead", dead, ret.PutBool);
		return ret;
	}

	public static EffectSequence_UpdateHP FactoryFromJson(JsonObject obj)
	{
		return new EffectSequence_UpdateHP(obj);
	}

	public override void fire(VisualScriptController controller)
	{
		base.fire(controller);
		CharacterSpawnController spawner = getSpawner(controller, uniqueID);
		if (spawner != null)
		{
			spawner.character.setCurrentHP(hp);
		}
	}
}
