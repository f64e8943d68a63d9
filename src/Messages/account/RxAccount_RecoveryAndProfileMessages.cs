/*
 * Defines the binary network messages for account recovery, email registration, account reset,
 * profile image, representative hero, a first-load marker and account name changes. Each class
 * exposes public fields, a ushort Id, a size calculation and a ToBinary/FromBinary pair that must
 * write and read fields in exactly the same sequence. GetBinarySize totals the field sizes so a
 * caller can size a buffer before ToBinary runs. Classes deriving from RxServerResponse serialize
 * the base response state first and pass Equals, GetHashCode and ToString through to the base.
 * Zero-field messages write nothing, so every instance of one of them is equal to every other.
 */
using Engine.Network;
using UnityEngine;

namespace Messages.account
{
	/// <summary>
	/// Request carrying five strings, all null until assigned. On the wire the order is locale,
	/// email, code, networkId, channel, which differs from the declaration order used by ToString,
	/// Equals and GetHashCode. Only ToBinary and FromBinary have to agree with each other.
	/// </summary>
	public class RxAccount_RecoverAccountRequest : RxNetMessageBase, System.IEquatable<RxAccount_RecoverAccountRequest>
	{
		public string email = default;
		public string code = default;
		public string networkId = default;
		public string channel = default;
		public string locale = default;
		/// <summary>
		/// Id below returns the literal 63486 rather than this constant, so the two values must be
		/// edited together.
		/// </summary>
		public const ushort messageId = 63486;
		public const bool fixedSize = false;

		public RxAccount_RecoverAccountRequest()
		{
		}

		public override bool IsFixedSize { get { return false; } }
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			// The size is the sum of the five string sizes. Term order does not matter because
			// only the total is used, but a new field must be added here as well as in ToBinary
			// and FromBinary.
			return RxNetMessageBase.GetSize_String(this.email) + RxNetMessageBase.GetSize_String(this.code) + RxNetMessageBase.GetSize_String(this.networkId) + RxNetMessageBase.GetSize_String(this.channel) + RxNetMessageBase.GetSize_String(this.locale);
		}
		/// <summary>
		/// Returns a literal, unlike the other classes here, which return messageId. Keep it equal
		/// to the constant above.
		/// </summary>
		public override ushort Id { get { return 63486; } }
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			// locale is written first even though it is declared last. Because every field is a
			// string, a read order that does not match produces no error, only values swapped
			// between fields.
			RxNetMessageBase.Write_String(__data, this.locale);
			RxNetMessageBase.Write_String(__data, this.email);
			RxNetMessageBase.Write_String(__data, this.code);
			RxNetMessageBase.Write_String(__data, this.networkId);
			RxNetMessageBase.Write_String(__data, this.channel);
		}
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			// Reads in the same sequence ToBinary writes: locale, email, code, networkId, channel.
			// Each field is overwritten, so earlier values on a reused instance are lost.
			this.locale = RxNetMessageBase.Read_String(__data);
			this.email = RxNetMessageBase.Read_String(__data);
			this.code = RxNetMessageBase.Read_String(__data);
			this.networkId = RxNetMessageBase.Read_String(__data);
			this.channel = RxNetMessageBase.Read_String(__data);
		}
		public override string ToString()
		{
			// NullableToString lets null fields print without throwing. Fields appear in
			// declaration order, not wire order.
			return "{ " + "email = " + RxNetMessageBase.NullableToString(email) + "; " + "code = " + RxNetMessageBase.NullableToString(code) + "; " + "networkId = " + RxNetMessageBase.NullableToString(networkId) + "; " + "channel = " + RxNetMessageBase.NullableToString(channel) + "; " + "locale = " + RxNetMessageBase.NullableToString(locale) + "; " + "}";
		}
		public override bool Equals(object obj)
		{
			// The is test rejects null and other types before the typed overload runs, so the cast
			// cannot fail.
			return obj is RxAccount_RecoverAccountRequest && Equals((RxAccount_RecoverAccountRequest)obj);
		}
		/// <summary>
		/// Reads other's fields directly, so other must be non-null when this overload is called
		/// directly. object.Equals compares strings by value and treats two nulls as equal.
		/// </summary>
		public bool Equals(RxAccount_RecoverAccountRequest other)
		{
			if (!object.Equals(this.email, other.email)) return false;
			if (!object.Equals(this.code, other.code)) return false;
			if (!object.Equals(this.networkId, other.networkId)) return false;
			if (!object.Equals(this.channel, other.channel)) return false;
			if (!object.Equals(this.locale, other.locale)) return false;
			return true;
		}
		public override int GetHashCode()
		{
			// Seeds with 17, then for each field multiplies by 23 and adds that field's hash. The
			// seed alone contributes 17·23⁵ = 109417831 after five steps. Overflow wraps in the
			// default unchecked context. Equal instances produce equal hashes because the same
			// five fields feed both this method and Equals.
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.email);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.code);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.networkId);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.channel);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.locale);
			return hash;
		}
	}

	/// <summary>
	/// Response that appends email after whatever RxServerResponse serializes.
	/// </summary>
	public class RxAccount_RecoverAccountResponse : Messages.message.RxServerResponse, System.IEquatable<RxAccount_RecoverAccountResponse>
	{
		public string email = default;
		public const ushort messageId = 30511;
		public const bool fixedSize = false;

		public RxAccount_RecoverAccountResponse()
		{
		}

		public override bool IsFixedSize { get { return false; } }
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			// The base size comes first so that the response's own header state is counted along
			// with email.
			return base.GetBinarySize(__referenceDate) + RxNetMessageBase.GetSize_String(this.email);
		}
		public override ushort Id { get { return messageId; } }
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			// The base state must precede email here, and FromBinary must read it back before
			// email. Reordering only one of the two methods misaligns every later field.
			base.ToBinary(__data, __referenceDate);
			RxNetMessageBase.Write_String(__data, this.email);
		}
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			// Mirrors ToBinary: the base fields are restored first, then email.
			base.FromBinary(__data, __referenceDate);
			this.email = RxNetMessageBase.Read_String(__data);
		}
		public override string ToString()
		{
			// Embeds the base text inside the braces, before this class's own fields.
			return "{ " + base.ToString() + "email = " + RxNetMessageBase.NullableToString(email) + "; " + "}";
		}
		public override bool Equals(object obj)
		{
			return obj is RxAccount_RecoverAccountResponse && Equals((RxAccount_RecoverAccountResponse)obj);
		}
		public bool Equals(RxAccount_RecoverAccountResponse other)
		{
			// Checks the shared response state through the base class before comparing email. A
			// difference in either one makes the messages unequal.
			if (!base.Equals(other)) return false;
			if (!object.Equals(this.email, other.email)) return false;
			return true;
		}
		public override int GetHashCode()
		{
			// Seeds from the base hash instead of 17, so responses that differ only in base state
			// still tend to hash differently.
			int hash = base.GetHashCode();
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.email);
			return hash;
		}
	}

	/// <summary>
	/// Two-string request whose wire order is locale then email, the reverse of the field
	/// declarations.
	/// </summary>
	public class RxAccount_RegisterEmailRequest : RxNetMessageBase, System.IEquatable<RxAccount_RegisterEmailRequest>
	{
		public string email = default;
		public string locale = default;
		public const ushort messageId = 50234;
		public const bool fixedSize = false;

		public RxAccount_RegisterEmailRequest()
		{
		}

		public override bool IsFixedSize { get { return false; } }
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return RxNetMessageBase.GetSize_String(this.email) + RxNetMessageBase.GetSize_String(this.locale);
		}
		public override ushort Id { get { return messageId; } }
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			// locale precedes email; FromBinary reads in the same sequence.
			RxNetMessageBase.Write_String(__data, this.locale);
			RxNetMessageBase.Write_String(__data, this.email);
		}
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			// Must stay in step with ToBinary above: locale, then email.
			this.locale = RxNetMessageBase.Read_String(__data);
			this.email = RxNetMessageBase.Read_String(__data);
		}
		public override string ToString()
		{
			return "{ " + "email = " + RxNetMessageBase.NullableToString(email) + "; " + "locale = " + RxNetMessageBase.NullableToString(locale) + "; " + "}";
		}
		public override bool Equals(object obj)
		{
			return obj is RxAccount_RegisterEmailRequest && Equals((RxAccount_RegisterEmailRequest)obj);
		}
		public bool Equals(RxAccount_RegisterEmailRequest other)
		{
			if (!object.Equals(this.email, other.email)) return false;
			if (!object.Equals(this.locale, other.locale)) return false;
			return true;
		}
		public override int GetHashCode()
		{
			// With two fields the result is (17·23 + h_email)·23 + h_locale = 8993 + 23·h_email +
			// h_locale.
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.email);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.locale);
			return hash;
		}
	}

	/// <summary>
	/// Response that appends errorCode and then email after the base response state.
	/// </summary>
	public class RxAccount_RegisterEmailResponse : Messages.message.RxServerResponse, System.IEquatable<RxAccount_RegisterEmailResponse>
	{
		public string email = default;
		public string errorCode = default;
		public const ushort messageId = 50990;
		public const bool fixedSize = false;

		public RxAccount_RegisterEmailResponse()
		{
		}

		public override bool IsFixedSize { get { return false; } }
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			// Base size plus both strings. Order does not affect the total.
			return base.GetBinarySize(__referenceDate) + RxNetMessageBase.GetSize_String(this.email) + RxNetMessageBase.GetSize_String(this.errorCode);
		}
		public override ushort Id { get { return messageId; } }
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			// errorCode is written before email, the opposite of the declaration order, and
			// FromBinary reads it back in that same sequence.
			RxNetMessageBase.Write_String(__data, this.errorCode);
			RxNetMessageBase.Write_String(__data, this.email);
		}
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			// Reading email first would put the error text into email and the address into
			// errorCode.
			this.errorCode = RxNetMessageBase.Read_String(__data);
			this.email = RxNetMessageBase.Read_String(__data);
		}
		public override string ToString()
		{
			// Prints email before errorCode, matching the declarations rather than the wire
			// layout.
			return "{ " + base.ToString() + "email = " + RxNetMessageBase.NullableToString(email) + "; " + "errorCode = " + RxNetMessageBase.NullableToString(errorCode) + "; " + "}";
		}
		public override bool Equals(object obj)
		{
			return obj is RxAccount_RegisterEmailResponse && Equals((RxAccount_RegisterEmailResponse)obj);
		}
		public bool Equals(RxAccount_RegisterEmailResponse other)
		{
			if (!base.Equals(other)) return false;
			if (!object.Equals(this.email, other.email)) return false;
			if (!object.Equals(this.errorCode, other.errorCode)) return false;
			return true;
		}
		public override int GetHashCode()
		{
			int hash = base.GetHashCode();
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.email);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.errorCode);
			return hash;
		}
	}

	/// <summary>
	/// Request with no payload. Only its Id identifies it, and its serialized body is empty.
	/// </summary>
	public class RxAccount_ResetAccountRequest : RxNetMessageBase, System.IEquatable<RxAccount_ResetAccountRequest>
	{
		public const ushort messageId = 60975;
		/// <summary>
		/// Must match the empty ToBinary. GetBinarySize returns this constant without looking at
		/// any field.
		/// </summary>
		public const int binarySize = 0;
		public const bool fixedSize = true;

		public RxAccount_ResetAccountRequest()
		{
		}

		public override bool IsFixedSize { get { return true; } }
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return RxAccount_ResetAccountRequest.binarySize;
		}
		public override ushort Id { get { return messageId; } }
		/// <summary>
		/// Writes nothing, so the reference date is unused here and in FromBinary.
		/// </summary>
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
		}
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
		}
		public override string ToString()
		{
			return "{ " + "}";
		}
		public override bool Equals(object obj)
		{
			return obj is RxAccount_ResetAccountRequest && Equals((RxAccount_ResetAccountRequest)obj);
		}
		/// <summary>
		/// With no fields, any two instances are equal. This agrees with the constant hash of 17
		/// below.
		/// </summary>
		public bool Equals(RxAccount_ResetAccountRequest other)
		{
			return true;
		}
		public override int GetHashCode()
		{
			int hash = 17;
			return hash;
		}
	}

	/// <summary>
	/// Derives directly from RxNetMessageBase rather than RxServerResponse. It therefore writes no
	/// base response state, and its Equals and GetHashCode do not pass through to a base.
	/// </summary>
	public class RxAccount_ResetAccountResponse : RxNetMessageBase, System.IEquatable<RxAccount_ResetAccountResponse>
	{
		public const ushort messageId = 1380;
		public const int binarySize = 0;
		public const bool fixedSize = true;

		public RxAccount_ResetAccountResponse()
		{
		}

		public override bool IsFixedSize { get { return true; } }
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return RxAccount_ResetAccountResponse.binarySize;
		}
		public override ushort Id { get { return messageId; } }
		/// <summary>
		/// Body is empty, matching binarySize 0.
		/// </summary>
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
		}
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
		}
		public override string ToString()
		{
			return "{ " + "}";
		}
		public override bool Equals(object obj)
		{
			return obj is RxAccount_ResetAccountResponse && Equals((RxAccount_ResetAccountResponse)obj);
		}
		public bool Equals(RxAccount_ResetAccountResponse other)
		{
			return true;
		}
		public override int GetHashCode()
		{
			int hash = 17;
			return hash;
		}
	}

	/// <summary>
	/// Request carrying one string, emblemID, which starts as null.
	/// </summary>
	public class RxAccount_SetAccountImageRequest : RxNetMessageBase, System.IEquatable<RxAccount_SetAccountImageRequest>
	{
		public string emblemID = default;
		public const ushort messageId = 44082;
		public const bool fixedSize = false;

		public RxAccount_SetAccountImageRequest()
		{
		}

		public override bool IsFixedSize { get { return false; } }
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return RxNetMessageBase.GetSize_String(this.emblemID);
		}
		public override ushort Id { get { return messageId; } }
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			// The only field on the wire. FromBinary reads it back into emblemID.
			RxNetMessageBase.Write_String(__data, this.emblemID);
		}
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			this.emblemID = RxNetMessageBase.Read_String(__data);
		}
		public override string ToString()
		{
			return "{ " + "emblemID = " + RxNetMessageBase.NullableToString(emblemID) + "; " + "}";
		}
		public override bool Equals(object obj)
		{
			return obj is RxAccount_SetAccountImageRequest && Equals((RxAccount_SetAccountImageRequest)obj);
		}
		public bool Equals(RxAccount_SetAccountImageRequest other)
		{
			if (!object.Equals(this.emblemID, other.emblemID)) return false;
			return true;
		}
		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.emblemID);
			return hash;
		}
	}

	/// <summary>
	/// Response that echoes an emblemID string after the base response state.
	/// </summary>
	public class RxAccount_SetAccountImageResponse : Messages.message.RxServerResponse, System.IEquatable<RxAccount_SetAccountImageResponse>
	{
		public string emblemID = default;
		public const ushort messageId = 50126;
		public const bool fixedSize = false;

		public RxAccount_SetAccountImageResponse()
		{
		}

		public override bool IsFixedSize { get { return false; } }
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return base.GetBinarySize(__referenceDate) + RxNetMessageBase.GetSize_String(this.emblemID);
		}
		public override ushort Id { get { return messageId; } }
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			// Base state first, then emblemID; FromBinary restores them in that order.
			base.ToBinary(__data, __referenceDate);
			RxNetMessageBase.Write_String(__data, this.emblemID);
		}
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			this.emblemID = RxNetMessageBase.Read_String(__data);
		}
		public override string ToString()
		{
			return "{ " + base.ToString() + "emblemID = " + RxNetMessageBase.NullableToString(emblemID) + "; " + "}";
		}
		public override bool Equals(object obj)
		{
			return obj is RxAccount_SetAccountImageResponse && Equals((RxAccount_SetAccountImageResponse)obj);
		}
		public bool Equals(RxAccount_SetAccountImageResponse other)
		{
			if (!base.Equals(other)) return false;
			if (!object.Equals(this.emblemID, other.emblemID)) return false;
			return true;
		}
		public override int GetHashCode()
		{
			// Base hash seeds the value, then emblemID is mixed in with the same ×23 step.
			int hash = base.GetHashCode();
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.emblemID);
			return hash;
		}
	}

	/// <summary>
	/// Fixed zero-byte message. It declares no fields, so its Id is the whole content, and its
	/// serializers ignore the reference date.
	/// </summary>
	public class RxAccount_SetFirstLoadCompleteDateMessage : RxNetMessageBase, System.IEquatable<RxAccount_SetFirstLoadCompleteDateMessage>
	{
		public const ushort messageId = 29059;
		public const int binarySize = 0;
		public const bool fixedSize = true;

		public RxAccount_SetFirstLoadCompleteDateMessage()
		{
		}

		public override bool IsFixedSize { get { return true; } }
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return RxAccount_SetFirstLoadCompleteDateMessage.binarySize;
		}
		public override ushort Id { get { return messageId; } }
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
		}
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
		}
		public override string ToString()
		{
			return "{ " + "}";
		}
		public override bool Equals(object obj)
		{
			return obj is RxAccount_SetFirstLoadCompleteDateMessage && Equals((RxAccount_SetFirstLoadCompleteDateMessage)obj);
		}
		public bool Equals(RxAccount_SetFirstLoadCompleteDateMessage other)
		{
			// Always true because there is no state to compare.
			return true;
		}
		public override int GetHashCode()
		{
			int hash = 17;
			return hash;
		}
	}

	public class RxAccount_SetRepresentativeHeroRequest : RxNetMessageBase, System.IEquatable<RxAccount_SetRepresentativeHeroRequest>
	{
		/// <summary>
		/// Defaults to string.Empty rather than null, unlike the other string fields in these
		/// messages. An instance sent without assigning heroID therefore serializes an empty
		/// string.
		/// </summary>
		public string heroID = string.Empty;
		public const ushort messageId = 39994;
		public const bool fixedSize = false;

		public RxAccount_SetRepresentativeHeroRequest()
		{
		}

		public override bool IsFixedSize { get { return false; } }
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			// Size depends only on heroID, so it changes whenever heroID is reassigned.
			return RxNetMessageBase.GetSize_String(this.heroID);
		}
		public override ushort Id { get { return messageId; } }
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			RxNetMessageBase.Write_String(__data, this.heroID);
		}
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			this.heroID = RxNetMessageBase.Read_String(__data);
		}
		public override string ToString()
		{
			return "{ " + "heroID = " + RxNetMessageBase.NullableToString(heroID) + "; " + "}";
		}
		public override bool Equals(object obj)
		{
			return obj is RxAccount_SetRepresentativeHeroRequest && Equals((RxAccount_SetRepresentativeHeroRequest)obj);
		}
		public bool Equals(RxAccount_SetRepresentativeHeroRequest other)
		{
			if (!object.Equals(this.heroID, other.heroID)) return false;
			return true;
		}
		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.heroID);
			return hash;
		}
	}

	/// <summary>
	/// Response with no fields of its own. Size, serialization, text and equality all come from
	/// RxServerResponse, and the class adds only its own Id.
	/// </summary>
	public class RxAccount_SetRepresentativeHeroResponse : Messages.message.RxServerResponse, System.IEquatable<RxAccount_SetRepresentativeHeroResponse>
	{
		public const ushort messageId = 50376;
		public const bool fixedSize = false;

		public RxAccount_SetRepresentativeHeroResponse()
		{
		}

		public override bool IsFixedSize { get { return false; } }
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			// Returns the base size unchanged because no extra fields are written.
			return base.GetBinarySize(__referenceDate);
		}
		public override ushort Id { get { return messageId; } }
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
		}
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
		}
		public override string ToString()
		{
			return "{ " + base.ToString() + "}";
		}
		public override bool Equals(object obj)
		{
			return obj is RxAccount_SetRepresentativeHeroResponse && Equals((RxAccount_SetRepresentativeHeroResponse)obj);
		}
		public bool Equals(RxAccount_SetRepresentativeHeroResponse other)
		{
			// Equality rests entirely on the base response state.
			if (!base.Equals(other)) return false;
			return true;
		}
		public override int GetHashCode()
		{
			int hash = base.GetHashCode();
			return hash;
		}
	}

	/// <summary>
	/// Request carrying newAccountName as its single string field, starting as null.
	/// </summary>
	public class RxAccount_UpdateAccountNameRequest : RxNetMessageBase, System.IEquatable<RxAccount_UpdateAccountNameRequest>
	{
		public string newAccountName = default;
		public const ushort messageId = 12729;
		public const bool fixedSize = false;

		public RxAccount_UpdateAccountNameRequest()
		{
		}

		public override bool IsFixedSize { get { return false; } }
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return RxNetMessageBase.GetSize_String(this.newAccountName);
		}
		public override ushort Id { get { return messageId; } }
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			// Written as the whole payload. FromBinary overwrites newAccountName with what it
			// reads.
			RxNetMessageBase.Write_String(__data, this.newAccountName);
		}
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			this.newAccountName = RxNetMessageBase.Read_String(__data);
		}
		public override string ToString()
		{
			return "{ " + "newAccountName = " + RxNetMessageBase.NullableToString(newAccountName) + "; " + "}";
		}
		public override bool Equals(object obj)
		{
			return obj is RxAccount_UpdateAccountNameRequest && Equals((RxAccount_UpdateAccountNameRequest)obj);
		}
		public bool Equals(RxAccount_UpdateAccountNameRequest other)
		{
			if (!object.Equals(this.newAccountName, other.newAccountName)) return false;
			return true;
		}
		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.newAccountName);
			return hash;
		}
	}

	/// <summary>
	/// Response that appends accountName after the base response state.
	/// </summary>
	public class RxAccount_UpdateAccountNameResponse : Messages.message.RxServerResponse, System.IEquatable<RxAccount_UpdateAccountNameResponse>
	{
		public string accountName = default;
		public const ushort messageId = 7259;
		public const bool fixedSize = false;

		public RxAccount_UpdateAccountNameResponse()
		{
		}

		public override bool IsFixedSize { get { return false; } }
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return base.GetBinarySize(__referenceDate) + RxNetMessageBase.GetSize_String(this.accountName);
		}
		public override ushort Id { get { return messageId; } }
		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			// Base state precedes accountName, and FromBinary must read it back in that same
			// order.
			base.ToBinary(__data, __referenceDate);
			RxNetMessageBase.Write_String(__data, this.accountName);
		}
		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			this.accountName = RxNetMessageBase.Read_String(__data);
		}
		public override string ToString()
		{
			return "{ " + base.ToString() + "accountName = " + RxNetMessageBase.NullableToString(accountName) + "; " + "}";
		}
		public override bool Equals(object obj)
		{
			return obj is RxAccount_UpdateAccountNameResponse && Equals((RxAccount_UpdateAccountNameResponse)obj);
		}
		public bool Equals(RxAccount_UpdateAccountNameResponse other)
		{
			if (!base.Equals(other)) return false;
			// Reached only when the base state already matches. accountName is then compared by
			// value, with two nulls counted as equal.
			if (!object.Equals(this.accountName, other.accountName)) return false;
			return true;
		}
		public override int GetHashCode()
		{
			// Seeded from the base hash so that both base state and accountName contribute.
			int hash = base.GetHashCode();
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.accountName);
			return hash;
		}
	}
}
