/*
 * Holds one reward's identifier and two progress counters, and converts them to bytes and back for
 * the network layer. GetBinarySize, ToBinary and FromBinary must agree on field order and widths:
 * the two 32-bit counters come first, then the string. Equality and hashing compare all three
 * fields by value, so two decoded copies of the same status compare equal. Unlike the request
 * classes in this document, it defines no message id of its own.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.friends {
public class RxFriendsReferral_RewardStatus: RxNetMessageBase, IEquatable<RxFriendsReferral_RewardStatus> {

	public string	rewardId;
	public int	completeCount;
	public int	claimedCount;

	// Constants

	public	const		bool		fixedSize = false;

	public RxFriendsReferral_RewardStatus():base() {
	}

	public override bool IsFixedSize { get { return false; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		// The 8 covers the two int32 counters at 4 bytes each. Only the string's size depends on
		// its contents.
		int binarySize = 8;
		binarySize += RxNetMessageBase.GetSize_String(rewardId);
		return binarySize;
	}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		// The wire order is completeCount, claimedCount, rewardId, not the declaration order.
		// FromBinary reads in exactly this order.
		RxNetMessageBase.Write_int32(__data, completeCount);
		RxNetMessageBase.Write_int32(__data, claimedCount);
		RxNetMessageBase.Write_String(__data, rewardId);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		completeCount = RxNetMessageBase.Read_int32(__data);
		claimedCount = RxNetMessageBase.Read_int32(__data);
		rewardId = RxNetMessageBase.Read_String(__data);
	}

	public override string ToString() {
		string ret = "{";
		ret += " rewardId = " + RxNetMessageBase.NullableToString(rewardId) + ";";
		ret += " completeCount = " + RxNetMessageBase.NullableToString(completeCount) + ";";
		ret += " claimedCount = " + RxNetMessageBase.NullableToString(claimedCount) + ";";
		ret += " }";
		return ret;
	}

	public override bool Equals(object obj) {
		if(obj is RxFriendsReferral_RewardStatus)
			return this.Equals((RxFriendsReferral_RewardStatus)obj);
		return false;
	}

	public bool Equals(RxFriendsReferral_RewardStatus other) {
		if(!object.Equals(this.rewardId, other.rewardId))
			return false;
		if(!object.Equals(this.completeCount, other.completeCount))
			return false;
		if(!object.Equals(this.claimedCount, other.claimedCount))
			return false;
		return true;
	}

	public override int GetHashCode() {
		// Seeds the hash with 17 and folds in each field with a multiplier of 23, in the same
		// order that Equals checks them.
		int hash = 17;
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(rewardId);
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(completeCount);
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(claimedCount);
		return hash;
	}
}
}
