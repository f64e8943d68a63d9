using System;
using System.Collections.Generic;

namespace Messages.pathoftheancients
{
	/// <summary>
	/// One node of the path the player has entered: its global node id, whether it is complete and
	/// the heroes sent to it. Nested inside the player data; it has no message id.
	/// </summary>
	public class RxPathOfTheAncients_NodeData : Engine.Network.RxNetMessageBase, System.IEquatable<RxPathOfTheAncients_NodeData>
	{
		public string nodeID;

		public bool complete;

		public List<RxPathOfTheAncients_HeroData> heroData = new List<RxPathOfTheAncients_HeroData>();

		public const bool fixedSize = false;

		public override bool IsFixedSize { get { return fixedSize; } }

		/// <summary>
		/// The constant 1 is the complete flag; the id and the hero list vary.
		/// </summary>
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return (
			  GetSize_String(this.nodeID)
			+ GetSize_object_array(this.heroData, __referenceDate)
			+ 1);
		}

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			Write_String(__data, this.nodeID);
			Write_boolean(__data, this.complete);
			Write_object_array(__data, this.heroData, __referenceDate);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			this.nodeID = Read_String(__data);
			this.complete = Read_boolean(__data);
			this.heroData = Read_object_array<RxPathOfTheAncients_HeroData>(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " + "nodeID = " + NullableToString(this.nodeID) + "; " + "complete = " + NullableToString(this.complete) + "; " + "heroData = " + NullableToString(this.heroData) + "; " + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxPathOfTheAncients_NodeData)
			{
				return Equals((RxPathOfTheAncients_NodeData)obj);
			}
			return false;
		}

		public bool Equals(RxPathOfTheAncients_NodeData other)
		{
			if (!object.Equals(this.nodeID, other.nodeID))
			{
				return false;
			}
			if (!object.Equals(this.complete, other.complete))
			{
				return false;
			}
			if (!Equals(this.heroData, other.heroData))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + NullableGetHashCode(this.nodeID);
			hash = hash * 23 + NullableGetHashCode(this.complete);
			hash = hash * 23 + NullableGetHashCode(this.heroData);
			return hash;
		}
	}
}
