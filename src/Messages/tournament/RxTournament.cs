/*
 * Defines the tournament messages exchanged over the engine's binary network layer: requests to
 * enter, query status and return to the selection view, the server replies to them, a refresh
 * signal and a completion notice, plus the nested records they carry. Each type serializes its
 * fields with the RxNetMessageBase helpers. ToBinary and FromBinary must use the same field order,
 * which often differs from declaration order, for a message to round-trip. Replies derive from
 * RxServerResponse and put the base fields on the wire before their own. RxTournamentStatusMessage
 * embeds two RxTournament records, which hold lists of RxTournamentBattle entries, so size, write
 * and read calls recurse down that chain.
 */
using System;
using System.Collections.Generic;
using Engine.Network;
using System.IO;
using System.Security.Cryptography;
namespace Messages.tournament {
	/// <summary>
	/// Holds one tournament's progress. It has no Id of its own and is carried inside
	/// RxTournamentStatusMessage as both the active and the last tournament.
	/// </summary>
	public class RxTournament : Engine.Network.RxNetMessageBase, IEquatable<Messages.tournament.RxTournament> {
		public const bool fixedSize = false;

		/// <summary>
		/// Starts as an empty string rather than null. The entry request and completion types below
		/// leave their key null by default.
		/// </summary>
		public string tournamentKey = string.Empty;

		public int wins;

		public int losses;

		public int tournamentEnded;

		/// <summary>
		/// Initialized so a freshly built record can be sized and written at once. FromBinary
		/// replaces this list with the one it reads rather than filling the existing instance.
		/// </summary>
		public List<Messages.tournament.RxTournamentBattle> battles = new List<Messages.tournament.RxTournamentBattle>();

		public int battleActive;

public RxTournament () {
}
		public override bool IsFixedSize {
			get {
				return false;
			}
		}

		/// <summary>
		/// Adds the variable sizes of the key string and the battle array to a fixed 16 bytes,
		/// which is 4 for each of the four int32 fields. A record with three battles therefore
		/// costs 16 plus the key's encoded size plus whatever the array helper reports for those
		/// three entries.
		/// </summary>
		public override int GetBinarySize (System.DateTime __referenceDate) {
			return (Engine.Network.RxNetMessageBase.GetSize_String (tournamentKey) + Engine.Network.RxNetMessageBase.GetSize_object_array< Messages.tournament.RxTournamentBattle > (battles, __referenceDate) + (4 /* wins */ + 4 /* tournamentEnded */ + 4 /* losses */ + 4 /* battleActive */));
		}

		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
			// The wire order is tournamentEnded, battleActive, losses, tournamentKey, wins,
			// battles, not the declaration order. FromBinary reads in exactly this sequence, so
			// reordering one side without the other shifts every later field.
			Engine.Network.RxNetMessageBase.Write_int32(__data, tournamentEnded);
			Engine.Network.RxNetMessageBase.Write_int32(__data, battleActive);
			Engine.Network.RxNetMessageBase.Write_int32(__data, losses);
			Engine.Network.RxNetMessageBase.Write_String(__data, tournamentKey);
			Engine.Network.RxNetMessageBase.Write_int32(__data, wins);
			Engine.Network.RxNetMessageBase.Write_object_array< Messages.tournament.RxTournamentBattle >(__data, battles, __referenceDate);
		}

		/// <summary>
		/// Overwrites every field from the stream. Bytes written in any other field order would
		/// still decode here, but into the wrong fields.
		/// </summary>
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
			tournamentEnded = Engine.Network.RxNetMessageBase.Read_int32(__data);
			battleActive = Engine.Network.RxNetMessageBase.Read_int32(__data);
			losses = Engine.Network.RxNetMessageBase.Read_int32(__data);
			tournamentKey = Engine.Network.RxNetMessageBase.Read_String(__data);
			wins = Engine.Network.RxNetMessageBase.Read_int32(__data);
			battles = Engine.Network.RxNetMessageBase.Read_object_array< Messages.tournament.RxTournamentBattle >(__data, __referenceDate);
		}

		public override string ToString() {
			return "{ tournamentKey = " + Engine.Network.RxNetMessageBase.NullableToString(tournamentKey) + "; wins = " + Engine.Network.RxNetMessageBase.NullableToString(wins) + "; losses = " + Engine.Network.RxNetMessageBase.NullableToString(losses) + "; tournamentEnded = " + Engine.Network.RxNetMessageBase.NullableToString(tournamentEnded) + "; battles = " + Engine.Network.RxNetMessageBase.NullableToString(battles) + "; battleActive = " + Engine.Network.RxNetMessageBase.NullableToString(battleActive) + "; }";
		}

		/// <summary>
		/// The is-check makes a null or differently typed argument return false before the typed
		/// overload runs.
		/// </summary>
		public override bool Equals (object obj) {
			if (obj is Messages.tournament.RxTournament) {
				return Equals((Messages.tournament.RxTournament) obj);
			}
			return false;
		}

		/// <summary>
		/// Compares the same six fields that GetHashCode mixes, so equal instances hash alike. The
		/// battle list goes through the base class's two-argument Equals instead of object.Equals.
		/// </summary>
		public bool Equals (Messages.tournament.RxTournament other) {
			if (!object.Equals (tournamentKey, other.tournamentKey)) {
				return false;
			}
			if (!object.Equals (wins, other.wins)) {
				return false;
			}
			if (!object.Equals (losses, other.losses)) {
				return false;
			}
			if (!object.Equals (tournamentEnded, other.tournamentEnded)) {
				return false;
			}
			if (!RxNetMessageBase.Equals (battles, other.battles)) {
				return false;
			}
			if (!object.Equals (battleActive, other.battleActive)) {
				return false;
			}
			return true;
		}

		public override int GetHashCode () {
			// Seeds with 17 and folds in each field as result * 23 + hash. Multiplying by 23 can
			// exceed int range, and in the default unchecked context the value wraps around.
			int result = 17;
			result = result * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(tournamentKey);
			result = result * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(wins);
			result = result * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(losses);
			result = result * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(tournamentEnded);
			result = result * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(battles);
			result = result * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(battleActive);
			return result;
		}

	}

	/// <summary>
	/// The client request names the tournament to enter, and its body is the key string alone.
	/// </summary>
	public class RxTournament_EntryRequest : Engine.Network.RxNetMessageBase, IEquatable<Messages.tournament.RxTournament_EntryRequest> {
		public const bool fixedSize = false;

		/// <summary>
		/// Identifies this message type on the wire. Every Id in this document has a distinct
		/// value, and the Id property below returns this one.
		/// </summary>
		public const ushort messageId = 7388;

		public string tournamentKey;

public RxTournament_EntryRequest () {
}
		public override bool IsFixedSize {
			get {
				return false;
			}
		}

		/// <summary>
		/// The size is the encoded key alone, because the key is the only field written.
		/// </summary>
		public override int GetBinarySize (System.DateTime __referenceDate) {
			return (Engine.Network.RxNetMessageBase.GetSize_String (tournamentKey));
		}

		public override ushort Id {
			get {
				return messageId;
			}
		}

		/// <summary>
		/// Writes the key alone, mirrored by the single read in FromBinary.
		/// </summary>
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
			Engine.Network.RxNetMessageBase.Write_String(__data, tournamentKey);
		}

		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
			tournamentKey = Engine.Network.RxNetMessageBase.Read_String(__data);
		}

		public override string ToString() {
			return "{ tournamentKey = " + Engine.Network.RxNetMessageBase.NullableToString(tournamentKey) + "; }";
		}

		public override bool Equals (object obj) {
			if (obj is Messages.tournament.RxTournament_EntryRequest) {
				return Equals((Messages.tournament.RxTournament_EntryRequest) obj);
			}
			return false;
		}

		public bool Equals (Messages.tournament.RxTournament_EntryRequest other) {
			if (!object.Equals (tournamentKey, other.tournamentKey)) {
				return false;
			}
			return true;
		}

		public override int GetHashCode () {
			int result = 17;
			result = result * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(tournamentKey);
			return result;
		}

	}

	/// <summary>
	/// The entry reply carries no fields of its own. Its size, serialization, equality and hashing
	/// all defer to RxServerResponse.
	/// </summary>
	public class RxTournament_EntryResponse : Messages.message.RxServerResponse, IEquatable<Messages.tournament.RxTournament_EntryResponse> {
		public const bool fixedSize = false;

		public const ushort messageId = 50151;

public RxTournament_EntryResponse () {
}
		public override bool IsFixedSize {
			get {
				return false;
			}
		}

		public override int GetBinarySize (System.DateTime __referenceDate) {
			return (base.GetBinarySize (__referenceDate));
		}

		public override ushort Id {
			get {
				return messageId;
			}
		}

		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
			base.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
		}

		public override string ToString() {
			// Wraps the base response's text in braces, since there are no fields of its own to
			// list.
			return "{ " + base.ToString() + "}";
		}

		public override bool Equals (object obj) {
			if (obj is Messages.tournament.RxTournament_EntryResponse) {
				return Equals((Messages.tournament.RxTournament_EntryResponse) obj);
			}
			return false;
		}

		public bool Equals (Messages.tournament.RxTournament_EntryResponse other) {
			if (!base.Equals (other)) {
				return false;
			}
			return true;
		}

		public override int GetHashCode () {
			int result = base.GetHashCode ();
			return result;
		}

	}

	/// <summary>
	/// A payload-free signal: fixedSize is true and binarySize is 0, so only its Id distinguishes
	/// it on the wire.
	/// </summary>
	public class RxTournament_RefreshBattleActive : Engine.Network.RxNetMessageBase, IEquatable<Messages.tournament.RxTournament_RefreshBattleActive> {
		public const bool fixedSize = true;

		public const ushort messageId = 8448;

		public const int binarySize = 0;

public RxTournament_RefreshBattleActive () {
}
		public override bool IsFixedSize {
			get {
				return true;
			}
		}

		/// <summary>
		/// Returns the constant 0, so this message adds no body bytes and ignores the reference
		/// date.
		/// </summary>
		public override int GetBinarySize (System.DateTime __referenceDate) {
			return binarySize;
		}

		public override ushort Id {
			get {
				return messageId;
			}
		}

		/// <summary>
		/// Nothing to write or read. The empty bodies keep the base contract with zero bytes.
		/// </summary>
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
		}

		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
		}

		public override string ToString() {
			return "{ }";
		}

		public override bool Equals (object obj) {
			if (obj is Messages.tournament.RxTournament_RefreshBattleActive) {
				return Equals((Messages.tournament.RxTournament_RefreshBattleActive) obj);
			}
			return false;
		}

		/// <summary>
		/// Having no fields, any two instances are equal, and GetHashCode returns the constant 17
		/// to stay consistent with that.
		/// </summary>
		public bool Equals (Messages.tournament.RxTournament_RefreshBattleActive other) {
			return true;
		}

		public override int GetHashCode () {
			int result = 17;
			return result;
		}

	}

	/// <summary>
	/// An empty request shaped like the refresh signal above: zero body bytes, equality is always
	/// true and the hash is always 17.
	/// </summary>
	public class RxTournament_ReturnSelectViewRequest : Engine.Network.RxNetMessageBase, IEquatable<Messages.tournament.RxTournament_ReturnSelectViewRequest> {
		public const bool fixedSize = true;

		public const ushort messageId = 47266;

		public const int binarySize = 0;

public RxTournament_ReturnSelectViewRequest () {
}
		public override bool IsFixedSize {
			get {
				return true;
			}
		}

		public override int GetBinarySize (System.DateTime __referenceDate) {
			return binarySize;
		}

		public override ushort Id {
			get {
				return messageId;
			}
		}

		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
		}

		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
		}

		public override string ToString() {
			return "{ }";
		}

		public override bool Equals (object obj) {
			if (obj is Messages.tournament.RxTournament_ReturnSelectViewRequest) {
				return Equals((Messages.tournament.RxTournament_ReturnSelectViewRequest) obj);
			}
			return false;
		}

		public bool Equals (Messages.tournament.RxTournament_ReturnSelectViewRequest other) {
			return true;
		}

		public override int GetHashCode () {
			int result = 17;
			return result;
		}

	}

	/// <summary>
	/// The reply to the return-to-selection request adds a reward definition after the base
	/// response fields.
	/// </summary>
	public class RxTournament_ReturnSelectViewResponse : Messages.message.RxServerResponse, IEquatable<Messages.tournament.RxTournament_ReturnSelectViewResponse> {
		public const bool fixedSize = false;

		public const ushort messageId = 7609;

		/// <summary>
		/// This field must be non-null before FromBinary, because reading fills this instance in
		/// place rather than assigning a new one. The initializer ensures that for any newly
		/// constructed message.
		/// </summary>
		public Messages.reward.RxReward_RewardDefinition rewards = new Messages.reward.RxReward_RewardDefinition();

public RxTournament_ReturnSelectViewResponse () {
}
		public override bool IsFixedSize {
			get {
				return false;
			}
		}

		public override int GetBinarySize (System.DateTime __referenceDate) {
			// The total is the base response size plus the nested reward size, matching the two
			// writes in ToBinary.
			return (base.GetBinarySize (__referenceDate) + rewards.GetBinarySize (__referenceDate));
		}

		public override ushort Id {
			get {
				return messageId;
			}
		}

		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
			// Base fields go first, then rewards. FromBinary reads in the same order, so the base
			// reader must consume exactly the base bytes.
			base.ToBinary(__data, __referenceDate);
			rewards.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
			rewards.FromBinary(__data, __referenceDate);
		}

		public override string ToString() {
			return "{ " + base.ToString() + "rewards = " + Engine.Network.RxNetMessageBase.NullableToString(rewards) + "; }";
		}

		public override bool Equals (object obj) {
			if (obj is Messages.tournament.RxTournament_ReturnSelectViewResponse) {
				return Equals((Messages.tournament.RxTournament_ReturnSelectViewResponse) obj);
			}
			return false;
		}

		public bool Equals (Messages.tournament.RxTournament_ReturnSelectViewResponse other) {
			if (!base.Equals (other)) {
				return false;
			}
			// Rewards compare through object.Equals, which returns true when both are null and
			// otherwise calls the reward type's own Equals.
			if (!object.Equals (rewards, other.rewards)) {
				return false;
			}
			return true;
		}

		public override int GetHashCode () {
			int result = base.GetHashCode ();
			result = result * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(rewards);
			return result;
		}

	}

	/// <summary>
	/// An empty status request with a zero-byte body. Its equality and hashing follow the same
	/// constant pattern as the other field-less messages.
	/// </summary>
	public class RxTournament_StatusRequest : Engine.Network.RxNetMessageBase, IEquatable<Messages.tournament.RxTournament_StatusRequest> {
		public const bool fixedSize = true;

		public const ushort messageId = 16508;

		public const int binarySize = 0;

public RxTournament_StatusRequest () {
}
		public override bool IsFixedSize {
			get {
				return true;
			}
		}

		public override int GetBinarySize (System.DateTime __referenceDate) {
			return binarySize;
		}

		public override ushort Id {
			get {
				return messageId;
			}
		}

		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
		}

		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
		}

		public override string ToString() {
			return "{ }";
		}

		public override bool Equals (object obj) {
			if (obj is Messages.tournament.RxTournament_StatusRequest) {
				return Equals((Messages.tournament.RxTournament_StatusRequest) obj);
			}
			return false;
		}

		public bool Equals (Messages.tournament.RxTournament_StatusRequest other) {
			return true;
		}

		public override int GetHashCode () {
			int result = 17;
			return result;
		}

	}

	/// <summary>
	/// The status reply consists of the base response fields followed by one
	/// RxTournamentStatusMessage.
	/// </summary>
	public class RxTournament_StatusResponse : Messages.message.RxServerResponse, IEquatable<Messages.tournament.RxTournament_StatusResponse> {
		public const bool fixedSize = false;

		public const ushort messageId = 16200;

		/// <summary>
		/// Filled in place by FromBinary, so it needs this initializer. A null here would throw on
		/// the first read.
		/// </summary>
		public Messages.tournament.RxTournamentStatusMessage status = new Messages.tournament.RxTournamentStatusMessage();

public RxTournament_StatusResponse () {
}
		public override bool IsFixedSize {
			get {
				return false;
			}
		}

		public override int GetBinarySize (System.DateTime __referenceDate) {
			return (base.GetBinarySize (__referenceDate) + status.GetBinarySize (__referenceDate));
		}

		public override ushort Id {
			get {
				return messageId;
			}
		}

		/// <summary>
		/// Base fields first, then the nested status. The read side mirrors this order.
		/// </summary>
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
			base.ToBinary(__data, __referenceDate);
			status.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
			status.FromBinary(__data, __referenceDate);
		}

		public override string ToString() {
			return "{ " + base.ToString() + "status = " + Engine.Network.RxNetMessageBase.NullableToString(status) + "; }";
		}

		public override bool Equals (object obj) {
			if (obj is Messages.tournament.RxTournament_StatusResponse) {
				return Equals((Messages.tournament.RxTournament_StatusResponse) obj);
			}
			return false;
		}

		public bool Equals (Messages.tournament.RxTournament_StatusResponse other) {
			if (!base.Equals (other)) {
				return false;
			}
			if (!object.Equals (status, other.status)) {
				return false;
			}
			return true;
		}

		public override int GetHashCode () {
			int result = base.GetHashCode ();
			result = result * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(status);
			return result;
		}

	}

	/// <summary>
	/// One entry in RxTournament.battles. Like RxTournament it has no Id and is serialized as an
	/// element of that array.
	/// </summary>
	public class RxTournamentBattle : Engine.Network.RxNetMessageBase, IEquatable<Messages.tournament.RxTournamentBattle> {
		public const bool fixedSize = false;

		public int result;

		public string opponentGukey;

		/// <summary>
		/// Defaults to -1, so a battle that is built locally and never read from the stream holds
		/// -1 here rather than 0.
		/// </summary>
		public int rewardInd = -1;

public RxTournamentBattle () {
}
		public override bool IsFixedSize {
			get {
				return false;
			}
		}

		public override int GetBinarySize (System.DateTime __referenceDate) {
			// Counts 8 bytes for the two int32 fields plus the encoded opponentGukey string.
			return (Engine.Network.RxNetMessageBase.GetSize_String (opponentGukey) + (4 /* result */ + 4 /* rewardInd */));
		}

		/// <summary>
		/// The wire order is opponentGukey, result, rewardInd, matching FromBinary below.
		/// </summary>
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
			Engine.Network.RxNetMessageBase.Write_String(__data, opponentGukey);
			Engine.Network.RxNetMessageBase.Write_int32(__data, result);
			Engine.Network.RxNetMessageBase.Write_int32(__data, rewardInd);
		}

		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
			opponentGukey = Engine.Network.RxNetMessageBase.Read_String(__data);
			result = Engine.Network.RxNetMessageBase.Read_int32(__data);
			rewardInd = Engine.Network.RxNetMessageBase.Read_int32(__data);
		}

		public override string ToString() {
			return "{ result = " + Engine.Network.RxNetMessageBase.NullableToString(result) + "; rewardInd = " + Engine.Network.RxNetMessageBase.NullableToString(rewardInd) + "; opponentGukey = " + Engine.Network.RxNetMessageBase.NullableToString(opponentGukey) + "; }";
		}

		public override bool Equals (object obj) {
			if (obj is Messages.tournament.RxTournamentBattle) {
				return Equals((Messages.tournament.RxTournamentBattle) obj);
			}
			return false;
		}

		public bool Equals (Messages.tournament.RxTournamentBattle other) {
			if (!object.Equals (result, other.result)) {
				return false;
			}
			if (!object.Equals (rewardInd, other.rewardInd)) {
				return false;
			}
			if (!object.Equals (opponentGukey, other.opponentGukey)) {
				return false;
			}
			return true;
		}

		public override int GetHashCode () {
			// The local named result shadows the field, so the field is reached as this.result.
			// Fields are mixed in the order result, rewardInd, opponentGukey, the same order
			// Equals checks them.
			int result = 17;
			result = result * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.result);
			result = result * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(rewardInd);
			result = result * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(opponentGukey);
			return result;
		}

	}

	/// <summary>
	/// A completion notice with its own Id, carrying one tournament's result, key and win and loss
	/// counts.
	/// </summary>
	public class RxTournamentCompleted : Engine.Network.RxNetMessageBase, IEquatable<Messages.tournament.RxTournamentCompleted> {
		public const bool fixedSize = false;

		public const ushort messageId = 59061;

		public int result;

		public string tournamentKey;

		public int wins;

		public int losses;

public RxTournamentCompleted () {
}
		public override bool IsFixedSize {
			get {
				return false;
			}
		}

		public override int GetBinarySize (System.DateTime __referenceDate) {
			// Counts 12 bytes for result, wins and losses plus the encoded key.
			return (Engine.Network.RxNetMessageBase.GetSize_String (tournamentKey) + (4 /* result */ + 4 /* wins */ + 4 /* losses */));
		}

		public override ushort Id {
			get {
				return messageId;
			}
		}

		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
			// Writes losses before wins, the reverse of declaration order. FromBinary mirrors
			// this, so a reader that assumed wins came first would swap the two counts.
			Engine.Network.RxNetMessageBase.Write_int32(__data, result);
			Engine.Network.RxNetMessageBase.Write_String(__data, tournamentKey);
			Engine.Network.RxNetMessageBase.Write_int32(__data, losses);
			Engine.Network.RxNetMessageBase.Write_int32(__data, wins);
		}

		/// <summary>
		/// Reads result, tournamentKey, losses, wins, in the same order ToBinary writes them.
		/// </summary>
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
			result = Engine.Network.RxNetMessageBase.Read_int32(__data);
			tournamentKey = Engine.Network.RxNetMessageBase.Read_String(__data);
			losses = Engine.Network.RxNetMessageBase.Read_int32(__data);
			wins = Engine.Network.RxNetMessageBase.Read_int32(__data);
		}

		public override string ToString() {
			return "{ result = " + Engine.Network.RxNetMessageBase.NullableToString(result) + "; tournamentKey = " + Engine.Network.RxNetMessageBase.NullableToString(tournamentKey) + "; wins = " + Engine.Network.RxNetMessageBase.NullableToString(wins) + "; losses = " + Engine.Network.RxNetMessageBase.NullableToString(losses) + "; }";
		}

		public override bool Equals (object obj) {
			if (obj is Messages.tournament.RxTournamentCompleted) {
				return Equals((Messages.tournament.RxTournamentCompleted) obj);
			}
			return false;
		}

		public bool Equals (Messages.tournament.RxTournamentCompleted other) {
			if (!object.Equals (result, other.result)) {
				return false;
			}
			if (!object.Equals (tournamentKey, other.tournamentKey)) {
				return false;
			}
			if (!object.Equals (wins, other.wins)) {
				return false;
			}
			if (!object.Equals (losses, other.losses)) {
				return false;
			}
			return true;
		}

		public override int GetHashCode () {
			int result = 17;
			result = result * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.result);
			result = result * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(tournamentKey);
			result = result * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(wins);
			result = result * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(losses);
			return result;
		}

	}

	/// <summary>
	/// Aggregates the active tournament, the last tournament and a list of available tournament
	/// strings into one status payload.
	/// </summary>
	public class RxTournamentStatusMessage : Engine.Network.RxNetMessageBase, IEquatable<Messages.tournament.RxTournamentStatusMessage> {
		public const bool fixedSize = false;

		public const ushort messageId = 45878;

		/// <summary>
		/// Both RxTournament fields are filled in place by FromBinary, so they depend on these
		/// initializers.
		/// </summary>
		public Messages.tournament.RxTournament activeTournament = new Messages.tournament.RxTournament();

		public Messages.tournament.RxTournament lastTournament = new Messages.tournament.RxTournament();

		/// <summary>
		/// Replaced as a whole on read by the list that Read_String_array returns.
		/// </summary>
		public List<string> availableTournaments = new List<string>();

public RxTournamentStatusMessage () {
}
		public override bool IsFixedSize {
			get {
				return false;
			}
		}

		public override int GetBinarySize (System.DateTime __referenceDate) {
			// Sums the sizes of both tournament records, each including its battles, and the size
			// of the string array.
			return (activeTournament.GetBinarySize (__referenceDate) + lastTournament.GetBinarySize (__referenceDate) + Engine.Network.RxNetMessageBase.GetSize_String_array (availableTournaments));
		}

		public override ushort Id {
			get {
				return messageId;
			}
		}

		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
			// The order is activeTournament, lastTournament, availableTournaments. Because the
			// records vary in length, each read depends on the previous one consuming exactly its
			// own bytes.
			activeTournament.ToBinary(__data, __referenceDate);
			lastTournament.ToBinary(__data, __referenceDate);
			Engine.Network.RxNetMessageBase.Write_String_array(__data, availableTournaments);
		}

		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
			activeTournament.FromBinary(__data, __referenceDate);
			lastTournament.FromBinary(__data, __referenceDate);
			availableTournaments = Engine.Network.RxNetMessageBase.Read_String_array(__data);
		}

		public override string ToString() {
			return "{ activeTournament = " + Engine.Network.RxNetMessageBase.NullableToString(activeTournament) + "; lastTournament = " + Engine.Network.RxNetMessageBase.NullableToString(lastTournament) + "; availableTournaments = " + Engine.Network.RxNetMessageBase.NullableToString(availableTournaments) + "; }";
		}

		public override bool Equals (object obj) {
			if (obj is Messages.tournament.RxTournamentStatusMessage) {
				return Equals((Messages.tournament.RxTournamentStatusMessage) obj);
			}
			return false;
		}

		public bool Equals (Messages.tournament.RxTournamentStatusMessage other) {
			if (!object.Equals (activeTournament, other.activeTournament)) {
				return false;
			}
			if (!object.Equals (lastTournament, other.lastTournament)) {
				return false;
			}
			// The string list goes through the base class's two-argument Equals, as the battle
			// list does in RxTournament.
			if (!RxNetMessageBase.Equals (availableTournaments, other.availableTournaments)) {
				return false;
			}
			return true;
		}

		public override int GetHashCode () {
			// Mixes the same three fields, in the same order, that Equals compares, using the 17
			// and 23 scheme seen above.
			int result = 17;
			result = result * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(activeTournament);
			result = result * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(lastTournament);
			result = result * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(availableTournaments);
			return result;
		}

	}


}
