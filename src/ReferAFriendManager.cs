/*
 * Keeps the local player's referral state (who referred them and whom they referred) and wraps the
 * referral server requests for listing, sending email invites, fetching reward status and claiming
 * rewards. PlayerDidLogin registers OnReferredUpdate for list responses and requests the list with
 * the referrer included, and PlayerDidLogout removes that listener, so the two calls should be
 * paired. Successful list responses are forwarded back through CommsManager so the listener
 * updates the cached fields. Each callback reports success only when both the transport and the
 * server flag succeed, and gets a null fail reason on transport failure.
 */
using System.Collections.Generic;
using Engine.Network;
using Messages.friends;
using Messages.reward;

public class ReferAFriendManager
{
	private string _referredBy;
	private List<string> _referredFriends = new List<string>();
	private int maxAccountLevel;

	public ReferAFriendManager()
	{
		// Read once at construction, so later changes to game definitions are not seen.
		maxAccountLevel = GameDataManager.gameDefs.GetInt("refer_a_friend_maxLevel");
	}

	public void PlayerDidLogin()
	{
		CommsManager.Instance.AddServerMessageListener<RxFriendsReferral_ListReferralsResponse>(OnReferredUpdate);
		
		//update referred friends
		CommsManager.Instance.RequestServerResponse(
			new RxFriendsReferral_ListReferralsRequest { getReferrer = 1 },
			new CommsManagerNetMessageResponse<RxFriendsReferral_ListReferralsResponse>
			(
				(receivedResponse, response) =>
				{
					// Forwarding the response lets the registered listener update the cached state
					// rather than duplicating that logic here.
					if (receivedResponse && response.success)
					{
						CommsManager.Instance.ReceiveForwardedServerMessage(response);
					}
				}), 
			false);
	}
	
	public void PlayerDidLogout()
	{
		CommsManager.Instance.RemoveServerMessageListener<RxFriendsReferral_ListReferralsResponse>(OnReferredUpdate);
	}

	public void SetReferredBy(string referredBy)
	{
		_referredBy = referredBy;
	}

	public delegate void RequestListReferralsCallback(bool success, string failReason);

	public void RequestListReferrals(RequestListReferralsCallback callback)
	{
	   
		CommsManager.Instance.RequestServerResponse(
		   new RxFriendsReferral_ListReferralsRequest(),
		   new CommsManagerNetMessageResponse<RxFriendsReferral_ListReferralsResponse>(
			(bool success, RxFriendsReferral_ListReferralsResponse response) =>
			{
				if (success && response.success)
					CommsManager.Instance.ReceiveForwardedServerMessage(response);
				// A server-side failure passes false with the server's reason; a transport failure
				// passes false with null.
				callback(success && response.success, success ? response.failReasonStr : null);
				}));
	}

	public delegate void RequestSendReferralsCallback(bool success, string failReason);

	public void RequestSendReferrals(string emails, RequestSendReferralsCallback callback)
	{
		CommsManager.Instance.RequestServerResponse(
			new RxFriendsReferral_SendEmailsRequest
			{
			   emails = emails,
			   locale = GameDataManager.GetCurrentLocale()
			}, new CommsManagerNetMessageResponse<RxFriendsReferral_SendEmailsResponse>(
			   (bool success, RxFriendsReferral_SendEmailsResponse response) =>
			   {
				   callback(success && response.success, success ? response.failReasonStr : null);
			   }));
	}

	public delegate void RequestRewardsCallback(bool success, List<RxFriendsReferral_RewardStatus> rewardStatus);

	public void RequestRewards(RequestRewardsCallback callback)
	{
		CommsManager.Instance.RequestServerResponse(
		new RxFriendsReferral_GetRewardsStatusRequest(),
		new CommsManagerNetMessageResponse<RxFriendsReferral_GetRewardsStatusResponse>(
		(bool success, RxFriendsReferral_GetRewardsStatusResponse response) =>
		{
			// response.rewardStatus is passed whatever response.success says, so callers must check
			// success before using the list. On a transport failure it is null.
			callback(success && response.success, success ? response.rewardStatus : null);
		}));
	}

	public delegate void RequestClaimRewardsCallback(bool success, List<RxFriendsReferral_RewardStatus> rewardStatus, RxReward_RewardDefinition rewards);

	public void RequestClaimRewards(string rewardId, RequestClaimRewardsCallback callback)
	{
		CommsManager.Instance.RequestServerResponse(
			new RxFriendsReferral_ClaimRewardsRequest
			{
				rewardID = rewardId
			}, new CommsManagerNetMessageResponse<RxFriendsReferral_ClaimRewardsResponse>(
			(bool success, RxFriendsReferral_ClaimRewardsResponse response) =>
			{
				// As in RequestRewards, the status and rewards are passed through whatever the
				// server's success flag says; on a transport failure they are null.
				callback(success && response.success, success ? response.rewardStatus : null, success ? response.rewards : null);
			}));
	}

	/// <summary>
	/// Returns the held list itself; OnReferredUpdate swaps in a new list, so a reference kept by a
	/// caller goes stale after the next update.
	/// </summary>
	public List<string> GetReferrals()
	{
		return _referredFriends;
	}

	public int ReferredFriendsCount()
	{
		return _referredFriends.Count;
	}

	public string GetReferrer()
	{
		return _referredBy;
	}

	public bool IsUnderAccountLevelLimitToBeReferred()
	{
		var playerLevel = ClientAccountData.LocalPlayer.AccountLevel;
		// Strictly below the limit, so a player exactly at the configured level can no longer be
		// referred.
		return playerLevel < maxAccountLevel;
	}

	void OnReferredUpdate(RxFriendsReferral_ListReferralsResponse msg)
	{
		// Overwrites any referrer set earlier through SetReferredBy.
		_referredFriends = msg.referredFriends;
		_referredBy = msg.referredBy;
	}

	/// <summary>
	/// Example: friendCount 3, repeatable, maxRepeat 2, completeCount 7, claimedCount 1 gives 7 - 1
	/// = 6 ≥ 3, so completed is true and cannotclaimmore is 1 ≥ 2, false.
	/// </summary>
	public void SetRewardClaimStatus(CSVDataRow data, RxFriendsReferral_RewardStatus status, out bool completed, out bool cannotclaimmore)
	{
		var friendCount = data.GetIntWithDefault("friendCount");
		var maxRepeat = data.GetIntWithDefault("maxRepeatable");
		var repeatable = data.GetBoolWithDefault("repeatable");

		completed = false;
		cannotclaimmore = false;

		int statusCompleteCount = 0;

		if (status != null)
		{
			statusCompleteCount = status.completeCount;
			// Claimed completions are subtracted only while more claims remain; once claimedCount
			// reaches maxRepeat the full count is used.
			if (repeatable && status.claimedCount < maxRepeat)
			{
				statusCompleteCount -= status.claimedCount;
			}
		}

		if (statusCompleteCount >= friendCount)
		{
			completed = true;

			if (!repeatable)
			{
				// A non-repeatable reward is exhausted after a single claim.
				cannotclaimmore = status.claimedCount > 0;
			}
			else
			{
				cannotclaimmore = status.claimedCount >= maxRepeat;
			}
		}
	}
}
