using Assets.Scripts.Game.MissionLaunch;
using Messages.voucher;

/// <summary>
/// Voucher cell that also shows the sender's player summary.
/// </summary>
public class GiftVoucherCell : VoucherCell
{
    public PlayerInfoPanel playerInfo;


    public override void SetVoucher(RxItem_VoucherItem voucher, OnVoucherRedeemClicked redeemCallback)
    {
        base.SetVoucher(voucher, redeemCallback);

        // The lookup is asynchronous; the panel is cleared first so a recycled cell never shows a
        // previous sender, and stays empty on failure or no result.
        GlobalDataCache.getPlayerDataSingle(voucher.senderAccountGukey.ToString(), delegate (bool getPlayerDataSuccess, System.Collections.Generic.List<Messages.account.RxAccount_PlayerSummary> results)
        {
            playerInfo.clearPlayer();

            if (getPlayerDataSuccess && results.Count > 0)
            {
                playerInfo.setPlayer(results[0]);
            }

        });
    }
}
