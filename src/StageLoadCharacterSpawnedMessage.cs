/// <summary>
/// A character's model finished loading into its slot.
/// </summary>
public class StageLoadCharacterSpawnedMessage : EventManagerEvent
{
    public CharacterSpawnController spawner;

    public StageLoadCharacterSpawnedMessage(CharacterSpawnController spawner)
    {
        this.spawner = spawner;
        okToIgnoreJson = true;
    }
}
