/*
 * Appends extra effect objects, read from XML, to an ability's effect lists. XmlSerializer fills
 * five array properties: each wrapper element picks the target list, and each child element name
 * picks the concrete effect class, so <hit_effects><heal/></hit_effects> gives HitEffects one
 * AbilitySecondaryEffect_Heal. apply then walks the arrays in a fixed order (pre-damage, pre-hit,
 * hit, secondary, passive). It adds every item after the effects already in the matching list on
 * the Ability. No existing effect is modified and tags play no part, and processEffects is empty
 * because apply never goes through it.
 */
using System.Xml.Serialization;

//  Adds extra effects to an Ability

public class AbilityUpdate_AddEffects : AbilityUpgrade
{
	/// <summary>
	/// The &lt;hit_effects&gt; wrapper feeds ability.hitEffects in apply. The same thirteen item
	/// names are repeated on the other three secondary arrays. A new effect subclass must be added
	/// to each list where it should be readable, or XmlSerializer will not map its element to that
	/// class in that array.
	/// </summary>
	[XmlArray(ElementName = "hit_effects")]

	[XmlArrayItem("standard", typeof(AbilitySecondaryEffect_CombatEffect))]

	[XmlArrayItem("heal", typeof(AbilitySecondaryEffect_Heal))]
	[XmlArrayItem("directdamage", typeof(AbilitySecondaryEffect_DirectDamage))]
	[XmlArrayItem("statdamage", typeof(AbilitySecondaryEffect_StatDamage))]
	[XmlArrayItem("bomb", typeof(AbilitySecondaryEffect_Bomb))]
	[XmlArrayItem("shield", typeof(AbilitySecondaryEffect_Shield))]
	[XmlArrayItem("transmute", typeof(AbilitySecondaryEffect_TransmuteEffects))]
	[XmlArrayItem("leech", typeof(AbilitySecondaryEffect_Leech))]
	[XmlArrayItem("debufftransfer", typeof(AbilitySecondaryEffect_DebuffTransfer))]
	[XmlArrayItem("duplicateeffect", typeof(AbilitySecondaryEffect_DuplicateEffect))]
	[XmlArrayItem("normalizehp", typeof(AbilitySecondaryEffect_NormalizeHP))]
	[XmlArrayItem("normalizeinit", typeof(AbilitySecondaryEffect_NormalizeInit))]
	[XmlArrayItem("normalizestat", typeof(AbilitySecondaryEffect_NormalizeStat))]
	public AbilitySecondaryEffect[] HitEffects { get; set; }

	/// <summary>
	/// The &lt;prehit_effects&gt; wrapper feeds ability.preHitEffects. The element is optional: if
	/// it is absent the property stays null and apply skips it.
	/// </summary>
	[XmlArray(ElementName = "prehit_effects")]

	[XmlArrayItem("standard", typeof(AbilitySecondaryEffect_CombatEffect))]

	[XmlArrayItem("heal", typeof(AbilitySecondaryEffect_Heal))]
	[XmlArrayItem("directdamage", typeof(AbilitySecondaryEffect_DirectDamage))]
	[XmlArrayItem("statdamage", typeof(AbilitySecondaryEffect_StatDamage))]
	[XmlArrayItem("bomb", typeof(AbilitySecondaryEffect_Bomb))]
	[XmlArrayItem("shield", typeof(AbilitySecondaryEffect_Shield))]
	[XmlArrayItem("transmute", typeof(AbilitySecondaryEffect_TransmuteEffects))]
	[XmlArrayItem("leech", typeof(AbilitySecondaryEffect_Leech))]
	[XmlArrayItem("debufftransfer", typeof(AbilitySecondaryEffect_DebuffTransfer))]
	[XmlArrayItem("duplicateeffect", typeof(AbilitySecondaryEffect_DuplicateEffect))]
	[XmlArrayItem("normalizehp", typeof(AbilitySecondaryEffect_NormalizeHP))]
	[XmlArrayItem("normalizeinit", typeof(AbilitySecondaryEffect_NormalizeInit))]
	[XmlArrayItem("normalizestat", typeof(AbilitySecondaryEffect_NormalizeStat))]
	public AbilitySecondaryEffect[] PreHitEffects { get; set; }

	/// <summary>
	/// The &lt;predamager_effects&gt; wrapper, spelled with "damager", feeds
	/// ability.preDamageEffects, the first list apply fills.
	/// </summary>
	[XmlArray(ElementName = "predamager_effects")]

	[XmlArrayItem("standard", typeof(AbilitySecondaryEffect_CombatEffect))]

	[XmlArrayItem("heal", typeof(AbilitySecondaryEffect_Heal))]
	[XmlArrayItem("directdamage", typeof(AbilitySecondaryEffect_DirectDamage))]
	[XmlArrayItem("statdamage", typeof(AbilitySecondaryEffect_StatDamage))]
	[XmlArrayItem("bomb", typeof(AbilitySecondaryEffect_Bomb))]
	[XmlArrayItem("shield", typeof(AbilitySecondaryEffect_Shield))]
	[XmlArrayItem("transmute", typeof(AbilitySecondaryEffect_TransmuteEffects))]
	[XmlArrayItem("leech", typeof(AbilitySecondaryEffect_Leech))]
	[XmlArrayItem("debufftransfer", typeof(AbilitySecondaryEffect_DebuffTransfer))]
	[XmlArrayItem("duplicateeffect", typeof(AbilitySecondaryEffect_DuplicateEffect))]
	[XmlArrayItem("normalizehp", typeof(AbilitySecondaryEffect_NormalizeHP))]
	[XmlArrayItem("normalizeinit", typeof(AbilitySecondaryEffect_NormalizeInit))]
	[XmlArrayItem("normalizestat", typeof(AbilitySecondaryEffect_NormalizeStat))]
	public AbilitySecondaryEffect[] PreDamagerEffects { get; set; }

	/// <summary>
	/// The &lt;secondary_effects&gt; wrapper feeds ability.secondaryEffects, the last of the four
	/// secondary lists.
	/// </summary>
	[XmlArray(ElementName = "secondary_effects")]

	[XmlArrayItem("standard", typeof(AbilitySecondaryEffect_CombatEffect))]

	[XmlArrayItem("heal", typeof(AbilitySecondaryEffect_Heal))]
	[XmlArrayItem("directdamage", typeof(AbilitySecondaryEffect_DirectDamage))]
	[XmlArrayItem("statdamage", typeof(AbilitySecondaryEffect_StatDamage))]
	[XmlArrayItem("bomb", typeof(AbilitySecondaryEffect_Bomb))]
	[XmlArrayItem("shield", typeof(AbilitySecondaryEffect_Shield))]
	[XmlArrayItem("transmute", typeof(AbilitySecondaryEffect_TransmuteEffects))]
	[XmlArrayItem("leech", typeof(AbilitySecondaryEffect_Leech))]
	[XmlArrayItem("debufftransfer", typeof(AbilitySecondaryEffect_DebuffTransfer))]
	[XmlArrayItem("duplicateeffect", typeof(AbilitySecondaryEffect_DuplicateEffect))]
	[XmlArrayItem("normalizehp", typeof(AbilitySecondaryEffect_NormalizeHP))]
	[XmlArrayItem("normalizeinit", typeof(AbilitySecondaryEffect_NormalizeInit))]
	[XmlArrayItem("normalizestat", typeof(AbilitySecondaryEffect_NormalizeStat))]
	public AbilitySecondaryEffect[] SecondaryEffects { get; set; }

	//  PASSIVE EFFECTS
	[XmlArray(ElementName = "passive_effects")]

	[XmlArrayItem("buff", typeof(AbilityPassiveEffect_BuffEffect))]

	[XmlArrayItem("hitreact", typeof(AbilityPassiveEffect_ReactToHit))]
	[XmlArrayItem("deathreact", typeof(AbilityPassiveEffect_ReactToDeath))]
	[XmlArrayItem("attackreact", typeof(AbilityPassiveEffect_ReactToAttack))]
	[XmlArrayItem("damagereact", typeof(AbilityPassiveEffect_ReactToDamage))]
	[XmlArrayItem("effectreact", typeof(AbilityPassiveEffect_ReactToEffect))]
	[XmlArrayItem("effectpurgedreact", typeof(AbilityPassiveEffect_ReactToEffectPurged))]

	[XmlArrayItem("statbuff", typeof(AbilityPassiveEffect_StatBuff))]
	[XmlArrayItem("statmod", typeof(AbilityPassiveEffect_StatMod))]
	[XmlArrayItem("phoenix", typeof(AbilityPassiveEffect_Phoenix))]
	[XmlArrayItem("damage_reduction", typeof(AbilityPassiveEffect_DamageReduction))]
	[XmlArrayItem("damage_limit", typeof(AbilityPassiveEffect_DamageLimit))]
	[XmlArrayItem("ferret", typeof(AbilityPassiveEffect_Ferret))]

	[XmlArrayItem("counter_hit", typeof(AbilityPassiveEffect_HitCounter))]
	[XmlArrayItem("counter_turn", typeof(AbilityPassiveEffect_TurnCounter))]

	[XmlArrayItem("health_threshold", typeof(AbilityPassiveEffect_HealthThreshold))]

	[XmlArrayItem("init_mod", typeof(AbilityPassiveEffect_InitiativeMod))]
	public AbilityPassiveEffect[] PassiveEffects { get; set; }

	/// <summary>
	/// description is used directly as the localization key, with no default key and no format
	/// argument.
	/// </summary>
	public override string getName ()
	{
		return GameDataManager.getLocalizedString (description);
	}

	//adds given to Ability effects Lists
	public override void apply (Ability ability)
	{
		// The null check covers a wrapper element that was absent from the XML. An empty wrapper
		// gives an empty array, so the loop adds nothing.
		if (PreDamagerEffects != null) {
			foreach (AbilitySecondaryEffect effect in PreDamagerEffects) {
				// The list gets the same instance that is held in PreDamagerEffects, not a copy,
				// so changes made to it through the ability are also seen through this upgrade.
				ability.preDamageEffects.Add (effect);
			}
		}

		if (PreHitEffects != null) {
			foreach (AbilitySecondaryEffect effect in PreHitEffects) {
				ability.preHitEffects.Add (effect);
			}
		}

		if (HitEffects != null) {
			foreach (AbilitySecondaryEffect effect in HitEffects) {
				ability.hitEffects.Add (effect);
			}
		}

		if (SecondaryEffects != null) {
			foreach (AbilitySecondaryEffect effect in SecondaryEffects) {
				ability.secondaryEffects.Add (effect);
			}
		}

		// Passive effects are added last, after all four secondary lists, and in their XML order.
		if (PassiveEffects != null) {
			foreach (AbilityPassiveEffect effect in PassiveEffects) {
				ability.passiveEffects.Add (effect);
			}
		}
	}

	//skipped
	protected override void processEffects (System.Collections.Generic.List<AbilitySecondaryEffect> secondaries)
	{
	}
}
