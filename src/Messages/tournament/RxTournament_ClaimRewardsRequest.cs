/*
 * Tournament request to claim rewards, identified only by its message id 17666 and carrying no
 * payload, so its size is 0 and reading and writing are no-ops.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.tournament {
	public class RxTournament_ClaimRewardsRequest : RxNetMessageBase, IEquatable<RxTournament_ClaimRewardsRequest> {
		public const ushort messageId = 17666;
		public const int binarySize = 0;
		public const bool fixedSize = true;

		public RxTournament_ClaimRewardsRequest () {
		}

		public override bool IsFixedSize {
			// Returns the literal true rather than the fixedSize constant; both agree now, so
			// change them together.
			get { return true; }
		}

		public override int GetBinarySize (System.DateTime __referenceDate) {
			return binarySize;
		}

		/// <summary>
		/// The id is what distinguishes this message on the wire, since the body is empty.
		/// </summary>
		public override ushort Id{ get { return messageId; } }

		public override void ToBinary (BinaryWriter __data, System.DateTime __referenceDate) {
		}

		public override void FromBinary (BinaryReader __data, System.DateTime __referenceDate) {
		}

		public override string ToString() {
			return "{ " 
			+ "}";
		}
		
		public override bool Equals(object obj) {
			if(obj is RxTournament_ClaimRewardsRequest) {
				return Equals((RxTournament_ClaimRewardsRequest) obj);
			}
			
			return false;
		}
		
		public bool Equals(RxTournament_ClaimRewardsRequest other) {
			// Every instance equals every other of this type.
			return true;
		}
		
		public override int GetHashCode() {
			int result = 17;
			return result;
		}
	}
}
