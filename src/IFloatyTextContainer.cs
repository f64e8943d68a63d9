/// <summary>
/// Something floaty texts rise from (a battle billboard, a UI container). It keeps when its last
/// floaty spawned, so FloatyTextManager can space new ones out, and parents the floaties it gets.
/// </summary>
public interface IFloatyTextContainer
{
    float lastFloatySpawnTime();

    void setLastFloatySpawnTime(float value);

    void attachFloatyText(FloatyTextPrefab ft);
}
