/*
 * Copies the inspector sortingOrder onto the attached LineRenderer once, in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class LineRendererSortSetting : MonoBehaviour
{

	public int sortingOrder;

	void Awake()
	{
		GetComponent<LineRenderer>().sortingOrder = sortingOrder;
	}
	
}
