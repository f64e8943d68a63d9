// The server's answers to the debug options (DebugManager's server debug screen): cheats that change the
// player's state as their names and fields say.
using Engine.Network;
using Messages.account;
using Messages.currency;
using Messages.debug;

namespace GameServer
{
	public sealed partial class Replies
	{
		/// <summary>The debug time offset (RxDebug_SetTimeOffsetRequest): the server's clock runs this far ahead.</summary>
		int m_timeOffsetSeconds;

		/// <summary>Adds each amount to its currency and sends the player's currencies back.</summary>
		RxNetMessageBase On(RxDebug_AwardCurrencyRequest request)
		{
			foreach (RxCurrency_Pair pair in request.currencyAmount)
			{
				m_player.AlterCurrency(pair.currencyKey, pair.currencyAmount);
			}
			return new RxDebug_AwardCurrencyResponse { success = true, currencyUpdateMessage = new RxAccount_CurrencyUpdateMessage { accountCurrencyData = m_player.CurrencyData() } };
		}

		/// <summary>Sets the offset of the server's clock, which the date the client syncs to then carries.</summary>
		RxNetMessageBase On(RxDebug_SetTimeOffsetRequest request)
		{
			m_timeOffsetSeconds = request.offsetSeconds;
			return new RxDebug_SetTimeOffsetResponse { success = true };
		}
	}
}
