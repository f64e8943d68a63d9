/*
 * Toast for a guild war defense event, built from raw fields or from an RxGuildWar_DefenseEvent.
 * Its icon and text depend on whether the defense succeeded. The text names the territory of the
 * defended node, found through the local player's guild war data. Clicking the toast calls clear,
 * which asks the server to clear the message by its ID and shows a connection error dialog when no
 * response arrives.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Messages.guildwar;
using Messages;
using System.Collections.Generic;

public class GuildWarToastMessage_Defense : GuildWarToastMessage
{
	protected string nodeID;
	protected bool success;
	protected RxGukey attackerID;
	protected List<RxGukey> attackerHeroIDs;
	
	public GuildWarToastMessage_Defense( RxGukey messageID , string nodeID,  bool success , RxGukey attackerID, List<RxGukey> attackerHeroIDs) :
		base( messageID , MessageType.DefenseMessage)
	{
		this.nodeID = nodeID;
		this.success = success;
		this.attackerID = attackerID;
		this.attackerHeroIDs = attackerHeroIDs;
	}
	
	/// <summary>
	/// Forwards the event's fields to the main constructor: defenseSuccess becomes success and
	/// attackerAccountID becomes attackerID.
	/// </summary>
	public GuildWarToastMessage_Defense( RxGuildWar_DefenseEvent defenseMessage ) :
		this(defenseMessage.messageID, defenseMessage.nodeID, defenseMessage.defenseSuccess, defenseMessage.attackerAccountID, defenseMessage.attackerHeroIDs)
	{
		
	}
	
	public override void clear()
	{
		CommsManager cm = CommsManager.Instance;
		var messageRequest = new RxGuildWar_ClearDefenseMessageRequest();;
		messageRequest.messageID = messageID;
		cm.RequestServerResponse<RxGuildWar_ClearDefenseMessageResponse>(
			messageRequest,new CommsManagerNetMessageResponse<RxGuildWar_ClearDefenseMessageResponse>((bool receivedResponse, RxGuildWar_ClearDefenseMessageResponse response) => {
			if (receivedResponse) {
			} else {
				Assets.Scripts.Core_Library.Screen_Management.BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"), true);
			} }), false, 10f);
	}
	
	public override string getIconPath()
	{
		if(success == true)
		{
			return "iconGuildWarDefenseSuccess";
		}
		else
		{
			return "iconGuildWarDefenseFail";
		}
	}
	
	public override string getToastMessage()
	{
		// The node is looked up by nodeID each time the text is built, so the territory name
		// follows the current guild war data.
		RxGuildWar_Node node = ClientAccountData.LocalPlayer.guildWarManager.guildWar.getNodeByID(nodeID);
		if(success == true)
		{
			return "Defense Success!\n" + ClientAccountData.LocalPlayer.guildWarManager.guildWar.getNameForTerritory(node.territoryID);
		}
		else
		{
			return "Defense Failed\n" + ClientAccountData.LocalPlayer.guildWarManager.guildWar.getNameForTerritory(node.territoryID);
		}
	}
	
	public override void clicked()
	{
		clear();
	}
}
