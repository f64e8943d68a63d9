/// <summary>
/// The player clicked a character on the battlefield.
/// </summary>
public class ClickedCharacterMessage : EventManagerEvent
{
    public RxGukey uniqueID;

    public ClickedCharacterMessage(RxGukey uniqueID)
    {
        this.uniqueID = uniqueID;
        okToIgnoreJson = true;
    }
}
