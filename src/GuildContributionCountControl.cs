/// <summary>
/// Counts the listed offers that are limited, affordable and still have redeems left. Offers that
/// are not limited are never counted, and a null offerIDs array gives 0.
/// </summary>
public class GuildContributionCountControl : CountControl {

	public string[]	offerIDs;

	public override int GetCount()
	{
		int offersAvailable = 0;

		StoreManager storeManager = ClientAccountData.LocalPlayer.storeManager;
		if (offerIDs != null)
		{
			for (int i=0; i<offerIDs.Length; i++)
			{
				string offerID = offerIDs[i];
				if (storeManager.IsLimitedOffer(offerID) && storeManager.CanAffordStoreOffer(offerID))
				{
					int redemptionsRemainingCount = storeManager.GetRedeemsRemainingForLimitedOffer( offerID );
					if (redemptionsRemainingCount>0)
					{
						offersAvailable++;
					}
				}
			}
		}
		return offersAvailable;
	}


}
