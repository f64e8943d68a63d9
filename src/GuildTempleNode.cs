/*
 * A DailyNode that adds nothing; both constructors pass straight through to DailyNode.
 */
using UnityEngine;
using Engine.Network;
using Messages.node;

public class GuildTempleNode : DailyNode 
{
	#region Constructor
	public GuildTempleNode(RxWorldMap_ServerNode node) : base(node)
	{
		
	}

    public GuildTempleNode(JsonObject jo) : base(jo)
    {
	}
	#endregion
}
