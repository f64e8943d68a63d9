/*
 * Byte-backed phase kinds, with invalid at 0 so an unset value reads as invalid.
 */
namespace Messages.pathoftheancients
{
	public enum RxPathOfTheAncients_PhaseType : byte
	{
		invalid = 0,
		checkpoint,
		standard,
		survival,
		split,
		complete
	}
}
