/*
 * Defines the equipment and jewel network messages passed between client and server. Each class
 * writes its fields to a BinaryWriter in ToBinary and reads them back from a BinaryReader in
 * FromBinary, and the two must visit the same fields in the same order. GetBinarySize reports the
 * payload length, which is a constant binarySize when IsFixedSize is true and is computed from
 * nested items or arrays otherwise. Classes that override Id carry a 16-bit identifier that
 * repeats their messageId constant. The two response classes derived from RxServerResponse let the
 * base write and read its part first, then append their own fields, and fold the base into
 * equality and hashing.
 */
namespace Messages.equipment {

using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;
using Messages.message;

/* Static data sent to client on login. */
public class RxEquipment_DataConstants : RxNetMessageBase , IEquatable<RxEquipment_DataConstants> {

	/// <summary>
	/// These key strings are constants only; ToBinary writes nothing and FromBinary reads nothing,
	/// so they never travel in the payload.
	/// </summary>
	public const string UNEQUIP_PRICE = "unequipPrice";
	public const string JEWEL_SHAPE_TABLE = "jewelShapeTable";
	
	/// <summary>
	/// The payload is empty: the size is 0, it is declared fixed, and both serialization methods
	/// leave the stream position where it was. This class has no Id override of its own.
	/// </summary>
	override public bool IsFixedSize { get { return true; } }
	override public int GetBinarySize(DateTime __referenceDate) { return 0; }
	
	public const int binarySize = 0;
	public const bool fixedSize = true;
	
	override public void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{}
	
	override public void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{}
	
	public override string ToString()
	{
		return "{ }";
	}
	
	/// <summary>
	/// The `is` test fails for null and for any other type, so those cases return false; otherwise
	/// the typed Equals decides.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj is RxEquipment_DataConstants)
		{
			return Equals((RxEquipment_DataConstants)obj);
		}
		return false;
	}
	
	/// <summary>
	/// With no fields, any two instances are equal, which agrees with GetHashCode always returning
	/// 17.
	/// </summary>
	public bool Equals(RxEquipment_DataConstants other)
	{
		return true;
	}
	
	public override int GetHashCode()
	{
		unchecked {
		int __hash = 17;
		return __hash;
		}
	}
}


/* Client sends this to server to equip a given jewel, into a given equipment's slot */
public class RxEquipment_EquipJewelRequest : RxNetMessageBase , IEquatable<RxEquipment_EquipJewelRequest> {

	/// <summary>
	/// Id returns a literal rather than this constant, so the two must be changed together or the
	/// identifier and messageId will disagree.
	/// </summary>
	public const UInt16 messageId = 0x5E73;
	
	public RxGukey equipmentID;
	public RxGukey jewelID;
	public System.Int32 slot;
	
	override public bool IsFixedSize { get { return true; } }
	override public int GetBinarySize(DateTime __referenceDate) { return binarySize; }
	override public UInt16 Id { get { return 0x5E73; } }
	
	/// <summary>
	/// 36 bytes is 4 for the Int32 slot plus 16 for each of the two RxGukey values. The other fixed
	/// sizes here follow the same arithmetic: 16 for one key, 32 for two, 17 for one byte plus one
	/// key.
	/// </summary>
	public const int binarySize = 36;
	public const bool fixedSize = true;
	
	/// <summary>
	/// The wire order is slot, equipmentID, jewelID, which is not the declaration order. FromBinary
	/// reads in this same order; reordering only one side would shift every later field by the
	/// wrong number of bytes.
	/// </summary>
	override public void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		Write_int32(__data, slot);
		Write_RxGukey(__data, equipmentID);
		Write_RxGukey(__data, jewelID);
	}
	
	override public void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		slot = Read_int32(__data);
		equipmentID= Read_RxGukey(__data);
		jewelID= Read_RxGukey(__data);
	}
	
	/// <summary>
	/// The text lists the fields in declaration order, not in wire order.
	/// </summary>
	public override string ToString()
	{
		return "{ equipmentID = " + NullableToString(equipmentID) + 
		                      "; jewelID = " + NullableToString(jewelID) + 
		                      "; slot = " + NullableToString(slot) + "; }";
	}
	
	public override bool Equals(object obj)
	{
		if (obj is RxEquipment_EquipJewelRequest)
		{
			return Equals((RxEquipment_EquipJewelRequest)obj);
		}
		return false;
	}
	
	/// <summary>
	/// object.Equals treats two nulls as equal and otherwise calls the first value's Equals. The
	/// first mismatching field returns false straight away.
	/// </summary>
	public bool Equals(RxEquipment_EquipJewelRequest other)
	{
		if (!object.Equals(equipmentID, other.equipmentID)) { return false; }
		if (!object.Equals(jewelID, other.jewelID)) { return false; }
		if (!object.Equals(slot, other.slot)) { return false; }
		
		return true;
	}
	
	/// <summary>
	/// The hash starts at 17, and for each field it multiplies by 23 and adds that field's hash.
	/// unchecked lets overflow wrap instead of throwing. If each field hash were 0, the result
	/// would be 17·23 = 391, then 8993, then 206839.
	/// </summary>
	public override int GetHashCode()
	{
		unchecked {
		int __hash = 17;
		__hash = __hash * 23 + NullableGetHashCode(equipmentID);
		__hash = __hash * 23 + NullableGetHashCode(jewelID);
		__hash = __hash * 23 + NullableGetHashCode(slot);
		return __hash;
		}
	}
}


/* Server notifies client with set order of currently equipped jewels */
public class RxEquipment_EquipJewelResponse : RxServerResponse , IEquatable<RxEquipment_EquipJewelResponse> {

	public const UInt16 messageId = 0xDEF0;
	
	public RxGukey jewelID;
	public RxGukey equipmentID;
	public System.Int32 slot;
	
	/// <summary>
	/// The class is not fixed-size because its length is whatever RxServerResponse.GetBinarySize
	/// returns, plus 36 bytes for two keys and the Int32.
	/// </summary>
	override public bool IsFixedSize { get { return false; } }
	override public int GetBinarySize(DateTime __referenceDate) { return base.GetBinarySize(__referenceDate) + 36; }
	override public UInt16 Id { get { return 0xDEF0; } }
	
	public const bool fixedSize = false;
	
	/// <summary>
	/// The base fields come first, then equipmentID, slot, jewelID. This order differs from the
	/// request's slot-first layout, so the two layouts cannot be read with each other's FromBinary.
	/// </summary>
	override public void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		base.ToBinary(__data, __referenceDate);
		Write_RxGukey(__data, equipmentID);
		Write_int32(__data, slot);
		Write_RxGukey(__data, jewelID);
	}
	
	override public void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		// Reading the base part first keeps the reader aligned with what ToBinary produced.
		base.FromBinary(__data, __referenceDate);
		equipmentID= Read_RxGukey(__data);
		slot = Read_int32(__data);
		jewelID= Read_RxGukey(__data);
	}
	
	public override string ToString()
	{
		return "{ " + base.ToString() + "jewelID = " + NullableToString(jewelID) + 
		                      "; equipmentID = " + NullableToString(equipmentID) + 
		                      "; slot = " + NullableToString(slot) + "; }";
	}
	
	public override bool Equals(object obj)
	{
		if (obj is RxEquipment_EquipJewelResponse)
		{
			return Equals((RxEquipment_EquipJewelResponse)obj);
		}
		return false;
	}
	
	public bool Equals(RxEquipment_EquipJewelResponse other)
	{
		// Base equality is checked first, so any difference in the inherited response part ends
		// the comparison before the local fields are compared.
		if (!base.Equals(other)) { return false; }
		if (!object.Equals(jewelID, other.jewelID)) { return false; }
		if (!object.Equals(equipmentID, other.equipmentID)) { return false; }
		if (!object.Equals(slot, other.slot)) { return false; }
		
		return true;
	}
	
	public override int GetHashCode()
	{
		unchecked {
		// The hash is seeded with the base hash instead of 17, so the inherited fields affect the
		// hash just as they affect equality.
		int __hash = base.GetHashCode();
		__hash = __hash * 23 + NullableGetHashCode(jewelID);
		__hash = __hash * 23 + NullableGetHashCode(equipmentID);
		__hash = __hash * 23 + NullableGetHashCode(slot);
		return __hash;
		}
	}
}


/* Client requests login data from server */
public class RxEquipment_EquipmentLoginDataRequest : RxNetMessageBase , IEquatable<RxEquipment_EquipmentLoginDataRequest> {

	/// <summary>
	/// There are no fields and the payload is zero bytes; only the Id tells this message apart in
	/// the stream.
	/// </summary>
	public const UInt16 messageId = 0xAA98;
	
	override public bool IsFixedSize { get { return true; } }
	override public int GetBinarySize(DateTime __referenceDate) { return 0; }
	override public UInt16 Id { get { return 0xAA98; } }
	
	public const int binarySize = 0;
	public const bool fixedSize = true;
	
	override public void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{}
	
	override public void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{}
	
	public override string ToString()
	{
		return "{ }";
	}
	
	public override bool Equals(object obj)
	{
		if (obj is RxEquipment_EquipmentLoginDataRequest)
		{
			return Equals((RxEquipment_EquipmentLoginDataRequest)obj);
		}
		return false;
	}
	
	public bool Equals(RxEquipment_EquipmentLoginDataRequest other)
	{
		return true;
	}
	
	public override int GetHashCode()
	{
		unchecked {
		int __hash = 17;
		return __hash;
		}
	}
}


/* Response to request with equipment login data. */
public class RxEquipment_EquipmentLoginDataResponse : RxNetMessageBase , IEquatable<RxEquipment_EquipmentLoginDataResponse> {

	/// <summary>
	/// The layout is the same empty one as the request, with a different Id. This class derives
	/// from RxNetMessageBase rather than RxServerResponse, so no base response fields are written
	/// or read.
	/// </summary>
	public const UInt16 messageId = 0xAFF0;
	
	override public bool IsFixedSize { get { return true; } }
	override public int GetBinarySize(DateTime __referenceDate) { return 0; }
	override public UInt16 Id { get { return 0xAFF0; } }
	
	public const int binarySize = 0;
	public const bool fixedSize = true;
	
	override public void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{}
	
	override public void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{}
	
	public override string ToString()
	{
		return "{ }";
	}
	
	public override bool Equals(object obj)
	{
		if (obj is RxEquipment_EquipmentLoginDataResponse)
		{
			return Equals((RxEquipment_EquipmentLoginDataResponse)obj);
		}
		return false;
	}
	
	public bool Equals(RxEquipment_EquipmentLoginDataResponse other)
	{
		return true;
	}
	
	public override int GetHashCode()
	{
		unchecked {
		int __hash = 17;
		return __hash;
		}
	}
}


/* Holds the unique ID of the currently equiped equipment, slotted into a given equipment slot position (type). */
public class RxEquipment_EquipmentSlot : RxNetMessageBase , IEquatable<RxEquipment_EquipmentSlot> {

	/// <summary>
	/// slotType goes on the wire as a single byte through a cast. Only underlying values from 0 to
	/// 255 survive the round trip; larger ones keep just their low 8 bits under an unchecked
	/// conversion.
	/// </summary>
	public RxEquipment_SlotType slotType;
	public RxGukey itemID;
	
	override public bool IsFixedSize { get { return true; } }
	override public int GetBinarySize(DateTime __referenceDate) { return binarySize; }
	
	/// <summary>
	/// 17 bytes is 1 for slotType plus 16 for itemID, in that order on the wire.
	/// </summary>
	public const int binarySize = 17;
	public const bool fixedSize = true;
	
	override public void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		Write_uint8(__data, (byte)slotType);
		Write_RxGukey(__data, itemID);
	}
	
	override public void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		slotType = (RxEquipment_SlotType) Read_uint8(__data);
		itemID= Read_RxGukey(__data);
	}
	
	public override string ToString()
	{
		return "{ slotType = " + NullableToString(slotType) + 
		                      "; itemID = " + NullableToString(itemID) + "; }";
	}
	
	public override bool Equals(object obj)
	{
		if (obj is RxEquipment_EquipmentSlot)
		{
			return Equals((RxEquipment_EquipmentSlot)obj);
		}
		return false;
	}
	
	public bool Equals(RxEquipment_EquipmentSlot other)
	{
		if (!object.Equals(slotType, other.slotType)) { return false; }
		if (!object.Equals(itemID, other.itemID)) { return false; }
		
		return true;
	}
	
	public override int GetHashCode()
	{
		unchecked {
		// The hash is seeded with binarySize, whose value 17 matches the literal seed used
		// elsewhere. Changing binarySize would therefore also change every hash of this type.
		int __hash = binarySize;
		__hash = __hash * 23 + NullableGetHashCode(slotType);
		__hash = __hash * 23 + NullableGetHashCode(itemID);
		return __hash;
		}
	}
}


/* Server notifies client that items from inventory are removed. */
public class RxEquipment_ItemsRemovedMessage : RxNetMessageBase , IEquatable<RxEquipment_ItemsRemovedMessage> {

	public const UInt16 messageId = 0xC182;
	
	/// <summary>
	/// Starting with an empty list means a new instance serializes as an empty array. FromBinary
	/// assigns the list returned by Read_RxGukey_array, so a reference to the previous list does
	/// not see the decoded items.
	/// </summary>
	public List<RxGukey> itemIDs = new List<RxGukey>();
	
	override public bool IsFixedSize { get { return false; } }
	/// <summary>
	/// The size follows the item count through GetSize_RxGukey_array, which is why the message is
	/// not fixed-size.
	/// </summary>
	override public int GetBinarySize(DateTime __referenceDate) { return GetSize_RxGukey_array(itemIDs); }
	override public UInt16 Id { get { return 0xC182; } }
	
	public const bool fixedSize = false;
	
	override public void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		Write_RxGukey_array(__data, itemIDs);
	}
	
	override public void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		itemIDs = Read_RxGukey_array(__data);
	}
	
	public override string ToString()
	{
		return "{ itemIDs = " + NullableToString<RxGukey>(itemIDs) + "; }";
	}
	
	public override bool Equals(object obj)
	{
		if (obj is RxEquipment_ItemsRemovedMessage)
		{
			return Equals((RxEquipment_ItemsRemovedMessage)obj);
		}
		return false;
	}
	
	public bool Equals(RxEquipment_ItemsRemovedMessage other)
	{
		// The lists are compared with the static Equals helper on RxNetMessageBase instead of
		// object.Equals, so list equality follows that helper's rules.
		if (!RxNetMessageBase.Equals(itemIDs, other.itemIDs)) { return false; }
		
		return true;
	}
	
	public override int GetHashCode()
	{
		unchecked {
		int __hash = 17;
		// The list contributes through NullableGetHashCode, matching how equality goes through the
		// base helper rather than the list's own Equals.
		__hash = __hash * 23 + NullableGetHashCode(itemIDs);
		return __hash;
		}
	}
}


/* Client requests login data from server */
public class RxEquipment_JewelLoginDataRequest : RxNetMessageBase , IEquatable<RxEquipment_JewelLoginDataRequest> {

	/// <summary>
	/// Like the equipment login request, this message has an empty fixed payload and differs only
	/// in its Id.
	/// </summary>
	public const UInt16 messageId = 0xC481;
	
	override public bool IsFixedSize { get { return true; } }
	override public int GetBinarySize(DateTime __referenceDate) { return 0; }
	override public UInt16 Id { get { return 0xC481; } }
	
	public const int binarySize = 0;
	public const bool fixedSize = true;
	
	override public void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{}
	
	override public void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{}
	
	public override string ToString()
	{
		return "{ }";
	}
	
	public override bool Equals(object obj)
	{
		if (obj is RxEquipment_JewelLoginDataRequest)
		{
			return Equals((RxEquipment_JewelLoginDataRequest)obj);
		}
		return false;
	}
	
	public bool Equals(RxEquipment_JewelLoginDataRequest other)
	{
		return true;
	}
	
	public override int GetHashCode()
	{
		unchecked {
		int __hash = 17;
		return __hash;
		}
	}
}


/* Response to request with jewel login data. */
public class RxEquipment_JewelLoginDataResponse : RxNetMessageBase , IEquatable<RxEquipment_JewelLoginDataResponse> {

	/// <summary>
	/// This response is empty and fixed-size and derives from RxNetMessageBase, so it writes no
	/// RxServerResponse fields.
	/// </summary>
	public const UInt16 messageId = 0x005B;
	
	override public bool IsFixedSize { get { return true; } }
	override public int GetBinarySize(DateTime __referenceDate) { return 0; }
	override public UInt16 Id { get { return 0x005B; } }
	
	public const int binarySize = 0;
	public const bool fixedSize = true;
	
	override public void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{}
	
	override public void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{}
	
	public override string ToString()
	{
		return "{ }";
	}
	
	public override bool Equals(object obj)
	{
		if (obj is RxEquipment_JewelLoginDataResponse)
		{
			return Equals((RxEquipment_JewelLoginDataResponse)obj);
		}
		return false;
	}
	
	public bool Equals(RxEquipment_JewelLoginDataResponse other)
	{
		return true;
	}
	
	public override int GetHashCode()
	{
		unchecked {
		int __hash = 17;
		return __hash;
		}
	}
}


/* Stores jewel type and id of the currently equipped jewel, for a given socket slot on equipment. */
public class RxEquipment_JewelSlot : RxNetMessageBase , IEquatable<RxEquipment_JewelSlot> {

	/// <summary>
	/// The layout is the same 17 bytes as RxEquipment_EquipmentSlot, with jewelType as the leading
	/// byte. Only jewelType values that fit in a byte round-trip.
	/// </summary>
	public RxEquipment_JewelType jewelType;
	public RxGukey jewelID;
	
	override public bool IsFixedSize { get { return true; } }
	override public int GetBinarySize(DateTime __referenceDate) { return binarySize; }
	
	public const int binarySize = 17;
	public const bool fixedSize = true;
	
	override public void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		Write_uint8(__data, (byte)jewelType);
		Write_RxGukey(__data, jewelID);
	}
	
	override public void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		jewelType = (RxEquipment_JewelType) Read_uint8(__data);
		jewelID= Read_RxGukey(__data);
	}
	
	public override string ToString()
	{
		return "{ jewelType = " + NullableToString(jewelType) + 
		                      "; jewelID = " + NullableToString(jewelID) + "; }";
	}
	
	public override bool Equals(object obj)
	{
		if (obj is RxEquipment_JewelSlot)
		{
			return Equals((RxEquipment_JewelSlot)obj);
		}
		return false;
	}
	
	public bool Equals(RxEquipment_JewelSlot other)
	{
		if (!object.Equals(jewelType, other.jewelType)) { return false; }
		if (!object.Equals(jewelID, other.jewelID)) { return false; }
		
		return true;
	}
	
	public override int GetHashCode()
	{
		unchecked {
		// As in RxEquipment_EquipmentSlot, the seed is binarySize (17), so the starting value ties
		// to the layout constant.
		int __hash = binarySize;
		__hash = __hash * 23 + NullableGetHashCode(jewelType);
		__hash = __hash * 23 + NullableGetHashCode(jewelID);
		return __hash;
		}
	}
}


/* Server notifies client that an individual jewel has been updated. */
public class RxEquipment_JewelUpdateMessage : RxNetMessageBase , IEquatable<RxEquipment_JewelUpdateMessage> {

	public const UInt16 messageId = 0xA5C9;
	
	/// <summary>
	/// The item is created at construction because FromBinary decodes into this existing object
	/// rather than assigning a new one. Setting it to null would make sizing, writing and reading
	/// throw a NullReferenceException.
	/// </summary>
	public RxItem_JewelItem updatedJewel = new RxItem_JewelItem();
	
	override public bool IsFixedSize { get { return false; } }
	/// <summary>
	/// The length comes from the nested item and may vary, so __referenceDate is passed through to
	/// it unchanged.
	/// </summary>
	override public int GetBinarySize(DateTime __referenceDate) { return updatedJewel.GetBinarySize(__referenceDate); }
	override public UInt16 Id { get { return 0xA5C9; } }
	
	public const bool fixedSize = false;
	
	override public void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		// The message body is exactly the nested item's bytes, with no prefix of its own.
		updatedJewel.ToBinary(__data, __referenceDate);
	}
	
	override public void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		updatedJewel.FromBinary(__data, __referenceDate);
	}
	
	public override string ToString()
	{
		return "{ updatedJewel = " + NullableToString(updatedJewel) + "; }";
	}
	
	public override bool Equals(object obj)
	{
		if (obj is RxEquipment_JewelUpdateMessage)
		{
			return Equals((RxEquipment_JewelUpdateMessage)obj);
		}
		return false;
	}
	
	public bool Equals(RxEquipment_JewelUpdateMessage other)
	{
		// Equality rests entirely on RxItem_JewelItem's Equals, reached through object.Equals.
		if (!object.Equals(updatedJewel, other.updatedJewel)) { return false; }
		
		return true;
	}
	
	public override int GetHashCode()
	{
		unchecked {
		int __hash = 17;
		__hash = __hash * 23 + NullableGetHashCode(updatedJewel);
		return __hash;
		}
	}
}


/* Stores an equipment type and detailed information for the equipped equipment, for a given equipment slot on the avatar. */
public class RxEquipment_PlatformEquipmentSlot : RxNetMessageBase , IEquatable<RxEquipment_PlatformEquipmentSlot> {

	public RxEquipment_SlotType slotType;
	/// <summary>
	/// As with updatedJewel, this object is filled in place by FromBinary, so it must be non-null
	/// before decoding.
	/// </summary>
	public RxItem_EquipmentItem equipment = new RxItem_EquipmentItem();
	
	override public bool IsFixedSize { get { return false; } }
	/// <summary>
	/// The added 1 is the slotType byte written ahead of the nested equipment bytes.
	/// </summary>
	override public int GetBinarySize(DateTime __referenceDate) { return equipment.GetBinarySize(__referenceDate) + 1; }
	
	public const bool fixedSize = false;
	
	/// <summary>
	/// slotType goes first and the equipment item follows; FromBinary reads them in the same order
	/// so the item starts at the right byte.
	/// </summary>
	override public void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		Write_uint8(__data, (byte)slotType);
		equipment.ToBinary(__data, __referenceDate);
	}
	
	override public void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		slotType = (RxEquipment_SlotType) Read_uint8(__data);
		equipment.FromBinary(__data, __referenceDate);
	}
	
	public override string ToString()
	{
		return "{ slotType = " + NullableToString(slotType) + 
		                      "; equipment = " + NullableToString(equipment) + "; }";
	}
	
	public override bool Equals(object obj)
	{
		if (obj is RxEquipment_PlatformEquipmentSlot)
		{
			return Equals((RxEquipment_PlatformEquipmentSlot)obj);
		}
		return false;
	}
	
	public bool Equals(RxEquipment_PlatformEquipmentSlot other)
	{
		if (!object.Equals(slotType, other.slotType)) { return false; }
		if (!object.Equals(equipment, other.equipment)) { return false; }
		
		return true;
	}
	
	public override int GetHashCode()
	{
		unchecked {
		// Unlike the two fixed slot classes, the seed here is the literal 17, because this class
		// has no binarySize constant.
		int __hash = 17;
		__hash = __hash * 23 + NullableGetHashCode(slotType);
		__hash = __hash * 23 + NullableGetHashCode(equipment);
		return __hash;
		}
	}
}


/* Client sends this to server to unequip a jewel 'slotted' to a given equipment */
public class RxEquipment_UnequipJewelRequest : RxNetMessageBase , IEquatable<RxEquipment_UnequipJewelRequest> {

	public const UInt16 messageId = 0x59EC;
	
	/// <summary>
	/// The key order on the wire is jewelID then equipmentID, the reverse of the equip request,
	/// which writes equipmentID before jewelID.
	/// </summary>
	public RxGukey jewelID;
	public RxGukey equipmentID;
	
	override public bool IsFixedSize { get { return true; } }
	override public int GetBinarySize(DateTime __referenceDate) { return binarySize; }
	override public UInt16 Id { get { return 0x59EC; } }
	
	/// <summary>
	/// 32 bytes is two 16-byte keys with nothing else.
	/// </summary>
	public const int binarySize = 32;
	public const bool fixedSize = true;
	
	override public void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		Write_RxGukey(__data, jewelID);
		Write_RxGukey(__data, equipmentID);
	}
	
	override public void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		jewelID= Read_RxGukey(__data);
		equipmentID= Read_RxGukey(__data);
	}
	
	public override string ToString()
	{
		return "{ jewelID = " + NullableToString(jewelID) + 
		                      "; equipmentID = " + NullableToString(equipmentID) + "; }";
	}
	
	public override bool Equals(object obj)
	{
		if (obj is RxEquipment_UnequipJewelRequest)
		{
			return Equals((RxEquipment_UnequipJewelRequest)obj);
		}
		return false;
	}
	
	public bool Equals(RxEquipment_UnequipJewelRequest other)
	{
		if (!object.Equals(jewelID, other.jewelID)) { return false; }
		if (!object.Equals(equipmentID, other.equipmentID)) { return false; }
		
		return true;
	}
	
	public override int GetHashCode()
	{
		unchecked {
		int __hash = 17;
		__hash = __hash * 23 + NullableGetHashCode(jewelID);
		__hash = __hash * 23 + NullableGetHashCode(equipmentID);
		return __hash;
		}
	}
}


/* Server notifies client with set order of currently equipped jewels */
public class RxEquipment_UnequipJewelResponse : RxServerResponse , IEquatable<RxEquipment_UnequipJewelResponse> {

	public const UInt16 messageId = 0x92B5;
	
	public RxGukey jewelID;
	public RxGukey equipmentID;
	
	/// <summary>
	/// The length is the base response size plus 32 bytes for the two keys.
	/// </summary>
	override public bool IsFixedSize { get { return false; } }
	override public int GetBinarySize(DateTime __referenceDate) { return base.GetBinarySize(__referenceDate) + 32; }
	override public UInt16 Id { get { return 0x92B5; } }
	
	public const bool fixedSize = false;
	
	override public void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		// After the base part, the keys go in jewelID then equipmentID order, the same as
		// RxEquipment_UnequipJewelRequest.
		base.ToBinary(__data, __referenceDate);
		Write_RxGukey(__data, jewelID);
		Write_RxGukey(__data, equipmentID);
	}
	
	override public void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		base.FromBinary(__data, __referenceDate);
		jewelID= Read_RxGukey(__data);
		equipmentID= Read_RxGukey(__data);
	}
	
	public override string ToString()
	{
		return "{ " + base.ToString() + "jewelID = " + NullableToString(jewelID) + 
		                      "; equipmentID = " + NullableToString(equipmentID) + "; }";
	}
	
	public override bool Equals(object obj)
	{
		if (obj is RxEquipment_UnequipJewelResponse)
		{
			return Equals((RxEquipment_UnequipJewelResponse)obj);
		}
		return false;
	}
	
	public bool Equals(RxEquipment_UnequipJewelResponse other)
	{
		// The inherited response fields are compared first, then the two keys.
		if (!base.Equals(other)) { return false; }
		if (!object.Equals(jewelID, other.jewelID)) { return false; }
		if (!object.Equals(equipmentID, other.equipmentID)) { return false; }
		
		return true;
	}
	
	public override int GetHashCode()
	{
		unchecked {
		// The base hash is the seed, so a change in the inherited fields changes the result just
		// as it changes equality.
		int __hash = base.GetHashCode();
		__hash = __hash * 23 + NullableGetHashCode(jewelID);
		__hash = __hash * 23 + NullableGetHashCode(equipmentID);
		return __hash;
		}
	}
}


/* Server notifies client that an individual piece of equipment has been updated. */
public class RxEquipment_UpdateMessage : RxNetMessageBase , IEquatable<RxEquipment_UpdateMessage> {

	public const UInt16 messageId = 0xF678;
	
	/// <summary>
	/// This follows the same pattern as RxEquipment_JewelUpdateMessage: the item is decoded in
	/// place, so it must stay non-null.
	/// </summary>
	public RxItem_EquipmentItem updatedEquipment = new RxItem_EquipmentItem();
	
	override public bool IsFixedSize { get { return false; } }
	/// <summary>
	/// The length is delegated to the equipment item, which is why IsFixedSize is false.
	/// </summary>
	override public int GetBinarySize(DateTime __referenceDate) { return updatedEquipment.GetBinarySize(__referenceDate); }
	override public UInt16 Id { get { return 0xF678; } }
	
	public const bool fixedSize = false;
	
	override public void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		updatedEquipment.ToBinary(__data, __referenceDate);
	}
	
	override public void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		updatedEquipment.FromBinary(__data, __referenceDate);
	}
	
	public override string ToString()
	{
		return "{ updatedEquipment = " + NullableToString(updatedEquipment) + "; }";
	}
	
	public override bool Equals(object obj)
	{
		if (obj is RxEquipment_UpdateMessage)
		{
			return Equals((RxEquipment_UpdateMessage)obj);
		}
		return false;
	}
	
	public bool Equals(RxEquipment_UpdateMessage other)
	{
		if (!object.Equals(updatedEquipment, other.updatedEquipment)) { return false; }
		
		return true;
	}
	
	public override int GetHashCode()
	{
		unchecked {
		int __hash = 17;
		__hash = __hash * 23 + NullableGetHashCode(updatedEquipment);
		return __hash;
		}
	}
}


/* Client requests server to upgrade a given piece of equipment, to be used with equipment auto-upgrade system. */
public class RxEquipment_UpgradeEquipmentRequest : RxNetMessageBase , IEquatable<RxEquipment_UpgradeEquipmentRequest> {

	public const UInt16 messageId = 0x6109;
	
	/// <summary>
	/// This key is the whole payload.
	/// </summary>
	public RxGukey equipmentID;
	
	override public bool IsFixedSize { get { return true; } }
	override public int GetBinarySize(DateTime __referenceDate) { return binarySize; }
	override public UInt16 Id { get { return 0x6109; } }
	
	/// <summary>
	/// 16 bytes is one RxGukey, the only field written.
	/// </summary>
	public const int binarySize = 16;
	public const bool fixedSize = true;
	
	override public void ToBinary(BinaryWriter __data, DateTime __referenceDate)
	{
		// ToBinary and FromBinary each handle just this one key, so there is no ordering to keep
		// in step.
		Write_RxGukey(__data, equipmentID);
	}
	
	override public void FromBinary(BinaryReader __data, DateTime __referenceDate)
	{
		equipmentID= Read_RxGukey(__data);
	}
	
	public override string ToString()
	{
		return "{ equipmentID = " + NullableToString(equipmentID) + "; }";
	}
	
	public override bool Equals(object obj)
	{
		if (obj is RxEquipment_UpgradeEquipmentRequest)
		{
			return Equals((RxEquipment_UpgradeEquipmentRequest)obj);
		}
		return false;
	}
	
	public bool Equals(RxEquipment_UpgradeEquipmentRequest other)
	{
		if (!object.Equals(equipmentID, other.equipmentID)) { return false; }
		
		return true;
	}
	
	public override int GetHashCode()
	{
		// With one field the hash is 17·23 plus the key's hash; a key hash of 0 gives 391.
		unchecked {
		int __hash = 17;
		__hash = __hash * 23 + NullableGetHashCode(equipmentID);
		return __hash;
		}
	}
}


} // namespace
