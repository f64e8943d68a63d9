/*
 * Returns referral data after the base response fields: a referredBy string and a referredFriends
 * list of strings. ToBinary writes the list before the single string, and FromBinary reads them
 * back in that same order. GetBinarySize and ToString name the fields the other way round, which
 * has no effect on the wire.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;
using Messages.message;

namespace Messages.friends {
	/// <summary>
	/// Reponse returning refferals.
	/// </summary>
	public class RxFriendsReferral_ListReferralsResponse : RxServerResponse, IEquatable<RxFriendsReferral_ListReferralsResponse> {
		public const UInt16 messageId = 22240;
		public const Boolean fixedSize = false;
		/// <summary>
		/// Starts as an empty string rather than null, so a new message already has a value here
		/// before FromBinary overwrites it.
		/// </summary>
		public String referredBy = string.Empty;
		public List<String> referredFriends = new List<String>();
	
		public RxFriendsReferral_ListReferralsResponse() {
		}
		
		
		public override Boolean IsFixedSize {
			get {
				return fixedSize;
			}
		}
		
		
		public override Int32 GetBinarySize(DateTime __referenceDate) {
			return base.GetBinarySize(__referenceDate)
				 + GetSize_String(referredBy)
				 + GetSize_String_array(referredFriends);
		}
		
		
		public override UInt16 Id {
			get {
				return messageId;
			}
		}
	
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			base.ToBinary(__data, __referenceDate);
			// If these two writes were swapped without also swapping the reads in FromBinary, the
			// reader would interpret list data as the string and the string as list data.
			Write_String_array(__data, referredFriends);
			Write_String(__data, referredBy);
		}
		
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
			referredFriends = Read_String_array(__data);
			referredBy = Read_String(__data);
		}
		
		
		public override String ToString() {
			return "{ " + base.ToString() 
				+ "referredBy = " + NullableToString(referredBy) 
				 + "; referredFriends = " + NullableToString<String>(referredFriends)
				
				 + "; }";
		}
		
		
		public override Boolean Equals(System.Object obj) {
			if (obj is RxFriendsReferral_ListReferralsResponse) {
				return Equals((RxFriendsReferral_ListReferralsResponse)obj);
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Provides a comparison between two serialized messages.
		/// </summary>
		/// <param name="other">Message to compare to.</param>
		/// <returns><c>true</c> when the messages have identical serializations, <c>false</c> otherwise.</returns>
		public Boolean Equals(RxFriendsReferral_ListReferralsResponse other) {
			if (!base.Equals(other)) {
				return false;
			}
			// For strings, Object.Equals compares the text, treats two nulls as equal, and treats
			// null and non-null as unequal.
			if (!Object.Equals(referredBy, other.referredBy)) {
				return false;
			}
			// The list is compared through RxNetMessageBase.Equals, since List<T>.Equals alone
			// only checks whether both are the same instance.
			if (!RxNetMessageBase.Equals(referredFriends, other.referredFriends)) {
				return false;
			}
			
			return true;
		}
		
		
		public override int GetHashCode() {
			// Folds referredBy in before referredFriends, matching the order of the Equals checks.
			int hashCode = base.GetHashCode();
			hashCode = hashCode * 23 + NullableGetHashCode(referredBy);
			hashCode = hashCode * 23 + NullableGetHashCode(referredFriends);
			return hashCode;
		}
	}
}
