/// <summary>
/// A mission's restriction on the heroes it takes: allowedStr lists what may go (a comma separated
/// list, which wins if set), illegalStr what may not. Each subclass reads the lists once, on
/// first use, into the values it compares.
/// </summary>
public abstract class CharacterFilter_MissionLaunch : CharacterFilter
{
    public string allowedStr;
    public string illegalStr;

    protected bool parsed;

    protected abstract void parse();
}
