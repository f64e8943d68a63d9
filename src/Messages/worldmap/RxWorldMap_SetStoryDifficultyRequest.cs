/*
 * Sends two strings, storyKey and difficulty. On the wire difficulty comes first, then storyKey,
 * which is the reverse of the order used by ToString, Equals and GetHashCode. ToBinary and
 * FromBinary agree on that wire order, and any peer must use it too. The size is the sum of the
 * two encoded string sizes, which does not depend on order.
 */
using Engine.Network;
using System.IO;

namespace Messages.worldmap
{
    public class RxWorldMap_SetStoryDifficultyRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxWorldMap_SetStoryDifficultyRequest>
    {

        public const ushort messageId = 61885;
        public const bool fixedSize = false;

        public string storyKey;
        public string difficulty;

        public RxWorldMap_SetStoryDifficultyRequest() : base()
        { }

        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }

        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            return RxNetMessageBase.GetSize_String(storyKey)
                 + RxNetMessageBase.GetSize_String(difficulty);
        }

        public override ushort Id
        {
            get
            {
                return messageId;
            }
        }

        public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
        {
            // Difficulty is written first, and FromBinary reads it first. Swapping these two lines
            // without swapping the reads would exchange the two values on decode.
            RxNetMessageBase.Write_String(__data, difficulty);
            RxNetMessageBase.Write_String(__data, storyKey);
        }

        public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
        {
            // Same order as ToBinary: difficulty, then storyKey.
            difficulty = RxNetMessageBase.Read_String(__data);
            storyKey = RxNetMessageBase.Read_String(__data);
        }

        public override string ToString()
        {
            return "{ "
                + "storyKey = " + RxNetMessageBase.NullableToString(storyKey)
                + "; " + "difficulty = " + RxNetMessageBase.NullableToString(difficulty)
                + "; " + "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_SetStoryDifficultyRequest)
            {
                return this.Equals((RxWorldMap_SetStoryDifficultyRequest)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxWorldMap_SetStoryDifficultyRequest other)
        {

            // Both strings are compared by content, and two nulls count as equal.
            if (!object.Equals(this.storyKey, other.storyKey))
            {
                return false;
            }

            if (!object.Equals(this.difficulty, other.difficulty))
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            // Each field is added with multiplier 23, so the order of fields changes the result.
            // With hashes 1 for storyKey and 2 for difficulty: (17 * 23 + 1) * 23 + 2 = 9018.
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(storyKey);
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(difficulty);
            return hash;
        }

    }
}
