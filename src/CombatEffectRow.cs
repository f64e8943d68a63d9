public abstract partial class CombatEffect
{
  /// <summary>
  /// Each member pairs an XmlEnum name with an EffectType attribute whose first argument is the
  /// polarity. XmlSerializer writes and reads the XmlEnum name in place of the identifier. Members
  /// are grouped by polarity: Positive from Immutable through Taunt, Negative from Amnesia through
  /// Weakened, Neutral from StatDamageAbsolute through None. No member sets an explicit value, so
  /// the compiler numbers them from 0 in declaration order: Immutable is 0 and each later member is
  /// one higher. Inserting, removing or reordering a member shifts the value of every member after
  /// it. That changes anything that stores or compares the integer rather than the name.
  /// </summary>
  public enum EffectType
  {
    /// <summary>
    /// Immutable has all strings empty and all four flags false, yet carries 100001 as its last
    /// argument, the same value as Immunity. As the first member it is also the zero value, so
    /// default(EffectType) and any unassigned EffectType field read as Immutable, not None.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("immutable")]
    [EffectType(EffectPolarity.Positive, "", false, false, false, false, "", "", "", 100001)]
    Immutable,
    /// <summary>
    /// ArmorBuffInc and ArmorBuffMult differ only in the first string argument and their XML names.
    /// They share the name, description and crit description keys, so text looked up through those
    /// keys reads the same for both. The unsuffixed XML name "armor_buff" maps to the Mult member,
    /// not to a separate plain one.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("armor_buff_inc")]
    [EffectType(EffectPolarity.Positive, "effect_armorbuff_inc", true, true, true, true, "effectname_armor_buff", "effectdesc_armor_buff", "effectcritdesc_armor_buff", 0)]
    ArmorBuffInc,
    [System.Xml.Serialization.XmlEnum("armor_buff")]
    [EffectType(EffectPolarity.Positive, "effect_armorbuff", true, true, true, true, "effectname_armor_buff", "effectdesc_armor_buff", "effectcritdesc_armor_buff", 0)]
    ArmorBuffMult,
    /// <summary>
    /// The aim pair follows the armor pattern: "aim_buff_inc" reads as AimBuffInc and plain
    /// "aim_buff" reads as AimBuffMult. The two differ in the first string but share every display
    /// key.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("aim_buff_inc")]
    [EffectType(EffectPolarity.Positive, "effect_aimbuff_inc", true, true, true, true, "effectname_aim_buff", "effectdesc_aim_buff", "effectcritdesc_aim_buff", 0)]
    AimBuffInc,
    [System.Xml.Serialization.XmlEnum("aim_buff")]
    [EffectType(EffectPolarity.Positive, "effect_aimbuff", true, true, true, true, "effectname_aim_buff", "effectdesc_aim_buff", "effectcritdesc_aim_buff", 0)]
    AimBuffMult,
    [System.Xml.Serialization.XmlEnum("berserk")]
    [EffectType(EffectPolarity.Positive, "effect_berserk", true, true, true, true, "effectname_berserk", "effectdesc_berserk", "effectcritdesc_berserk", 0)]
    Berserk,
    /// <summary>
    /// BuffSteal has empty strings, all four flags false and a last argument of 0. FreeTurn,
    /// FreeAttack, Purify and Resurrect share exactly these arguments, so attribute data alone
    /// cannot tell these members apart; only the member itself or its XML name does.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("buff_steal")]
    [EffectType(EffectPolarity.Positive, "", false, false, false, false, "", "", "", 0)]
    BuffSteal,
    /// <summary>
    /// CooldownDecrease sets only the first of the four flags. ExtendBuffDuration, InstantHeal,
    /// InitiativeBuffPerc, Rally, RandomBuff and ShortenDebuffDuration do the same, as do the
    /// Negative CooldownIncrease, CooldownReset, InitiativeDebuffPerc and RandomDebuff.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("cooldown_decrease")]
    [EffectType(EffectPolarity.Positive, "", true, false, false, false, "", "", "", 0)]
    CooldownDecrease,
    [System.Xml.Serialization.XmlEnum("counterattack")]
    [EffectType(EffectPolarity.Positive, "effect_counterattack", true, true, true, true, "effectname_counterattack", "effectdesc_counterattack", "effectcritdesc_counterattack", 0)]
    CounterAttack,
    /// <summary>
    /// CounterAttackInstant sets only the second and third flags and has no display keys, whereas
    /// CounterAttack sets all four and has a full set of keys. Their XML names differ only by the
    /// "_instant" suffix.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("counterattack_instant")]
    [EffectType(EffectPolarity.Positive, "", false, true, true, false, "", "", "", 0)]
    CounterAttackInstant,
    [System.Xml.Serialization.XmlEnum("crit_buff")]
    [EffectType(EffectPolarity.Positive, "effect_critbuff", true, true, true, true, "effectname_crit_buff", "effectdesc_crit_buff", "effectcritdesc_crit_buff", 0)]
    CritBuff,
    [System.Xml.Serialization.XmlEnum("critmult_buff")]
    [EffectType(EffectPolarity.Positive, "effect_critmultbuff", true, true, true, true, "effectname_critmult_buff", "effectdesc_critmult_buff", "effectcritdesc_critmult_buff", 0)]
    CritMultiplierBuff,
    [System.Xml.Serialization.XmlEnum("critresist_buff")]
    [EffectType(EffectPolarity.Positive, "effect_resistbuff", true, true, true, true, "effectname_critresist_buff", "effectdesc_critresist_buff", "effectcritdesc_critresist_buff", 0)]
    CritResistBuff,
    /// <summary>
    /// DeathShield's last argument of -100000 is the lowest value in the enum. It is also the only
    /// negative one among the Positive members; Bomb and Detonation, the other negatives, are
    /// Negative members.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("death_shield")]
    [EffectType(EffectPolarity.Positive, "effect_deathshield", true, true, true, true, "effectname_death_shield", "effectdesc_death_shield", "effectcritdesc_death_shield", -100000)]
    DeathShield,
    [System.Xml.Serialization.XmlEnum("dodge_buff")]
    [EffectType(EffectPolarity.Positive, "effect_dodgebuff", true, true, true, true, "effectname_dodge_buff", "effectdesc_dodge_buff", "effectcritdesc_dodge_buff", 0)]
    DodgeBuff,
    [System.Xml.Serialization.XmlEnum("evasion")]
    [EffectType(EffectPolarity.Positive, "effect_evasion", true, true, true, true, "effectname_evasion", "effectdesc_evasion", "effectcritdesc_evasion", 0)]
    Evasion,
    /// <summary>
    /// EvasionBoss has its own first string and display keys but all four flags false, while
    /// Evasion sets all four. Changing one member's arguments does not carry over to the other.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("evasion_boss")]
    [EffectType(EffectPolarity.Positive, "effect_bossevasion", false, false, false, false, "effectname_bossevasion", "effectdesc_bossevasion", "effectcritdesc_bossevasion", 0)]
    EvasionBoss,
    [System.Xml.Serialization.XmlEnum("extend_buffs")]
    [EffectType(EffectPolarity.Positive, "", true, false, false, false, "", "", "", 0)]
    ExtendBuffDuration,
    /// <summary>
    /// FocusPoint clears the first flag and sets the other three. Among Negative members,
    /// ComboPoint has the same pattern, though ComboPoint's crit description key is empty.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("focuspoint")]
    [EffectType(EffectPolarity.Positive, "effect_focuspoint", false, true, true, true, "effectname_focuspoint", "effectdesc_focuspoint", "effectcritdesc_focuspoint", 0)]
    FocusPoint,
    [System.Xml.Serialization.XmlEnum("fortify")]
    [EffectType(EffectPolarity.Positive, "effect_fortify", true, true, true, true, "effectname_fortify", "effectdesc_fortify", "effectcritdesc_fortify", 0)]
    Fortify,
    [System.Xml.Serialization.XmlEnum("free_turn")]
    [EffectType(EffectPolarity.Positive, "", false, false, false, false, "", "", "", 0)]
    FreeTurn,
    [System.Xml.Serialization.XmlEnum("free_attack")]
    [EffectType(EffectPolarity.Positive, "", false, false, false, false, "", "", "", 0)]
    FreeAttack,
    /// <summary>
    /// Guarded and GuardedSynergy carry identical EffectType arguments, down to every key and flag.
    /// Only the member itself or its XML name ("guarded" versus "guarded_synergy") distinguishes
    /// them.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("guarded")]
    [EffectType(EffectPolarity.Positive, "effect_guarded", true, false, true, false, "effectname_guarded", "effectdesc_guarded", "effectcritdesc_guarded", 0)]
    Guarded,
    [System.Xml.Serialization.XmlEnum("guarded_synergy")]
    [EffectType(EffectPolarity.Positive, "effect_guarded", true, false, true, false, "effectname_guarded", "effectdesc_guarded", "effectcritdesc_guarded", 0)]
    GuardedSynergy,
    /// <summary>
    /// Guarding sets only the third flag. It has its own keys, separate from the Guarded pair's
    /// keys.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("guarding")]
    [EffectType(EffectPolarity.Positive, "effect_guarding", false, false, true, false, "effectname_guarding", "effectdesc_guarding", "effectcritdesc_guarding", 0)]
    Guarding,
    /// <summary>
    /// The XML name "heal" maps to the identifier InstantHeal. The identifier can be renamed
    /// without changing serialized data. Changing the XmlEnum string changes which XML text is
    /// accepted, and existing data using the old string would no longer read back.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("heal")]
    [EffectType(EffectPolarity.Positive, "", true, false, false, false, "", "", "", 0)]
    InstantHeal,
    [System.Xml.Serialization.XmlEnum("healbuff")]
    [EffectType(EffectPolarity.Positive, "effect_healbuff", true, true, true, true, "effectname_healbuff", "effectdesc_healbuff", "effectcritdesc_healbuff", 0)]
    HealBuff,
    /// <summary>
    /// HealOverTime and PhoenixBuff both carry 50000 as the last argument. Any comparison on that
    /// argument treats them as equal.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("healovertime")]
    [EffectType(EffectPolarity.Positive, "effect_healovertime", true, true, true, true, "effectname_healovertime", "effectdesc_healovertime", "effectcritdesc_healovertime", 50000)]
    HealOverTime,
    [System.Xml.Serialization.XmlEnum("phoenixbuff")]
    [EffectType(EffectPolarity.Positive, "effect_phoenixbuff", true, true, true, true, "effectname_phoenixbuff", "effectdesc_phoenixbuff", "effectcritdesc_phoenixbuff", 50000)]
    PhoenixBuff,
    /// <summary>
    /// Immunity repeats Immutable's last argument of 100001 but, unlike Immutable, has display keys
    /// and sets all four flags.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("immunity")]
    [EffectType(EffectPolarity.Positive, "effect_immunity", true, true, true, true, "effectname_immunity", "effectdesc_immunity", "effectcritdesc_immunity", 100001)]
    Immunity,
    /// <summary>
    /// InitiativeBuff sets the first and fourth flags, while InitiativeBuffPerc, its "_perc"
    /// counterpart, sets only the first. InitiativeDebuff and InitiativeDebuffPerc on the Negative
    /// side follow the same split.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("init_buff")]
    [EffectType(EffectPolarity.Positive, "", true, false, false, true, "", "", "", 0)]
    InitiativeBuff,
    [System.Xml.Serialization.XmlEnum("init_buff_perc")]
    [EffectType(EffectPolarity.Positive, "", true, false, false, false, "", "", "", 0)]
    InitiativeBuffPerc,
    /// <summary>
    /// Invincibility's 100000 sits between Reflect's 99999 and the 100001 of Immutable and
    /// Immunity. Cursed's 100002 is the highest last argument in the enum. Editing any of these
    /// values changes how they order against one another.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("invincibility")]
    [EffectType(EffectPolarity.Positive, "effect_invincibility", true, true, true, true, "effectname_invincibility", "effectdesc_invincibility", "effectcritdesc_invincibility", 100000)]
    Invincibility,
    /// <summary>
    /// The power pair follows the armor and aim pattern: "power_buff" maps to PowerBuffMult, with a
    /// distinct first string from PowerBuffInc and shared display keys.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("power_buff_inc")]
    [EffectType(EffectPolarity.Positive, "effect_powerbuff_inc", true, true, true, true, "effectname_power_buff", "effectdesc_power_buff", "effectcritdesc_power_buff", 0)]
    PowerBuffInc,
    [System.Xml.Serialization.XmlEnum("power_buff")]
    [EffectType(EffectPolarity.Positive, "effect_powerbuff", true, true, true, true, "effectname_power_buff", "effectdesc_power_buff", "effectcritdesc_power_buff", 0)]
    PowerBuffMult,
    [System.Xml.Serialization.XmlEnum("purify")]
    [EffectType(EffectPolarity.Positive, "", false, false, false, false, "", "", "", 0)]
    Purify,
    [System.Xml.Serialization.XmlEnum("rally")]
    [EffectType(EffectPolarity.Positive, "", true, false, false, false, "", "", "", 0)]
    Rally,
    [System.Xml.Serialization.XmlEnum("random_buff")]
    [EffectType(EffectPolarity.Positive, "", true, false, false, false, "", "", "", 0)]
    RandomBuff,
    [System.Xml.Serialization.XmlEnum("reflect")]
    [EffectType(EffectPolarity.Positive, "effect_reflect", true, true, true, true, "effectname_reflect", "effectdesc_reflect", "effectcritdesc_reflect", 99999)]
    Reflect,
    /// <summary>
    /// ResolveHOTs sets the first three flags and clears the fourth, and has no display keys.
    /// ResolveDOTs has the same arguments apart from its Negative polarity.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("resolvehots")]
    [EffectType(EffectPolarity.Positive, "", true, true, true, false, "", "", "", 0)]
    ResolveHOTs,
    [System.Xml.Serialization.XmlEnum("resurrect")]
    [EffectType(EffectPolarity.Positive, "", false, false, false, false, "", "", "", 0)]
    Resurrect,
    /// <summary>
    /// Revenge sets every flag except the second. This pattern appears on no other member.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("revenge")]
    [EffectType(EffectPolarity.Positive, "effect_revenge", true, false, true, true, "effectname_revenge", "effectdesc_revenge", "effectcritdesc_revenge", 0)]
    Revenge,
    [System.Xml.Serialization.XmlEnum("shield")]
    [EffectType(EffectPolarity.Positive, "effect_shield", true, true, true, true, "effectname_shield", "effectdesc_shield", "effectcritdesc_shield", 0)]
    Shield,
    [System.Xml.Serialization.XmlEnum("shorten_debuffs")]
    [EffectType(EffectPolarity.Positive, "", true, false, false, false, "", "", "", 0)]
    ShortenDebuffDuration,
    [System.Xml.Serialization.XmlEnum("speed_buff")]
    [EffectType(EffectPolarity.Positive, "effect_speedbuff", true, true, true, true, "effectname_speed_buff", "effectdesc_speed_buff", "effectcritdesc_speed_buff", 0)]
    SpeedBuff,
    /// <summary>
    /// AllDamageBuff and DamageReductionBuff have a first string, a name key and a description key.
    /// Their crit description is empty and all four flags are false.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("alldamage_buff")]
    [EffectType(EffectPolarity.Positive, "effect_enrageAttack", false, false, false, false, "effectname_alldamage_buff", "effectdesc_alldamage_buff", "", 0)]
    AllDamageBuff,
    [System.Xml.Serialization.XmlEnum("damage_reduction_buff")]
    [EffectType(EffectPolarity.Positive, "effect_enrageDefense", false, false, false, false, "effectname_damage_reduction_buff", "effectdesc_damage_reduction_buff", "", 0)]
    DamageReductionBuff,
    [System.Xml.Serialization.XmlEnum("stealth")]
    [EffectType(EffectPolarity.Positive, "effect_stealth", true, true, true, true, "effectname_stealth", "effectdesc_stealth", "effectcritdesc_stealth", 0)]
    Stealth,
    /// <summary>
    /// Strengthened has an empty first string but full display keys and all four flags set.
    /// Weakened mirrors it on the Negative side.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("strengthened")]
    [EffectType(EffectPolarity.Positive, "", true, true, true, true, "effectname_strengthened", "effectdesc_strengthened", "effectcritdesc_strengthened", 0)]
    Strengthened,
    [System.Xml.Serialization.XmlEnum("taunt")]
    [EffectType(EffectPolarity.Positive, "effect_taunt", true, true, true, true, "effectname_taunt", "effectdesc_taunt", "effectcritdesc_taunt", 0)]
    Taunt,
    /// <summary>
    /// From here to Weakened every member has Negative polarity. Keep new Negative members inside
    /// this run so polarity stays grouped in declaration order.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("amnesia")]
    [EffectType(EffectPolarity.Negative, "effect_amnesia", true, true, true, true, "effectname_amnesia", "effectdesc_amnesia", "effectcritdesc_amnesia", 0)]
    Amnesia,
    /// <summary>
    /// ArmorDebuffInc and ArmorDebuffMult share every EffectType argument, including the first
    /// string "effect_armordebuff", unlike the buff pair whose first strings differ. PowerDebuffInc
    /// and PowerDebuffMult do the same. Only the member or XML name tells either pair apart.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("armor_debuff_inc")]
    [EffectType(EffectPolarity.Negative, "effect_armordebuff", true, true, true, true, "effectname_armor_debuff", "effectdesc_armor_debuff", "effectcritdesc_armor_debuff", 0)]
    ArmorDebuffInc,
    [System.Xml.Serialization.XmlEnum("armor_debuff")]
    [EffectType(EffectPolarity.Negative, "effect_armordebuff", true, true, true, true, "effectname_armor_debuff", "effectdesc_armor_debuff", "effectcritdesc_armor_debuff", 0)]
    ArmorDebuffMult,
    /// <summary>
    /// The aim debuff pair keeps distinct first strings, "effect_aimdebuff_inc" and
    /// "effect_aimdebuff", unlike the armor and power debuff pairs.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("aim_debuff_inc")]
    [EffectType(EffectPolarity.Negative, "effect_aimdebuff_inc", true, true, true, true, "effectname_aim_debuff", "effectdesc_aim_debuff", "effectcritdesc_aim_debuff", 0)]
    AimDebuffInc,
    [System.Xml.Serialization.XmlEnum("aim_debuff")]
    [EffectType(EffectPolarity.Negative, "effect_aimdebuff", true, true, true, true, "effectname_aim_debuff", "effectdesc_aim_debuff", "effectcritdesc_aim_debuff", 0)]
    AimDebuffMult,
    /// <summary>
    /// Bomb and Detonation both carry -10000. BombDet, by contrast, has empty strings and all flags
    /// false.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("bomb")]
    [EffectType(EffectPolarity.Negative, "effect_bomb", true, true, true, true, "effectname_bomb", "effectdesc_bomb", "effectcritdesc_bomb", -10000)]
    Bomb,
    [System.Xml.Serialization.XmlEnum("bombdet")]
    [EffectType(EffectPolarity.Negative, "", false, false, false, false, "", "", "", 0)]
    BombDet,
    [System.Xml.Serialization.XmlEnum("buff_strip")]
    [EffectType(EffectPolarity.Negative, "", false, false, false, false, "", "", "", 0)]
    BuffStrip,
    /// <summary>
    /// ComboPoint has name and description keys but an empty crit description. DeathMark,
    /// Detonation and several Neutral members share this pattern.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("combopoint")]
    [EffectType(EffectPolarity.Negative, "effect_combopoint", false, true, true, true, "effectname_combopoint", "effectdesc_combopoint", "", 0)]
    ComboPoint,
    [System.Xml.Serialization.XmlEnum("confuse")]
    [EffectType(EffectPolarity.Negative, "effect_confusion", true, true, true, true, "effectname_confuse", "effectdesc_confuse", "effectcritdesc_confuse", 0)]
    Confuse,
    [System.Xml.Serialization.XmlEnum("cooldown_increase")]
    [EffectType(EffectPolarity.Negative, "", true, false, false, false, "", "", "", 0)]
    CooldownIncrease,
    [System.Xml.Serialization.XmlEnum("cooldown_reset")]
    [EffectType(EffectPolarity.Negative, "", true, false, false, false, "", "", "", 0)]
    CooldownReset,
    [System.Xml.Serialization.XmlEnum("crit_debuff")]
    [EffectType(EffectPolarity.Negative, "effect_critdebuff", true, true, true, true, "effectname_crit_debuff", "effectdesc_crit_debuff", "effectcritdesc_crit_debuff", 0)]
    CritDebuff,
    [System.Xml.Serialization.XmlEnum("critresist_debuff")]
    [EffectType(EffectPolarity.Negative, "effect_resistdebuff", true, true, true, true, "effectname_critresist_debuff", "effectdesc_critresist_debuff", "effectcritdesc_critresist_debuff", 0)]
    CritResistDebuff,
    [System.Xml.Serialization.XmlEnum("cursed")]
    [EffectType(EffectPolarity.Negative, "effect_cursed", true, true, true, true, "effectname_cursed", "effectdesc_cursed", "effectcritdesc_cursed", 100002)]
    Cursed,
    [System.Xml.Serialization.XmlEnum("damageovertime")]
    [EffectType(EffectPolarity.Negative, "effect_dot", true, true, true, true, "effectname_damageovertime", "effectdesc_damageovertime", "effectcritdesc_damageovertime", 0)]
    DamageOverTime,
    /// <summary>
    /// DeathMarkCheck ("deathmark_check") and DeathMark ("deathmark") are separate members.
    /// DeathMarkCheck has no display keys, while DeathMark has a first string, name and
    /// description.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("deathmark_check")]
    [EffectType(EffectPolarity.Negative, "", false, false, false, false, "", "", "", 0)]
    DeathMarkCheck,
    [System.Xml.Serialization.XmlEnum("deathmark")]
    [EffectType(EffectPolarity.Negative, "effect_deathmark", false, false, false, false, "effectname_deathmark", "effectdesc_deathmark", "", 0)]
    DeathMark,
    [System.Xml.Serialization.XmlEnum("deathsentence")]
    [EffectType(EffectPolarity.Negative, "effect_deathsentence", true, true, true, true, "effectname_deathsentence", "effectdesc_deathsentence", "effectcritdesc_deathsentence", 0)]
    DeathSentence,
    /// <summary>
    /// DeathSentenceBoss sets only the fourth flag, while DeathSentence sets all four. Each has its
    /// own keys.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("deathsentence_boss")]
    [EffectType(EffectPolarity.Negative, "effect_bossdeathsentence", false, false, false, true, "effectname_deathsentence_boss", "effectdesc_deathsentence_boss", "effectcritdesc_deathsentence_boss", 0)]
    DeathSentenceBoss,
    [System.Xml.Serialization.XmlEnum("detonation")]
    [EffectType(EffectPolarity.Negative, "effect_detonation", false, false, false, false, "effectname_detonation", "effectdesc_detonation", "", -10000)]
    Detonation,
    [System.Xml.Serialization.XmlEnum("dodge_debuff")]
    [EffectType(EffectPolarity.Negative, "effect_dodgedebuff", true, true, true, true, "effectname_dodge_debuff", "effectdesc_dodge_debuff", "effectcritdesc_dodge_debuff", 0)]
    DodgeDebuff,
    /// <summary>
    /// ExtendDebuffDuration clears all four flags, though ExtendBuffDuration sets the first.
    /// Likewise ShortenBuffDuration clears all four, while ShortenDebuffDuration sets the first.
    /// The buff and debuff sides of these pairs are not symmetric.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("extend_debuffs")]
    [EffectType(EffectPolarity.Negative, "", false, false, false, false, "", "", "", 0)]
    ExtendDebuffDuration,
    [System.Xml.Serialization.XmlEnum("heal_block")]
    [EffectType(EffectPolarity.Negative, "effect_healblock", true, true, true, true, "effectname_heal_block", "effectdesc_heal_block", "effectcritdesc_heal_block", 0)]
    HealBlock,
    [System.Xml.Serialization.XmlEnum("heal_debuff")]
    [EffectType(EffectPolarity.Negative, "effect_healdebuff", true, true, true, true, "effectname_heal_debuff", "effectdesc_heal_debuff", "effectcritdesc_heal_debuff", 0)]
    HealDebuff,
    [System.Xml.Serialization.XmlEnum("init_debuff")]
    [EffectType(EffectPolarity.Negative, "", true, false, false, true, "", "", "", 0)]
    InitiativeDebuff,
    [System.Xml.Serialization.XmlEnum("init_debuff_perc")]
    [EffectType(EffectPolarity.Negative, "", true, false, false, false, "", "", "", 0)]
    InitiativeDebuffPerc,
    /// <summary>
    /// Marked carries 99000, just below Reflect's 99999. It is the only Negative member besides
    /// Cursed with a large positive last argument.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("marked")]
    [EffectType(EffectPolarity.Negative, "effect_marked", true, true, true, true, "effectname_marked", "effectdesc_marked", "effectcritdesc_marked", 99000)]
    Marked,
    [System.Xml.Serialization.XmlEnum("power_debuff_inc")]
    [EffectType(EffectPolarity.Negative, "effect_powerdebuff", true, true, true, true, "effectname_power_debuff", "effectdesc_power_debuff", "effectcritdesc_power_debuff", 0)]
    PowerDebuffInc,
    [System.Xml.Serialization.XmlEnum("power_debuff")]
    [EffectType(EffectPolarity.Negative, "effect_powerdebuff", true, true, true, true, "effectname_power_debuff", "effectdesc_power_debuff", "effectcritdesc_power_debuff", 0)]
    PowerDebuffMult,
    [System.Xml.Serialization.XmlEnum("random_debuff")]
    [EffectType(EffectPolarity.Negative, "", true, false, false, false, "", "", "", 0)]
    RandomDebuff,
    [System.Xml.Serialization.XmlEnum("resolvedots")]
    [EffectType(EffectPolarity.Negative, "", true, true, true, false, "", "", "", 0)]
    ResolveDOTs,
    [System.Xml.Serialization.XmlEnum("shorten_buffs")]
    [EffectType(EffectPolarity.Negative, "", false, false, false, false, "", "", "", 0)]
    ShortenBuffDuration,
    [System.Xml.Serialization.XmlEnum("silence")]
    [EffectType(EffectPolarity.Negative, "effect_silence", true, true, true, true, "effectname_silence", "effectdesc_silence", "effectcritdesc_silence", 0)]
    Silence,
    [System.Xml.Serialization.XmlEnum("sleep")]
    [EffectType(EffectPolarity.Negative, "effect_sleep", true, true, true, true, "effectname_sleep", "effectdesc_sleep", "effectcritdesc_sleep", 0)]
    Sleep,
    [System.Xml.Serialization.XmlEnum("soulcut")]
    [EffectType(EffectPolarity.Negative, "", false, false, false, false, "", "", "", 0)]
    SoulCut,
    [System.Xml.Serialization.XmlEnum("speed_debuff")]
    [EffectType(EffectPolarity.Negative, "effect_speeddebuff", true, true, true, true, "effectname_speed_debuff", "effectdesc_speed_debuff", "effectcritdesc_speed_debuff", 0)]
    SpeedDebuff,
    [System.Xml.Serialization.XmlEnum("stun")]
    [EffectType(EffectPolarity.Negative, "effect_stun", true, true, true, true, "effectname_stun", "effectdesc_stun", "effectcritdesc_stun", 0)]
    Stun,
    /// <summary>
    /// Provoke sits after Stun rather than in alphabetical order, so its integer value follows
    /// Stun's.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("provoke")]
    [EffectType(EffectPolarity.Negative, "effect_provoke", true, true, true, true, "effectname_provoke", "effectdesc_provoke", "effectcritdesc_provoke", 0)]
    Provoke,
    [System.Xml.Serialization.XmlEnum("weakened")]
    [EffectType(EffectPolarity.Negative, "", true, true, true, true, "effectname_weakened", "effectdesc_weakened", "effectcritdesc_weakened", 0)]
    Weakened,
    /// <summary>
    /// From here to the end every member has Neutral polarity, all four flags false and a last
    /// argument of 0. Most also have every string empty.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("stat_damage_absolute")]
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    StatDamageAbsolute,
    /// <summary>
    /// StatBoostByStacks, AttackMode, DefenseMode and CounterDisplay are the only Neutral members
    /// with display keys, and each of them has an empty crit description.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("stat_boost_bystacks")]
    [EffectType(EffectPolarity.Neutral, "effect_statboostbystacks", false, false, false, false, "effectname_statboostbystacks", "effectdesc_statboostbystacks", "", 0)]
    StatBoostByStacks,
    [System.Xml.Serialization.XmlEnum("passive_armorbuff")]
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    PassiveArmorBuff,
    [System.Xml.Serialization.XmlEnum("passive_critbuff")]
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    PassiveCritBuff,
    [System.Xml.Serialization.XmlEnum("passive_aimbuff")]
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    PassiveAimBuff,
    [System.Xml.Serialization.XmlEnum("passive_dodgebuff")]
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    PassiveDodgeBuff,
    [System.Xml.Serialization.XmlEnum("passive_powerbuff")]
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    PassivePowerBuff,
    [System.Xml.Serialization.XmlEnum("passive_speedbuff")]
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    PassiveSpeedBuff,
    /// <summary>
    /// The XML name "passive_immunity" is shorter than the identifier
    /// PassiveImmunityToSpecificEffects. When matching data files, search by the XmlEnum string
    /// rather than the identifier.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("passive_immunity")]
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    PassiveImmunityToSpecificEffects,
    [System.Xml.Serialization.XmlEnum("passive_reflectimmunity")]
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    PassiveImmunityToReflectDamage,
    [System.Xml.Serialization.XmlEnum("passive_alldamage")]
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    PassiveAllDamageBuff,
    [System.Xml.Serialization.XmlEnum("passive_alldamagereduction")]
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    PassiveAllDamageReduction,
    /// <summary>
    /// The XML name "passive_damagereduction_factor" maps to PassiveDamageReductionElement, whose
    /// identifier does not match that string word for word.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("passive_damagereduction_factor")]
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    PassiveDamageReductionElement,
    [System.Xml.Serialization.XmlEnum("passive_damagereduction_faction")]
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    PassiveDamageReductionFaction,
    [System.Xml.Serialization.XmlEnum("passive_damageovertime_resist")]
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    PassiveDamageOverTimeResist,
    [System.Xml.Serialization.XmlEnum("attack_mode")]
    [EffectType(EffectPolarity.Neutral, "effect_attack_mode", false, false, false, false, "effectname_attack_mode", "effectdesc_attack_mode", "", 0)]
    AttackMode,
    [System.Xml.Serialization.XmlEnum("defense_mode")]
    [EffectType(EffectPolarity.Neutral, "effect_defense_mode", false, false, false, false, "effectname_defense_mode", "effectdesc_defense_mode", "", 0)]
    DefenseMode,
    [System.Xml.Serialization.XmlEnum("neutral_strip")]
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    NeutralStrip,
    [System.Xml.Serialization.XmlEnum("counter_display")]
    [EffectType(EffectPolarity.Neutral, "effect_counter_display", false, false, false, false, "effectname_counter_display", "effectdesc_counter_display", "", 0)]
    CounterDisplay,
    /// <summary>
    /// CounterAttacking, FreeAttacking and RevengeAttacking use XML names distinct from
    /// CounterAttack ("counterattack"), FreeAttack ("free_attack") and Revenge ("revenge"). They
    /// are separate members with Neutral rather than Positive polarity.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("counter_attacking")]
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    CounterAttacking,
    [System.Xml.Serialization.XmlEnum("free_attacking")]
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    FreeAttacking,
    [System.Xml.Serialization.XmlEnum("revenge_attacking")]
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    RevengeAttacking,
    /// <summary>
    /// LeaderStatEffect is the only member without an XmlEnum attribute, so XmlSerializer writes
    /// and reads it by its identifier "LeaderStatEffect". Renaming this identifier changes its
    /// serialized form, unlike every other member.
    /// </summary>
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    LeaderStatEffect,
    /// <summary>
    /// PurgedDebuff and PurgedBuff are Neutral with empty arguments, separate from the Positive
    /// Purify and Negative BuffStrip members.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("purged_debuff")]
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    PurgedDebuff,
    [System.Xml.Serialization.XmlEnum("purged_buff")]
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    PurgedBuff,
    /// <summary>
    /// Both DEBUG members have XmlEnum names, so XmlSerializer accepts "debug_end_battle" and
    /// "debug_instant_kill" from XML like any other member.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("debug_end_battle")]
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    DEBUG_EndBattle,
    [System.Xml.Serialization.XmlEnum("debug_instant_kill")]
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    DEBUG_InstantKill,
    /// <summary>
    /// None is declared last and so has the highest integer value. Its XML name is "none". It is
    /// not the zero value; default(EffectType) is Immutable.
    /// </summary>
    [System.Xml.Serialization.XmlEnum("none")]
    [EffectType(EffectPolarity.Neutral, "", false, false, false, false, "", "", "", 0)]
    None
  }
}
