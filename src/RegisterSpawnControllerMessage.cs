/// <summary>
/// A spawn point of the stage (a character slot or a world point) announces itself.
/// </summary>
public class RegisterSpawnControllerMessage : EventManagerEvent
{
    public SpawnController spawner;

    public RegisterSpawnControllerMessage(SpawnController spawner)
    {
        this.spawner = spawner;
        okToIgnoreJson = true;
    }
}
