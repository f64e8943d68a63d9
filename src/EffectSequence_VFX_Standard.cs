/*
 * Shares one instance field across three calls: begin fills and positions it, fire shows it, and
 * setComplete destroys and clears it. Placement is either at a world point resolved from the
 * attacker or at a locator on the target. The block's orientation chooses whether the instance is
 * parented and whether it copies the locator's rotation.
 */
using Engine.Network;
using UnityEngine;

/// <summary>
/// Shows a particle effect: begin takes an instance from the controller's pool and places it at
/// the target's locator (or at a world point), fire switches it on and it goes again when duration
/// is over.
/// </summary>
public class EffectSequence_VFX_Standard : EffectSequence_VFX
{
	/// <summary>
	/// Stays null when begin returned early, which turns fire and setComplete into no-ops for the
	/// instance.
	/// </summary>
	public GameObject vfx;

	public EffectSequence_VFX_Standard(RxGukey attackerID, RxGukey targetID, VFXDataBlock vfxData)
		: base(attackerID, targetID, vfxData)
	{
	}

	protected EffectSequence_VFX_Standard(JsonObject obj)
		: base(obj, new VFXDataBlock())
	{
	}

	public override JsonObject ToJson(JsonObject ret = null)
	{
		if (ret == null)
			ret = VisualScriptController.createJsonObject(this.GetType().Name);

		return base.ToJson(ret);
	}

	public static EffectSequence_VFX_Standard FactoryFromJson(JsonObject obj)
	{
		return new EffectSequence_VFX_Standard(obj);
	}

	public override void begin(VisualScriptController controller)
	{
		base.begin(controller);
		if (controller == null || string.IsNullOrEmpty(vfxData.name))
		{
			return;
		}

		vfx = controller.getVFXInstance(vfxData.name);
		if (vfx == null)
		{
			return;
		}
		// Hidden at once so the instance is not seen until fire shows it.
		vfx.SetActive(false);

		// With a world point set, the target locator is never used. If the attacker or world point
		// is missing, the instance keeps whatever position it came with.
		if (vfxData.spawnWorldPoint != WorldPointSpawnController.WorldPointTargetType.None)
		{
			CharacterSpawnController attacker = getSpawner(controller, attackerID);
			if (attacker != null)
			{
				WorldPointSpawnController wp = EffectSequence_FaceWorldPoint.findWorldPoint(WorldPointSpawnController.worldPointTypeFromWorldPointTargetType(vfxData.spawnWorldPoint, attacker.character));
				if (wp != null)
				{
					vfx.transform.position = wp.rootPos + vfxData.spawnOffset;
				}
			}
			return;
		}

		CharacterSpawnController spawner = getSpawner(controller, targetID);
		if (spawner == null)
		{
			return;
		}

		GameObject locator = spawner.getLocator(vfxData.spawnLocator);
		switch (vfxData.orientation)
		{
			// Parented, so the instance follows the locator as it moves, and spawnOffset is read
			// in the locator's local space.
			case VFXDataBlock.Orientation.FullOrient:
				vfx.transform.SetParent(locator.transform);
				vfx.transform.localPosition = vfxData.spawnOffset;
				vfx.transform.rotation = locator.transform.rotation;
				break;
			// Parented without copying rotation: SetParent keeps the instance's world rotation,
			// while its position still follows the locator.
			case VFXDataBlock.Orientation.Full:
				vfx.transform.SetParent(locator.transform);
				vfx.transform.localPosition = vfxData.spawnOffset;
				break;
			// Not parented: placed once with a world-space offset and given the locator's
			// rotation, and later motion of the locator is not followed.
			case VFXDataBlock.Orientation.OrientationOnly:
				vfx.transform.position = locator.transform.position + vfxData.spawnOffset;
				vfx.transform.rotation = locator.transform.rotation;
				break;
			// None and any other orientation give a world position only, with rotation untouched.
			default:
				vfx.transform.position = locator.transform.position + vfxData.spawnOffset;
				break;
		}
	}

	public override void fire(VisualScriptController controller)
	{
		base.fire(controller);
		if (vfx != null)
		{
			vfx.SetActive(true);
		}
	}

	protected override void setComplete(VisualScriptController controller)
	{
		base.setComplete(controller);
		if (vfx != null)
		{
			// Destroyed here, not handed back to the controller, and the field is cleared so a
			// second completion does nothing.
			Object.Destroy(vfx);
			vfx = null;
		}
	}
}
