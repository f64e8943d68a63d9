/*
 * Byte-backed kinds of timed dialog, explicitly numbered 0 to 3.
 */
namespace Messages.timeddialogs
{
	public enum RxTimedDialogs_DialogTypes : byte
	{
		rategame = 0,
		eventannounce = 1,
		bundleoffer = 2,
		dailyloginbonus = 3
	}
}
