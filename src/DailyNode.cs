/*
 * A RiftNode that also reads from its node type row how many temple keys it costs.
 */
using UnityEngine;
using DG.Tweening;
using Engine.Network;
using Messages.node;


public class DailyNode : RiftNode
{	
	#region Constructor
	public DailyNode(RxWorldMap_ServerNode node) : base(node)
	{
		
	}

    public DailyNode(JsonObject jo) : base(jo)
    {
	}
	#endregion
	#region Nodedata

	public int TempleKeysRequired()
	{
		// currencyCostMult, default 1, is truncated to int: 2.7 gives 2.
		return (int)NodeData().GetFloatWithDefault("currencyCostMult", 1f);		
	}
	#endregion
}
