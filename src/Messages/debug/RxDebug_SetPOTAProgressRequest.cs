/*
 * Carries three strings, phaseID, pathID and phaseType, as a variable-size request message with id
 * 3380. GetBinarySize sums the encoded size of each string. ToBinary writes them in declaration
 * order and FromBinary reads them back in that same order, so the three methods must list the
 * fields identically. Equality compares the strings by value, and the hash folds them in the same
 * order.
 */
using System;
using System.IO;

using Engine.Network;
using Messages.reward;

namespace Messages.debug
{
public class RxDebug_SetPOTAProgressRequest : RxNetMessageBase, IEquatable<RxDebug_SetPOTAProgressRequest>
{
	public string phaseID;

	public string pathID;

	public string phaseType;

	public const ushort messageId = 3380;

	public const bool fixedSize = false;

	public RxDebug_SetPOTAProgressRequest() : base() {}

	public override bool IsFixedSize { get { return false; } }
	/// <summary>
	/// The size depends on the string contents, which is why IsFixedSize reports false; the
	/// trailing 0 only closes the sum.
	/// </summary>
	public override int GetBinarySize(DateTime __referenceDate)
	{
		return
			GetSize_String(phaseID) +
			GetSize_String(pathID) +
			GetSize_String(phaseType) +
			0;
	}

	public override ushort Id { get { return messageId; } }

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		Write_String(__data, this.phaseID);
		Write_String(__data, this.pathID);
		Write_String(__data, this.phaseType);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		this.phaseID = Read_String(__data);
		this.pathID = Read_String(__data);
		this.phaseType = Read_String(__data);
	}

	public override string ToString()
	{
		return "{ " +
			"phaseID = " + NullableToString((object)this.phaseID) + "; " +
			"pathID = " + NullableToString((object)this.pathID) + "; " +
			"phaseType = " + NullableToString((object)this.phaseType) + "; " +
		"}";
	}

    public override bool Equals(object obj)
    {
        if (obj is RxDebug_SetPOTAProgressRequest)
            return Equals((RxDebug_SetPOTAProgressRequest)obj);
        else
            return false;
    }

    public bool Equals(RxDebug_SetPOTAProgressRequest other)
    {
        if (!object.Equals(this.phaseID, other.phaseID))
            return false;
        if (!object.Equals(this.pathID, other.pathID))
            return false;
        if (!object.Equals(this.phaseType, other.phaseType))
            return false;
        return true;
    }

    public override int GetHashCode()
    {
        int __result = 17;
		// Starting at 17 and multiplying by 23 before each field makes the hash depend on field
		// order, so swapping the phaseID and pathID values generally changes it.
		__result = __result * 23 + NullableGetHashCode(this.phaseID);
		__result = __result * 23 + NullableGetHashCode(this.pathID);
		__result = __result * 23 + NullableGetHashCode(this.phaseType);
		return __result;
    }
}
}
