/*
 * Defines the variable-size network message with id 5012, which carries a list of event records, a
 * list of upcoming records, one next event and the time of the next update. Sizing, writing and
 * reading all go through the base class's helpers and pass the same reference date down to the
 * dates and nested records. Equality and hashing cover the same four fields.
 */
using Messages;
using System;
using System.Collections.Generic;
using System.IO;

namespace Messages.events
{
 public class RxEvents_EventsUpdateMessage : Engine.Network.RxNetMessageBase, System.IEquatable<RxEvents_EventsUpdateMessage> {
  public DateTime nextUpdateTime;
  public List<RxEvents_EventRecord> events = new List<RxEvents_EventRecord>();
  public List<RxEvents_EventRecord> nextEvents = new List<RxEvents_EventRecord>();
  /// <summary>
  /// This must stay non-null. GetBinarySize, ToBinary and FromBinary call it directly, and
  /// FromBinary fills this instance in place rather than replacing it.
  /// </summary>
  public RxEvents_EventRecord nextEvent = new RxEvents_EventRecord();

  public const ushort messageId = 5012;
  public const bool fixedSize = false;

  public RxEvents_EventsUpdateMessage() {
  }

  public override bool IsFixedSize {
   get { return fixedSize; }
  }

  public override int GetBinarySize(System.DateTime __referenceDate) {
   return GetSize_RxDate(nextUpdateTime, __referenceDate) + GetSize_object_array<RxEvents_EventRecord>(events, __referenceDate) + GetSize_object_array<RxEvents_EventRecord>(nextEvents, __referenceDate) + nextEvent.GetBinarySize(__referenceDate);
  }

  public override ushort Id {
   get { return messageId; }
  }

  /// <summary>
  /// The wire order is events, nextUpdateTime, nextEvent, nextEvents, which is not the declaration
  /// order. FromBinary reads in exactly this order, so any change must be made in both methods, or
  /// later fields are decoded from the wrong bytes.
  /// </summary>
  public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
   Write_object_array<RxEvents_EventRecord>(__data, events, __referenceDate);
   Write_RxDate(__data, nextUpdateTime, __referenceDate);
   nextEvent.ToBinary(__data, __referenceDate);
   Write_object_array<RxEvents_EventRecord>(__data, nextEvents, __referenceDate);
  }

  public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
   events = Read_object_array<RxEvents_EventRecord>(__data, __referenceDate);
   nextUpdateTime = Read_RxDate(__data, __referenceDate);
   nextEvent.FromBinary(__data, __referenceDate);
   nextEvents = Read_object_array<RxEvents_EventRecord>(__data, __referenceDate);
  }

  public override string ToString() {
   return "{ nextUpdateTime = " + NullableToString(nextUpdateTime) + "; events = " + NullableToString<RxEvents_EventRecord>(events) + "; nextEvents = " + NullableToString<RxEvents_EventRecord>(nextEvents) + "; nextEvent = " + NullableToString(nextEvent) + "; }";
  }

  public override bool Equals(object obj) {
   if(obj is RxEvents_EventsUpdateMessage) { return Equals((RxEvents_EventsUpdateMessage)obj); }
   return false;
  }

  public bool Equals(RxEvents_EventsUpdateMessage other) {
   if (!Object.Equals(nextUpdateTime, other.nextUpdateTime)) { return false; }
   // The lists are compared item by item.
   if (!Engine.Network.RxNetMessageBase.Equals(events, other.events)) { return false; }
   if (!Engine.Network.RxNetMessageBase.Equals(nextEvents, other.nextEvents)) { return false; }
   if (!Object.Equals(nextEvent, other.nextEvent)) { return false; }
   return true;
  }

  public override int GetHashCode() {
   int hash = 17;
   // Each field is folded in as hash * 23 + fieldHash, starting from 17, so after this line hash
   // is 391 plus the date's hash. Reordering these lines changes every resulting value.
   hash = hash * 23 + NullableGetHashCode(nextUpdateTime);
   hash = hash * 23 + NullableGetHashCode(events);
   hash = hash * 23 + NullableGetHashCode(nextEvents);
   hash = hash * 23 + NullableGetHashCode(nextEvent);
   return hash;
  }
 }

}
