namespace DG.Tweening
{
	/// <summary>
	/// Which operation a queued DOXTask asks DOTweenAdditions to run on its animation.
	/// </summary>
	public enum DOXTaskType
	{
		GoToPos,
		PlayAnimPrefab
	}
}
