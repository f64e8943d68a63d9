/*
 * Byte-backed voucher kinds, explicitly numbered from Item at 0 to FriendGift at 4.
 */
namespace Messages.voucher
{
	public enum RxVoucher_VoucherType : byte
	{
		Item = 0,
		Currency = 1,
		Offer = 2,
		SpecialPerk = 3,
		FriendGift = 4
	}
}
