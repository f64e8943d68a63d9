/// <summary>
/// Dims the stage lights, or brings them back up.
/// </summary>
public class DimLightsEvent : EventManagerEvent
{
    public bool dim;

    public DimLightsEvent(bool dim)
    {
        this.dim = dim;
        okToIgnoreJson = true;
    }
}
