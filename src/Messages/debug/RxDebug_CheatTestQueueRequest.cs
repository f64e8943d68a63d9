using System;
using System.IO;
using System.Linq;
using Engine.Network;

namespace Messages.debug
{
	/// <summary>
	/// This sends a message to a queue on matchmaking, and waits for a confirmation.  If no confirmation (system.io.iotimeoutexception) then
    /// this client throws an exception, otherwise just returns the RxDebug_CheatQueueResponse
	/// </summary>
	public class RxDebug_CheatTestQueueRequest : RxNetMessageBase, IEquatable<RxDebug_CheatTestQueueRequest>
	{
		/// <summary>
		/// Name of the queue to send the message to, serialized as XML so matchmaking knows which class to use.  Should be of derived type
        /// IMatchmakerClientQueue However don't derive from this base type, send the derived type so matchmaking knows which one you are testing.
		/// </summary>
		public string queueName;
		
		public const ushort messageId = 35617;
		
		public RxDebug_CheatTestQueueRequest()
		{
		}
		
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		public const bool fixedSize = false;
		
		public override int GetBinarySize(DateTime __referenceDate)
		{
			// The payload is queueName alone, so the size follows the string length and the
			// message is variable size.
			return GetSize_String(queueName)
			;
		}
		
		public override ushort Id
		{
			get { return messageId; }
		}
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// The string goes out unchanged. Nothing here checks that it is a valid queue type
			// name.
			Write_String(__data, queueName);
		}
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			queueName = Read_String(__data);
		}
		
		public override string ToString()
		{
			return "{ "
				+ "queueName = " + RxNetMessageBase.NullableToString(queueName)
				+ "; }";
		}
		
		public override bool Equals(object obj)
		{
			return obj is RxDebug_CheatTestQueueRequest
				&& Equals((RxDebug_CheatTestQueueRequest) obj);
		}
		
		public bool Equals(RxDebug_CheatTestQueueRequest other)
		{
			if(!object.Equals(queueName, other.queueName)) { return false; }
			
			return true;
		}
		
		public override int GetHashCode()
		{
			int result = 17;
			// The hash is seeded with 17, as there is no base hash. It depends on queueName alone,
			// which matches Equals.
			result = result*23 + RxNetMessageBase.NullableGetHashCode(queueName);
			return result;
		}
	}
}
