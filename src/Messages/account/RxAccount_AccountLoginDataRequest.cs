/*
 * Account message with ID 62020 and no payload: it is fixed-size with a binary size of 0, reading
 * and writing touch no bytes, and every instance is equal to every other and has the same hash.
 */
using System;
using System.IO;

using Engine.Network;

namespace Messages.account {
/**
* @brief {"category":"account","generate_class":"true"}
* @binary {"id":"62020","fixed_size":true,"endianness":"little","generate_class":"true"}
*/

public class RxAccount_AccountLoginDataRequest : RxNetMessageBase, IEquatable<RxAccount_AccountLoginDataRequest> {
	public const ushort messageId = 62020;
	public const int binarySize = 0;
	public const bool fixedSize = true;
	
	public override bool IsFixedSize { get { return fixedSize; } }
	public override int GetBinarySize(DateTime __referenceDate) { return binarySize; }
	
	public override ushort Id { get { return messageId; } }






	/// <summary>
	/// Writes nothing, which matches binarySize being 0.
	/// </summary>
	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
	}
	/// <summary>
	/// Consumes no bytes, so the reader's position is unchanged.
	/// </summary>
	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {	
	}
	
	public override string ToString() {
		return "{ }";
	}
	public override bool Equals(System.Object obj) {
		if (obj is RxAccount_AccountLoginDataRequest) {
	        return Equals((RxAccount_AccountLoginDataRequest) obj);
	    }
	    return false;
	}

    /// <summary>
    /// Returns true without comparing anything because the class has no fields; the constant hash
    /// below keeps this consistent.
    /// </summary>
    public bool Equals(RxAccount_AccountLoginDataRequest other) {
		return true;
    }
	public override int GetHashCode() {
	    int hash = 17;
		return hash;
	}
}
}
