// Stand-in of the game's server.
// The game's message classes by wire id, and the reply type the client waits for after each request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Engine.Network;

namespace GameServer
{
	public static class MessageCatalog
	{
		static readonly Dictionary<ushort, List<Type>> s_byId = new Dictionary<ushort, List<Type>>();
		static readonly Dictionary<string, Type> s_byName = new Dictionary<string, Type>();

		/// <summary>
		/// The requests whose reply is not named "...Response" after them, as the client pairs them
		/// (CommsManager.RequestServerResponse&lt;Reply&gt;(request, ...) at its call sites).
		/// </summary>
		static readonly Dictionary<string, string> s_otherReplies = new Dictionary<string, string>
		{
			{ "RxLogin_ConnectMessage", "RxLogin_ConnectStatusMessage" },
			{ "RxAccount_GetMyPerksRequest", "RxAccount_PerksMessage" },
			{ "RxAccount_RecoverAccountCodeRequest", "RxAccount_RecoverAccountCodeRequestResponse" },
			{ "RxAccount_SetFirstLoadCompleteDateMessage", "RxAccount_FirstLoadCompleteDateResponse" },
			{ "RxCurrency_RefillCoopDungeonEnergyRequest", "RxServerResponse" },
			{ "RxDebug_ClearStorePurchasesRequest", "RxDebug_AwardCurrencyResponse" },
			{ "RxGuildWar_GetStateRequest", "RxGuildWar_RefreshStateMessage" },
			{ "RxInAppPurchases_ProcessPurchaseWithReceiptMessage", "RxInAppPurchases_PurchaseValidatedWithResult" },
			{ "RxMultiplayer_JoinMultiplayerWithLeaderRequest", "RxMultiplayer_MultiplayerSessionReadyResponse" },
			{ "RxMultiplayer_StartMultiplayerRequest", "RxMultiplayer_MultiplayerSessionReadyResponse" },
			{ "RxPathOfTheAncients_StateRequest", "RxPathOfTheAncients_RefreshStateResponse" },
			{ "RxStore_MultiPurchaseOfferRequest", "RxStore_PurchaseOfferResponse" },
			{ "RxStore_TutorialPurchaseOfferRequest", "RxStore_PurchaseOfferResponse" },
			{ "RxTournament_RefreshBattleActive", "RxTournamentStatusMessage" },
		};

		static MessageCatalog()
		{
			Assembly game = typeof(RxNetMessageBase).Assembly;
			Type[] types;
			try { types = game.GetTypes(); }
			catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
			foreach (Type t in types)
			{
				if (t.IsAbstract || !typeof(RxNetMessageBase).IsAssignableFrom(t) || t.GetConstructor(Type.EmptyTypes) == null) continue;
				s_byName[t.Name] = t;
				FieldInfo id = t.GetField("messageId", BindingFlags.Public | BindingFlags.Static);
				if (id == null || !id.IsLiteral) continue;
				ushort key = Convert.ToUInt16(id.GetRawConstantValue());
				List<Type> list;
				if (!s_byId.TryGetValue(key, out list)) s_byId[key] = list = new List<Type>();
				list.Add(t);
			}
		}

		/// <summary>The message id a message class is sent under.</summary>
		public static ushort IdOf(Type messageType)
		{
			FieldInfo id = messageType.GetField("messageId", BindingFlags.Public | BindingFlags.Static);
			return Convert.ToUInt16(id.GetRawConstantValue());
		}

		/// <summary>
		/// The class of a message the client sent. Where two classes share an id, the one the client
		/// does not itself receive (RxRegisterAllMessages) is the one it sends.
		/// </summary>
		public static Type RequestType(ushort id)
		{
			List<Type> list;
			if (!s_byId.TryGetValue(id, out list)) return null;
			if (list.Count == 1) return list[0];
			Type received = RxNetMessageBase.GetMessageType(id);
			return list.FirstOrDefault(t => t != received) ?? list[0];
		}

		/// <summary>The reply type the client waits for after this request, or null if it waits for none.</summary>
		public static Type ReplyType(Type requestType)
		{
			string name;
			if (!s_otherReplies.TryGetValue(requestType.Name, out name))
			{
				if (!requestType.Name.EndsWith("Request")) return null;
				name = requestType.Name.Substring(0, requestType.Name.Length - "Request".Length) + "Response";
			}
			Type reply;
			return s_byName.TryGetValue(name, out reply) ? reply : null;
		}
	}
}
