/// <summary>
/// The player's team fell; quit tells whether the player gave up, which rules out continuing.
/// </summary>
public class ShowGameOverScreenMessage : EventManagerEvent
{
    bool _quit;

    public ShowGameOverScreenMessage(bool quit)
    {
        _quit = quit;
        okToIgnoreJson = true;
    }

    public bool GetQuit()
    {
        return _quit;
    }
}
