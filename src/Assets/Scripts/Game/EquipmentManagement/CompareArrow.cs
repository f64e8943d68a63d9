using UnityEngine;

/// <summary>
/// The arrow beside a stat that compares it with the stat it would replace: up when better, down
/// when worse, a neutral mark when the same.
/// </summary>
public class CompareArrow : MonoBehaviour
{
	public enum CompareArrowType
	{
		Better,
		NeutralSame,
		Worse
	}

	public GameObject betterArrow;
	public GameObject neutralSameArrow;
	public GameObject worseArrow;

	public void setArrow(CompareArrowType arrowType)
	{
		betterArrow.NullSafeSetActive(arrowType == CompareArrowType.Better);
		neutralSameArrow.NullSafeSetActive(arrowType == CompareArrowType.NeutralSame);
		worseArrow.NullSafeSetActive(arrowType == CompareArrowType.Worse);
	}
}
