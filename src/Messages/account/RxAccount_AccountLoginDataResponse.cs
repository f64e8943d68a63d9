/*
 * Message 8447 wraps an RxAccount_AccountLoginData and an RxPermissions_PermissionsData and hands
 * serialization, equality, text and hashing to them. ToBinary writes the login data and then the
 * permissions data to the same stream with the same reference date. FromBinary reads them back in
 * that order into the existing instances.
 */
using System;
using System.IO;

using Engine.Network;

namespace Messages.account {
/**
* @brief {"category":"account","generate_class":"true"}
* @binary {"id":"8447","fixed_size":false,"endianness":"little","generate_class":"true"}
*/

public class RxAccount_AccountLoginDataResponse : RxNetMessageBase, IEquatable<RxAccount_AccountLoginDataResponse> {
	public const ushort messageId = 8447;
	
	public const bool fixedSize = false;
	
	public override bool IsFixedSize { get { return fixedSize; } }
	public override int GetBinarySize(DateTime __referenceDate) {
		return loginData.GetBinarySize(__referenceDate) +
				2; // 2 for message Id

	}

	/// <summary>
	/// Created up front so a new response can be sized and serialized at once; FromBinary fills
	/// this object in place instead of replacing it.
	/// </summary>
	public RxAccount_AccountLoginData  loginData = new  RxAccount_AccountLoginData ();

	public Messages.permissions.RxPermissions_PermissionsData  permissionsData = new Messages.permissions.RxPermissions_PermissionsData ();

	public override ushort Id { get { return messageId; } }


	/// <summary>
	/// The order matters: FromBinary reads loginData first, so the permissions bytes must come
	/// right after the login bytes.
	/// </summary>
	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		loginData.ToBinary(__data, __referenceDate);
		permissionsData.ToBinary(__data, __referenceDate);
	}
	/// <summary>
	/// Each nested FromBinary consumes exactly its own fields, which leaves the stream positioned
	/// for the next one.
	/// </summary>
	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {	
		loginData.FromBinary(__data, __referenceDate);
		permissionsData.FromBinary(__data, __referenceDate);

	}
	
	public override string ToString() {
		return "{ loginData = " + NullableToString(loginData) +
				"; permissionsData = " + NullableToString(permissionsData) +
				"; }";
	}
	public override bool Equals(System.Object obj) {
		if (obj is RxAccount_AccountLoginDataResponse) {
	        return Equals((RxAccount_AccountLoginDataResponse) obj);
	    }
	    return false;
	}

    /// <summary>
    /// System.Object.Equals treats two nulls as equal and one null as unequal; otherwise it calls
    /// the nested classes' overridden Equals, so the comparison covers their fields.
    /// </summary>
    public bool Equals(RxAccount_AccountLoginDataResponse other) {
		if (!System.Object.Equals(loginData, other.loginData)) {
   	        return false;
   		}
		if (!System.Object.Equals(permissionsData, other.permissionsData)) {
   	        return false;
   		}

		return true;
    }
	/// <summary>
	/// Uses the same 17-and-23 combination as the nested classes, folding in their hashes in the
	/// same order Equals checks them.
	/// </summary>
	public override int GetHashCode() {
	    int hash = 17;
		hash = (hash * 23) + NullableGetHashCode(loginData);
		hash = (hash * 23) + NullableGetHashCode(permissionsData);

		return hash;
	}
}
}
