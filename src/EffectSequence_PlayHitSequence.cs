/*
 * Plays the struck character's recoil clip when the step fires. The clip name is looked up on the
 * live character rather than stored, so the JSON form holds only the character id.
 */
using Engine.Network;

/// <summary>
/// Plays a character's recoil animation when it is struck.
/// </summary>
public class EffectSequence_PlayHitSequence : EffectSequence
{
	RxGukey uniqueID;

	public EffectSequence_PlayHitSequence(RxGukey uniqueID, float offset = 0f)
		: base(offset, 0f)
	{
		this.uniqueID = uniqueID;
	}

	protected EffectSequence_PlayHitSequence(JsonObject obj)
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

	public static EffectSequence_PlayHitSequence FactoryFromJson(JsonObject obj)
	{
		return new EffectSequence_PlayHitSequence(obj);
	}

	public override void fire(VisualScriptController controller)
	{
		base.fire(controller);
		// The dead and stun checks below read the character's state at fire time, not its state
		// when the step was built.
		CharacterSpawnController spawner = getSpawner(controller, uniqueID);
		// A stunned or dead character does not flinch.
		if (spawner != null && !spawner.character.dead && !spawner.character.hasEffectOfType(CombatEffect.EffectType.Stun))
		{
			// recoilAnimName is also read now, so any change to the character's recoil clip before
			// this point is used.
			spawner.playAnimation(spawner.character.recoilAnimName, VisualScriptController.playbackSpeed);
		}
	}
}
