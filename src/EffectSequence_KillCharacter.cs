/*
 * Marks a character dead in two stages: fire, at offset 0, sets its HP to zero and clears its
 * highlight and targeting, and setComplete, fadeDelay seconds later, marks its model killed.
 */
using Engine.Network;

/// <summary>
/// Lays a character down: it is shown dead at 0 HP, and its model fades over fadeDelay seconds.
/// </summary>
public class EffectSequence_KillCharacter : EffectSequence
{
	RxGukey uniqueID;

	public EffectSequence_KillCharacter(Character c, float fadeDelay)
		: base(0f, fadeDelay)
	{
		uniqueID = c.uniqueID;
	}

	protected EffectSequence_KillCharacter(JsonObject obj)
		: base(obj)
	{
		uniqueID = new RxGukey(obj.GetString("uniqueID"));
	}

	public override JsonObject ToJson(JsonObject ret = null)
	{
		if (ret == null)
			ret = VisualScriptController.createJsonObject(this.GetType().Name);

		base.ToJson(ret);
		ret.PutString("uniqueID", uniqueID.ToString());
		return ret;
	}

	public static EffectSequence_KillCharacter FactoryFromJson(JsonObject obj)
	{
		return new EffectSequence_KillCharacter(obj);
	}

	public override void fire(VisualScriptController controller)
	{
		base.fire(controller);
		CharacterSpawnController spawner = getSpawner(controller, uniqueID);
		if (spawner == null)
		{
			return;
		}
		spawner.character.setCurrentHP(0);
		spawner.character.dead = true;
		if (spawner.controller != null)
		{
			spawner.controller.highlight(false);
			spawner.controller.setTargetted(false);
		}
	}

	protected override void setComplete(VisualScriptController controller)
	{
		base.setComplete(controller);
		CharacterSpawnController spawner = getSpawner(controller, uniqueID);
		// Dead is read again here, so if it was cleared after fire the model is not marked killed.
		// getSpawner only returns spawners that have a character, so reading spawner.character
		// needs no null check.
		if (spawner != null && spawner.controller != null && spawner.character.dead)
		{
			spawner.controller.setKilled(true);
		}
	}
}
