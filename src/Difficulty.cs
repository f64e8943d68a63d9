/// <summary>
/// One difficulty a region offers, as its difficulty selector shows it.
/// </summary>
public class Difficulty
{
    public string key;
    public int level;
    public string displayString;
    public bool unlocked;
}
