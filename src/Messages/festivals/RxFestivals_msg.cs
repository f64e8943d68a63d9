/*
 * Defines the serializable messages and data records for festivals: a stored state record, a timed
 * expiration task keyed by festival, a status payload, an empty status request and a server
 * response that wraps the status. Each type computes its own byte size, writes and reads its
 * fields in a fixed order through base-class helpers, and compares and hashes field by field.
 * Subclasses and wrappers put their base or nested content first and then their own fields. For
 * that reason the read order in each FromBinary must mirror the write order in ToBinary.
 */
using Engine.Network;
using Messages.message;
using Messages.task;
using System;
using System.Collections.Generic;
using System.IO;

namespace Messages.festivals
{
 /// <summary>
 /// This type does not override Id and defines no message id. It holds the current festival key,
 /// one expiration task and a list of cleanup tasks.
 /// </summary>
 public class RxFestivals_Data : Engine.Network.RxNetMessageBase, System.IEquatable<RxFestivals_Data> {
  public RxFestivals_ExpirationTask festivalExpirationTask = new RxFestivals_ExpirationTask();
  public List<RxFestivals_ExpirationTask> festivalCleanupTimedTasks = new List<RxFestivals_ExpirationTask>();
  public string currentFestivalKey;

  public const bool fixedSize = false;

  public RxFestivals_Data() {
  }

  public override bool IsFixedSize {
   get { return fixedSize; }
  }

  public override int GetBinarySize(System.DateTime __referenceDate) {
   // The sum must match exactly what ToBinary writes. The list and string sizes depend on their
   // contents, which is why fixedSize is false.
   return festivalExpirationTask.GetBinarySize(__referenceDate) + GetSize_object_array<RxFestivals_ExpirationTask>(festivalCleanupTimedTasks, __referenceDate) + GetSize_String(currentFestivalKey);
  }

  /// <summary>
  /// The layout is the expiration task, the cleanup task list, then the key. festivalExpirationTask
  /// must be non-null, because it is written and later read into in place.
  /// </summary>
  public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
   festivalExpirationTask.ToBinary(__data, __referenceDate);
   Write_object_array<RxFestivals_ExpirationTask>(__data, festivalCleanupTimedTasks, __referenceDate);
   Write_String(__data, currentFestivalKey);
  }

  public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
   festivalExpirationTask.FromBinary(__data, __referenceDate);
   festivalCleanupTimedTasks = Read_object_array<RxFestivals_ExpirationTask>(__data, __referenceDate);
   currentFestivalKey = Read_String(__data);
  }

  public override string ToString() {
   return "{ festivalExpirationTask = " + NullableToString(festivalExpirationTask) + "; festivalCleanupTimedTasks = " + NullableToString<RxFestivals_ExpirationTask>(festivalCleanupTimedTasks) + "; currentFestivalKey = " + NullableToString(currentFestivalKey) + "; }";
  }

  public override bool Equals(object obj) {
   if(obj is RxFestivals_Data) { return Equals((RxFestivals_Data)obj); }
   return false;
  }

  public bool Equals(RxFestivals_Data other) {
   if (!Object.Equals(festivalExpirationTask, other.festivalExpirationTask)) { return false; }
   // The list is compared item by item.
   if (!RxNetMessageBase.Equals(festivalCleanupTimedTasks, other.festivalCleanupTimedTasks)) { return false; }
   if (!Object.Equals(currentFestivalKey, other.currentFestivalKey)) { return false; }
   return true;
  }

  public override int GetHashCode() {
   int hash = 17;
   hash = hash * 23 + NullableGetHashCode(festivalExpirationTask);
   hash = hash * 23 + NullableGetHashCode(festivalCleanupTimedTasks);
   hash = hash * 23 + NullableGetHashCode(currentFestivalKey);
   return hash;
  }
 }

 /// <summary>
 /// A timed world-map task extended with the key of the festival it expires.
 /// </summary>
 public class RxFestivals_ExpirationTask : Messages.task.RxWorldMap_TimedTask, System.IEquatable<RxFestivals_ExpirationTask> {
  public string festivalKey;

  public const bool fixedSize = false;

  public RxFestivals_ExpirationTask() {
  }

  public override bool IsFixedSize {
   get { return fixedSize; }
  }

  public override int GetBinarySize(System.DateTime __referenceDate) {
   return base.GetBinarySize(__referenceDate) + GetSize_String(festivalKey);
  }

  /// <summary>
  /// The base task's fields are written first and festivalKey comes last. FromBinary follows the
  /// same order, and GetBinarySize adds the key's size to the base size.
  /// </summary>
  public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
   base.ToBinary(__data, __referenceDate);
   Write_String(__data, festivalKey);
  }

  public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
   base.FromBinary(__data, __referenceDate);
   festivalKey = Read_String(__data);
  }

  public override string ToString() {
   return "{ " + base.ToString() + "festivalKey = " + NullableToString(festivalKey) + "; }";
  }

  public override bool Equals(object obj) {
   if(obj is RxFestivals_ExpirationTask) { return Equals((RxFestivals_ExpirationTask)obj); }
   return false;
  }

  /// <summary>
  /// Base equality is checked first, so two tasks with the same key but different base task fields
  /// are unequal.
  /// </summary>
  public bool Equals(RxFestivals_ExpirationTask other) {
   if (!base.Equals(other)) { return false; }
   if (!Object.Equals(festivalKey, other.festivalKey)) { return false; }
   return true;
  }

  /// <summary>
  /// The hash starts from the base hash instead of 17, so the base fields also feed into it.
  /// </summary>
  public override int GetHashCode() {
   int hash = base.GetHashCode();
   hash = hash * 23 + NullableGetHashCode( festivalKey );
   return hash;
  }
 }

 /// <summary>
 /// Status payload with id 55061. It is sent on its own and also nested inside
 /// RxFestivals_StatusResponse.
 /// </summary>
 public class RxFestivals_StatusMessage : Engine.Network.RxNetMessageBase, System.IEquatable<RxFestivals_StatusMessage> {
  public bool isLoginStatus;
  public string currentFestival;
  public string nextFestival;

  public const ushort messageId = 55061;
  public const bool fixedSize = false;

  public RxFestivals_StatusMessage() {
  }

  public override bool IsFixedSize {
   get { return fixedSize; }
  }

  public override int GetBinarySize(System.DateTime __referenceDate) {
   // The constant 1 accounts for isLoginStatus, the only field not sized by a helper. For example,
   // if both strings take 5 bytes each, the total is 11.
   return GetSize_String(currentFestival) + GetSize_String(nextFestival) + 1;
  }

  public override ushort Id {
   get { return messageId; }
  }

  /// <summary>
  /// The wire order is isLoginStatus, nextFestival, currentFestival. This differs from the
  /// declaration order and from ToString, but FromBinary reads in the same sequence.
  /// </summary>
  public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
   Write_boolean(__data, isLoginStatus);
   Write_String(__data, nextFestival);
   Write_String(__data, currentFestival);
  }

  public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
   isLoginStatus = Read_boolean(__data);
   nextFestival = Read_String(__data);
   currentFestival = Read_String(__data);
  }

  public override string ToString() {
   return "{ isLoginStatus = " + NullableToString(isLoginStatus) + "; currentFestival = " + NullableToString(currentFestival) + "; nextFestival = " + NullableToString(nextFestival) + "; }";
  }

  public override bool Equals(object obj) {
   if(obj is RxFestivals_StatusMessage) { return Equals((RxFestivals_StatusMessage)obj); }
   return false;
  }

  public bool Equals(RxFestivals_StatusMessage other) {
   if (!Object.Equals(isLoginStatus, other.isLoginStatus)) { return false; }
   if (!Object.Equals(currentFestival, other.currentFestival)) { return false; }
   if (!Object.Equals(nextFestival, other.nextFestival)) { return false; }
   return true;
  }

  public override int GetHashCode() {
   int hash = 17;
   hash = hash * 23 + NullableGetHashCode(isLoginStatus);
   hash = hash * 23 + NullableGetHashCode(currentFestival);
   hash = hash * 23 + NullableGetHashCode(nextFestival);
   return hash;
  }
 }

 /// <summary>
 /// A request with id 11953 and no fields. Its binary size is fixed at 0, and ToBinary and
 /// FromBinary touch no bytes.
 /// </summary>
 public class RxFestivals_StatusRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxFestivals_StatusRequest> {
  public const ushort messageId = 11953;
  public const int binarySize = 0;
  public const bool fixedSize = true;

  public RxFestivals_StatusRequest() {
  }

  public override bool IsFixedSize {
   get { return fixedSize; }
  }

  public override int GetBinarySize(System.DateTime __referenceDate) {
   return binarySize;
  }

  public override ushort Id {
   get { return messageId; }
  }

  public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
  }

  public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
  }

  public override string ToString() {
   return "{ }";
  }

  public override bool Equals(object obj) {
   if(obj is RxFestivals_StatusRequest) { return Equals((RxFestivals_StatusRequest)obj); }
   return false;
  }

  /// <summary>
  /// With no fields, any two requests are equal. This agrees with GetHashCode, which returns 17 for
  /// every instance.
  /// </summary>
  public bool Equals(RxFestivals_StatusRequest other) {
   return true;
  }

  public override int GetHashCode() {
   int hash = 17;
   return hash;
  }
 }

 /// <summary>
 /// A server response with id 35643 that appends a full status payload to the base response's
 /// content.
 /// </summary>
 public class RxFestivals_StatusResponse : Messages.message.RxServerResponse, System.IEquatable<RxFestivals_StatusResponse> {
  public RxFestivals_StatusMessage status = new RxFestivals_StatusMessage();

  public const ushort messageId = 35643;
  public const bool fixedSize = false;

  public RxFestivals_StatusResponse() {
  }

  public override bool IsFixedSize {
   get { return fixedSize; }
  }

  public override int GetBinarySize(System.DateTime __referenceDate) {
   return base.GetBinarySize(__referenceDate) + status.GetBinarySize(__referenceDate);
  }

  public override ushort Id {
   get { return messageId; }
  }

  /// <summary>
  /// The base response's fields come first and the nested status follows, in its own order of
  /// boolean, nextFestival, currentFestival. Reading mirrors this, and status must be non-null
  /// because FromBinary fills it in place.
  /// </summary>
  public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
   base.ToBinary(__data, __referenceDate);
   status.ToBinary(__data, __referenceDate);
  }

  public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
   base.FromBinary(__data, __referenceDate);
   status.FromBinary(__data, __referenceDate);
  }

  public override string ToString() {
   return "{ " + base.ToString() + "status = " + NullableToString(status) + "; }";
  }

  public override bool Equals(object obj) {
   if(obj is RxFestivals_StatusResponse) { return Equals((RxFestivals_StatusResponse)obj); }
   return false;
  }

  /// <summary>
  /// The base response fields are compared before the nested status. The status is then compared
  /// through its own field-by-field Equals.
  /// </summary>
  public bool Equals(RxFestivals_StatusResponse other) {
   if (!base.Equals(other)) { return false; }
   if (!Object.Equals(status, other.status)) { return false; }
   return true;
  }

  public override int GetHashCode() {
   int hash = base.GetHashCode();
   hash = hash * 23 + NullableGetHashCode(status);
   return hash;
  }
 }

}
