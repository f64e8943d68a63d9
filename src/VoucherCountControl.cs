/*
 * Counts the local player's vouchers in one of two groups: when isSocial is set, the friend-gift
 * vouchers, and otherwise all the others. Each voucher in the ordered list falls into exactly one
 * group.
 */
using System.Collections.Generic;
using Messages.voucher;

public class VoucherCountControl : CountControl
{
    private bool isSocial;
    public override int GetCount()
    {
        int count = 0;
        List<RxItem_VoucherItem> vouchers = ClientAccountData.LocalPlayer.voucherManager.GetOrderedVouchers();
        for (int i = 0; i < vouchers.Count; i++)
        {
            bool isSocialVoucher = VoucherManager.IsSocialVoucher(vouchers[i]);
            if (isSocial && isSocialVoucher)
            {
                count++;
            }
            else if (!isSocial && !isSocialVoucher)
            {
                count++;
            }
        }

        return count;
    }
}
