/*
 * Defines the server's reply that carries the player's teams. The base response fields are
 * serialized first and the team list after them, so ToBinary and FromBinary must keep that order,
 * and GetBinarySize must sum the same two parts. The size depends on how many teams there are, so
 * IsFixedSize is false.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;

namespace Messages.hero
{
	/// <summary>
	/// Reply to the hero login data request: the response base, then the player's teams.
	/// </summary>
	public class RxHero_HeroLoginDataResponse : Messages.message.RxServerResponse, IEquatable<RxHero_HeroLoginDataResponse>
	{
		public const ushort messageId = 21611;
		
		public const bool fixedSize = false;

		/// <summary>
		/// Starts empty so that a reply with no teams still serializes; FromBinary replaces it with
		/// the list that Read_object_array returns.
		/// </summary>
		public List<RxTeam_TeamData> teams = new List<RxTeam_TeamData>();

		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return base.GetBinarySize(__referenceDate) + GetSize_object_array<RxTeam_TeamData>(teams, __referenceDate);
		}

		public override UInt16 Id
		{
			get { return messageId; }
		}
		
		public RxHero_HeroLoginDataResponse() { }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			Write_object_array<RxTeam_TeamData>(__data, teams, __referenceDate);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			teams = Read_object_array<RxTeam_TeamData>(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " + base.ToString() +
			"teams = " + NullableToString<RxTeam_TeamData>(teams) +
			"; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxHero_HeroLoginDataResponse) return Equals((RxHero_HeroLoginDataResponse)obj);
			return false;
		}

		public bool Equals(RxHero_HeroLoginDataResponse other)
		{
			if (!base.Equals(other)) return false;
			if (!Equals(teams, other.teams)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			unchecked {
				// Seeds the hash from the base response so that base fields take part in the hash
				// just as they do in Equals.
				int hash = base.GetHashCode();
				hash = hash * 23 + NullableGetHashCode(teams);
				return hash;
			}
		}
	}
}
