/*
 * A RiftNode with no added behaviour; both constructors pass straight through to RiftNode.
 */
using UnityEngine;
using Engine.Network;
using Messages.node;

public class CoopNode : RiftNode 
{
	#region Constructor
	public CoopNode(RxWorldMap_ServerNode node) : base(node)
	{
		
	}

    public CoopNode(JsonObject jo) : base(jo)
    {
	}
	#endregion
}
