namespace DebugOverlayX
{
	/// <summary>
	/// The overlay groups its texts and key objects by this type; each type has its own text panel.
	/// </summary>
	public enum DOXType
	{
		test,
		coop
	}
}
