/*
 * Carries a single regionKey string as a variable-size request with id 39808. Its wire form is
 * just the encoded string, so GetBinarySize, ToBinary and FromBinary each handle that one field.
 * Equality and hashing compare the string by value.
 */
using System;
using System.IO;

using Engine.Network;
using Messages.reward;

namespace Messages.debug
{
public class RxDebug_SpawnRegionRequest : RxNetMessageBase, IEquatable<RxDebug_SpawnRegionRequest>
{
	public string regionKey;

	public const ushort messageId = 39808;

	public const bool fixedSize = false;

	public RxDebug_SpawnRegionRequest() : base() {}

	public override bool IsFixedSize { get { return false; } }
	/// <summary>
	/// The size varies with regionKey's content, hence IsFixedSize is false and there is no
	/// binarySize constant.
	/// </summary>
	public override int GetBinarySize(DateTime __referenceDate)
	{
		return
			GetSize_String(regionKey) +
			0;
	}

	public override ushort Id { get { return messageId; } }

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		Write_String(__data, this.regionKey);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		this.regionKey = Read_String(__data);
	}

	public override string ToString()
	{
		return "{ " +
			"regionKey = " + NullableToString((object)this.regionKey) + "; " +
		"}";
	}

    public override bool Equals(object obj)
    {
        if (obj is RxDebug_SpawnRegionRequest)
            return Equals((RxDebug_SpawnRegionRequest)obj);
        else
            return false;
    }

    public bool Equals(RxDebug_SpawnRegionRequest other)
    {
        // object.Equals treats two null keys as equal and treats a null key against a non-null one
        // as different.
        if (!object.Equals(this.regionKey, other.regionKey))
            return false;
        return true;
    }

    public override int GetHashCode()
    {
        int __result = 17;
		__result = __result * 23 + NullableGetHashCode(this.regionKey);
		return __result;
    }
}
}
