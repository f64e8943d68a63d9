/*
 * Holds an account's login snapshot (a name, two int XP counters, an emblem ID, two dates, and
 * lists of airship items and client info) and converts it to and from a binary stream using the
 * RxNetMessageBase helpers. ToBinary and FromBinary walk the fields in one shared order, which is
 * not the declaration order, so the two methods must change together. GetBinarySize adds up
 * per-field sizes, and dates are measured against the same reference date that reading and writing
 * take. Equals and GetHashCode cover all eight fields. Unlike the request and response classes, it
 * overrides no Id, and the response class embeds it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;

namespace Messages.account {
	/**
	 * @brief {"category":"account","generate_class":"true"}
	 * @binary {"fixed_size":false,"endianness":"little","generate_class":"true"}
	 */
public class RxAccount_AccountLoginData : RxNetMessageBase, IEquatable<RxAccount_AccountLoginData> {
	public string accountName; // Text:N Zone:Default
	public int accountXp; // Text:N Zone:Default
	public int accountVIPXp; // Text:N Zone:Default
	public string accountEmblemID; // Text:N Zone:Default
	public DateTime previousLastSessionStartDate; // Text:N Zone:Default
	public DateTime firstLoadCompleteDate; // Text:N Zone:Default
	
	/// <summary>
	/// False because the strings and lists vary in length, so each instance's size has to be
	/// computed from its contents.
	/// </summary>
	public const bool fixedSize = false;
	
	public override bool IsFixedSize { get { return fixedSize; } }
	/// <summary>
	/// The constant 8 covers the two int32 fields; every other term depends on content. Pass the
	/// same reference date used for ToBinary so the computed size describes the bytes that get
	/// written.
	/// </summary>
	public override int GetBinarySize(DateTime __referenceDate) {
		return GetSize_String(accountName) +
				GetSize_String(accountEmblemID) +
				GetSize_RxDate(previousLastSessionStartDate, __referenceDate) +
				GetSize_object_array<Messages.item.RxItem_AirshipItem>(airships, __referenceDate) +
				GetSize_object_array<RxLogin_ClientInfo>(lastClientInfo, __referenceDate) +
				GetSize_RxDate(firstLoadCompleteDate, __referenceDate) +
				8; // 4 each for accountXp and accountVIPXp
	}

	/// <summary>
	/// Both lists start empty rather than null, so a new instance has a list to add to; FromBinary
	/// replaces both lists with ones read from the stream.
	/// </summary>
	public List<Messages.item.RxItem_AirshipItem>  airships = new List<Messages.item.RxItem_AirshipItem> ();
	public List< RxLogin_ClientInfo>  lastClientInfo = new List< RxLogin_ClientInfo> ();

	/// <summary>
	/// Wire order is firstLoadCompleteDate, accountName, accountXp, airships, accountVIPXp,
	/// accountEmblemID, lastClientInfo, previousLastSessionStartDate; moving one write without the
	/// matching read shifts every later field.
	/// </summary>
	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		Write_RxDate(__data, firstLoadCompleteDate, __referenceDate);
		Write_String(__data, accountName);
		Write_int32(__data, accountXp);
		Write_object_array<Messages.item.RxItem_AirshipItem>(__data, airships, __referenceDate);
		Write_int32(__data, accountVIPXp);
		Write_String(__data, accountEmblemID);
		Write_object_array< RxLogin_ClientInfo>(__data, lastClientInfo, __referenceDate);
		Write_RxDate(__data, previousLastSessionStartDate, __referenceDate);
	}
	/// <summary>
	/// Overwrites all eight fields of this instance, so the reader must sit at the start of bytes
	/// that ToBinary wrote with the same reference date.
	/// </summary>
	public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {	
		firstLoadCompleteDate = Read_RxDate(__data, __referenceDate);
		accountName = Read_String(__data);
		accountXp = Read_int32(__data);
		airships = Read_object_array<Messages.item.RxItem_AirshipItem>(__data, __referenceDate);
		accountVIPXp = Read_int32(__data);
		accountEmblemID = Read_String(__data);
		lastClientInfo = Read_object_array< RxLogin_ClientInfo>(__data, __referenceDate);
		previousLastSessionStartDate = Read_RxDate(__data, __referenceDate);
	}
	
	/// <summary>
	/// Fields appear in declaration order, not wire order.
	/// </summary>
	public override string ToString() {
		return "{ accountName = " + NullableToString(accountName) +
				"; accountXp = " + NullableToString(accountXp) +
				"; accountVIPXp = " + NullableToString(accountVIPXp) +
				"; accountEmblemID = " + NullableToString(accountEmblemID) +
				"; previousLastSessionStartDate = " + NullableToString(previousLastSessionStartDate) +
				"; airships = " + NullableToString<Messages.item.RxItem_AirshipItem>(airships) +
				"; lastClientInfo = " + NullableToString< RxLogin_ClientInfo>(lastClientInfo) +
				"; firstLoadCompleteDate = " + NullableToString(firstLoadCompleteDate) +
				"; }";
	}
	/// <summary>
	/// Returns false for null and for any object that is not this type; subclass instances pass the
	/// is-check.
	/// </summary>
	public override bool Equals(System.Object obj) {
		if (obj is RxAccount_AccountLoginData) {
	        return Equals((RxAccount_AccountLoginData) obj);
	    }
	    return false;
	}

    /// <summary>
    /// Ints, strings and dates go through System.Object.Equals, which compares them by value, and
    /// the lists go through RxNetMessageBase.Equals. The method stops at the first mismatch.
    /// </summary>
    public bool Equals(RxAccount_AccountLoginData other) {
		if (!System.Object.Equals(accountName, other.accountName)) {
   	        return false;
   		}
		if (!System.Object.Equals(accountXp, other.accountXp)) {
   	        return false;
   		}
		if (!System.Object.Equals(accountVIPXp, other.accountVIPXp)) {
   	        return false;
   		}
		if (!System.Object.Equals(accountEmblemID, other.accountEmblemID)) {
   	        return false;
   		}
		if (!System.Object.Equals(previousLastSessionStartDate, other.previousLastSessionStartDate)) {
   	        return false;
   		}
		if (!RxNetMessageBase.Equals(airships, other.airships)) {
   	        return false;
   		}
		if (!RxNetMessageBase.Equals(lastClientInfo, other.lastClientInfo)) {
   	        return false;
   		}
		if (!System.Object.Equals(firstLoadCompleteDate, other.firstLoadCompleteDate)) {
   	        return false;
   		}
		return true;
    }
	/// <summary>
	/// Starts at 17 and multiplies by 23 before each field is added, so after the first field hash
	/// is 391 plus the accountName hash; the arithmetic wraps silently in C#'s default unchecked
	/// context.
	/// </summary>
	public override int GetHashCode() {
	    int hash = 17;
		hash = (hash * 23) + NullableGetHashCode(accountName);
		hash = (hash * 23) + NullableGetHashCode(accountXp);
		hash = (hash * 23) + NullableGetHashCode(accountVIPXp);
		hash = (hash * 23) + NullableGetHashCode(accountEmblemID);
		hash = (hash * 23) + NullableGetHashCode(previousLastSessionStartDate);
		hash = (hash * 23) + NullableGetHashCode(airships);
		hash = (hash * 23) + NullableGetHashCode(lastClientInfo);
		hash = (hash * 23) + NullableGetHashCode(firstLoadCompleteDate);
		return hash;
	}
}
}
