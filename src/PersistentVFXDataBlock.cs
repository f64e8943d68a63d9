/// <summary>
/// A particle effect that stays on the character for the whole battle.
/// </summary>
public class PersistentVFXDataBlock : VFXDataBlock
{
}
