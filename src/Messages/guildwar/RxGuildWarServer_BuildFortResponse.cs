/*
 * Server reply to a fort-building request that adds a node type string and a copy of the original
 * request to the RxServerResponse base fields. Base fields are written first, then nodeTypeID,
 * then the nested request, and FromBinary reads them back in that same order. Equality and hashing
 * start from the base class result and then fold in the two extra fields.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.guildwar
{

	public class RxGuildWarServer_BuildFortResponse : Messages.message.RxServerResponse, IEquatable<RxGuildWarServer_BuildFortResponse>
	{
		public string nodeTypeID;

		public RxGuildWar_BuildFortRequest originalRequest = new RxGuildWar_BuildFortRequest();

		public const ushort messageId = 15234;
		public override bool IsFixedSize { get { return false; } }
		public const bool fixedSize = false;

		public override int GetBinarySize(DateTime __referenceDate)
		{
			// Size varies with both the nested request and the string, so it is recomputed on each
			// call rather than held in a constant.
			return base.GetBinarySize(__referenceDate) + originalRequest.GetBinarySize(__referenceDate) + GetSize_String(nodeTypeID);
		}

		public override ushort Id { get { return 15234; } }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			Write_String(__data, nodeTypeID);
			// Written after the string, unlike ToString and Equals, which list originalRequest
			// first; only this wire order matters for decoding.
			originalRequest.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			nodeTypeID = Read_String(__data);
			originalRequest.FromBinary(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " + base.ToString() + "originalRequest = " + NullableToString(originalRequest)
					+ "; nodeTypeID = " + NullableToString(nodeTypeID)
					+ "; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxGuildWarServer_BuildFortResponse)
			{
				return this.Equals((RxGuildWarServer_BuildFortResponse)obj);
			}

			return false;
		}

		/// <summary>
		/// Semantic equals - for memory equality use object.ReferenceEquals
		/// </summary>
		public bool Equals(RxGuildWarServer_BuildFortResponse other)
		{
			// The base comparison runs first, so differing response fields short-circuit before
			// the nested request is compared.
			if (!base.Equals(other))
			{
				return false;
			}

			if (!object.Equals(this.originalRequest, other.originalRequest))
			{
				return false;
			}

			if (!object.Equals(this.nodeTypeID, other.nodeTypeID))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// HashCode from all field members, used mainly for nested objects. The hashcode represents object state.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int result = base.GetHashCode();
				result = result * 23 + NullableGetHashCode(originalRequest);
				result = result * 23 + NullableGetHashCode(nodeTypeID);
				return result;
			}
		}
	}

}
