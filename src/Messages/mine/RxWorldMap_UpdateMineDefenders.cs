/*
 * Two wire messages for moving defenders off a mine onto an airship. The request carries the mine
 * node, the defender list and the airship. The response adds a timed raid task after the common
 * server-response fields. Each class pairs a message id and a size calculation with ToBinary and
 * FromBinary, which must write and read the same fields in the same order. Equality and hashing
 * cover the same fields, so equal messages hash alike.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Messages.task;
using Messages.item;

namespace Messages.mine
{
	// <summary>
	// Submitted to remove defenders from a mine and add them to a new airship
	// </summary>
	public class RxWorldMap_UpdateMineDefendersRequest : Engine.Network.RxNetMessageBase, IEquatable<RxWorldMap_UpdateMineDefendersRequest>
	{
		public RxGukey nodeID;
		public List<RxGukey> defenders = new List<RxGukey>();
		public RxGukey airshipID;
		
		public const UInt16 messageId = 8827;
		public const Boolean fixedSize = false;
		
		
		public RxWorldMap_UpdateMineDefendersRequest()
		{
		}
		
		public override Boolean IsFixedSize { get { return fixedSize; } }
		
		public override Int32 GetBinarySize(DateTime __referenceDate)
		{
			// The constant 32 covers the two standalone RxGukey fields at 16 each, the same rate
			// the other requests in these messages use; only the defender list varies in length.
			return RxWorldMap_UpdateMineDefendersRequest.GetSize_RxGukey_array(defenders) + 32;
		}
		
		public override UInt16 Id { get { return messageId; } }
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// Wire order is defenders, airshipID, nodeID, which is not the declaration or ToString
			// order; FromBinary must read in exactly this sequence or every later field is
			// misparsed.
			Write_RxGukey_array(__data, defenders);
			Write_RxGukey(__data, airshipID);
			Write_RxGukey(__data, nodeID);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			// Assigns a freshly read list rather than filling the existing one, so a reference
			// taken to the old defenders list does not see the decoded items.
			defenders = Read_RxGukey_array(__data);
			airshipID = Read_RxGukey(__data);
			nodeID = Read_RxGukey(__data);
		}

		public override String ToString()
		{
			return "{ " + "nodeID = " + NullableToString(nodeID) + "; " + "defenders = " + NullableToString(defenders) + "; " + "airshipID = " + NullableToString(airshipID) + "; " + "}";
		}
		
		public override Boolean Equals(System.Object obj)
		{
			if (obj is RxWorldMap_UpdateMineDefendersRequest)
				return this.Equals((RxWorldMap_UpdateMineDefendersRequest)obj);
			return false;
		}
		
		public Boolean Equals(RxWorldMap_UpdateMineDefendersRequest other)
		{
			if (!System.Object.Equals(this.nodeID, other.nodeID)) return false;
			if (!Engine.Network.RxNetMessageBase.Equals(this.defenders, other.defenders)) return false;
			if (!System.Object.Equals(this.airshipID, other.airshipID)) return false;
			return true;
		}
		
		public override Int32 GetHashCode()
		{
			unchecked
			{
				// For field hashes a, b and c the result is ((17*23 + a)*23 + b)*23 + c; unchecked
				// lets overflow wrap instead of throwing.
				Int32 result = 17;
				result = result * 23 + NullableGetHashCode(nodeID);
				result = result * 23 + NullableGetHashCode(defenders);
				result = result * 23 + NullableGetHashCode(airshipID);
				return result;
			}
		}
	}
	
	// <summary>
	// The result of trying to update mine defenders (probably starting a new raid at this point)
	// </summary>
	public class RxWorldMap_UpdateMineDefendersResponse : Messages.message.RxServerResponse, IEquatable<RxWorldMap_UpdateMineDefendersResponse>
	{
		/// <summary>
		/// Allocated up front because ToBinary, FromBinary and GetBinarySize call into it directly;
		/// setting it to null makes them throw.
		/// </summary>
		public RxWorldMap_TimedTask raidTask = new RxWorldMap_TimedTask();
		
		public const UInt16 messageId = 3450;
		public const Boolean fixedSize = false;
		
		
		public RxWorldMap_UpdateMineDefendersResponse()
		{
		}
		
		public override Boolean IsFixedSize { get { return fixedSize; } }
		
		public override Int32 GetBinarySize(DateTime __referenceDate)
		{
			return base.GetBinarySize(__referenceDate) + raidTask.GetBinarySize(__referenceDate);
		}
		
		public override UInt16 Id { get { return messageId; } }
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// The base response fields go first and the raid task follows; FromBinary reads in the
			// same order.
			base.ToBinary(__data, __referenceDate);
			raidTask.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			raidTask.FromBinary(__data, __referenceDate);
		}

		public override String ToString()
		{
			return "{ " + base.ToString() + "raidTask = " + NullableToString(raidTask) + "; " + "}";
		}
		
		public override Boolean Equals(System.Object obj)
		{
			if (obj is RxWorldMap_UpdateMineDefendersResponse)
				return this.Equals((RxWorldMap_UpdateMineDefendersResponse)obj);
			return false;
		}
		
		public Boolean Equals(RxWorldMap_UpdateMineDefendersResponse other)
		{
			if (!base.Equals(other)) return false;
			if (!System.Object.Equals(this.raidTask, other.raidTask)) return false;
			return true;
		}
		
		public override Int32 GetHashCode()
		{
			unchecked
			{
				Int32 result = base.GetHashCode();
				result = result * 23 + NullableGetHashCode(raidTask);
				return result;
			}
		}
	}
}
