/*
 * Toast for banner points earned on a guild war territory, always shown with the same banner icon.
 * Clicking it calls clear, which sends a claim-points request for territoryID and shows a
 * connection error dialog when no server response arrives.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Messages.guildwar;
using Messages;


public class GuildWarToastMessage_Score : GuildWarToastMessage
{
	protected string territoryID;
	protected int score;
	
	public GuildWarToastMessage_Score(RxGukey messageID, string territoryID, int score) :
		base(messageID, MessageType.ScoringMessage)
	{
		this.territoryID = territoryID;
		this.score = score;
	}
	
	public override void clear()
	{
		CommsManager cm = CommsManager.Instance;
		var messageRequest = new RxGuildWar_ClaimPointsRequest();;
		messageRequest.territoryID = territoryID;
		cm.RequestServerResponse<RxGuildWar_ClaimPointsResponse>(
			messageRequest,new CommsManagerNetMessageResponse<RxGuildWar_ClaimPointsResponse>((bool receivedResponse, RxGuildWar_ClaimPointsResponse response) => {
			if (receivedResponse) {
			} else {
				Assets.Scripts.Core_Library.Screen_Management.BasicDialogPresenter.PresentBasicConnectionErrorDialog(LoginManager.ConditionallyLocalizeFailMessage("errormessage_serverfailedrespond"), true);
			} }), false, 10f);
	}
	
	public override string getIconPath()
	{
		return "iconGuildWarBanners";
	}
	
	public override string getToastMessage()
	{
		// For example, a score of 5 gives "5 Banners from " followed by the territory's name.
		return score + " Banners from " + ClientAccountData.LocalPlayer.guildWarManager.guildWar.getNameForTerritory(territoryID); ;
	}
	
	public override void clicked()
	{
		clear();
	}
}
