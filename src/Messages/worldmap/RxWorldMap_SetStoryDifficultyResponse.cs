/*
 * Defines a response that carries only the fields of its RxServerResponse base. Size, writing,
 * reading, ToString, equality and hashing all pass to the base and add nothing. Its own content is
 * its message id, which tells it apart from other responses that would encode the same bytes.
 */
using Engine.Network;
using System.IO;
using Messages.message;

namespace Messages.worldmap
{
    public class RxWorldMap_SetStoryDifficultyResponse : Messages.message.RxServerResponse, System.IEquatable<RxWorldMap_SetStoryDifficultyResponse>
    {

        public const ushort messageId = 65416;
        public const bool fixedSize = false;

        public RxWorldMap_SetStoryDifficultyResponse() : base()
        { }

        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }

        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            return base.GetBinarySize (__referenceDate);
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
            base.ToBinary (__data, __referenceDate);

        }

        public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
        {
            base.FromBinary (__data, __referenceDate);

        }

        public override string ToString()
        {
            return "{ " + base.ToString()
                + "}";
        }

        public override bool Equals(object obj)
        {
            // Because of the type test, a base RxServerResponse or a response class not derived
            // from this one compares unequal, even when its base fields are identical.
            if (obj is RxWorldMap_SetStoryDifficultyResponse)
            {
                return this.Equals((RxWorldMap_SetStoryDifficultyResponse)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxWorldMap_SetStoryDifficultyResponse other)
        {
            if (!base.Equals(other))
            {
                return false;
            }


            return true;
        }

        public override int GetHashCode()
        {
            // Returns the base hash unchanged, to match Equals, which compares only base fields.
            int hash = base.GetHashCode();
            return hash;
        }

    }
}
