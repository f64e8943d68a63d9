// Generated code, do not modify!

using Engine.Network;
using Messages.message;
using Messages.region;
using System.IO;
using System;
using System.Collections.Generic;

namespace Messages.debug
{
	/// <summary>
	/// Debug reply with id 43183 that appends a list of RxWorldMap_ServerStoryRegion after the base
	/// response content. GetBinarySize, ToBinary and FromBinary each handle the base first and then
	/// the list, so the three stay aligned. Equality and hashing combine the base result with the
	/// list.
	/// </summary>
	public class RxDebug_LockAllStoryRegionsResponse : RxServerResponse, IEquatable<RxDebug_LockAllStoryRegionsResponse>
	{
		public const ushort messageId = 43183;
		public const bool fixedSize = false;
		public override bool IsFixedSize { get { return false; } }
		/// <summary>
		/// Starts as an empty list so a fresh instance can be sized and written. FromBinary
		/// replaces it with a newly read list instead of filling this one.
		/// </summary>
		public List<RxWorldMap_ServerStoryRegion> storyRegions = new List<RxWorldMap_ServerStoryRegion>();

		public RxDebug_LockAllStoryRegionsResponse()
		{
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			int size = base.GetBinarySize(__referenceDate);
			// The list size is computed with the same reference date that ToBinary passes to the
			// writer.
			size += GetSize_object_array<RxWorldMap_ServerStoryRegion>(storyRegions, __referenceDate);

			return size;
		}

		public override ushort Id { get { return messageId; } }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// Base content goes first, then the list; FromBinary reads in that same order.
			base.ToBinary(__data, __referenceDate);
			Write_object_array(__data, storyRegions, __referenceDate);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			storyRegions = Read_object_array<RxWorldMap_ServerStoryRegion>(__data, __referenceDate);
		}

		public override string ToString()
		{
			string s = "{ " + base.ToString();
			
			s += "storyRegions = " + NullableToString(storyRegions);
			s += "; ";

			s += "}";
			
			return s;
		}

		public override bool Equals(object obj)
		{
			return obj is RxDebug_LockAllStoryRegionsResponse ? Equals((RxDebug_LockAllStoryRegionsResponse) obj) : false;
		}

		public bool Equals(RxDebug_LockAllStoryRegionsResponse other)
		{
			if (!base.Equals(other))
				return false;

			// The list is compared through RxNetMessageBase.Equals rather than object.Equals,
			// which on a List would compare references only.
			if (!RxNetMessageBase.Equals(storyRegions, other.storyRegions))
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			int hash = base.GetHashCode();
			// Mixes the list hash into the base hash as base * 23 + hash(storyRegions).
			hash = hash * 23 + NullableGetHashCode(storyRegions);
            
			return hash;
		}
	}
}
