/// <summary>
/// Shows the character the player set as target; a null character clears the mark.
/// </summary>
public class SetTargettedCharacterMessage : EventManagerEvent
{
    public RxGukey uniqueID;

    public SetTargettedCharacterMessage(Character c)
    {
        uniqueID = c != null ? c.uniqueID : default(RxGukey);
        okToIgnoreJson = true;
    }
}
