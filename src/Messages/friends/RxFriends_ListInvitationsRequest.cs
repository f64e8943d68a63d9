using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.friends {
	/// <summary>
	/// Fetches all invitations received that have not been actioned
	/// </summary>
	public class RxFriends_ListInvitationsRequest : RxNetMessageBase, IEquatable<RxFriends_ListInvitationsRequest> {
		/// <summary>
		/// The message has no fields, so binarySize is 0 and its size never depends on content.
		/// </summary>
		public const UInt16 messageId = 1181;
		public const Int32 binarySize = 0;
		public const Boolean fixedSize = true;
	
		public RxFriends_ListInvitationsRequest() {
		}
		
		
		public override Boolean IsFixedSize {
			get {
				return fixedSize;
			}
		}
		
		
		public override Int32 GetBinarySize(DateTime __referenceDate) {
			return binarySize;
		}
		
		
		public override UInt16 Id {
			get {
				return messageId;
			}
		}
	
		
		/// <summary>
		/// There are no fields, so nothing is written and FromBinary reads nothing back; the
		/// request is told apart only by its id.
		/// </summary>
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
		}
		
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
		}
		
		
		public override String ToString() {
			return "{ }";
		}
		
		
		public override Boolean Equals(System.Object obj) {
			if (obj is RxFriends_ListInvitationsRequest) {
				return Equals((RxFriends_ListInvitationsRequest)obj);
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Provides a comparison between two serialized messages.
		/// </summary>
		/// <param name="other">Message to compare to.</param>
		/// <returns><c>true</c> when the messages have identical serializations, <c>false</c> otherwise.</returns>
		public Boolean Equals(RxFriends_ListInvitationsRequest other) {
			// With no content every two instances are equal, which is why GetHashCode returns the
			// constant 17.
			return true;
		}
		
		
		public override int GetHashCode() {
			int hashCode = 17;
			return hashCode;
		}
	}
}
