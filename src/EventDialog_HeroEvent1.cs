using UnityEngine;

/// <summary>
/// Hero event dialog that adds nothing to the hero base setup.
/// </summary>
public class EventDialog_HeroEvent1 : EventDialog_HeroEvent_Base
{	
	public override void InitFromData(CSVDataRow data, bool isActiveNow)
	{
		base.InitFromData(data, isActiveNow);
	}
}
