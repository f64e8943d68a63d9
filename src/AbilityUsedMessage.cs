using Engine.Network;

/// <summary>
/// Announces that a character used an ability on a target. A replay keeps it in its simple form,
/// with the attacker's hero key and the ability's name.
/// </summary>
public class AbilityUsedMessage : EventManagerEvent
{
    private Ability _ability;
    private Character _attacker;
    private Character _target;

    public AbilityUsedMessage(Ability ability, Character attacker, Character target)
    {
        _ability = ability;
        _attacker = attacker;
        _target = target;
    }

    public Ability GetAbility()
    {
        return _ability;
    }

    public Character GetAttacker()
    {
        return _attacker;
    }

    public Character GetTarget()
    {
        return _target;
    }

    public override JsonObject ToJson(JsonObject ret = null)
    {
        if (ret == null) { ret = VisualScriptController.createJsonObject(typeof(SimpleAbilityUsedMessage).Name); }
        base.ToJson(ret);

        ret.PutString("attackerGukey", _attacker.xmlName);
        ret.PutString("abilityName", _ability.xmlName);
        return ret;
    }
}
