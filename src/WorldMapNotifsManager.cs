/// <summary>
/// Notices that belong to one world map rather than to the player's client notice queue (hero
/// event regions). They are not held for later: each one goes out to the map's listeners as soon
/// as it is added.
/// </summary>
public class WorldMapNotifsManager
{
    public void AddEvent(EventManagerEvent evt)
    {
        EventManager.fire(evt);
    }
}
