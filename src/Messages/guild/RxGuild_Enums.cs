/*
 * Byte-backed guild member grades, pledge 0 to owner 3, and membership-change statuses.
 */
namespace Messages.guild
{
	public enum RxGuild_Grade : byte
	{
		pledge = 0,
		member,
		officer,
		owner
	}

	public enum RxGuild_MembershipChangedStatus : byte
	{
		NotSet = 0,
		Added = 1,
		Removed = 2
	}
}
