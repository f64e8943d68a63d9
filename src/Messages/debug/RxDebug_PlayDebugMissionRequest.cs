// Generated code, do not modify!

using Engine.Network;
using System.IO;
using System;
using System.Collections.Generic;

namespace Messages.debug
{
	/// <summary>
	/// Debug request with id 34678 carrying a mission name string followed by a list of RxGukey
	/// character ids. The size is the string size plus the key-array size. Writing and reading use
	/// that same order: name, then ids.
	/// </summary>
	public class RxDebug_PlayDebugMissionRequest : RxNetMessageBase, IEquatable<RxDebug_PlayDebugMissionRequest>
	{
		public string missionXMLname;
		/// <summary>
		/// Initialized empty so a new request serializes as an empty array; FromBinary swaps in the
		/// list it reads.
		/// </summary>
		public List<RxGukey> characterIDs = new List<RxGukey>();
		public const ushort messageId = 34678;
		public const bool fixedSize = false;
		public override bool IsFixedSize { get { return false; } }

		public RxDebug_PlayDebugMissionRequest()
		{
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			// Variable size, because both the string length and the id count change the total.
			return GetSize_String(missionXMLname) + GetSize_RxGukey_array(characterIDs);
		}

		/// <summary>
		/// Literal 34678, equal to messageId.
		/// </summary>
		public override ushort Id { get { return 34678; } }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			Write_String(__data, missionXMLname);
			Write_RxGukey_array(__data, characterIDs);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			missionXMLname = Read_String(__data);
			characterIDs = Read_RxGukey_array(__data);
		}

		public override string ToString()
		{
			string s = "{ ";
			
			s += "missionXMLname = " + NullableToString(missionXMLname);
			s += "; ";

			s += "characterIDs = " + NullableToString(characterIDs);
			s += "; ";

			s += "}";
			
			return s;
		}

		public override bool Equals(object obj)
		{
			return obj is RxDebug_PlayDebugMissionRequest ? Equals((RxDebug_PlayDebugMissionRequest) obj) : false;
		}

		public bool Equals(RxDebug_PlayDebugMissionRequest other)
		{
			if (!object.Equals(missionXMLname, other.missionXMLname))
				return false;

			// The id list goes through RxNetMessageBase.Equals instead of a reference check.
			if (!RxNetMessageBase.Equals(characterIDs, other.characterIDs))
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + NullableGetHashCode(missionXMLname);
			// For example, the hash is (17 * 23 + h(name)) * 23 + h(ids), which is (391 + h(name))
			// * 23 + h(ids).
			hash = hash * 23 + NullableGetHashCode(characterIDs);
            
			return hash;
		}
	}
}
