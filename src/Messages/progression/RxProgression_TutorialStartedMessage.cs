/*
 * Carries one tutorial name as a variable-length message. GetBinarySize, ToBinary and FromBinary
 * each handle only tutorialName, through the string helpers inherited from RxNetMessageBase.
 * Equals and GetHashCode also depend only on that field, so messages that compare equal also hash
 * alike.
 */
using System;
using System.IO;

namespace Messages.progression
{
	public class RxProgression_TutorialStartedMessage : Engine.Network.RxNetMessageBase, System.IEquatable<RxProgression_TutorialStartedMessage>
	{
		public System.String tutorialName;

		public RxProgression_TutorialStartedMessage()
         : base()
        {
			
		}
		
		public const ushort messageId = 17176;
		public const bool fixedSize = false;
		
		public override bool IsFixedSize
		{
			get
			{
				return false;
			}
		}
		
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return GetSize_String(tutorialName);
		}
		
		public override ushort Id { get { return messageId; } }
		
		
		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
			Write_String(__data, tutorialName);
		}
		
		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
			tutorialName = Read_String(__data);
		}
		
		public override string ToString() { return "{ tutorialName = " + NullableToString(tutorialName) + "; }"; }
		
		public override bool Equals(object obj)
		{
			// A null argument fails the is test, so Equals(null) returns false rather than
			// throwing.
			if (obj is RxProgression_TutorialStartedMessage)
			{
				return Equals((RxProgression_TutorialStartedMessage) obj);
			}
			return false;
		}
		
		public bool Equals(RxProgression_TutorialStartedMessage other)
		{
			if (!object.Equals(this.tutorialName, other.tutorialName))
			{
				return false;
			}
			return true;
		}
		
		public override int GetHashCode()
		{
			// With the 17 seed and one field, the result is 17 * 23 + h = 391 + h, where h is
			// NullableGetHashCode(tutorialName).
			int __result = 17;
			__result = __result * 23 + NullableGetHashCode(this.tutorialName);
			return __result;
		}
	}
}
