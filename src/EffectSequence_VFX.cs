/*
 * Holds an attacker id, a target id and a VFX data block for steps driven by that block. One
 * constructor takes a live block and uses its delay and duration for the step's timing. The other
 * fills a block supplied by the subclass from JSON, taking delay and duration back from the step's
 * own parsed timing. factoryFromData picks the concrete subclass from the block's runtime type.
 */
using Engine.Network;

/// <summary>
/// Base of the steps that show a VFX data block on a character.
/// </summary>
public abstract class EffectSequence_VFX : EffectSequence
{
	public VFXDataBlock vfxData;
	protected RxGukey attackerID;
	protected RxGukey targetID;

	/// <summary>
	/// The block's delay becomes the step's offset and its duration the step's length.
	/// </summary>
	protected EffectSequence_VFX(RxGukey attackerID, RxGukey targetID, VFXDataBlock vfxData)
		: base(vfxData.delay, vfxData.duration)
	{
		this.attackerID = attackerID;
		this.targetID = targetID;
		this.vfxData = vfxData;
	}

	/// <summary>
	/// The caller passes the empty block to fill, so each subclass decides the block type (plain or
	/// material) while the key reading stays here.
	/// </summary>
	protected EffectSequence_VFX(JsonObject obj, VFXDataBlock vfxData)
		: base(obj)
	{
		attackerID = new RxGukey(obj.GetString("attackerID"));
		targetID = new RxGukey(obj.GetString("targetID"));
		vfxData.name = obj.GetString("name", string.Empty);
		// Timing comes from the fields base(obj) just read, so block and step agree after loading.
		vfxData.delay = offset;
		vfxData.duration = duration;
		// A missing locator defaults to the character root, unlike the projectile and beam steps,
		// which default to the hit locator.
		vfxData.spawnLocator = GeneralUtils.convertToEnum<AbilityHitData.Locator>(obj.GetString("locator", AbilityHitData.Locator.locator_characterRoot.ToString()));
		vfxData.spawnWorldPoint = GeneralUtils.convertToEnum<WorldPointSpawnController.WorldPointTargetType>(obj.GetString("worldPoint", WorldPointSpawnController.WorldPointTargetType.None.ToString()));
		vfxData.orientation = GeneralUtils.convertToEnum<VFXDataBlock.Orientation>(obj.GetString("orientation", VFXDataBlock.Orientation.None.ToString()));
		vfxData.offsetX = obj.GetFloat("offsetX", 0f);
		vfxData.offsetY = obj.GetFloat("offsetY", 0f);
		vfxData.offsetZ = obj.GetFloat("offsetZ", 0f);
		this.vfxData = vfxData;
	}

	/// <summary>
	/// ret must already exist: subclasses create it and pass it in, and this method writes into it
	/// without making one.
	/// </summary>
	public override JsonObject ToJson(JsonObject ret = null)
	{
		base.ToJson(ret);
		ret.PutString("attackerID", attackerID.ToString());
		ret.PutString("targetID", targetID.ToString());
		ret.PutString("name", vfxData.name);
		ret.PutString("locator", vfxData.spawnLocator.ToString());
		// worldPoint, orientation and the offsets are passed with defaults None and 0. These are
		// the same values the JSON constructor falls back to when a key is absent.
		ret.PutIfNotDefault("worldPoint", vfxData.spawnWorldPoint, WorldPointSpawnController.WorldPointTargetType.None, (k, v) => ret.PutString(k, v.ToString()));
		ret.PutIfNotDefault("orientation", vfxData.orientation, VFXDataBlock.Orientation.None, (k, v) => ret.PutString(k, v.ToString()));
		ret.PutIfNotDefault("offsetX", vfxData.offsetX, ret.PutFloat);
		ret.PutIfNotDefault("offsetY", vfxData.offsetY, ret.PutFloat);
		ret.PutIfNotDefault("offsetZ", vfxData.offsetZ, ret.PutFloat);
		return ret;
	}

	/// <summary>
	/// A material block gives a material swap on the target, any other block the standard VFX.
	/// </summary>
	public static EffectSequence_VFX factoryFromData(RxGukey attackerUniqueID, RxGukey targetUniqueID, VFXDataBlock vfxData)
	{
		if (vfxData is MaterialVFXDataBlock)
		{
			// Only the target id is passed; the attacker id is dropped for material swaps.
			return new EffectSequence_VFX_MaterialSwap(targetUniqueID, vfxData as MaterialVFXDataBlock);
		}
		return new EffectSequence_VFX_Standard(attackerUniqueID, targetUniqueID, vfxData);
	}
}
