/// <summary>
/// The player's answer on the game-over window: continue the mission or give it up.
/// </summary>
public class GameOverWindowResult : EventManagerEvent
{
    public bool continueRequested;

    public GameOverWindowResult(bool continueRequested)
    {
        this.continueRequested = continueRequested;
        okToIgnoreJson = true;
    }
}
