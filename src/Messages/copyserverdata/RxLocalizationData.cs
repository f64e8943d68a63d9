/*
 * Pairs a language string with a nested RxDataSilo_Data and serializes them in order: the string
 * first, then the nested message's own binary form, with __referenceDate passed on to it. Equals
 * and GetHashCode combine both members by value.
 */
using System;
using System.IO;
using Engine.Network;
using Messages;
using Messages.datasilo;
using Messages.copyserverdata;
namespace Messages.copyserverdata
{
	public class RxLocalizationData : RxNetMessageBase, System.IEquatable<RxLocalizationData>
	{
        public string language;
        /// <summary>
        /// Created up front because GetBinarySize, ToBinary and FromBinary all call into dict
        /// without a null check. FromBinary fills this existing instance in place instead of
        /// replacing it, so dict must be non-null before a read.
        /// </summary>
        public global::Messages.datasilo.RxDataSilo_Data dict = new global::Messages.datasilo.RxDataSilo_Data();
        public const bool fixedSize = false;

        public RxLocalizationData()
		{
		}
		public override bool IsFixedSize
		{
			get
			{
				return RxLocalizationData.fixedSize;
			}
		}
		public override int GetBinarySize(DateTime __referenceDate)
		{
			// The nested size comes from dict itself, so the total follows whatever it currently
			// holds.
			return 0 + RxNetMessageBase.GetSize_String(this.language) + this.dict.GetBinarySize(__referenceDate);
		}
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			RxNetMessageBase.Write_String(__data, this.language);
			this.dict.ToBinary(__data, __referenceDate);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			this.language = RxNetMessageBase.Read_String(__data);
			this.dict.FromBinary(__data, __referenceDate);
		}
		public override string ToString()
		{
			return "{ language = " + RxNetMessageBase.NullableToString(this.language) + "; dict = " + RxNetMessageBase.NullableToString(this.dict) + "; }";
		}
		public override bool Equals(object obj)
		{
			return obj is RxLocalizationData && this.Equals((RxLocalizationData)obj);
		}
		public bool Equals(RxLocalizationData other)
		{
			return object.Equals(this.language, other.language) && object.Equals(this.dict, other.dict);
		}
		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.language);
			return hash * 23 + RxNetMessageBase.NullableGetHashCode(this.dict);
		}
	}
}
