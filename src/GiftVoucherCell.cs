/*
 * Shows a gift's sender: after the base cell fills in, the player panel is cleared and the
 * sender's summary is fetched by account key, and the first result is shown.
 */
using Assets.Scripts.Game.MissionLaunch;
using Messages.voucher;

public class GiftVoucherCell : VoucherCell
{
    public PlayerInfoPanel playerInfo;
    private int lookupRequestId;


    public override void SetVoucher(RxItem_VoucherItem voucher, OnVoucherRedeemClicked redeemCallback)
    {
        base.SetVoucher(voucher, redeemCallback);

        playerInfo.clearPlayer();
        // Bumping the counter lets the callback spot a stale answer: if request 1 returns after
        // request 2 began, 1 != 2 and that answer is ignored, so it cannot overwrite a reused
        // cell.
        int requestId = ++lookupRequestId;
        GlobalDataCache.getPlayerDataSingle(voucher.senderAccountGukey.ToString(), delegate (bool getPlayerDataSuccess, System.Collections.Generic.List<Messages.account.RxAccount_PlayerSummary> results)
        {
            if (requestId != lookupRequestId)
            {
                return;
            }

            playerInfo.clearPlayer();

            if (getPlayerDataSuccess && results.Count > 0)
            {
                playerInfo.setPlayer(results[0]);
            }

        });
    }
}
