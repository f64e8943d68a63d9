/*
 * Computes a badge count for the friends feature by adding up, under its serialized flag, each of
 * three numbers: social vouchers waiting to be collected, friends that can currently receive a
 * gift, and received friend invitations. For example, 2 social vouchers, 3 giftable friends and 1
 * invitation give 6. Turning a flag off drops its term to zero.
 */
using UnityEngine;
using Assets.Scripts.Logic;

public class FriendRequestsCountControl : CountControl
{
    [SerializeField]
    bool includeGiftsReadyToCollect = true;
    [SerializeField]
    bool includeGiftsReadyToSend = true;
    [SerializeField]
    bool includeFriendRequests = true;

    public override int GetCount()
    {
        int voucherCount = 0;
        int sendGiftCount = 0;
        int friendRequestCount = 0;

        FriendsManager friendsManager = ClientAccountData.LocalPlayer.GetFriendsManager();

        if (includeGiftsReadyToCollect)
        {
            // Only vouchers that VoucherManager classes as social are counted; the rest of the
            // list is ignored.
            var vouchers = ClientAccountData.LocalPlayer.voucherManager.GetOrderedVouchers();
            for (int i = 0; i < vouchers.Count; i++)
            {
                if (VoucherManager.IsSocialVoucher(vouchers[i]))
                {
                    voucherCount++;
                }
            }
        }

        if (includeGiftsReadyToSend)
        {
            var friends = friendsManager.GetFriends();
            for (int i = 0; i < friends.Count; i++)
            {
                // A friend counts when the friends manager allows a gift to that friend's player
                // id right now.
                if (friendsManager.CanGift(friends[i].accountSummary.playerID))
                {
                    sendGiftCount++;
                }
            }
        }

        if (includeFriendRequests)
        {
            friendRequestCount = ClientAccountData.LocalPlayer.GetFriendsManager().GetNumReceivedInvitations();
        }

        // Total counts.
        return voucherCount + sendGiftCount + friendRequestCount;
    }
}
