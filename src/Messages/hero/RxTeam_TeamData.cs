/*
 * Carries a team as an RxGukey identifier, a name, and two lists of RxGukey keys for heroes and
 * ships, and converts it to and from bytes. It derives directly from RxNetMessageBase and writes
 * no base fields. The wire order is heroes, teamID, ships, teamName, which differs from the
 * declaration order. FromBinary reads in that same order.
 */
using System;
using System.IO;
using Engine.Network;
namespace Messages.hero
{
	public class RxTeam_TeamData : RxNetMessageBase, System.IEquatable<RxTeam_TeamData>
	{
		public RxGukey teamID;

		public string teamName;

		public System.Collections.Generic.List<RxGukey> heroes = new System.Collections.Generic.List<RxGukey>();

		public System.Collections.Generic.List<RxGukey> ships = new System.Collections.Generic.List<RxGukey>();

		public const bool fixedSize = false;
		public RxTeam_TeamData()
		{
		}

		public override bool IsFixedSize
		{
			get
			{
				return fixedSize;
			}
		}
		public override int GetBinarySize(DateTime __referenceDate)
		{
			// Sizes the name and both key lists with helpers. The added 16 matches the single
			// RxGukey, teamID, which is the only written field not sized by a helper.
			return RxNetMessageBase.GetSize_String(this.teamName) + RxNetMessageBase.GetSize_RxGukey_array(this.heroes) + RxNetMessageBase.GetSize_RxGukey_array(this.ships) + 16;
		}
		

		public override void ToBinary (BinaryWriter __data, System.DateTime __referenceDate)
		{
			// teamID sits between two variable-length lists. The reader can only find it if
			// Read_RxGukey_array consumes exactly the bytes Write_RxGukey_array produced.
			RxNetMessageBase.Write_RxGukey_array(__data, this.heroes);
			RxNetMessageBase.Write_RxGukey(__data, this.teamID);
			RxNetMessageBase.Write_RxGukey_array(__data, this.ships);
			RxNetMessageBase.Write_String(__data, this.teamName);
		}

		public override void FromBinary (BinaryReader __data, DateTime __referenceDate)
		{
			// Each list is replaced by the reader's result, which drops the empty lists the field
			// initializers created.
			this.heroes = RxNetMessageBase.Read_RxGukey_array(__data);
			this.teamID = RxNetMessageBase.Read_RxGukey(__data);
			this.ships = RxNetMessageBase.Read_RxGukey_array(__data);
			this.teamName = RxNetMessageBase.Read_String(__data);
		}

		public override string ToString()
		{
			return "{ teamID = " + RxNetMessageBase.NullableToString(this.teamID) + "; teamName = " + RxNetMessageBase.NullableToString(this.teamName) + "; heroes = " + RxNetMessageBase.NullableToString<RxGukey>(this.heroes) + "; ships = " + RxNetMessageBase.NullableToString<RxGukey>(this.ships) + "; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is Messages.hero.RxTeam_TeamData)
			{
				return this.Equals((Messages.hero.RxTeam_TeamData) obj);
			}
			return false;
		}

		/// <summary>
		/// Unlike Equals(object), a null other throws when other.teamID is read. heroes and ships
		/// compare item by item.
		/// </summary>
		public bool Equals(RxTeam_TeamData other)
		{
			if (!object.Equals(this.teamID, other.teamID))
				return false;
			if (!object.Equals(this.teamName, other.teamName))
				return false;
			if (!RxNetMessageBase.Equals(this.heroes, other.heroes))
				return false;
			if (!RxNetMessageBase.Equals(this.ships, other.ships))
				return false;
			return true;
		}

		public override int GetHashCode()
		{
			// Starts at 17 because there is no base part to fold in. Each field is then mixed in
			// with multiplier 23, in the order Equals compares them.
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.teamID);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.teamName);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.heroes);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.ships);
			return hash;
		}

	}
}
