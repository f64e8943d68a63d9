/*
 * Defines a notification message with no payload: it writes and reads nothing, has a binary size
 * of 0, and is told apart only by its Id 64194.
 */
using System;

namespace Messages.platform
{
	public class RxPlatform_SocialAONotificationMessage : Engine.Network.RxNetMessageBase, System.IEquatable<RxPlatform_SocialAONotificationMessage>
	{
		public const ushort messageId = 64194;

		public const int binarySize = 0;

		public const bool fixedSize = true;

		public override bool IsFixedSize { get { return fixedSize; } }

		/// <summary>
		/// Returns the constant 0, consistent with fixedSize being true.
		/// </summary>
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		public override ushort Id { get { return messageId; } }

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
		}

		public override string ToString()
		{
			return "{ " + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxPlatform_SocialAONotificationMessage)
			{
				return Equals((RxPlatform_SocialAONotificationMessage)obj);
			}
			return false;
		}

		/// <summary>
		/// With no fields to compare, any two instances are equal, and GetHashCode returns the
		/// constant 17 to match.
		/// </summary>
		public bool Equals(RxPlatform_SocialAONotificationMessage other)
		{
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			return hash;
		}
	}
}
