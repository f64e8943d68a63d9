/*
 * Defines network messages and embedded records for friend hero listings, guild-war login and
 * defense healing, and leaderboard deletions, each converting its public fields to and from a
 * binary stream. In every type, GetBinarySize, ToBinary and FromBinary cover the same fields, and
 * the write and read orders match, so the precomputed size agrees with the bytes written and a
 * reader consumes exactly what the writer produced. Types derived from RxServerResponse handle the
 * inherited part first in every method, then their own fields. Date fields are encoded against a
 * caller-supplied reference date, so writer and reader must pass the same one.
 */
namespace Messages.friends {
	/// <summary>
	/// A request with no payload carries only its id: the size is 0, nothing is written or read,
	/// and any two instances are equal.
	/// </summary>
	public class RxFriends_ListRepresentativeHeroesRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxFriends_ListRepresentativeHeroesRequest> {
	
		public const ushort messageId = 51835;
		public const int binarySize = 0;
		public const bool fixedSize = true;
		
		public override bool IsFixedSize { get { return true; } }
		
		/// <summary>
		/// Always 0 because there are no fields; the reference date goes unused.
		/// </summary>
		public override int GetBinarySize (System.DateTime __referenceDate)
		{
			return 0;
		}
		
		public override ushort Id { get { return messageId; } }
	
		/// <summary>
		/// Writes nothing, so FromBinary has nothing to read and the two stay in step trivially.
		/// </summary>
		public override void ToBinary (System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
		}
	
		public override void FromBinary (System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
		}
	
		public override string ToString()
		{
			return "{ " + "}";
		}
	
		public override bool Equals (object obj)
		{
			// A null or a different type fails the is test and yields false; otherwise the cast
			// hands over to the typed overload.
			if (obj is RxFriends_ListRepresentativeHeroesRequest) return this.Equals ((RxFriends_ListRepresentativeHeroesRequest)obj);
			else return false;
		}
	
		/// <summary>
		/// With no fields to compare, every instance equals every other, which is why GetHashCode
		/// below can return a constant.
		/// </summary>
		public bool Equals (RxFriends_ListRepresentativeHeroesRequest other)
		{
			return true;
		}
	
		 public override int GetHashCode ()
		{
			// Constant 17, the same seed the other types use before folding in their fields, so
			// every equal instance shares this hash.
			int hash = 17;
			return hash;
		}
	}
}

namespace Messages.friends {
	/// <summary>
	/// Response listing representative heroes: the inherited response fields come first on the
	/// wire, followed by the heroes array.
	/// </summary>
	public class RxFriends_ListRepresentativeHeroesResponse : Messages.message.RxServerResponse, System.IEquatable<RxFriends_ListRepresentativeHeroesResponse> {
	
		public const ushort messageId = 49826;
		public const bool fixedSize = false;
		
		/// <summary>
		/// Starts as an empty list so a freshly built response serializes an empty array;
		/// FromBinary replaces this list with the one the helper returns instead of filling it.
		/// </summary>
		public System.Collections.Generic.List<RxFriends_RepresentativeHeroInfo> heroes = new System.Collections.Generic.List<RxFriends_RepresentativeHeroInfo>();
		
		public override bool IsFixedSize { get { return false; } }
		
		public override int GetBinarySize (System.DateTime __referenceDate)
		{
			// The reference date is passed on because the size of each
			// RxFriends_RepresentativeHeroInfo includes a date encoded against it.
			return base.GetBinarySize (__referenceDate) + Engine.Network.RxNetMessageBase.GetSize_object_array<RxFriends_RepresentativeHeroInfo> (this.heroes, __referenceDate);
		}
		
		public override ushort Id { get { return messageId; } }
	
		public override void ToBinary (System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			// The base part goes first here and is read first in FromBinary; swapping these two
			// steps in only one method would misalign every later field.
			base.ToBinary (__data, __referenceDate);
			Engine.Network.RxNetMessageBase.Write_object_array<RxFriends_RepresentativeHeroInfo> (__data, this.heroes, __referenceDate);
		}
	
		public override void FromBinary (System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			base.FromBinary (__data, __referenceDate);
			this.heroes = Engine.Network.RxNetMessageBase.Read_object_array<RxFriends_RepresentativeHeroInfo> (__data, __referenceDate);
		}
	
		public override string ToString()
		{
			return "{ " + base.ToString() + "heroes = " + Engine.Network.RxNetMessageBase.NullableToString<RxFriends_RepresentativeHeroInfo> (this.heroes) + "; " + "}";
		}
	
		public override bool Equals (object obj)
		{
			if (obj is RxFriends_ListRepresentativeHeroesResponse) return this.Equals ((RxFriends_ListRepresentativeHeroesResponse)obj);
			else return false;
		}
	
		/// <summary>
		/// Base equality runs first, so a mismatch in the inherited fields ends the check before
		/// the list is compared.
		/// </summary>
		public bool Equals (RxFriends_ListRepresentativeHeroesResponse other)
		{
			if (!base.Equals (other)) return false;
			if (!Engine.Network.RxNetMessageBase.Equals (this.heroes, other.heroes)) return false;
			return true;
		}
	
		 public override int GetHashCode ()
		{
			// Starts from the base hash instead of 17 so inherited fields count; each step
			// multiplies by 23 and adds the next field's hash, e.g. base hash 5 and list hash 2
			// give 5 * 23 + 2 = 117.
			int hash = base.GetHashCode();
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.heroes);
			return hash;
		}
	}
}

namespace Messages.friends {
	/// <summary>
	/// Element type of RxFriends_ListRepresentativeHeroesResponse.heroes; unlike the messages
	/// around it, it has no Id override.
	/// </summary>
	public class RxFriends_RepresentativeHeroInfo : Engine.Network.RxNetMessageBase, System.IEquatable<RxFriends_RepresentativeHeroInfo> {
	
		public const bool fixedSize = false;
		
		public RxGukey friendAccountGukey = new RxGukey();
		public Messages.hero.RxItem_PlatformHeroItem platformHero = new Messages.hero.RxItem_PlatformHeroItem();
		public System.DateTime lastUseDate = new System.DateTime();
		
		public override bool IsFixedSize { get { return false; } }
		
		public override int GetBinarySize (System.DateTime __referenceDate)
		{
			// The constant 16 is the fixed width of friendAccountGukey, matching the 32 added for
			// two gukeys further down; the nested hero and the date vary and report their own
			// sizes.
			return this.platformHero.GetBinarySize (__referenceDate) + Engine.Network.RxNetMessageBase.GetSize_RxDate (this.lastUseDate, __referenceDate) + 16;
		}
		
	
		/// <summary>
		/// Wire order is gukey, nested hero, then date; FromBinary must keep exactly this order.
		/// </summary>
		public override void ToBinary (System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			Engine.Network.RxNetMessageBase.Write_RxGukey (__data, this.friendAccountGukey);
			this.platformHero.ToBinary (__data, __referenceDate);
			Engine.Network.RxNetMessageBase.Write_RxDate (__data, this.lastUseDate, __referenceDate);
		}
	
		public override void FromBinary (System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			this.friendAccountGukey = Engine.Network.RxNetMessageBase.Read_RxGukey (__data);
			// Deserializes into the existing platformHero rather than replacing it, so that field
			// must be non-null here or the call throws; the gukey and date are reassigned instead.
			this.platformHero.FromBinary (__data, __referenceDate);
			this.lastUseDate = Engine.Network.RxNetMessageBase.Read_RxDate (__data, __referenceDate);
		}
	
		public override string ToString()
		{
			return "{ " + "friendAccountGukey = " + Engine.Network.RxNetMessageBase.NullableToString (this.friendAccountGukey) + "; " + "platformHero = " + Engine.Network.RxNetMessageBase.NullableToString (this.platformHero) + "; " + "lastUseDate = " + Engine.Network.RxNetMessageBase.NullableToString (this.lastUseDate) + "; " + "}";
		}
	
		public override bool Equals (object obj)
		{
			if (obj is RxFriends_RepresentativeHeroInfo) return this.Equals ((RxFriends_RepresentativeHeroInfo)obj);
			else return false;
		}
	
		/// <summary>
		/// object.Equals(a, b) treats two nulls as equal and one null as unequal before calling the
		/// field's own Equals; the DateTime is compared as a boxed value.
		/// </summary>
		public bool Equals (RxFriends_RepresentativeHeroInfo other)
		{
			if (!object.Equals (this.friendAccountGukey, other.friendAccountGukey)) return false;
			if (!object.Equals (this.platformHero, other.platformHero)) return false;
			if (!object.Equals (this.lastUseDate, other.lastUseDate)) return false;
			return true;
		}
	
		 public override int GetHashCode ()
		{
			int hash = 17;
			// Hashes the same three fields that Equals compares, in the same order, so adding a
			// field to one method means adding it to the other.
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.friendAccountGukey);
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.platformHero);
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.lastUseDate);
			return hash;
		}
	}
}

namespace Messages.guildwar {
	/// <summary>
	/// Wraps an RxGuildWar_HealDefenseRequest in originalRequest together with two gukeys, playerID
	/// and guildID.
	/// </summary>
	public class RxGuildWarServer_HealDefenseRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxGuildWarServer_HealDefenseRequest> {
	
		public const ushort messageId = 7598;
		public const bool fixedSize = false;
		
		public RxGukey playerID = new RxGukey();
		public RxGukey guildID = new RxGukey();
		/// <summary>
		/// Created up front because ToBinary and FromBinary call straight into it; FromBinary fills
		/// this instance in place.
		/// </summary>
		public RxGuildWar_HealDefenseRequest originalRequest = new RxGuildWar_HealDefenseRequest();
		
		public override bool IsFixedSize { get { return false; } }
		
		public override int GetBinarySize (System.DateTime __referenceDate)
		{
			// 32 bytes cover the two gukeys at 16 each; since originalRequest takes
			// GetSize_String(nodeID) + 4, the whole message is GetSize_String(nodeID) + 36.
			return this.originalRequest.GetBinarySize (__referenceDate) + 32;
		}
		
		public override ushort Id { get { return messageId; } }
	
		public override void ToBinary (System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			// Wire order is guildID, originalRequest, playerID, unlike the declaration and
			// ToString order; both gukeys have the same width, so swapping them on one side only
			// would decode without error but exchange player and guild.
			Engine.Network.RxNetMessageBase.Write_RxGukey (__data, this.guildID);
			this.originalRequest.ToBinary (__data, __referenceDate);
			Engine.Network.RxNetMessageBase.Write_RxGukey (__data, this.playerID);
		}
	
		public override void FromBinary (System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			this.guildID = Engine.Network.RxNetMessageBase.Read_RxGukey (__data);
			this.originalRequest.FromBinary (__data, __referenceDate);
			// Mirrors the write sequence: playerID is the last field in the stream.
			this.playerID = Engine.Network.RxNetMessageBase.Read_RxGukey (__data);
		}
	
		public override string ToString()
		{
			return "{ " + "originalRequest = " + Engine.Network.RxNetMessageBase.NullableToString (this.originalRequest) + "; " + "playerID = " + Engine.Network.RxNetMessageBase.NullableToString (this.playerID) + "; " + "guildID = " + Engine.Network.RxNetMessageBase.NullableToString (this.guildID) + "; " + "}";
		}
	
		public override bool Equals (object obj)
		{
			if (obj is RxGuildWarServer_HealDefenseRequest) return this.Equals ((RxGuildWarServer_HealDefenseRequest)obj);
			else return false;
		}
	
		/// <summary>
		/// Compares the nested request through its own Equals, then both gukeys; the order only
		/// decides which mismatch stops the check.
		/// </summary>
		public bool Equals (RxGuildWarServer_HealDefenseRequest other)
		{
			if (!object.Equals (this.originalRequest, other.originalRequest)) return false;
			if (!object.Equals (this.playerID, other.playerID)) return false;
			if (!object.Equals (this.guildID, other.guildID)) return false;
			return true;
		}
	
		 public override int GetHashCode ()
		{
			int hash = 17;
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.originalRequest);
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.playerID);
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.guildID);
			return hash;
		}
	}
}

namespace Messages.guildwar {
	/// <summary>
	/// Response that carries an RxGuildWar_HealDefenseRequest after the inherited response fields.
	/// </summary>
	public class RxGuildWarServer_HealDefenseResponse : Messages.message.RxServerResponse, System.IEquatable<RxGuildWarServer_HealDefenseResponse> {
	
		public const ushort messageId = 62556;
		public const bool fixedSize = false;
		
		public RxGuildWar_HealDefenseRequest originalRequest = new RxGuildWar_HealDefenseRequest();
		
		public override bool IsFixedSize { get { return false; } }
		
		public override int GetBinarySize (System.DateTime __referenceDate)
		{
			// The size is additive: a base part of B bytes and a nodeID string of size S give B +
			// S + 4.
			return base.GetBinarySize (__referenceDate) + this.originalRequest.GetBinarySize (__referenceDate);
		}
		
		public override ushort Id { get { return messageId; } }
	
		public override void ToBinary (System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			base.ToBinary (__data, __referenceDate);
			this.originalRequest.ToBinary (__data, __referenceDate);
		}
	
		public override void FromBinary (System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			base.FromBinary (__data, __referenceDate);
			// Reads into the existing originalRequest after the base part, matching the write
			// order.
			this.originalRequest.FromBinary (__data, __referenceDate);
		}
	
		public override string ToString()
		{
			return "{ " + base.ToString() + "originalRequest = " + Engine.Network.RxNetMessageBase.NullableToString (this.originalRequest) + "; " + "}";
		}
	
		public override bool Equals (object obj)
		{
			if (obj is RxGuildWarServer_HealDefenseResponse) return this.Equals ((RxGuildWarServer_HealDefenseResponse)obj);
			else return false;
		}
	
		public bool Equals (RxGuildWarServer_HealDefenseResponse other)
		{
			// base.Equals covers the RxServerResponse fields; this overload adds only
			// originalRequest.
			if (!base.Equals (other)) return false;
			if (!object.Equals (this.originalRequest, other.originalRequest)) return false;
			return true;
		}
	
		 public override int GetHashCode ()
		{
			int hash = base.GetHashCode();
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.originalRequest);
			return hash;
		}
	}
}

namespace Messages.guildwar {
	/// <summary>
	/// Login response carrying a war object and a list of defense messages; its layout and method
	/// bodies are the same as RxGuildWar_LoginResponse, and only messageId differs.
	/// </summary>
	public class RxGuildWarServer_LoginResponse : Messages.message.RxServerResponse, System.IEquatable<RxGuildWarServer_LoginResponse> {
	
		public const ushort messageId = 19416;
		public const bool fixedSize = false;
		
		public RxGuildWar_War war = new RxGuildWar_War();
		public System.Collections.Generic.List<RxGuildWar_DefenseMessage> messages = new System.Collections.Generic.List<RxGuildWar_DefenseMessage>();
		
		public override bool IsFixedSize { get { return false; } }
		
		public override int GetBinarySize (System.DateTime __referenceDate)
		{
			// Addition makes the sum order-free, but the write order in ToBinary is fixed and must
			// match FromBinary.
			return base.GetBinarySize (__referenceDate) + this.war.GetBinarySize (__referenceDate) + Engine.Network.RxNetMessageBase.GetSize_object_array<RxGuildWar_DefenseMessage> (this.messages, __referenceDate);
		}
		
		public override ushort Id { get { return messageId; } }
	
		public override void ToBinary (System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			base.ToBinary (__data, __referenceDate);
			// Messages are written before war even though war is declared first; ToString, Equals
			// and GetHashCode use declaration order, which does not affect the bytes.
			Engine.Network.RxNetMessageBase.Write_object_array<RxGuildWar_DefenseMessage> (__data, this.messages, __referenceDate);
			this.war.ToBinary (__data, __referenceDate);
		}
	
		public override void FromBinary (System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			base.FromBinary (__data, __referenceDate);
			this.messages = Engine.Network.RxNetMessageBase.Read_object_array<RxGuildWar_DefenseMessage> (__data, __referenceDate);
			// war is deserialized in place and must be non-null, whereas messages is replaced by
			// the list the helper returns.
			this.war.FromBinary (__data, __referenceDate);
		}
	
		public override string ToString()
		{
			return "{ " + base.ToString() + "war = " + Engine.Network.RxNetMessageBase.NullableToString (this.war) + "; " + "messages = " + Engine.Network.RxNetMessageBase.NullableToString<RxGuildWar_DefenseMessage> (this.messages) + "; " + "}";
		}
	
		public override bool Equals (object obj)
		{
			if (obj is RxGuildWarServer_LoginResponse) return this.Equals ((RxGuildWarServer_LoginResponse)obj);
			else return false;
		}
	
		public bool Equals (RxGuildWarServer_LoginResponse other)
		{
			if (!base.Equals (other)) return false;
			// war is compared through object.Equals and the list through the
			// RxNetMessageBase.Equals helper, since a List's own Equals is reference equality.
			if (!object.Equals (this.war, other.war)) return false;
			if (!Engine.Network.RxNetMessageBase.Equals (this.messages, other.messages)) return false;
			return true;
		}
	
		 public override int GetHashCode ()
		{
			int hash = base.GetHashCode();
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.war);
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.messages);
			return hash;
		}
	}
}

namespace Messages.guildwar {
	/// <summary>
	/// One defense record, serialized as an element of the messages list in both login responses;
	/// it has no Id override.
	/// </summary>
	public class RxGuildWar_DefenseMessage : Engine.Network.RxNetMessageBase, System.IEquatable<RxGuildWar_DefenseMessage> {
	
		public const bool fixedSize = false;
		
		public RxGukey messageID = new RxGukey();
		/// <summary>
		/// Unlike the gukeys and lists, nodeID starts as null; the string helpers size and encode
		/// whatever it holds.
		/// </summary>
		public string nodeID;
		public System.DateTime timestamp = new System.DateTime();
		public RxGukey attackerAccountID = new RxGukey();
		public System.Collections.Generic.List<RxGukey> attackerHeroIDs = new System.Collections.Generic.List<RxGukey>();
		public bool defenseSuccess;
		
		public override bool IsFixedSize { get { return false; } }
		
		public override int GetBinarySize (System.DateTime __referenceDate)
		{
			// 33 is two 16-byte gukeys plus one byte for defenseSuccess; with a nodeID of size S,
			// a date of size D and an ID array of size A, the record takes S + D + A + 33.
			return Engine.Network.RxNetMessageBase.GetSize_String (this.nodeID) + Engine.Network.RxNetMessageBase.GetSize_RxDate (this.timestamp, __referenceDate) + Engine.Network.RxNetMessageBase.GetSize_RxGukey_array (this.attackerHeroIDs) + 33;
		}
		
	
		public override void ToBinary (System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			// Wire order: attackerAccountID, messageID, defenseSuccess, attackerHeroIDs,
			// timestamp, nodeID. The two leading gukeys share a width, so reversing them on one
			// side only would swap the IDs silently.
			Engine.Network.RxNetMessageBase.Write_RxGukey (__data, this.attackerAccountID);
			Engine.Network.RxNetMessageBase.Write_RxGukey (__data, this.messageID);
			Engine.Network.RxNetMessageBase.Write_boolean (__data, this.defenseSuccess);
			Engine.Network.RxNetMessageBase.Write_RxGukey_array (__data, this.attackerHeroIDs);
			Engine.Network.RxNetMessageBase.Write_RxDate (__data, this.timestamp, __referenceDate);
			Engine.Network.RxNetMessageBase.Write_String (__data, this.nodeID);
		}
	
		public override void FromBinary (System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			this.attackerAccountID = Engine.Network.RxNetMessageBase.Read_RxGukey (__data);
			this.messageID = Engine.Network.RxNetMessageBase.Read_RxGukey (__data);
			this.defenseSuccess = Engine.Network.RxNetMessageBase.Read_boolean (__data);
			this.attackerHeroIDs = Engine.Network.RxNetMessageBase.Read_RxGukey_array (__data);
			this.timestamp = Engine.Network.RxNetMessageBase.Read_RxDate (__data, __referenceDate);
			// nodeID comes last, matching the write order; every field here is reassigned, none is
			// filled in place.
			this.nodeID = Engine.Network.RxNetMessageBase.Read_String (__data);
		}
	
		public override string ToString()
		{
			return "{ " + "messageID = " + Engine.Network.RxNetMessageBase.NullableToString (this.messageID) + "; " + "nodeID = " + Engine.Network.RxNetMessageBase.NullableToString (this.nodeID) + "; " + "timestamp = " + Engine.Network.RxNetMessageBase.NullableToString (this.timestamp) + "; " + "attackerAccountID = " + Engine.Network.RxNetMessageBase.NullableToString (this.attackerAccountID) + "; " + "attackerHeroIDs = " + Engine.Network.RxNetMessageBase.NullableToString<RxGukey> (this.attackerHeroIDs) + "; " + "defenseSuccess = " + Engine.Network.RxNetMessageBase.NullableToString (this.defenseSuccess) + "; " + "}";
		}
	
		public override bool Equals (object obj)
		{
			if (obj is RxGuildWar_DefenseMessage) return this.Equals ((RxGuildWar_DefenseMessage)obj);
			else return false;
		}
	
		/// <summary>
		/// All six fields are compared; the hero ID list uses the base-class helper rather than
		/// List.Equals, which compares references.
		/// </summary>
		public bool Equals (RxGuildWar_DefenseMessage other)
		{
			if (!object.Equals (this.messageID, other.messageID)) return false;
			if (!object.Equals (this.nodeID, other.nodeID)) return false;
			if (!object.Equals (this.timestamp, other.timestamp)) return false;
			if (!object.Equals (this.attackerAccountID, other.attackerAccountID)) return false;
			if (!Engine.Network.RxNetMessageBase.Equals (this.attackerHeroIDs, other.attackerHeroIDs)) return false;
			if (!object.Equals (this.defenseSuccess, other.defenseSuccess)) return false;
			return true;
		}
	
		 public override int GetHashCode ()
		{
			int hash = 17;
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.messageID);
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.nodeID);
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.timestamp);
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.attackerAccountID);
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.attackerHeroIDs);
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.defenseSuccess);
			return hash;
		}
	}
}

namespace Messages.guildwar {
	/// <summary>
	/// Request naming a node by nodeID together with an int nodeVersionNumber.
	/// </summary>
	public class RxGuildWar_HealDefenseRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxGuildWar_HealDefenseRequest> {
	
		public const ushort messageId = 22976;
		public const bool fixedSize = false;
		
		public string nodeID;
		/// <summary>
		/// Written as a four-byte int, the fixed part of GetBinarySize.
		/// </summary>
		public int nodeVersionNumber;
		
		public override bool IsFixedSize { get { return false; } }
		
		public override int GetBinarySize (System.DateTime __referenceDate)
		{
			// With GetSize_String(nodeID) equal to S, the message takes S + 4 bytes.
			return Engine.Network.RxNetMessageBase.GetSize_String (this.nodeID) + 4;
		}
		
		public override ushort Id { get { return messageId; } }
	
		public override void ToBinary (System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			// The int is written before the string, so it sits at a fixed offset at the start of
			// the body.
			Engine.Network.RxNetMessageBase.Write_int32 (__data, this.nodeVersionNumber);
			Engine.Network.RxNetMessageBase.Write_String (__data, this.nodeID);
		}
	
		public override void FromBinary (System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			this.nodeVersionNumber = Engine.Network.RxNetMessageBase.Read_int32 (__data);
			this.nodeID = Engine.Network.RxNetMessageBase.Read_String (__data);
		}
	
		public override string ToString()
		{
			return "{ " + "nodeID = " + Engine.Network.RxNetMessageBase.NullableToString (this.nodeID) + "; " + "nodeVersionNumber = " + Engine.Network.RxNetMessageBase.NullableToString (this.nodeVersionNumber) + "; " + "}";
		}
	
		public override bool Equals (object obj)
		{
			if (obj is RxGuildWar_HealDefenseRequest) return this.Equals ((RxGuildWar_HealDefenseRequest)obj);
			else return false;
		}
	
		public bool Equals (RxGuildWar_HealDefenseRequest other)
		{
			if (!object.Equals (this.nodeID, other.nodeID)) return false;
			if (!object.Equals (this.nodeVersionNumber, other.nodeVersionNumber)) return false;
			return true;
		}
	
		 public override int GetHashCode ()
		{
			int hash = 17;
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.nodeID);
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.nodeVersionNumber);
			return hash;
		}
	}
}

namespace Messages.guildwar {
	/// <summary>
	/// Response with no fields of its own: everything it sizes, writes, reads, compares and hashes
	/// comes from RxServerResponse.
	/// </summary>
	public class RxGuildWar_HealDefenseResponse : Messages.message.RxServerResponse, System.IEquatable<RxGuildWar_HealDefenseResponse> {
	
		public const ushort messageId = 54512;
		public const bool fixedSize = false;
		
		
		public override bool IsFixedSize { get { return false; } }
		
		public override int GetBinarySize (System.DateTime __referenceDate)
		{
			// Adds nothing to the base size; any new field here needs matching changes in
			// ToBinary, FromBinary, Equals and GetHashCode.
			return base.GetBinarySize (__referenceDate);
		}
		
		public override ushort Id { get { return messageId; } }
	
		public override void ToBinary (System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			base.ToBinary (__data, __referenceDate);
		}
	
		public override void FromBinary (System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			base.FromBinary (__data, __referenceDate);
		}
	
		public override string ToString()
		{
			return "{ " + base.ToString() + "}";
		}
	
		public override bool Equals (object obj)
		{
			if (obj is RxGuildWar_HealDefenseResponse) return this.Equals ((RxGuildWar_HealDefenseResponse)obj);
			else return false;
		}
	
		public bool Equals (RxGuildWar_HealDefenseResponse other)
		{
			if (!base.Equals (other)) return false;
			return true;
		}
	
		 public override int GetHashCode ()
		{
			int hash = base.GetHashCode();
			return hash;
		}
	}
}

namespace Messages.guildwar {
	/// <summary>
	/// Login request without payload, shaped like RxFriends_ListRepresentativeHeroesRequest and
	/// differing only in messageId.
	/// </summary>
	public class RxGuildWar_LoginRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxGuildWar_LoginRequest> {
	
		public const ushort messageId = 53526;
		public const int binarySize = 0;
		public const bool fixedSize = true;
		
		public override bool IsFixedSize { get { return true; } }
		
		public override int GetBinarySize (System.DateTime __referenceDate)
		{
			// 0 bytes, agreeing with binarySize and IsFixedSize.
			return 0;
		}
		
		public override ushort Id { get { return messageId; } }
	
		public override void ToBinary (System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
		}
	
		public override void FromBinary (System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
		}
	
		public override string ToString()
		{
			return "{ " + "}";
		}
	
		public override bool Equals (object obj)
		{
			if (obj is RxGuildWar_LoginRequest) return this.Equals ((RxGuildWar_LoginRequest)obj);
			else return false;
		}
	
		public bool Equals (RxGuildWar_LoginRequest other)
		{
			// Every instance equals every other, which matches the constant hash 17.
			return true;
		}
	
		 public override int GetHashCode ()
		{
			int hash = 17;
			return hash;
		}
	}
}

namespace Messages.guildwar {
	/// <summary>
	/// Same fields, order and bodies as RxGuildWarServer_LoginResponse; only messageId differs, so
	/// the two bodies are laid out identically on the wire.
	/// </summary>
	public class RxGuildWar_LoginResponse : Messages.message.RxServerResponse, System.IEquatable<RxGuildWar_LoginResponse> {
	
		public const ushort messageId = 52729;
		public const bool fixedSize = false;
		
		public RxGuildWar_War war = new RxGuildWar_War();
		public System.Collections.Generic.List<RxGuildWar_DefenseMessage> messages = new System.Collections.Generic.List<RxGuildWar_DefenseMessage>();
		
		public override bool IsFixedSize { get { return false; } }
		
		public override int GetBinarySize (System.DateTime __referenceDate)
		{
			return base.GetBinarySize (__referenceDate) + this.war.GetBinarySize (__referenceDate) + Engine.Network.RxNetMessageBase.GetSize_object_array<RxGuildWar_DefenseMessage> (this.messages, __referenceDate);
		}
		
		public override ushort Id { get { return messageId; } }
	
		public override void ToBinary (System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			base.ToBinary (__data, __referenceDate);
			// Same sequence as the other login response: the messages array, then war.
			Engine.Network.RxNetMessageBase.Write_object_array<RxGuildWar_DefenseMessage> (__data, this.messages, __referenceDate);
			this.war.ToBinary (__data, __referenceDate);
		}
	
		public override void FromBinary (System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			base.FromBinary (__data, __referenceDate);
			this.messages = Engine.Network.RxNetMessageBase.Read_object_array<RxGuildWar_DefenseMessage> (__data, __referenceDate);
			this.war.FromBinary (__data, __referenceDate);
		}
	
		public override string ToString()
		{
			return "{ " + base.ToString() + "war = " + Engine.Network.RxNetMessageBase.NullableToString (this.war) + "; " + "messages = " + Engine.Network.RxNetMessageBase.NullableToString<RxGuildWar_DefenseMessage> (this.messages) + "; " + "}";
		}
	
		public override bool Equals (object obj)
		{
			if (obj is RxGuildWar_LoginResponse) return this.Equals ((RxGuildWar_LoginResponse)obj);
			else return false;
		}
	
		/// <summary>
		/// Compares the same fields as the other login response, base first.
		/// </summary>
		public bool Equals (RxGuildWar_LoginResponse other)
		{
			if (!base.Equals (other)) return false;
			if (!object.Equals (this.war, other.war)) return false;
			if (!Engine.Network.RxNetMessageBase.Equals (this.messages, other.messages)) return false;
			return true;
		}
	
		 public override int GetHashCode ()
		{
			int hash = base.GetHashCode();
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.war);
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.messages);
			return hash;
		}
	}
}

namespace Messages.leaderboard {
	/// <summary>
	/// Leaderboard deletion entry made of three strings and a flag; it has no Id override and is
	/// serialized as an element of RxLeaderboardDeleteList.data.
	/// </summary>
	public class RxLeaderboardDelete : Engine.Network.RxNetMessageBase, System.IEquatable<RxLeaderboardDelete> {
	
		public const bool fixedSize = false;
		
		public string leaderboard;
		public string period;
		public string key;
		public bool sendAO;
		
		public override bool IsFixedSize { get { return false; } }
		
		public override int GetBinarySize (System.DateTime __referenceDate)
		{
			// One byte for sendAO plus the three variable strings; string sizes a, b and c give a
			// + b + c + 1.
			return Engine.Network.RxNetMessageBase.GetSize_String (this.leaderboard) + Engine.Network.RxNetMessageBase.GetSize_String (this.period) + Engine.Network.RxNetMessageBase.GetSize_String (this.key) + 1;
		}
		
	
		public override void ToBinary (System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			// Here the write order matches declaration order; the three strings share one
			// encoding, so swapping two of them on one side only would go unnoticed when decoding.
			Engine.Network.RxNetMessageBase.Write_String (__data, this.leaderboard);
			Engine.Network.RxNetMessageBase.Write_String (__data, this.period);
			Engine.Network.RxNetMessageBase.Write_String (__data, this.key);
			Engine.Network.RxNetMessageBase.Write_boolean (__data, this.sendAO);
		}
	
		public override void FromBinary (System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			this.leaderboard = Engine.Network.RxNetMessageBase.Read_String (__data);
			this.period = Engine.Network.RxNetMessageBase.Read_String (__data);
			this.key = Engine.Network.RxNetMessageBase.Read_String (__data);
			this.sendAO = Engine.Network.RxNetMessageBase.Read_boolean (__data);
		}
	
		public override string ToString()
		{
			return "{ " + "leaderboard = " + Engine.Network.RxNetMessageBase.NullableToString (this.leaderboard) + "; " + "period = " + Engine.Network.RxNetMessageBase.NullableToString (this.period) + "; " + "key = " + Engine.Network.RxNetMessageBase.NullableToString (this.key) + "; " + "sendAO = " + Engine.Network.RxNetMessageBase.NullableToString (this.sendAO) + "; " + "}";
		}
	
		public override bool Equals (object obj)
		{
			if (obj is RxLeaderboardDelete) return this.Equals ((RxLeaderboardDelete)obj);
			else return false;
		}
	
		public bool Equals (RxLeaderboardDelete other)
		{
			if (!object.Equals (this.leaderboard, other.leaderboard)) return false;
			if (!object.Equals (this.period, other.period)) return false;
			if (!object.Equals (this.key, other.key)) return false;
			if (!object.Equals (this.sendAO, other.sendAO)) return false;
			return true;
		}
	
		 public override int GetHashCode ()
		{
			int hash = 17;
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.leaderboard);
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.period);
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.key);
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.sendAO);
			return hash;
		}
	}
}

namespace Messages.leaderboard {
	/// <summary>
	/// Holds a list of RxLeaderboardDelete entries; its size, bytes, equality and hash are exactly
	/// those of that list.
	/// </summary>
	public class RxLeaderboardDeleteList : Engine.Network.RxNetMessageBase, System.IEquatable<RxLeaderboardDeleteList> {
	
		public const bool fixedSize = false;
		
		public System.Collections.Generic.List<RxLeaderboardDelete> data = new System.Collections.Generic.List<RxLeaderboardDelete>();
		
		public override bool IsFixedSize { get { return false; } }
		
		public override int GetBinarySize (System.DateTime __referenceDate)
		{
			// No fixed part: the size is only what the array helper reports; the reference date is
			// passed through although RxLeaderboardDelete does not use it.
			return Engine.Network.RxNetMessageBase.GetSize_object_array<RxLeaderboardDelete> (this.data, __referenceDate);
		}
		
	
		public override void ToBinary (System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			Engine.Network.RxNetMessageBase.Write_object_array<RxLeaderboardDelete> (__data, this.data, __referenceDate);
		}
	
		public override void FromBinary (System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			// Replaces data with the newly returned list instead of filling the existing one.
			this.data = Engine.Network.RxNetMessageBase.Read_object_array<RxLeaderboardDelete> (__data, __referenceDate);
		}
	
		public override string ToString()
		{
			return "{ " + "data = " + Engine.Network.RxNetMessageBase.NullableToString<RxLeaderboardDelete> (this.data) + "; " + "}";
		}
	
		public override bool Equals (object obj)
		{
			if (obj is RxLeaderboardDeleteList) return this.Equals ((RxLeaderboardDeleteList)obj);
			else return false;
		}
	
		public bool Equals (RxLeaderboardDeleteList other)
		{
			// Uses the helper rather than List.Equals, which would compare references only.
			if (!Engine.Network.RxNetMessageBase.Equals (this.data, other.data)) return false;
			return true;
		}
	
		 public override int GetHashCode ()
		{
			int hash = 17;
			// Gives 17 * 23 + list hash = 391 + list hash.
			hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode (this.data);
			return hash;
		}
	}
}
