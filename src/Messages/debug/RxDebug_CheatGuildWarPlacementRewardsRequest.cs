using System;
using System.IO;
using Engine.Network;

namespace Messages.debug
{
	/// <summary>
	/// Client message to give guild war placement rewards.  Invokes RewardZoneOccupier and RewardZoneParticipant
    /// depending on the length of the list.  If the list contains more than 1 item it will call RewardZoneOccupier
    /// with the reward items contained in each one of the list items and the correct participation percentage.
	/// </summary>
	public class RxDebug_CheatGuildWarPlacementRewardsRequest : RxNetMessageBase, IEquatable<RxDebug_CheatGuildWarPlacementRewardsRequest>
	{
		/// <summary>
		/// Which place to give the reward to where 1 is the 1st place occupier, 2 the 2nd place occupier, etc...
        /// No other numbers are accepted.  Invokes RewardZoneOccupier and RewardZoneParticipant depending on the length of the list.  If the list contains more than 1 item it will call RewardZoneOccupier with the reward items contained in each one of the list items and the correct participation percentage.
		/// </summary>
		public int place;
		
		public const ushort messageId = 55534;
		
		public RxDebug_CheatGuildWarPlacementRewardsRequest()
		{
		}
		
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		public const bool fixedSize = true;
		
		/// <summary>
		/// place is one int32, so the message is always four bytes whatever its value. No list
		/// travels in this message.
		/// </summary>
		public const int binarySize = 4;
		
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}
		
		public override ushort Id
		{
			get { return messageId; }
		}
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// The summary limits place to 1, 2 and so on, but nothing here checks that. Zero or
			// negative values are sent as given.
			Write_int32(__data, place);
		}
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			place = Read_int32(__data);
		}
		
		public override string ToString()
		{
			return "{ "
				+ "place = " + RxNetMessageBase.NullableToString(place)
				+ "; }";
		}
		
		public override bool Equals(object obj)
		{
			return obj is RxDebug_CheatGuildWarPlacementRewardsRequest
				&& Equals((RxDebug_CheatGuildWarPlacementRewardsRequest) obj);
		}
		
		public bool Equals(RxDebug_CheatGuildWarPlacementRewardsRequest other)
		{
			if(!object.Equals(place, other.place)) { return false; }
			
			return true;
		}
		
		public override int GetHashCode()
		{
			int result = 17;
			// Hash and Equals both depend on place alone, so two requests for the same place
			// compare and hash equal.
			result = result*23 + RxNetMessageBase.NullableGetHashCode(place);
			return result;
		}
	}
}
