/*
 * Defines the PVP message set. Small or empty requests derive directly from RxNetMessageBase.
 * Responses derive from RxServerResponse, writing the base part first and then their own fields.
 * RxPVP_FullTeam is a nested value that the arena, tournament and team responses serialize inline
 * through its own ToBinary and FromBinary, and RxPVP_RefreshArenaOpponentResponse reuses the arena
 * response layout under a different Id. In every class, FromBinary must read fields in exactly the
 * order ToBinary writes them, and GetBinarySize must add up the same fields.
 */
using System;
using System.IO;

namespace Messages.pvp
{
	/// <summary>
	/// A request with no payload: its size is zero, both serialization methods do nothing, and it
	/// is identified by its Id alone.
	/// </summary>
	public class RxPVP_BladeTurninRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxPVP_BladeTurninRequest>
	{
		public RxPVP_BladeTurninRequest()
         : base()
        {
			
		}
		
		public const ushort messageId = 30391;
		/// <summary>
		/// binarySize must stay equal to what GetBinarySize returns, and IsFixedSize must stay true
		/// while the payload stays empty.
		/// </summary>
		public const int binarySize = 0 + 0;
		public const bool fixedSize = true;
		
		public override bool IsFixedSize
		{
			get
			{
				return true;
			}
		}
		
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return 0 + 0;
		}
		
		public override ushort Id { get { return messageId; } }
		
		
		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
		}
		
		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
		}
		
		public override string ToString() { return "{ }"; }
		
		public override bool Equals(object obj)
		{
			if (obj is RxPVP_BladeTurninRequest)
			{
				return Equals((RxPVP_BladeTurninRequest) obj);
			}
			return false;
		}
		
		/// <summary>
		/// With no fields, any two instances compare equal. The null case is handled in
		/// Equals(object), because a null reference fails the is test there.
		/// </summary>
		public bool Equals(RxPVP_BladeTurninRequest other)
		{
			return true;
		}
		
		public override int GetHashCode()
		{
			// The bare seed 17 is the hash of every instance, which agrees with Equals returning
			// true for any pair.
			int __result = 17;
			return __result;
		}
	}
	
	public class RxPVP_BladeTurninResponse : Messages.message.RxServerResponse, System.IEquatable<RxPVP_BladeTurninResponse>
	{
		/// <summary>
		/// Starts as a new instance because FromBinary reads into the existing object rather than
		/// replacing it. If rewards were null, sizing, writing and reading would all throw.
		/// </summary>
		public Messages.reward.RxReward_RewardDefinition rewards = new Messages.reward.RxReward_RewardDefinition();

		public RxPVP_BladeTurninResponse()
         : base()
        {
			
		}
		
		public const ushort messageId = 17833;
		public const bool fixedSize = false;
		
		public override bool IsFixedSize
		{
			get
			{
				return false;
			}
		}
		
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			// The size is the base response size plus the nested reward size. The reference date
			// is passed through unchanged to both.
			return base.GetBinarySize(__referenceDate) + rewards.GetBinarySize(__referenceDate);
		}
		
		public override ushort Id { get { return messageId; } }
		
		
		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
			// The base part must come first on the wire, matching the read order in FromBinary.
			base.ToBinary(__data, __referenceDate);
			rewards.ToBinary(__data, __referenceDate);
		}
		
		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
			rewards.FromBinary(__data, __referenceDate);
		}
		
		public override string ToString() { return "{ " + base.ToString() + "rewards = " + NullableToString(rewards) + "; }"; }
		
		public override bool Equals(object obj)
		{
			if (obj is RxPVP_BladeTurninResponse)
			{
				return Equals((RxPVP_BladeTurninResponse) obj);
			}
			return false;
		}
		
		public bool Equals(RxPVP_BladeTurninResponse other)
		{
			// The cast makes overload resolution pick the base comparison for the RxServerResponse
			// part. The rewards check then uses object.Equals, which calls the reward object's own
			// Equals when both sides are non-null.
			if (!base.Equals((Messages.message.RxServerResponse)other))
			{
				return false;
			}
			if (!object.Equals(this.rewards, other.rewards))
			{
				return false;
			}
			return true;
		}
		
		public override int GetHashCode()
		{
			// Starting from base.GetHashCode() instead of 17 folds the base part into the hash,
			// mirroring the base check that Equals does first.
			int __result = base.GetHashCode();
			__result = __result * 23 + NullableGetHashCode(this.rewards);
			return __result;
		}
	}
	
	public class RxPVP_CheatArenaTrophiesRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxPVP_CheatArenaTrophiesRequest>
	{
		public System.Int32 amount;

		public RxPVP_CheatArenaTrophiesRequest()
         : base()
        {
			
		}
		
		public const ushort messageId = 7244;
		/// <summary>
		/// The 4 is the width of the int32 amount. GetBinarySize returns the same sum, so both must
		/// change together if a field is added.
		/// </summary>
		public const int binarySize = 4 + 0;
		public const bool fixedSize = true;
		
		public override bool IsFixedSize
		{
			get
			{
				return true;
			}
		}
		
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return 4 + 0;
		}
		
		public override ushort Id { get { return messageId; } }
		
		
		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
			// This is the only field, so the payload is exactly these 4 bytes.
			Write_int32(__data, amount);
		}
		
		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
			amount = Read_int32(__data);
		}
		
		public override string ToString() { return "{ amount = " + NullableToString(amount) + "; }"; }
		
		public override bool Equals(object obj)
		{
			if (obj is RxPVP_CheatArenaTrophiesRequest)
			{
				return Equals((RxPVP_CheatArenaTrophiesRequest) obj);
			}
			return false;
		}
		
		public bool Equals(RxPVP_CheatArenaTrophiesRequest other)
		{
			if (!object.Equals(this.amount, other.amount))
			{
				return false;
			}
			return true;
		}
		
		public override int GetHashCode()
		{
			int __result = 17;
			__result = __result * 23 + NullableGetHashCode(this.amount);
			return __result;
		}
	}
	
	public class RxPVP_CheatArenaTrophiesResponse : Messages.message.RxServerResponse, System.IEquatable<RxPVP_CheatArenaTrophiesResponse>
	{
		/// <summary>
		/// Has no fields beyond RxServerResponse: every method defers to the base, and only its Id,
		/// 25636, distinguishes it.
		/// </summary>
		public RxPVP_CheatArenaTrophiesResponse()
         : base()
        {
			
		}
		
		public const ushort messageId = 25636;
		public const bool fixedSize = false;
		
		public override bool IsFixedSize
		{
			get
			{
				return false;
			}
		}
		
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return base.GetBinarySize(__referenceDate);
		}
		
		public override ushort Id { get { return messageId; } }
		
		
		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
			base.ToBinary(__data, __referenceDate);
		}
		
		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
		}
		
		public override string ToString() { return "{ " + base.ToString() + "}"; }
		
		public override bool Equals(object obj)
		{
			if (obj is RxPVP_CheatArenaTrophiesResponse)
			{
				return Equals((RxPVP_CheatArenaTrophiesResponse) obj);
			}
			return false;
		}
		
		public bool Equals(RxPVP_CheatArenaTrophiesResponse other)
		{
			if (!base.Equals(other))
			{
				return false;
			}
			return true;
		}
		
		public override int GetHashCode()
		{
			int __result = base.GetHashCode();
			return __result;
		}
	}
	
	public class RxPVP_FullTeam : Engine.Network.RxNetMessageBase, System.IEquatable<RxPVP_FullTeam>
	{
		public System.Collections.Generic.List<RxGukey> heroRefs = new System.Collections.Generic.List<RxGukey>();
		public System.Collections.Generic.List<Messages.hero.RxItem_PlatformHeroItem> heroes = new System.Collections.Generic.List<Messages.hero.RxItem_PlatformHeroItem>();
		/// <summary>
		/// Sent as a single unsigned byte. ToBinary casts it to Byte and FromBinary casts the byte
		/// back, so only enum values from 0 to 255 survive the round trip.
		/// </summary>
		public RxPVP_TeamType teamType;

		public RxPVP_FullTeam()
         : base()
        {
			
		}
		
		/// <summary>
		/// This class has no messageId or Id override. The shown responses embed it inline through
		/// team.ToBinary and team.FromBinary.
		/// </summary>
		public const bool fixedSize = false;
		
		public override bool IsFixedSize
		{
			get
			{
				return false;
			}
		}
		
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			// The size is the two list sizes plus 1 for the teamType byte. Only the heroes list
			// needs the reference date.
			return GetSize_RxGukey_array(heroRefs) + GetSize_object_array(heroes, __referenceDate) + 1;
		}
		
		
		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
			// The wire order is heroes, then heroRefs, then teamType, which differs from the
			// declaration order. FromBinary reads in this same order.
			Write_object_array(__data, heroes, __referenceDate);
			Write_RxGukey_array(__data, heroRefs);
			Write_uint8(__data, (System.Byte)teamType);
		}
		
		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
			// The list fields are reassigned from the read helpers' return values rather than
			// filled in place. A list reference taken before the call may therefore no longer be
			// the field's value.
			heroes = Read_object_array<Messages.hero.RxItem_PlatformHeroItem>(__data, __referenceDate);
			heroRefs = Read_RxGukey_array(__data);
			teamType = (RxPVP_TeamType)Read_uint8(__data);
		}
		
		public override string ToString() { return "{ teamType = " + NullableToString(teamType) + "; heroRefs = " + NullableToString(heroRefs) + "; heroes = " + NullableToString(heroes) + "; }"; }
		
		public override bool Equals(object obj)
		{
			if (obj is RxPVP_FullTeam)
			{
				return Equals((RxPVP_FullTeam) obj);
			}
			return false;
		}
		
		public bool Equals(RxPVP_FullTeam other)
		{
			// A mismatched team type returns false before either list is compared.
			if (!object.Equals(this.teamType, other.teamType))
			{
				return false;
			}
			// The lists are compared item by item.
			if (!Engine.Network.RxNetMessageBase.Equals(this.heroRefs, other.heroRefs))
			{
				return false;
			}
			if (!Engine.Network.RxNetMessageBase.Equals(this.heroes, other.heroes))
			{
				return false;
			}
			return true;
		}
		
		public override int GetHashCode()
		{
			int __result = 17;
			// Hashing follows the same field order as Equals: teamType, heroRefs, heroes.
			__result = __result * 23 + NullableGetHashCode(this.teamType);
			// The list hash helpers hash the items, so lists that Equals finds equal hash alike.
			__result = __result * 23 + NullableGetHashCode(this.heroRefs);
			__result = __result * 23 + NullableGetHashCode(this.heroes);
			return __result;
		}
	}
	
	public class RxPVP_GetArenaOpponentRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxPVP_GetArenaOpponentRequest>
	{
		/// <summary>
		/// Another empty request: its size is 0, serialization does nothing, all instances compare
		/// equal and all hash to 17.
		/// </summary>
		public RxPVP_GetArenaOpponentRequest()
         : base()
        {
			
		}
		
		public const ushort messageId = 3155;
		public const int binarySize = 0 + 0;
		public const bool fixedSize = true;
		
		public override bool IsFixedSize
		{
			get
			{
				return true;
			}
		}
		
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return 0 + 0;
		}
		
		public override ushort Id { get { return messageId; } }
		
		
		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
		}
		
		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
		}
		
		public override string ToString() { return "{ }"; }
		
		public override bool Equals(object obj)
		{
			if (obj is RxPVP_GetArenaOpponentRequest)
			{
				return Equals((RxPVP_GetArenaOpponentRequest) obj);
			}
			return false;
		}
		
		public bool Equals(RxPVP_GetArenaOpponentRequest other)
		{
			return true;
		}
		
		public override int GetHashCode()
		{
			int __result = 17;
			return __result;
		}
	}
	
	public class RxPVP_GetArenaOpponentResponse : Messages.message.RxServerResponse, System.IEquatable<RxPVP_GetArenaOpponentResponse>
	{
		public System.Int32 refreshCost;
		/// <summary>
		/// opponent and team start as new instances because FromBinary reads into them in place.
		/// Setting either to null breaks sizing, writing and reading.
		/// </summary>
		public Messages.account.RxAccount_PlayerSummary opponent = new Messages.account.RxAccount_PlayerSummary();
		public RxPVP_FullTeam team = new RxPVP_FullTeam();

		public RxPVP_GetArenaOpponentResponse()
         : base()
        {
			
		}
		
		public const ushort messageId = 45769;
		public const bool fixedSize = false;
		
		public override bool IsFixedSize
		{
			get
			{
				return false;
			}
		}
		
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			// The trailing 4 counts the int32 refreshCost. opponent and team report their own
			// variable sizes.
			return base.GetBinarySize(__referenceDate) + opponent.GetBinarySize(__referenceDate) + team.GetBinarySize(__referenceDate) + 4;
		}
		
		public override ushort Id { get { return messageId; } }
		
		
		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
			base.ToBinary(__data, __referenceDate);
			// The wire order is refreshCost, team, opponent, not the declaration order. FromBinary
			// must keep this order, and RxPVP_RefreshArenaOpponentResponse inherits this layout.
			Write_int32(__data, refreshCost);
			team.ToBinary(__data, __referenceDate);
			opponent.ToBinary(__data, __referenceDate);
		}
		
		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
			refreshCost = Read_int32(__data);
			team.FromBinary(__data, __referenceDate);
			opponent.FromBinary(__data, __referenceDate);
		}
		
		public override string ToString() { return "{ " + base.ToString() + "opponent = " + NullableToString(opponent) + "; team = " + NullableToString(team) + "; refreshCost = " + NullableToString(refreshCost) + "; }"; }
		
		public override bool Equals(object obj)
		{
			if (obj is RxPVP_GetArenaOpponentResponse)
			{
				return Equals((RxPVP_GetArenaOpponentResponse) obj);
			}
			return false;
		}
		
		public bool Equals(RxPVP_GetArenaOpponentResponse other)
		{
			if (!base.Equals(other))
			{
				return false;
			}
			if (!object.Equals(this.opponent, other.opponent))
			{
				return false;
			}
			// For team, object.Equals calls RxPVP_FullTeam.Equals(object), which compares team
			// type, hero references and heroes by content.
			if (!object.Equals(this.team, other.team))
			{
				return false;
			}
			if (!object.Equals(this.refreshCost, other.refreshCost))
			{
				return false;
			}
			return true;
		}
		
		public override int GetHashCode()
		{
			int __result = base.GetHashCode();
			// Each step multiplies by 23, so the field order matters: swapping the opponent and
			// team hashes would generally change the result.
			__result = __result * 23 + NullableGetHashCode(this.opponent);
			__result = __result * 23 + NullableGetHashCode(this.team);
			__result = __result * 23 + NullableGetHashCode(this.refreshCost);
			return __result;
		}
	}
	
	public class RxPVP_GetPVPTeamRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxPVP_GetPVPTeamRequest>
	{
		public RxPVP_TeamType teamType;
		public System.String playerID;

		public RxPVP_GetPVPTeamRequest()
         : base()
        {
			
		}
		
		public const ushort messageId = 47245;
		public const bool fixedSize = false;
		
		public override bool IsFixedSize
		{
			get
			{
				return false;
			}
		}
		
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			// The 1 counts the teamType byte that follows the variable-length player ID.
			return GetSize_String(playerID) + 1;
		}
		
		public override ushort Id { get { return messageId; } }
		
		
		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
			// The string is written first, then the type byte; FromBinary reads them in the same
			// order.
			Write_String(__data, playerID);
			Write_uint8(__data, (System.Byte)teamType);
		}
		
		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
			playerID = Read_String(__data);
			teamType = (RxPVP_TeamType)Read_uint8(__data);
		}
		
		public override string ToString() { return "{ teamType = " + NullableToString(teamType) + "; playerID = " + NullableToString(playerID) + "; }"; }
		
		public override bool Equals(object obj)
		{
			if (obj is RxPVP_GetPVPTeamRequest)
			{
				return Equals((RxPVP_GetPVPTeamRequest) obj);
			}
			return false;
		}
		
		public bool Equals(RxPVP_GetPVPTeamRequest other)
		{
			if (!object.Equals(this.teamType, other.teamType))
			{
				return false;
			}
			if (!object.Equals(this.playerID, other.playerID))
			{
				return false;
			}
			return true;
		}
		
		public override int GetHashCode()
		{
			int __result = 17;
			__result = __result * 23 + NullableGetHashCode(this.teamType);
			__result = __result * 23 + NullableGetHashCode(this.playerID);
			return __result;
		}
	}
	
	public class RxPVP_GetPVPTeamResponse : Messages.message.RxServerResponse, System.IEquatable<RxPVP_GetPVPTeamResponse>
	{
		public System.String playerID;
		/// <summary>
		/// Read in place by FromBinary, so it must not be null before a read.
		/// </summary>
		public RxPVP_FullTeam team = new RxPVP_FullTeam();

		public RxPVP_GetPVPTeamResponse()
         : base()
        {
			
		}
		
		public const ushort messageId = 29813;
		public const bool fixedSize = false;
		
		public override bool IsFixedSize
		{
			get
			{
				return false;
			}
		}
		
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return base.GetBinarySize(__referenceDate) + GetSize_String(playerID) + team.GetBinarySize(__referenceDate);
		}
		
		public override ushort Id { get { return messageId; } }
		
		
		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
			base.ToBinary(__data, __referenceDate);
			Write_String(__data, playerID);
			// The team is written after playerID. Reading the team first would misalign every
			// field that follows.
			team.ToBinary(__data, __referenceDate);
		}
		
		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
			playerID = Read_String(__data);
			team.FromBinary(__data, __referenceDate);
		}
		
		public override string ToString() { return "{ " + base.ToString() + "playerID = " + NullableToString(playerID) + "; team = " + NullableToString(team) + "; }"; }
		
		public override bool Equals(object obj)
		{
			if (obj is RxPVP_GetPVPTeamResponse)
			{
				return Equals((RxPVP_GetPVPTeamResponse) obj);
			}
			return false;
		}
		
		public bool Equals(RxPVP_GetPVPTeamResponse other)
		{
			if (!base.Equals(other))
			{
				return false;
			}
			if (!object.Equals(this.playerID, other.playerID))
			{
				return false;
			}
			if (!object.Equals(this.team, other.team))
			{
				return false;
			}
			return true;
		}
		
		public override int GetHashCode()
		{
			int __result = base.GetHashCode();
			__result = __result * 23 + NullableGetHashCode(this.playerID);
			__result = __result * 23 + NullableGetHashCode(this.team);
			return __result;
		}
	}
	
	public class RxPVP_GetTournamentOpponentRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxPVP_GetTournamentOpponentRequest>
	{
		/// <summary>
		/// An empty request with the same pattern: its size is 0, serialization does nothing, all
		/// instances compare equal and all hash to 17.
		/// </summary>
		public RxPVP_GetTournamentOpponentRequest()
         : base()
        {
			
		}
		
		public const ushort messageId = 42971;
		public const int binarySize = 0 + 0;
		public const bool fixedSize = true;
		
		public override bool IsFixedSize
		{
			get
			{
				return true;
			}
		}
		
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return 0 + 0;
		}
		
		public override ushort Id { get { return messageId; } }
		
		
		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
		}
		
		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
		}
		
		public override string ToString() { return "{ }"; }
		
		public override bool Equals(object obj)
		{
			if (obj is RxPVP_GetTournamentOpponentRequest)
			{
				return Equals((RxPVP_GetTournamentOpponentRequest) obj);
			}
			return false;
		}
		
		public bool Equals(RxPVP_GetTournamentOpponentRequest other)
		{
			return true;
		}
		
		public override int GetHashCode()
		{
			int __result = 17;
			return __result;
		}
	}
	
	public class RxPVP_GetTournamentOpponentResponse : Messages.message.RxServerResponse, System.IEquatable<RxPVP_GetTournamentOpponentResponse>
	{
		public Messages.account.RxAccount_PlayerSummary opponent = new Messages.account.RxAccount_PlayerSummary();
		public RxPVP_FullTeam team = new RxPVP_FullTeam();

		public RxPVP_GetTournamentOpponentResponse()
         : base()
        {
			
		}
		
		public const ushort messageId = 11409;
		public const bool fixedSize = false;
		
		public override bool IsFixedSize
		{
			get
			{
				return false;
			}
		}
		
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			// Unlike the arena response, there is no extra 4 here because this response has no
			// refreshCost field.
			return base.GetBinarySize(__referenceDate) + opponent.GetBinarySize(__referenceDate) + team.GetBinarySize(__referenceDate);
		}
		
		public override ushort Id { get { return messageId; } }
		
		
		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
			base.ToBinary(__data, __referenceDate);
			// team precedes opponent on the wire, the reverse of the declaration order. FromBinary
			// mirrors this.
			team.ToBinary(__data, __referenceDate);
			opponent.ToBinary(__data, __referenceDate);
		}
		
		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
			team.FromBinary(__data, __referenceDate);
			opponent.FromBinary(__data, __referenceDate);
		}
		
		public override string ToString() { return "{ " + base.ToString() + "opponent = " + NullableToString(opponent) + "; team = " + NullableToString(team) + "; }"; }
		
		public override bool Equals(object obj)
		{
			if (obj is RxPVP_GetTournamentOpponentResponse)
			{
				return Equals((RxPVP_GetTournamentOpponentResponse) obj);
			}
			return false;
		}
		
		public bool Equals(RxPVP_GetTournamentOpponentResponse other)
		{
			if (!base.Equals(other))
			{
				return false;
			}
			if (!object.Equals(this.opponent, other.opponent))
			{
				return false;
			}
			if (!object.Equals(this.team, other.team))
			{
				return false;
			}
			return true;
		}
		
		public override int GetHashCode()
		{
			int __result = base.GetHashCode();
			__result = __result * 23 + NullableGetHashCode(this.opponent);
			__result = __result * 23 + NullableGetHashCode(this.team);
			return __result;
		}
	}
	
	public class RxPVP_RefreshArenaOpponentRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxPVP_RefreshArenaOpponentRequest>
	{
		/// <summary>
		/// An empty request with the same pattern: its size is 0, serialization does nothing, all
		/// instances compare equal and all hash to 17.
		/// </summary>
		public RxPVP_RefreshArenaOpponentRequest()
         : base()
        {
			
		}
		
		public const ushort messageId = 22594;
		public const int binarySize = 0 + 0;
		public const bool fixedSize = true;
		
		public override bool IsFixedSize
		{
			get
			{
				return true;
			}
		}
		
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return 0 + 0;
		}
		
		public override ushort Id { get { return messageId; } }
		
		
		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
		}
		
		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
		}
		
		public override string ToString() { return "{ }"; }
		
		public override bool Equals(object obj)
		{
			if (obj is RxPVP_RefreshArenaOpponentRequest)
			{
				return Equals((RxPVP_RefreshArenaOpponentRequest) obj);
			}
			return false;
		}
		
		public bool Equals(RxPVP_RefreshArenaOpponentRequest other)
		{
			return true;
		}
		
		public override int GetHashCode()
		{
			int __result = 17;
			return __result;
		}
	}
	
	public class RxPVP_RefreshArenaOpponentResponse : RxPVP_GetArenaOpponentResponse, System.IEquatable<RxPVP_RefreshArenaOpponentResponse>
	{
		/// <summary>
		/// Every serialization and equality method delegates to RxPVP_GetArenaOpponentResponse, so
		/// this message carries refreshCost, team and opponent in the same layout.
		/// </summary>
		public RxPVP_RefreshArenaOpponentResponse()
         : base()
        {
			
		}
		
		/// <summary>
		/// The new modifier hides the base constants instead of replacing them. The payload is
		/// identical to the base; only the Id, 29362 here versus 45769, tells the two apart.
		/// </summary>
		public new const ushort messageId = 29362;
		public new const bool fixedSize = false;
		
		public override bool IsFixedSize
		{
			get
			{
				return false;
			}
		}
		
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return base.GetBinarySize(__referenceDate);
		}
		
		/// <summary>
		/// Because the constant is hidden, the base Id would still return 45769. This override is
		/// what makes the message report 29362.
		/// </summary>
		public override ushort Id { get { return messageId; } }
		
		
		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
			base.ToBinary(__data, __referenceDate);
		}
		
		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
		}
		
		public override string ToString() { return "{ " + base.ToString() + "}"; }
		
		public override bool Equals(object obj)
		{
			if (obj is RxPVP_RefreshArenaOpponentResponse)
			{
				return Equals((RxPVP_RefreshArenaOpponentResponse) obj);
			}
			return false;
		}
		
		public bool Equals(RxPVP_RefreshArenaOpponentResponse other)
		{
			// This binds to the RxPVP_GetArenaOpponentResponse overload, which compares the base
			// response part, opponent, team and refreshCost.
			if (!base.Equals(other))
			{
				return false;
			}
			return true;
		}
		
		public override int GetHashCode()
		{
			int __result = base.GetHashCode();
			return __result;
		}
	}
	
	public class RxPVP_SetArenaOpponentTimeout : Engine.Network.RxNetMessageBase, System.IEquatable<RxPVP_SetArenaOpponentTimeout>
	{
		/// <summary>
		/// Encoded through the date helpers, which all receive __referenceDate. The class reports
		/// itself as not fixed-size.
		/// </summary>
		public System.DateTime timeToExpire;

		public RxPVP_SetArenaOpponentTimeout()
         : base()
        {
			
		}
		
		public const ushort messageId = 43730;
		public const bool fixedSize = false;
		
		public override bool IsFixedSize
		{
			get
			{
				return false;
			}
		}
		
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			// The size is computed from both the stored date and the reference date, so it is not
			// a constant.
			return GetSize_RxDate(timeToExpire, __referenceDate);
		}
		
		public override ushort Id { get { return messageId; } }
		
		
		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
			Write_RxDate(__data, timeToExpire, __referenceDate);
		}
		
		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
			timeToExpire = Read_RxDate(__data, __referenceDate);
		}
		
		public override string ToString() { return "{ timeToExpire = " + NullableToString(timeToExpire) + "; }"; }
		
		public override bool Equals(object obj)
		{
			if (obj is RxPVP_SetArenaOpponentTimeout)
			{
				return Equals((RxPVP_SetArenaOpponentTimeout) obj);
			}
			return false;
		}
		
		public bool Equals(RxPVP_SetArenaOpponentTimeout other)
		{
			// DateTime equality compares ticks only, so two times with equal ticks but different
			// Kind values count as equal.
			if (!object.Equals(this.timeToExpire, other.timeToExpire))
			{
				return false;
			}
			return true;
		}
		
		public override int GetHashCode()
		{
			int __result = 17;
			// One field mixed from the seed: 391 plus the date's hash.
			__result = __result * 23 + NullableGetHashCode(this.timeToExpire);
			return __result;
		}
	}
}
