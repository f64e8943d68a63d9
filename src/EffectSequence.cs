using System;
using Engine.Network;
using UnityEngine;

/// <summary>
/// One visual step of a battle script. When its sequence item activates, begin prepares it; then
/// each tick it waits offset seconds, fires, and completes once duration has passed after that.
/// The game rules have already run when the step is built, so a step only shows their outcome.
/// </summary>
public abstract class EffectSequence
{
	public float offset;
	public float duration;
	public bool complete;

	protected float elapsedTime;
	protected bool fired;

	protected EffectSequence(float offset, float duration)
	{
		this.offset = offset;
		this.duration = duration;
	}

	#region JSON Serialization
	protected EffectSequence(JsonObject obj)
	{
		offset = obj.GetFloat("offset", 0f);
		duration = obj.GetFloat("duration", 0f);
	}

	/// <summary>
	/// Subclasses create the object with their class identifier and pass it down.
	/// </summary>
	public virtual JsonObject ToJson(JsonObject ret = null)
	{
		if (ret == null)
		{
			throw new Exception("cannot pass a null JsonObject to the abstract class EffectSequence");
		}

		ret.PutIfNotDefault("offset", offset, ret.PutFloat);
		ret.PutIfNotDefault("duration", duration, ret.PutFloat);
		return ret;
	}

	/// <summary>
	/// classIdent selects the subclass; an unknown value logs an error and gives null.
	/// </summary>
	public static EffectSequence FactoryFromJson(JsonObject obj)
	{
		switch (obj.GetString("classIdent"))
		{
			case "EffectSequence_FireEvent":
				return EffectSequence_FireEvent.FactoryFromJson(obj);
			case "EffectSequence_DimLights":
				return new EffectSequence_DimLights(obj.GetFloat("offset", 0f), obj.GetFloat("duration", 0f));
			case "EffectSequence_PlayAnimation":
				return EffectSequence_PlayAnimation.FactoryFromJson(obj);
			case "EffectSequence_PlayHitSequence":
				return EffectSequence_PlayHitSequence.FactoryFromJson(obj);
			case "EffectSequence_FaceCharacter":
				return EffectSequence_FaceCharacter.FactoryFromJson(obj);
			case "EffectSequence_FaceWorldPoint":
				return EffectSequence_FaceWorldPoint.FactoryFromJson(obj);
			case "EffectSequence_ResetFacing":
				return EffectSequence_ResetFacing.FactoryFromJson(obj);
			case "EffectSequence_ApproachTarget":
				return EffectSequence_ApproachTarget.FactoryFromJson(obj);
			case "EffectSequence_MoveCharacterToRoot":
				return EffectSequence_MoveCharacterToRoot.FactoryFromJson(obj);
			case "EffectSequence_UpdateHP":
				return EffectSequence_UpdateHP.FactoryFromJson(obj);
			case "EffectSequence_UpdateEffects":
				return EffectSequence_UpdateEffects.FactoryFromJson(obj);
			case "EffectSequence_UpdateAttackOrder":
				return EffectSequence_UpdateAttackOrder.FactoryFromJson(obj);
			case "EffectSequence_SelectCharacter":
				return EffectSequence_SelectCharacter.FactoryFromJson(obj);
			case "EffectSequence_KillCharacter":
				return EffectSequence_KillCharacter.FactoryFromJson(obj);
			case "EffectSequence_ResurrectCharacter":
				return EffectSequence_ResurrectCharacter.FactoryFromJson(obj);
			case "EffectSequence_SetStunned":
				return EffectSequence_SetStunned.FactoryFromJson(obj);
			case "EffectSequence_VFX_Standard":
				return EffectSequence_VFX_Standard.FactoryFromJson(obj);
			case "EffectSequence_VFX_MaterialSwap":
				return EffectSequence_VFX_MaterialSwap.FactoryFromJson(obj);
			case "EffectSequence_LaunchProjectile":
				return EffectSequence_LaunchProjectile.FactoryFromJson(obj);
			case "EffectSequence_SingleTargetBeam":
				return EffectSequence_SingleTargetBeam.FactoryFromJson(obj);
			case "EffectSequence_ActionCameraSequence":
				return EffectSequence_ActionCameraSequence.FactoryFromJson(obj);
			case "EffectSequence_ScreenShake":
				return EffectSequence_ScreenShake.FactoryFromJson(obj);
			case "EffectSequence_SFX":
				return EffectSequence_SFX.FactoryFromJson(obj);
			case "EffectSequence_Component":
				return EffectSequence_Component.FactoryFromJson(obj);
			default:
				RxLog.Error("failed to FactoryFromJson in EffectSequence with classIdent " + obj.GetString("classIdent"));
				return null;
		}
	}
	#endregion

	/// <summary>
	/// Builds the step that plays an FX cue: VFX on the target (or at a world point), material
	/// swaps, sounds, screen shakes, FX components and light dimming.
	/// </summary>
	public static EffectSequence factoryFromData(RxGukey attackerUniqueID, RxGukey targetUniqueID, FXBaseDataBlock fxData)
	{
		if (fxData is VFXDataBlock)
		{
			return EffectSequence_VFX.factoryFromData(attackerUniqueID, targetUniqueID, fxData as VFXDataBlock);
		}
		if (fxData is LightDimBlock)
		{
			return EffectSequence_DimLights.factoryFromData(attackerUniqueID, targetUniqueID, fxData as LightDimBlock);
		}
		if (fxData is ShakeVFXDataBlock)
		{
			ShakeVFXDataBlock shake = fxData as ShakeVFXDataBlock;
			return new EffectSequence_ScreenShake(shake.delay, shake.duration, shake.intensity);
		}
		if (fxData is SFXDataBlock)
		{
			SFXDataBlock sfx = fxData as SFXDataBlock;
			return new EffectSequence_SFX(sfx.name, sfx.delay);
		}
		if (fxData is ComponentDataBlock)
		{
			ComponentDataBlock component = fxData as ComponentDataBlock;
			return new EffectSequence_Component(targetUniqueID, component.ident, component.delay, component.duration);
		}

		RxLog.Error("EffectSequence.factoryFromData got an unknown FX data type " + fxData);
		return null;
	}

	/// <summary>
	/// The view of a character on the battlefield, or null when nothing is shown.
	/// </summary>
	protected static CharacterSpawnController getSpawner(VisualScriptController controller, RxGukey uniqueID)
	{
		if (controller == null)
		{
			return null;
		}
		foreach (CharacterSpawnController spawner in controller.spawners)
		{
			if (spawner != null && spawner.character != null && spawner.character.uniqueID == uniqueID)
			{
				return spawner;
			}
		}
		return null;
	}

	public virtual void begin(VisualScriptController controller)
	{
		elapsedTime = 0f;
		fired = false;
		complete = false;
	}

	public virtual void tick(float amt, VisualScriptController controller)
	{
		if (complete)
		{
			return;
		}

		elapsedTime += amt;
		if (!fired && elapsedTime >= offset)
		{
			fired = true;
			fire(controller);
		}
		if (fired && !complete && elapsedTime >= offset + duration)
		{
			setComplete(controller);
		}
	}

	public virtual void fire(VisualScriptController controller)
	{
		fired = true;
	}

	protected virtual void setComplete(VisualScriptController controller)
	{
		complete = true;
	}

	public override string ToString()
	{
		return GetType().Name + " " + offset + " " + duration;
	}
}
