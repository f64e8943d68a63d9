using Engine.Network;

/// <summary>
/// The form of AbilityUsedMessage read back from a replay: the attacker's hero key and the ability's
/// name, to be localized.
/// </summary>
public class SimpleAbilityUsedMessage : EventManagerEvent
{
    private string _attackerGukey = string.Empty;
    private string _abilityName = string.Empty;

    public SimpleAbilityUsedMessage(JsonObject data)
    {
        _attackerGukey = data.GetString("attackerGukey", string.Empty);
        _abilityName = data.GetString("abilityName", string.Empty);
    }

    public string GetAttackerGukey()
    {
        return _attackerGukey;
    }

    public string GetAbilityName()
    {
        return _abilityName;
    }

    public override JsonObject ToJson(JsonObject ret = null)
    {
        if (ret == null) { ret = VisualScriptController.createJsonObject(this.GetType().Name); }
        base.ToJson(ret);

        ret.PutString("attackerGukey", _attackerGukey);
        ret.PutString("abilityName", _abilityName);
        return ret;
    }
}
