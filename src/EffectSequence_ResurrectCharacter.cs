/*
 * Revives a character on screen. The HP is captured when the step is built, or read from JSON with
 * a default of 1. On firing, the character is marked alive, its HP and controller state are reset,
 * its idle clip is started, and a separate respawn effect group is played on it.
 */
using Engine.Network;

/// <summary>
/// Brings a character's model back from the dead, with the HP it came back with and the respawn
/// VFX.
/// </summary>
public class EffectSequence_ResurrectCharacter : EffectSequence
{
	RxGukey uniqueID;
	float hp;

	public EffectSequence_ResurrectCharacter(Character c, float offset = 0f)
		: base(offset, 0f)
	{
		uniqueID = c.uniqueID;
		hp = c.hp;
	}

	protected EffectSequence_ResurrectCharacter(JsonObject obj)
		: base(obj)
	{
		uniqueID = new RxGukey(obj.GetString("uniqueID"));
		hp = obj.GetFloat("hp", 1f);
	}

	public override JsonObject ToJson(JsonObject ret = null)
	{
		if (ret == null)
			ret = VisualScriptController.createJsonObject(this.GetType().Name);

		base.ToJson(ret);
		ret.PutString("uniqueID", uniqueID.ToString());
		ret.PutFloat("hp", hp);
		return ret;
	}

	public static EffectSequence_ResurrectCharacter FactoryFromJson(JsonObject obj)
	{
		return new EffectSequence_ResurrectCharacter(obj);
	}

	public override void fire(VisualScriptController controller)
	{
		base.fire(controller);
		CharacterSpawnController spawner = getSpawner(controller, uniqueID);
		if (spawner == null)
		{
			return;
		}
		spawner.character.dead = false;
		spawner.character.setCurrentHP(hp);
		// A spawner without a controller still gets its data revived and the idle clip. Only the
		// killed flag on the controller is skipped.
		if (spawner.controller != null)
		{
			spawner.controller.setKilled(false);
		}
		spawner.playAnimation("idle");
		controller.playEffectsGroup(respawnVFX());
	}

	EffectSequenceGroup respawnVFX()
	{
		EffectSequenceGroup group = new EffectSequenceGroup();
		// The character is both attacker and target, so the default respawn VFX is placed on the
		// revived character itself.
		group.effects.Add(EffectSequence.factoryFromData(uniqueID, uniqueID, VisualScriptController.defaultRespawnVFX));
		return group;
	}
}
