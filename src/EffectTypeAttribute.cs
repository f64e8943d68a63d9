/*
 * Attribute holding fixed metadata for an effect type: polarity, icon path, string IDs for name,
 * description and critical description, flags for blocking, transfer, purge and critical variants,
 * and a priority.
 */
using System;
using UnityEngine;

public sealed class EffectTypeAttribute : Attribute
{
    public readonly CombatEffect.EffectPolarity effectPolarity;
    public readonly string iconPath;
    public readonly bool blockable;
    public readonly int priority;
    public readonly bool transferable;
    public readonly bool purgeable;
    public readonly bool hasCritEffect;

    public readonly string nameStringID;
    public readonly string descStringID;
    public readonly string criticalDescStringID;

	/// <summary>
	/// Every value is set once here and exposed as a readonly field; priority is optional and is 0
	/// when omitted.
	/// </summary>
	public EffectTypeAttribute(CombatEffect.EffectPolarity effectPolarity, string iconPath, bool blockable, bool transferable, bool purgeable, bool hasCritEffect, string nameStringID, string descStringID, string criticalDescStringID, int priority = 0)
    {
        this.effectPolarity = effectPolarity;
        this.iconPath = iconPath;
        this.blockable = blockable;
        this.transferable = transferable;
        this.purgeable = purgeable;
        this.hasCritEffect = hasCritEffect;
        this.priority = priority;
        this.nameStringID = nameStringID;
        this.descStringID = descStringID;
        this.criticalDescStringID = criticalDescStringID;
    }
}
