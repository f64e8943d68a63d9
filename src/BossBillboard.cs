/// <summary>
/// Marker subtype; CharacterBillboard checks for it to keep its panels visible.
/// </summary>
public class BossBillboard : CharacterBillboard
{
}
