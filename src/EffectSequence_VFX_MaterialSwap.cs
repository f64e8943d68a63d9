/*
 * Changes the target's material through its spawner's controller when the step fires. If
 * revertOnComplete is set, it reverts the material in setComplete after base completion.
 */
using Engine.Network;

/// <summary>
/// Swaps a character's material when it fires and, when the block asks, puts the original back
/// once duration is over.
/// </summary>
public class EffectSequence_VFX_MaterialSwap : EffectSequence_VFX
{
	bool revertOnComplete;

	/// <summary>
	/// targetID serves as both the attacker and the target id in the base.
	/// </summary>
	public EffectSequence_VFX_MaterialSwap(RxGukey targetID, MaterialVFXDataBlock vfxData)
		: base(targetID, targetID, vfxData)
	{
		revertOnComplete = vfxData.revertOnComplete;
	}

	protected EffectSequence_VFX_MaterialSwap(JsonObject obj)
		: base(obj, new MaterialVFXDataBlock())
	{
		// A missing key means revert. The value is also copied into the loaded block, so field and
		// block agree.
		revertOnComplete = obj.GetBool("revertOnComplete", true);
		(vfxData as MaterialVFXDataBlock).revertOnComplete = revertOnComplete;
	}

	public override JsonObject ToJson(JsonObject ret = null)
	{
		if (ret == null)
			ret = VisualScriptController.createJsonObject(this.GetType().Name);

		base.ToJson(ret);
		ret.PutBool("revertOnComplete", revertOnComplete);
		return ret;
	}

	public static EffectSequence_VFX_MaterialSwap FactoryFromJson(JsonObject obj)
	{
		return new EffectSequence_VFX_MaterialSwap(obj);
	}

	public override void fire(VisualScriptController controller)
	{
		base.fire(controller);
		CharacterSpawnController spawner = getSpawner(controller, targetID);
		if (spawner != null && spawner.controller != null)
		{
			// A spawner without a controller gets no material change here, and a revert at
			// completion is skipped the same way.
			spawner.controller.changeMaterial(vfxData.name);
		}
	}

	protected override void setComplete(VisualScriptController controller)
	{
		base.setComplete(controller);
		if (!revertOnComplete)
		{
			return;
		}
		// The spawner is looked up again rather than kept from fire, so a character gone by
		// completion is just skipped.
		CharacterSpawnController spawner = getSpawner(controller, targetID);
		if (spawner != null && spawner.controller != null)
		{
			spawner.controller.revertMaterial();
		}
	}
}
