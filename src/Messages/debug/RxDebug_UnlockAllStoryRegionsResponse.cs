/*
 * Returns a list of RxWorldMap_ServerStoryRegion entries under id 40653, placed after whatever
 * RxServerResponse itself carries. The base part is sized, written and read first, then the list,
 * so ToBinary and FromBinary must keep that order. Equality requires both the base and the list to
 * match, and the hash extends the base hash with the list's hash.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Engine.Network;
using Messages.reward;
using Messages.message;
using Messages.region;

namespace Messages.debug
{

public class RxDebug_UnlockAllStoryRegionsResponse : RxServerResponse, IEquatable<RxDebug_UnlockAllStoryRegionsResponse>
{
	/// <summary>
	/// Starts as an empty list, so a freshly built response serializes with no regions; FromBinary
	/// replaces the list object rather than filling it.
	/// </summary>
	public List<RxWorldMap_ServerStoryRegion> storyRegions = new List<RxWorldMap_ServerStoryRegion>();

	public const ushort messageId = 40653;

	public const bool fixedSize = false;

	public RxDebug_UnlockAllStoryRegionsResponse() : base() {}

	public override bool IsFixedSize { get { return false; } }
	public override int GetBinarySize(DateTime __referenceDate)
	{
		return base.GetBinarySize(__referenceDate) +
			GetSize_object_array(storyRegions, __referenceDate) +
			0;
	}

	public override ushort Id { get { return messageId; } }

	public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		base.ToBinary(__data, __referenceDate);
		Write_object_array(__data, this.storyRegions, __referenceDate);
	}

	public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		base.FromBinary(__data, __referenceDate);
		// Because a new list is assigned here, any reference held to the old list no longer
		// reflects this message.
		this.storyRegions = Read_object_array<RxWorldMap_ServerStoryRegion>(__data, __referenceDate);
	}

	public override string ToString()
	{
		return "{ " +
			base.ToString() +
			"storyRegions = " + NullableToString(this.storyRegions) + "; " +
		"}";
	}

    public override bool Equals(object obj)
    {
        if (obj is RxDebug_UnlockAllStoryRegionsResponse)
            return Equals((RxDebug_UnlockAllStoryRegionsResponse)obj);
        else
            return false;
    }

    public bool Equals(RxDebug_UnlockAllStoryRegionsResponse other)
    {
        if (!base.Equals(other))
            return false;
        if (!RxNetMessageBase.Equals(this.storyRegions, other.storyRegions))
            return false;
        return true;
    }

    public override int GetHashCode()
    {
        int __result = base.GetHashCode();
		__result = __result * 23 + NullableGetHashCode(this.storyRegions);
		return __result;
    }
}
}
