// Stand-in of the game's server.
// The server's notices: the operators' standing system message, which the game asks for at login, and the
// timed dialogs scheduled for the player, which the game shows in turn and reports shown.
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.@base;
using Messages.systemmessage;
using Messages.timeddialogs;

namespace GameServer
{
	public sealed partial class Replies
	{
		RxNetMessageBase On(RxSystemMessage_Request request)
		{
			return new RxSystemMessage_Response { localizedSystemMessages = m_player.systemMessages.Select(t => new RxTextProperty { key = t.key, value = t.value }).ToList() };
		}

		/// <summary>Counts a timed dialog shown; the game sends this without waiting for an answer, so none is sent.</summary>
		RxNetMessageBase On(RxTimedDialogs_ShowRequest request)
		{
			RxTimedDialogs_DialogData dialog = m_player.timedDialogs.FirstOrDefault(d => d.dialogID == request.dialogID);
			if (dialog != null)
			{
				dialog.numShown++;
				dialog.lastShown = DateTime.UtcNow;
			}
			return null;
		}

		/// <summary>The timed dialogs scheduled for the player, as the game's status reply and update carry them.</summary>
		internal static List<RxTimedDialogs_DialogData> TimedDialogs(PlayerState player)
		{
			return player.timedDialogs.Select(d => new RxTimedDialogs_DialogData { dialogID = d.dialogID, numShown = d.numShown, lastShown = d.lastShown }).ToList();
		}
	}
}
