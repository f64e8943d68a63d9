/*
 * Defines the friend-related network messages: fixed 16-byte requests that carry one account key,
 * a variable-size request that carries a list of keys, and responses built on RxServerResponse
 * that may add two error strings. Every class keeps the same contract, in which GetBinarySize
 * predicts the bytes ToBinary will emit and FromBinary reads those fields back in the identical
 * order, so the three methods must change together. The Id property returns each class's messageId
 * constant, which is the only difference on the wire among the single-key requests. Equality
 * compares fields with Object.Equals, or item by item for lists. Hashes fold field hashes in with
 * seed 17 and multiplier 23, or start from the base hash for responses, and the reference date is
 * used only where it is passed on to base response methods.
 */
using Engine.Network;
using Messages.message;
using System;
using System.Collections.Generic;
using System.IO;

namespace Messages.friends
{
 /// <summary>
 /// The size is fixed at 16 bytes, which is the single RxGukey written by Write_RxGukey. If the
 /// key's encoding changes, binarySize must change with it.
 /// </summary>
 public class RxFriends_AcceptInvitationRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxFriends_AcceptInvitationRequest> {
  /// <summary>
  /// This key is the whole payload of the request. FromBinary assigns it outright, so whatever it
  /// held before decoding is replaced.
  /// </summary>
  public RxGukey friendAccountGukey;

  /// <summary>
  /// Id returns this constant. The create, decline and delete-friendship requests write the same
  /// bytes as this one, so this constant is all that tells an accept request apart from them.
  /// </summary>
  public const ushort messageId = 19447;
  /// <summary>
  /// This must equal the number of bytes Write_RxGukey emits. For example, one key gives 16 bytes
  /// in total.
  /// </summary>
  public const int binarySize = 16;
  public const bool fixedSize = true;

  public RxFriends_AcceptInvitationRequest() {
  }

  /// <summary>
  /// Returns the fixedSize constant, which is true because the payload is one fixed-width key and
  /// GetBinarySize never looks at field values.
  /// </summary>
  public override bool IsFixedSize {
   get { return fixedSize; }
  }

  /// <summary>
  /// Returns binarySize, 16, for any key value, and ignores __referenceDate because nothing here is
  /// date-based.
  /// </summary>
  public override int GetBinarySize(System.DateTime __referenceDate) {
   return binarySize;
  }

  public override ushort Id {
   get { return messageId; }
  }

  /// <summary>
  /// Writes the key and nothing more. If Write_RxGukey emitted other than 16 bytes, GetBinarySize
  /// would misreport the message length.
  /// </summary>
  public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
   Write_RxGukey(__data, friendAccountGukey);
  }

  /// <summary>
  /// Reads back the one key that ToBinary wrote; no other bytes belong to this message.
  /// </summary>
  public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
   friendAccountGukey = Read_RxGukey(__data);
  }

  public override string ToString() {
   return "{ friendAccountGukey = " + NullableToString(friendAccountGukey) + "; }";
  }

  public override bool Equals(object obj) {
   if(obj is RxFriends_AcceptInvitationRequest) { return Equals((RxFriends_AcceptInvitationRequest)obj); }
   return false;
  }

  /// <summary>
  /// The method reads other's field directly, so other must not be null. Object.Equals handles a
  /// null key on either side without throwing.
  /// </summary>
  public bool Equals(RxFriends_AcceptInvitationRequest other) {
   if (!Object.Equals(friendAccountGukey, other.friendAccountGukey)) { return false; }
   return true;
  }

  /// <summary>
  /// Starts at 17 and adds the key's hash after multiplying by 23, giving 391 plus that hash. The
  /// arithmetic wraps on overflow in the default unchecked context.
  /// </summary>
  public override int GetHashCode() {
   int hash = 17;
   hash = hash * 23 + NullableGetHashCode(friendAccountGukey);
   return hash;
  }
 }

 /// <summary>
 /// The base response fields come first, then errorCode and errorAccountID, in this order in both
 /// directions.
 /// </summary>
 public class RxFriends_AcceptInvitationResponse : Messages.message.RxServerResponse, System.IEquatable<RxFriends_AcceptInvitationResponse> {
  /// <summary>
  /// This is written and read right after the base response fields and before errorAccountID.
  /// Swapping the two strings in only one of ToBinary and FromBinary would exchange their values.
  /// </summary>
  public string errorCode;
  public string errorAccountID;

  public const ushort messageId = 27374;
  public const bool fixedSize = false;

  public RxFriends_AcceptInvitationResponse() {
  }

  public override bool IsFixedSize {
   get { return fixedSize; }
  }

  public override int GetBinarySize(System.DateTime __referenceDate) {
   // Each string size comes from GetSize_String and depends on its content, which is why fixedSize
   // is false.
   return base.GetBinarySize(__referenceDate) + GetSize_String(errorCode) + GetSize_String(errorAccountID);
  }

  public override ushort Id {
   get { return messageId; }
  }

  /// <summary>
  /// The base part goes first, and FromBinary reads it first too. Moving base.ToBinary after the
  /// strings in only one method would misalign every field that follows.
  /// </summary>
  public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
   base.ToBinary(__data, __referenceDate);
   Write_String(__data, errorCode);
   Write_String(__data, errorAccountID);
  }

  public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
   base.FromBinary(__data, __referenceDate);
   errorCode = Read_String(__data);
   errorAccountID = Read_String(__data);
  }

  /// <summary>
  /// The base text sits directly after the opening brace with no separator, so it runs straight
  /// into errorCode.
  /// </summary>
  public override string ToString() {
   return "{ " + base.ToString() + "errorCode = " + NullableToString(errorCode) + "; errorAccountID = " + NullableToString(errorAccountID) + "; }";
  }

  public override bool Equals(object obj) {
   if(obj is RxFriends_AcceptInvitationResponse) { return Equals((RxFriends_AcceptInvitationResponse)obj); }
   return false;
  }

  /// <summary>
  /// The base comparison runs first and returns early on any difference. Only after that are the
  /// two error strings compared by value, with two nulls counting as equal.
  /// </summary>
  public bool Equals(RxFriends_AcceptInvitationResponse other) {
   if (!base.Equals(other)) { return false; }
   if (!Object.Equals(errorCode, other.errorCode)) { return false; }
   if (!Object.Equals(errorAccountID, other.errorAccountID)) { return false; }
   return true;
  }

  /// <summary>
  /// Begins with the base hash instead of 17, then folds in each string with multiplier 23, in the
  /// same order Equals compares them.
  /// </summary>
  public override int GetHashCode() {
   int hash = base.GetHashCode();
   hash = hash * 23 + NullableGetHashCode(errorCode);
   hash = hash * 23 + NullableGetHashCode(errorAccountID);
   return hash;
  }
 }

 /// <summary>
 /// This has the same 16-byte single-key layout as the accept request. Only the message id
 /// distinguishes the two on the wire.
 /// </summary>
 public class RxFriends_CreateInvitationRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxFriends_CreateInvitationRequest> {
  public RxGukey friendAccountGukey;

  public const ushort messageId = 26324;
  public const int binarySize = 16;
  public const bool fixedSize = true;

  public RxFriends_CreateInvitationRequest() {
  }

  public override bool IsFixedSize {
   get { return fixedSize; }
  }

  /// <summary>
  /// This is fixed at 16 whatever the key contains, and the reference date is not used.
  /// </summary>
  public override int GetBinarySize(System.DateTime __referenceDate) {
   return binarySize;
  }

  public override ushort Id {
   get { return messageId; }
  }

  /// <summary>
  /// Writes one key, the same way the accept and decline requests write theirs.
  /// </summary>
  public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
   Write_RxGukey(__data, friendAccountGukey);
  }

  public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
   friendAccountGukey = Read_RxGukey(__data);
  }

  public override string ToString() {
   return "{ friendAccountGukey = " + NullableToString(friendAccountGukey) + "; }";
  }

  public override bool Equals(object obj) {
   if(obj is RxFriends_CreateInvitationRequest) { return Equals((RxFriends_CreateInvitationRequest)obj); }
   return false;
  }

  /// <summary>
  /// other must be non-null, since its field is read without a check.
  /// </summary>
  public bool Equals(RxFriends_CreateInvitationRequest other) {
   if (!Object.Equals(friendAccountGukey, other.friendAccountGukey)) { return false; }
   return true;
  }

  public override int GetHashCode() {
   int hash = 17;
   hash = hash * 23 + NullableGetHashCode(friendAccountGukey);
   return hash;
  }
 }

 /// <summary>
 /// Same layout as the accept response: base fields, then errorCode, then errorAccountID.
 /// </summary>
 public class RxFriends_CreateInvitationResponse : Messages.message.RxServerResponse, System.IEquatable<RxFriends_CreateInvitationResponse> {
  public string errorCode;
  public string errorAccountID;

  public const ushort messageId = 6439;
  public const bool fixedSize = false;

  public RxFriends_CreateInvitationResponse() {
  }

  public override bool IsFixedSize {
   get { return fixedSize; }
  }

  /// <summary>
  /// Adds the two string sizes to the base response size. With the same base fields, a longer
  /// errorCode gives a larger total.
  /// </summary>
  public override int GetBinarySize(System.DateTime __referenceDate) {
   return base.GetBinarySize(__referenceDate) + GetSize_String(errorCode) + GetSize_String(errorAccountID);
  }

  public override ushort Id {
   get { return messageId; }
  }

  /// <summary>
  /// The base fields come first, then errorCode, then errorAccountID, and FromBinary repeats this
  /// order.
  /// </summary>
  public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
   base.ToBinary(__data, __referenceDate);
   Write_String(__data, errorCode);
   Write_String(__data, errorAccountID);
  }

  public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
   base.FromBinary(__data, __referenceDate);
   errorCode = Read_String(__data);
   errorAccountID = Read_String(__data);
  }

  public override string ToString() {
   return "{ " + base.ToString() + "errorCode = " + NullableToString(errorCode) + "; errorAccountID = " + NullableToString(errorAccountID) + "; }";
  }

  public override bool Equals(object obj) {
   if(obj is RxFriends_CreateInvitationResponse) { return Equals((RxFriends_CreateInvitationResponse)obj); }
   return false;
  }

  public bool Equals(RxFriends_CreateInvitationResponse other) {
   if (!base.Equals(other)) { return false; }
   if (!Object.Equals(errorCode, other.errorCode)) { return false; }
   if (!Object.Equals(errorAccountID, other.errorAccountID)) { return false; }
   return true;
  }

  /// <summary>
  /// The base hash comes first, then errorCode and errorAccountID, each folded in with multiplier
  /// 23.
  /// </summary>
  public override int GetHashCode() {
   int hash = base.GetHashCode();
   hash = hash * 23 + NullableGetHashCode(errorCode);
   hash = hash * 23 + NullableGetHashCode(errorAccountID);
   return hash;
  }
 }

 /// <summary>
 /// This has the same 16-byte single-key layout as the other invitation requests; only the id
 /// differs.
 /// </summary>
 public class RxFriends_DeclineInvitationRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxFriends_DeclineInvitationRequest> {
  public RxGukey friendAccountGukey;

  public const ushort messageId = 61488;
  public const int binarySize = 16;
  public const bool fixedSize = true;

  public RxFriends_DeclineInvitationRequest() {
  }

  public override bool IsFixedSize {
   get { return fixedSize; }
  }

  /// <summary>
  /// This is always 16 and does not depend on __referenceDate.
  /// </summary>
  public override int GetBinarySize(System.DateTime __referenceDate) {
   return binarySize;
  }

  public override ushort Id {
   get { return messageId; }
  }

  public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
   Write_RxGukey(__data, friendAccountGukey);
  }

  public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
   friendAccountGukey = Read_RxGukey(__data);
  }

  public override string ToString() {
   return "{ friendAccountGukey = " + NullableToString(friendAccountGukey) + "; }";
  }

  public override bool Equals(object obj) {
   if(obj is RxFriends_DeclineInvitationRequest) { return Equals((RxFriends_DeclineInvitationRequest)obj); }
   return false;
  }

  /// <summary>
  /// Only the key is compared, so two requests with equal keys are equal.
  /// </summary>
  public bool Equals(RxFriends_DeclineInvitationRequest other) {
   if (!Object.Equals(friendAccountGukey, other.friendAccountGukey)) { return false; }
   return true;
  }

  public override int GetHashCode() {
   int hash = 17;
   hash = hash * 23 + NullableGetHashCode(friendAccountGukey);
   return hash;
  }
 }

 /// <summary>
 /// This adds no fields of its own. Size, wire bytes, equality and hash all come from
 /// RxServerResponse alone.
 /// </summary>
 public class RxFriends_DeclineInvitationResponse : Messages.message.RxServerResponse, System.IEquatable<RxFriends_DeclineInvitationResponse> {
  /// <summary>
  /// Id returns this constant. The delete-multi response has the same empty extension, so this
  /// constant is all that tells the two apart.
  /// </summary>
  public const ushort messageId = 42684;
  public const bool fixedSize = false;

  public RxFriends_DeclineInvitationResponse() {
  }

  public override bool IsFixedSize {
   get { return fixedSize; }
  }

  public override int GetBinarySize(System.DateTime __referenceDate) {
   return base.GetBinarySize(__referenceDate);
  }

  public override ushort Id {
   get { return messageId; }
  }

  /// <summary>
  /// Delegates entirely to the base. A field added here must be written after this call and read
  /// after base.FromBinary.
  /// </summary>
  public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
   base.ToBinary(__data, __referenceDate);
  }

  public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
   base.FromBinary(__data, __referenceDate);
  }

  public override string ToString() {
   // The base text sits inside the braces with no separator before the closing brace.
   return "{ " + base.ToString() + "}";
  }

  public override bool Equals(object obj) {
   if(obj is RxFriends_DeclineInvitationResponse) { return Equals((RxFriends_DeclineInvitationResponse)obj); }
   return false;
  }

  /// <summary>
  /// With no field added, equality is whatever the base comparison decides.
  /// </summary>
  public bool Equals(RxFriends_DeclineInvitationResponse other) {
   if (!base.Equals(other)) { return false; }
   return true;
  }

  public override int GetHashCode() {
   int hash = base.GetHashCode();
   return hash;
  }
 }

 /// <summary>
 /// The size depends on how many keys are in the list, so the message is variable-size even though
 /// each key is fixed.
 /// </summary>
 public class RxFriends_DeleteFriendshipMultiRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxFriends_DeleteFriendshipMultiRequest> {
  /// <summary>
  /// The list starts empty, so a new request can be sized and written before anything is added.
  /// FromBinary replaces this list with the one it reads.
  /// </summary>
  public List<RxGukey> friendAccountGukeys = new List<RxGukey>();

  public const ushort messageId = 50306;
  public const bool fixedSize = false;

  public RxFriends_DeleteFriendshipMultiRequest() {
  }

  public override bool IsFixedSize {
   get { return fixedSize; }
  }

  /// <summary>
  /// The size comes wholly from GetSize_RxGukey_array, so it grows with the number of keys in the
  /// list.
  /// </summary>
  public override int GetBinarySize(System.DateTime __referenceDate) {
   return GetSize_RxGukey_array(friendAccountGukeys);
  }

  public override ushort Id {
   get { return messageId; }
  }

  public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
   // The array encoding is handled entirely by the RxGukey array helpers. GetSize_RxGukey_array
   // must agree with what this writes.
   Write_RxGukey_array(__data, friendAccountGukeys);
  }

  public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
   // The list is replaced by a newly read one instead of being filled in place.
   friendAccountGukeys = Read_RxGukey_array(__data);
  }

  public override string ToString() {
   return "{ friendAccountGukeys = " + NullableToString<RxGukey>(friendAccountGukeys) + "; }";
  }

  public override bool Equals(object obj) {
   if(obj is RxFriends_DeleteFriendshipMultiRequest) { return Equals((RxFriends_DeleteFriendshipMultiRequest)obj); }
   return false;
  }

  public bool Equals(RxFriends_DeleteFriendshipMultiRequest other) {
   // List equality here is item by item.
   if (!RxNetMessageBase.Equals(friendAccountGukeys, other.friendAccountGukeys)) { return false; }
   return true;
  }

  /// <summary>
  /// Starts at 17 and folds in the list hash with multiplier 23. NullableGetHashCode decides how
  /// the list's contents shape that value.
  /// </summary>
  public override int GetHashCode() {
   int hash = 17;
   hash = hash * 23 + NullableGetHashCode(friendAccountGukeys);
   return hash;
  }
 }

 /// <summary>
 /// This has no fields of its own. Everything it carries is the base response data.
 /// </summary>
 public class RxFriends_DeleteFriendshipMultiResponse : Messages.message.RxServerResponse, System.IEquatable<RxFriends_DeleteFriendshipMultiResponse> {
  /// <summary>
  /// Id returns this constant. This response has the same empty body as the decline response, so
  /// the constant alone separates them.
  /// </summary>
  public const ushort messageId = 44323;
  public const bool fixedSize = false;

  public RxFriends_DeleteFriendshipMultiResponse() {
  }

  public override bool IsFixedSize {
   get { return fixedSize; }
  }

  public override int GetBinarySize(System.DateTime __referenceDate) {
   return base.GetBinarySize(__referenceDate);
  }

  public override ushort Id {
   get { return messageId; }
  }

  /// <summary>
  /// Writes the base fields only, and FromBinary reads exactly those back.
  /// </summary>
  public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
   base.ToBinary(__data, __referenceDate);
  }

  public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
   base.FromBinary(__data, __referenceDate);
  }

  /// <summary>
  /// The base text is wrapped in braces, with nothing between it and the closing brace.
  /// </summary>
  public override string ToString() {
   return "{ " + base.ToString() + "}";
  }

  public override bool Equals(object obj) {
   if(obj is RxFriends_DeleteFriendshipMultiResponse) { return Equals((RxFriends_DeleteFriendshipMultiResponse)obj); }
   return false;
  }

  /// <summary>
  /// Two instances are equal exactly when their base fields are equal.
  /// </summary>
  public bool Equals(RxFriends_DeleteFriendshipMultiResponse other) {
   if (!base.Equals(other)) { return false; }
   return true;
  }

  /// <summary>
  /// Returns the base hash unchanged, which keeps it consistent with an Equals that compares only
  /// base fields.
  /// </summary>
  public override int GetHashCode() {
   int hash = base.GetHashCode();
   return hash;
  }
 }

 /// <summary>
 /// This has the same 16-byte single-key layout as the invitation requests; the id alone tells them
 /// apart.
 /// </summary>
 public class RxFriends_DeleteFriendshipRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxFriends_DeleteFriendshipRequest> {
  /// <summary>
  /// The friend key to remove. Unlike the multi request, this message carries exactly one key.
  /// </summary>
  public RxGukey friendAccountGukey;

  public const ushort messageId = 15617;
  /// <summary>
  /// The 16 is the single RxGukey, and it must stay in step with Write_RxGukey.
  /// </summary>
  public const int binarySize = 16;
  public const bool fixedSize = true;

  public RxFriends_DeleteFriendshipRequest() {
  }

  public override bool IsFixedSize {
   get { return fixedSize; }
  }

  /// <summary>
  /// Returns the constant 16 and never reads the key.
  /// </summary>
  public override int GetBinarySize(System.DateTime __referenceDate) {
   return binarySize;
  }

  public override ushort Id {
   get { return messageId; }
  }

  public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
   Write_RxGukey(__data, friendAccountGukey);
  }

  /// <summary>
  /// Reads the key back, replacing any previous value.
  /// </summary>
  public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
   friendAccountGukey = Read_RxGukey(__data);
  }

  public override string ToString() {
   return "{ friendAccountGukey = " + NullableToString(friendAccountGukey) + "; }";
  }

  public override bool Equals(object obj) {
   if(obj is RxFriends_DeleteFriendshipRequest) { return Equals((RxFriends_DeleteFriendshipRequest)obj); }
   return false;
  }

  /// <summary>
  /// other must be non-null, and only the key is compared.
  /// </summary>
  public bool Equals(RxFriends_DeleteFriendshipRequest other) {
   if (!Object.Equals(friendAccountGukey, other.friendAccountGukey)) { return false; }
   return true;
  }

  /// <summary>
  /// Uses the same scheme as the other single-key requests: 17 times 23, plus the key's hash.
  /// </summary>
  public override int GetHashCode() {
   int hash = 17;
   hash = hash * 23 + NullableGetHashCode(friendAccountGukey);
   return hash;
  }
 }

}
