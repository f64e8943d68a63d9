/*
 * Returns the invitations a player has received, as a list of RxFriends_InvitationInfo objects
 * placed after the base response fields. Sizing, writing and reading all handle the base part
 * first and then the list. Each of them passes its reference date down to the list elements.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;
using Messages.message;

namespace Messages.friends {
	/// <summary>
	/// Reponse returning invitations.
	/// </summary>
	public class RxFriends_ListInvitationsResponse : RxServerResponse, IEquatable<RxFriends_ListInvitationsResponse> {
		public const UInt16 messageId = 42079;
		public const Boolean fixedSize = false;
		/// <summary>
		/// FromBinary replaces this list with a freshly read one. The initializer means a message
		/// that was never read still has an empty list rather than null.
		/// </summary>
		public List<RxFriends_InvitationInfo> receivedInvitations = new List<RxFriends_InvitationInfo>();
	
		public RxFriends_ListInvitationsResponse() {
		}
		
		
		public override Boolean IsFixedSize {
			get {
				return fixedSize;
			}
		}
		
		
		/// <summary>
		/// The reference date is passed to the element sizing as well, so the size is computed for
		/// the same date that ToBinary is given.
		/// </summary>
		public override Int32 GetBinarySize(DateTime __referenceDate) {
			return base.GetBinarySize(__referenceDate)
				 + GetSize_object_array<RxFriends_InvitationInfo>(receivedInvitations, __referenceDate);
		}
		
		
		public override UInt16 Id {
			get {
				return messageId;
			}
		}
	
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			base.ToBinary(__data, __referenceDate);
			Write_object_array<RxFriends_InvitationInfo>(__data, receivedInvitations, __referenceDate);
		}
		
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
			receivedInvitations = Read_object_array<RxFriends_InvitationInfo>(__data, __referenceDate);
		}
		
		
		public override String ToString() {
			return "{ " + base.ToString() 
				+ "receivedInvitations = " + NullableToString<RxFriends_InvitationInfo>(receivedInvitations) + "; }";
		}
		
		
		public override Boolean Equals(System.Object obj) {
			// A null argument fails the is test, so this overload returns false for null without
			// calling the typed Equals.
			if (obj is RxFriends_ListInvitationsResponse) {
				return Equals((RxFriends_ListInvitationsResponse)obj);
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Provides a comparison between two serialized messages.
		/// </summary>
		/// <param name="other">Message to compare to.</param>
		/// <returns><c>true</c> when the messages have identical serializations, <c>false</c> otherwise.</returns>
		public Boolean Equals(RxFriends_ListInvitationsResponse other) {
			if (!base.Equals(other)) {
				return false;
			}
			// RxNetMessageBase.Equals is used here instead of List<T>.Equals, which would only
			// compare list references.
			if (!RxNetMessageBase.Equals(receivedInvitations, other.receivedInvitations)) {
				return false;
			}
			
			return true;
		}
		
		
		public override int GetHashCode() {
			// Adds the list's hash onto the base hash as hash * 23 + listHash.
			int hashCode = base.GetHashCode();
			hashCode = hashCode * 23 + NullableGetHashCode(receivedInvitations);
			return hashCode;
		}
	}
}
