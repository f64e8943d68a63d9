using System;
using System.Collections.Generic;
using Engine.Network;
using System.Reflection;
using System.Xml.Serialization;

using System.Linq;

using UnityEngine;



public abstract partial class CombatEffect
{
    public EffectType					type;
    public Character					target;
    public Character					attacker;
    public int 							duration = INSTANT_DURATION;
    public bool							tickAtFront;
    public bool							exclusive = true;
    public bool							fresh = true;
    public bool							persistent;
    public bool							dispellable = true;
    public int							priority;
    public bool 						addToAttackRecord = true;
    public bool 						causesReactPassives = true;
    public bool 						critical;
    public bool							caresAboutDisenchant;
    /// <summary>
    /// Sentinel duration marking an effect that resolves at once rather than lasting turns.
    /// </summary>
    public static int 					INSTANT_DURATION = -1000;
    public static int					FORCED_TURN_INITIATIVE = 10000;
    public static int					FORCED_TURN_LOST_INITIATIVE = -10000;
    public static List<EffectType>		allEffects = new List<EffectType>();

    private									bool								showDefaultVFX = true;
    static private  Dictionary<EffectType, EffectTypeAttribute>	_effectTypeToAttribute = new Dictionary<EffectType, EffectTypeAttribute>();
    static private Dictionary<string, EffectType>						_XMLNameToEffectType = new Dictionary<string, EffectType>();
    static private Dictionary<EffectType, string>						_effectTypeToXMLName = new Dictionary<EffectType, string>();

    //Default vfx's to play when an effect of that type is applied
    public static readonly string				BASE_VFX_MARKED				= "marked_debuff";			// vanguard marked for execution
    public static readonly string				BASE_VFX_BUBBLE_SHIELD		= "bubble_shield_buff";			// brawler invulnerable
    public static readonly string				BASE_VFX_SHIELD				= "shield_buff";			// brawler blocking
    public static readonly string				BASE_VFX_SLEEP				= "sleep_debuff";			// mung dream stasis
    public static readonly string				BASE_VFX_STUN				= "stun_debuff";			// vanguard tase
    public static readonly string				BASE_VFX_TAUNT				= "taunt_buff";				// sparky taunt
    public static readonly string				BASE_VFX_PROVOKE			= "provoke_debuff";			// vanguard taunt
    public static readonly string				BASE_VFX_QUICK_HEAL			= "quick_heal";				// medic quick heal
    public static readonly string				BASE_VFX_CONFUSE			= "confuse_debuff";			// sparky cross up
    public static readonly string				BASE_VFX_BOMB				= "bomb_debuff";			// medic virus
    public static readonly string				BASE_VFX_SMALL_EXPLOSION	= "small_explosion";		// explosion
    public static readonly string				BASE_VFX_GENERIC_BUFF		= "generic_buff";			// generic buff effect
    public static readonly string				BASE_VFX_SHIELD_DEBUFF		= "shield_debuff";			// generic block removal effect		
    public static readonly string				BASE_VFX_ATTACK				= "attack_buff";			// attack buff effect
    
    //Shared vfx's for effects
    public static readonly string				SHARED_VFX_VERT_LINES= "vfx\\vfx_shared\\vert_lines";	// lines going up from the ground

    public static readonly string				SHARED_PROJECTILE01 = "vfx\\vfx_shared\\projectile01";	// basic login projectile

    /// <summary>
    /// Shared by every effect; filled once in the static constructor with a 3 second generic buff
    /// at the hit locator.
    /// </summary>
    public static VFXDataBlock					genericBuffEffectVFX = null;

    private VFXDataBlock							defaultVFX;


    /// <summary>
    /// Builds the type lookup tables once, before any effect exists. Every EffectType except None
    /// must carry an EffectTypeAttribute or this throws, which fails the whole type, so adding an
    /// enum value without its attribute breaks every use of CombatEffect.
    /// </summary>
    static CombatEffect()
    {
        if(genericBuffEffectVFX == null ) {
            genericBuffEffectVFX = new VFXDataBlock();
            genericBuffEffectVFX.delay = 0.0f;
            genericBuffEffectVFX.duration = 3.0f;
            genericBuffEffectVFX.spawnLocator = AbilityHitData.Locator.locator_hit;
            genericBuffEffectVFX.name = getBaseVFXPathForName( BASE_VFX_GENERIC_BUFF );
        }
        foreach (EffectType ty in Enum.GetValues(typeof(EffectType)))
        {
            FieldInfo finfo = typeof(EffectType).GetField(ty.ToString());

            EffectTypeAttribute[] attribs = finfo.GetCustomAttributes(typeof(EffectTypeAttribute), false) as EffectTypeAttribute[];
            if (attribs.Length > 0)
            {
                _effectTypeToAttribute.Add(ty, attribs[0]);
                // Only types with a non-empty icon path go into allEffects, so an effect with no
                // icon is registered for lookups but left out of that list.
                if (attribs[0].iconPath != string.Empty) {
                    allEffects.Add(ty);
                }
            }
            else if (ty != EffectType.None)   // Ignore the None effect, obviously it has nothing
            {
                throw new Exception("Combat effect type " + ty + " is missing its EffectTypeAttribute decoration!");
            }

            XmlEnumAttribute[] xmlEnumAttribs = finfo.GetCustomAttributes(typeof(XmlEnumAttribute), false) as XmlEnumAttribute[];
            if (xmlEnumAttribs.Length > 0)
            {
                // XML names must be unique across all types; a duplicate throws here instead of
                // letting one type silently shadow another when loading data.
                if (_XMLNameToEffectType.ContainsKey(xmlEnumAttribs[0].Name))
                {
                    throw new Exception("Found duplicate effect type XML name: " + xmlEnumAttribs[0].Name + " from effect type " + ty);
                }

                _XMLNameToEffectType.Add(xmlEnumAttribs[0].Name, ty);
                _effectTypeToXMLName.Add(ty, xmlEnumAttribs[0].Name);
            }
        }
    }

    /// <summary>
    /// Priority is copied from the type's attribute, so the type must be a decorated one;
    /// EffectType.None has no entry and throws KeyNotFoundException here.
    /// </summary>
    private CombatEffect(Character target, Character attacker, EffectType type, int duration, bool critical = false, bool caresAboutDisenchant = false)
    {
        this.target					= target;
        this.attacker				= attacker;
        this.type					= type;
        this.duration				= duration;
        this.priority				= _effectTypeToAttribute[type].priority;
        this.critical				= critical;
        this.caresAboutDisenchant	= caresAboutDisenchant;
    }

    public abstract CombatEffect clone(Character newTarget);

    /// <summary>
    /// Throws KeyNotFoundException for an unknown name instead of returning a default, so callers
    /// loading untrusted or newer data must catch it.
    /// </summary>
    public static EffectType getEffectTypeFromXMLName(string effectStr)
    {
        // In the Matrix client, it is possible to fail to find an effect type with a legit string when 
        // loading data from a file created by a future build of client.
        return _XMLNameToEffectType[effectStr];
    }

    public static string getBaseVFXPathForName(string name) {
        // Empty or null names log a warning and return null instead of a path made from the prefix
        // alone.
        if (name.IsNullOrEmpty()) {
            RxLog.Warning("Null VFX Name: " + name);
            return null;
        }

        return VisualScriptController.DEFAULT_STATUS_VFX_PATH + name;
    }

    /// <summary>
    /// Each call makes a new block, so callers may change it without affecting others.
    /// </summary>
    public static VFXDataBlock getBaseVFXWithName(string name, AbilityHitData.Locator loc = AbilityHitData.Locator.locator_characterRoot) {
        return new VFXDataBlock() {
            delay = 0.0f,
            duration = 1f,
            spawnLocator = loc, //default for buffs and debuffs to appear over the character model
            name = getBaseVFXPathForName( name )
        };
    }


    /// <summary>
    /// An empty string yields an empty list. Names are not trimmed, so "a, b" looks up " b" and
    /// throws; a null string throws on Length.
    /// </summary>
    public static List<EffectType> getEffectTypesFromString(string commaDelimited)
    {
        List<EffectType> types = new List<EffectType>();

        if (commaDelimited.Length > 0)
        {
            string[] strings = commaDelimited.Split(',');
            for (int i = 0; i < strings.GetCount(); i++)
            {
                types.Add(getEffectTypeFromXMLName(strings[i]));
            }
        }

        return types;
    }

    public JsonObject ToJson()
    {
        JsonObject jsonObject = new JsonObject();
        jsonObject.PutString("type", type.ToString());
        jsonObject.PutString("icon", getTextureSource());
        jsonObject.PutString("iconValue", getBillboardValue());
        jsonObject.PutInt("duration", duration);
        jsonObject.PutBool("critical", critical);

        return jsonObject;
    }

    /// <summary>
    /// Rebuilds only a display copy: target and attacker are null and the concrete effect class is
    /// lost, so the result carries type, duration, critical flag and icon data but none of the
    /// original behaviour.
    /// </summary>
    public static CombatEffect FactoryFromJson(JsonObject obj)
    {
        EffectType type = GeneralUtils.convertToEnum<EffectType>(obj.GetString("type"));
        //Single char string to display on the unit's billboard like in PUVE
        
        CombatEffect ret = new CombatEffect_Empty(null, null, type, obj.GetInt("duration"), string.Empty, obj.GetBool("critical"),
                                                    string.Empty, obj.GetString("icon", string.Empty), obj.GetString("iconValue", string.Empty));

        return(ret);
    }

    public virtual float getStatMod(Character.Stat stat)
    {
        return 0.0f;
    }

    /**
     * sometimes we just can't know if we're disenchanted or not without looking the target
     * this function can be overriden to allow for $target evaluator types to take this into
     * account. Returns TRUE if something is allowed to pass, or FALSE if disenchant checks
     * break.
     * */
    public virtual bool checkDisenchantRules() {
        // Effects triggered with no attacker are never blocked by disenchant checks.
        if (attacker == null) return true; //fix for function effects with no attacker

        // Amnesia on the attacker blocks only effects flagged as caring about disenchant.
        if (attacker.hasEffectOfType( EffectType.Amnesia ) && caresAboutDisenchant) { //if the unit has no mana this effect doesnt matter
            return false;

        }
        return true;
    }

    public virtual float getStatMult(Character.Stat stat)
    {
        return 0.0f;
    }

    public virtual void stageBegin(MissionInstance mission, int stageNum, AbilityActivationRestriction.AreaRestriction area, AnimationSequenceItem seqItem) {}

    /// <summary>
    /// Short debug form: the first two letters of the type name followed by the duration, e.g. Stun
    /// with 3 turns gives "St3". A type name shorter than two characters would throw.
    /// </summary>
    public string dumpStr()
    {
        string ret;

        ret = type.ToString();
        ret = ret.Substring(0,2);
        ret += duration;

        return ret;
    }


    /**
     * Plays a VFX on the passed target with the passed VFXDataBlock, should be used with custom
     * status effects and buff/debuff effects to give them a visual cue. 
     * */
    public void spawnVFXOn(Character target, VFXDataBlock vfxData, AnimationSequenceItem seqItem) {
        if (seqItem != null && target != null) {
            seqItem.addEffect( EffectSequence.factoryFromData( target.uniqueID, target.uniqueID, vfxData ) );
        }
    }

    //Gets called at the beginning of all passed ticks, it's an old PUVE thing
    public virtual void tick(MissionInstance mission, AnimationSequenceItem seqItem)
    {
        // A fresh effect skips its first tick, so the turn it was applied on does not count
        // against its duration.
        if(!fresh)
            duration--;
    }

    /**
     * Gives an effect the ability to execute as soon as it is first attached to a character
     * */
    public virtual void start(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord) {
        // The default VFX plays only when one was set and not suppressed, and spawnVFXOn also
        // needs a sequence item and a target.
        if (defaultVFX != null && showDefaultVFX) {
            spawnVFXOn( target, defaultVFX, seqItem );
        }
    }

    //called for all effects whenever any turn happens, mods are handling this for passives since they have no duration
    public virtual void generalTurnTaken(MissionInstance mission, AnimationSequenceItem seqItem) {
    }

    /**
     * Called whenever an effect finishes, should be used for ending persistent operations caused by an effect (such as 
     * ending an area effect animation. Should never remove persistent status effects, or anything else, it is only
     * called when an effect reaches its duration, so it will always trigger for conditional effects. If you want to
     * remove stat mods, just declare a new type here and remove them there, otherwise it creates a loop.
     * */
    public virtual void finish(MissionInstance mission, AnimationSequenceItem seqItem, AttackRecord attackRecord, bool purged = false) {
    }

    public virtual string getTextureSource()
    {
        return _effectTypeToAttribute[type].iconPath;
    }

    public virtual string getBillboardValue()
    {
        // Durations of 50 or more are treated as effectively permanent and show no number;
        // INSTANT_DURATION (-1000) is below 50 and so is shown as "-1000".
        if(duration < 50)
            return duration.ToString();

        return string.Empty;
    }

    // This function is for effects that have secondary dependent effects or a stateful lifetime.
    public virtual bool allowEffect(MissionInstance mission, CombatEffect effect, AnimationSequenceItem seqItem) {
        // Called on an existing effect when another one arrives. For an exclusive effect of the
        // same type with the same critical flag, the newcomer is zeroed and merged into this one
        // rather than stacked, keeping the longer duration, e.g. 2 remaining and 3 incoming leaves
        // 3. A newcomer with a differing flag is kept alongside.
        if(exclusive && effect.type == type)
        {
            //critical and noncritical status effects of the same type will now co-exist
            if(effect.critical == critical) {
                // Taking over the newcomer's fresh flag makes a refreshed effect skip its next
                // tick as a new one would.
                fresh = effect.fresh;
                if(duration < effect.duration) {
                    duration = effect.duration;
                }
                effect.duration = 0;
            }
        }

        return true;
    }

    // This function is called on the character taking damage before we actually compute damage as an opportunity to block or redirect damage.
    public virtual void checkDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem) {
    }

    // After the character has taken damage, effects can now respond.
    public virtual void takeDamage(MissionInstance mission, AttackPacket packet, AnimationSequenceItem seqItem) {
    }

    //We are gonna trim our recovery effects I hope, but this will allow them to take place at the beginning
    public virtual float checkHealing(MissionInstance mission, float amt, AnimationSequenceItem seqItem) {
        return amt;
    }

    public virtual float checkInit(MissionInstance mission, float amt, AnimationSequenceItem seqItem) {
        return amt;
    }

    public virtual bool turnAllowed(MissionInstance mission, AnimationSequenceItem seqItem) {
        return true;
    }

    //Should be overriden for when a character dies, could be used for any end-of-mission things
    public virtual void characterDied(MissionInstance mission, Character deceased, Character killer, AnimationSequenceItem seqItem)
    {
    }

    //Rates whether this effect is allowed to be [cloned and] passed off to target and applied in some way either
    // positive or negative
    public abstract int evaluateTarget(Character attacker, Character target, Ability parentAbility, MissionInstance mission);

    /// <summary>
    /// Shared scoring for plain debuffs: Immunity on the target rates it 0, anything else 10.
    /// </summary>
    public int evaluateTarget_ForStandardDebuffs(Character attacker, Character target, Ability parentAbility, MissionInstance mission)
    {
        if (target.hasEffectOfType( EffectType.Immunity )) {
            return 0;
        }
        return 10;
    }

    public static CombatEffect.EffectPolarity getEffectPolarity(CombatEffect.EffectType type)
    {
        return _effectTypeToAttribute[type].effectPolarity;
    }

    /// <summary>
    /// Types without an XmlEnumAttribute log an error and return null, so callers must handle null.
    /// </summary>
    public static string getXMLName(EffectType type)
    {
        if (_effectTypeToXMLName.ContainsKey(type))
        {
            return _effectTypeToXMLName[type];
        }
        else
        {
            RxLog.Error("Unable to find XMLName for combat type: " + type.ToString());
            return null;
        }
    }

    public static bool isEffectTypeBlockable(EffectType effectType)
    {
        return _effectTypeToAttribute[effectType].blockable;
    }

    public static string getEffectNameStringID(EffectType effectType)
    {
        return _effectTypeToAttribute[effectType].nameStringID;
    }

    public static string getEffectDescStringID(EffectType effectType)
    {
        return _effectTypeToAttribute[effectType].descStringID;
    }

    public static string getEffectCritDescStringID(EffectType effectType)
    {
        return _effectTypeToAttribute[effectType].criticalDescStringID;
    }

    public static string getIconPath(EffectType effectType)
    {
        return _effectTypeToAttribute[effectType].iconPath;
    }

    public static bool isPositiveEffect(EffectType effectType)
    {
        return _effectTypeToAttribute[effectType].effectPolarity == EffectPolarity.Positive;
    }

    public static bool isVisualEffect(EffectType effectType)
    {
        return !_effectTypeToAttribute[effectType].iconPath.IsNullOrEmpty();
    }

    public static bool canTargetDead(EffectType effectType)
    {
        // Resurrect is the only type allowed to target dead characters.
        if (effectType == EffectType.Resurrect)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Blockable only when the type allows it and this instance is dispellable.
    /// </summary>
    public bool								isBlockable()
    { 
        if (!_effectTypeToAttribute[type].blockable)
        {
            return false;
        }

        if (!dispellable)
        {
            return false;
        }

        return true;
    }

    public static bool hasCriticalEffect(EffectType type)
    {
        return _effectTypeToAttribute[type].hasCritEffect;
    }

    /**
     *	Some effects shouldn't be transfered at all. For example, if we have a poison cloud, it can transfer its 
     *		move-onto-a-new-target portion, but it shouldn't be able to transfer its damage effect.
     */
     public virtual bool isTransferable() {
        // A critical instance can opt out of transfer by overriding isCriticalTransferable;
        // otherwise the type's attribute decides.
        if ( critical && !isCriticalTransferable())
            return false;

        return _effectTypeToAttribute[type].transferable;
    }

    public virtual bool isPurgeable() {

        // Purging reuses the critical transfer check, so a critical effect that refuses transfer
        // also refuses purge.
        if ( critical && !isCriticalTransferable())
            return false;

        return _effectTypeToAttribute[type].purgeable;
    }

    public virtual bool isCriticalTransferable()
    {
        return true;
    }

}
