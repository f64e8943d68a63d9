using System.Collections.Generic;

/// <summary>
/// Marks the character whose turn it is, with its abilities' cooldowns at that time.
/// </summary>
public class SelectCharacterMessage : EventManagerEvent
{
    public RxGukey uniqueID;
    public List<int> abilityCooldowns;

    public SelectCharacterMessage(RxGukey uniqueID, List<int> abilityCooldowns)
    {
        this.uniqueID = uniqueID;
        this.abilityCooldowns = abilityCooldowns;
        okToIgnoreJson = true;
    }
}
