/*
 * Carries one string to the server. GetBinarySize, ToBinary and FromBinary each touch only
 * contributionOfferID, through the RxNetMessageBase string helpers. The size reported must
 * therefore match what Write_String emits, and Read_String must take back exactly those bytes. The
 * reference date is passed in but plays no part here.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.guild {
/// <summary>
/// Buys the guild contribution offer named by contributionOfferID.
/// </summary>
public class RxGuild_DoContributionRequest: RxNetMessageBase, IEquatable<RxGuild_DoContributionRequest> {

	public		const		ushort		messageId = 57480;


	public string	contributionOfferID;

	// Constants

	public	const		bool		fixedSize = false;

	public RxGuild_DoContributionRequest():base() {
	}

	public override bool IsFixedSize { get { return false; }}

	public override int GetBinarySize(DateTime __referenceDate) {
		int binarySize = 0;
		binarySize += RxNetMessageBase.GetSize_String(contributionOfferID);
		return binarySize;
	}

	public override ushort Id { get { return RxGuild_DoContributionRequest.messageId; }}

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		RxNetMessageBase.Write_String(__data, contributionOfferID);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		contributionOfferID = RxNetMessageBase.Read_String(__data);
	}

	public override string ToString() {
		string ret = "{";
		ret += " contributionOfferID = " + RxNetMessageBase.NullableToString(contributionOfferID) + ";";
		ret += " }";
		return ret;
	}

	public override bool Equals(object obj) {
		if(obj is RxGuild_DoContributionRequest)
			return this.Equals((RxGuild_DoContributionRequest)obj);
		return false;
	}

	public bool Equals(RxGuild_DoContributionRequest other) {
		// object.Equals treats two null IDs as equal and compares any other pair by string value.
		if(!object.Equals(this.contributionOfferID, other.contributionOfferID))
			return false;
		return true;
	}

	public override int GetHashCode() {
		// Seed 17, then one step of times 23, so the result is 391 plus the hash that
		// NullableGetHashCode gives for the ID.
		int hash = 17;
		hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(contributionOfferID);
		return hash;
	}
}
}
