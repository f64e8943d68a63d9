/// <summary>
/// What a target arrow shows for one character: its kind and the health share estimated to be
/// left after the hit.
/// </summary>
public class ArrowData
{
	public CharacterBillboard.ArrowType arrowType = CharacterBillboard.ArrowType.None;
	public float estimatedHealthPerc = -1f;
}
