/// <summary>
/// Sent when a stage starts, with its 1-based number.
/// </summary>
public class StageBeginMessage : EventManagerEvent
{
    public int stage;

    public StageBeginMessage(int stage)
    {
        this.stage = stage;
        okToIgnoreJson = true;
    }
}
