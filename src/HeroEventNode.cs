/*
 * A DailyNode reporting hero-event energy cost, taken like TempleKeysRequired from
 * currencyCostMult, default 1, truncated to int.
 */
using UnityEngine;
using Engine.Network;
using Messages.node;

public class HeroEventNode : DailyNode
{
	#region Constructor
	public HeroEventNode(RxWorldMap_ServerNode node) : base(node)
	{
		
	}

    public HeroEventNode(JsonObject jo) : base(jo)
    {

    }
	#endregion
	#region NodeData

	public int HeroEventEnergyRequired()
	{
        return (int)NodeData().GetFloatWithDefault("currencyCostMult", 1f);
	}
	#endregion
}
