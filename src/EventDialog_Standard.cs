/*
 * Event dialog that uses the base data-driven setup unchanged.
 */
using UnityEngine;

public class EventDialog_Standard : EventDialog
{
	public override void InitFromData(CSVDataRow data, bool isActiveNow)
	{
		base.InitFromData(data, isActiveNow);
	}
}
