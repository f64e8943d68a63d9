// Generated code, do not modify!

using Engine.Network;
using Messages.message;
using Messages.mission;
using System.IO;
using System;
using System.Collections.Generic;

namespace Messages.debug
{
	/// <summary>
	/// Debug reply with id 45536 laid out as the base response content, then a nested
	/// RxMission_MissionInfo, then an RxGukey array of character ids. Sizing, writing and reading
	/// all follow that order. missionInfo is filled in place during reading, while characterIDs is
	/// replaced with a new list.
	/// </summary>
	public class RxDebug_PlayDebugMissionResponse : RxServerResponse, IEquatable<RxDebug_PlayDebugMissionResponse>
	{
		public const ushort messageId = 45536;
		public const bool fixedSize = false;
		public override bool IsFixedSize { get { return false; } }
		/// <summary>
		/// Created up front because GetBinarySize, ToBinary and FromBinary all call methods on it
		/// directly. FromBinary fills this existing object rather than creating one, so it must not
		/// be null when any of them runs.
		/// </summary>
		public RxMission_MissionInfo missionInfo = new RxMission_MissionInfo();
		public List<RxGukey> characterIDs = new List<RxGukey>();

		public RxDebug_PlayDebugMissionResponse()
		{
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			int size = base.GetBinarySize(__referenceDate);
			// The nested object reports its own size with the same reference date.
			size += missionInfo.GetBinarySize(__referenceDate);
			size += GetSize_RxGukey_array(characterIDs);

			return size;
		}

		/// <summary>
		/// Literal 45536, matching messageId.
		/// </summary>
		public override ushort Id { get { return 45536; } }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			missionInfo.ToBinary(__data, __referenceDate);
			Write_RxGukey_array(__data, characterIDs);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			// Reads into the existing missionInfo. The order base, missionInfo, characterIDs must
			// match ToBinary exactly.
			missionInfo.FromBinary(__data, __referenceDate);
			characterIDs = Read_RxGukey_array(__data);
		}

		public override string ToString()
		{
			string s = "{ " + base.ToString();
			
			s += "missionInfo = " + NullableToString(missionInfo);
			s += "; ";

			s += "characterIDs = " + NullableToString(characterIDs);
			s += "; ";

			s += "}";
			
			return s;
		}

		public override bool Equals(object obj)
		{
			return obj is RxDebug_PlayDebugMissionResponse ? Equals((RxDebug_PlayDebugMissionResponse) obj) : false;
		}

		public bool Equals(RxDebug_PlayDebugMissionResponse other)
		{
			if (!base.Equals(other))
				return false;

			// missionInfo is compared with object.Equals, so the result depends on
			// RxMission_MissionInfo's own Equals.
			if (!object.Equals(missionInfo, other.missionInfo))
				return false;

			if (!RxNetMessageBase.Equals(characterIDs, other.characterIDs))
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			int hash = base.GetHashCode();
			// Hash is ((base * 23) + h(missionInfo)) * 23 + h(characterIDs).
			hash = hash * 23 + NullableGetHashCode(missionInfo);
			hash = hash * 23 + NullableGetHashCode(characterIDs);
            
			return hash;
		}
	}
}
