using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Engine.Network
{
	/// <summary>
	/// Base class for all network messages.
	/// </summary>
	public abstract class RxNetMessageBase
	{
		// ******************************************************************************************
		// CONSTANTS, TYPES, and ENUMERATIONS
		// 

		public const uint UINTV_MIN = 0x00000000;
		public const uint UINTV_MAX = 0x1fffffff;					   //  (2^29) - 1

		public static readonly int MINIMUM_UINT_BYTES = 2;
		public static readonly int MAXIMUM_UINT_BYTES = 4;


		// ******************************************************************************************
		// PROPERTIES, METHODS, INDEXERS, AND EVENTS
		// 

		// ----------------------------------------
		// Public Registration Methods
		// ----------------------------------------
		#region Registration Methods

		/// <summary>
		/// Registers the binding between an message ID and the message type.
		/// </summary>
		/// <param name="id">The message ID.</param>
		/// <param name="type">The message type.</param>
		public static void RegisterMessage(ushort id, Type type)
		{
			// The indexer overwrites, so the last type registered for an id wins. The map is
			// static and shared by all message types.
			s_idMap[id] = type;
		}

		#endregion

		// ----------------------------------------
		// Public Methods
		// ----------------------------------------
		#region Public Methods

		/// <summary>
		/// Attempts to get the Type associated with a message ID.
		/// </summary>
		/// <param name="id">A messageId.</param>
		/// <returns>The Type which is associated with the messageId. Null if not successful.</returns>
		public static Type GetMessageType(ushort id)
		{
			// Return its type!
			Type msgType;
			if (s_idMap.TryGetValue(id, out msgType))
			{
				return msgType;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Encapsulates type-checking and casting to support nullable objects when creating a string.
		/// </summary>
		/// <param name="obj">The object in question.</param>
		/// <returns>The object as a formatted string, or "null" if the object is.</returns>
		public static string NullableToString(object obj)
		{
			return obj != null ? obj.ToString() : "null";
		}

		/// <summary>
		/// Encapsulates type-checking, array-checking, and nested array and object-to-string conversion.
		/// </summary>
		/// <typeparam name="TElem">The type of the contained elements.</typeparam>
		/// <param name="arr">The array in question.</param>
		/// <returns>The object as a formatted string, or "null" if the array is.</returns>
		public static string NullableToString<TElem>(IList<TElem> arr)
		{
			if (arr != null)
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				sb.Append("[");
				for (int i = 0; i < arr.Count; i++)
				{
					if (i > 0)
					{
						sb.Append(", ");
					}
					// Elements are formatted through the object overload, since an unconstrained
					// TElem cannot bind to the string or collection overloads. Strings inside a
					// list are therefore not quoted, and nested arrays print their type name.
					sb.Append(NullableToString(arr[i]));
				}
				sb.Append("]");
				return sb.ToString();
			}
			else
			{
				return "null";
			}
		}

		/// <summary>
		/// Encapsulates type-checking, array-checking, and nested array and object-to-string conversion.
		/// </summary>
		/// <typeparam name="TElem">The type of the contained elements.</typeparam>
		/// <param name="arr">The array in question.</param>
		/// <returns>The object as a formatted string, or "null" if the array is.</returns>
		public static string NullableToString<TElem>(TElem[] arr)
		{
			if (arr != null)
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				sb.Append("[");
				for (int i = 0; i < arr.Length; i++)
				{
					if (i > 0)
					{
						sb.Append(", ");
					}
					// This uses the same binding as the list overload: each element goes through
					// the object overload.
					sb.Append(NullableToString(arr[i]));
				}
				sb.Append("]");
				return sb.ToString();
			}
			else
			{
				return "null";
			}
		}

		/// <summary>
		/// Encapsulates type-checking and casting to support nullable strings.
		/// </summary>
		/// <param name="str">The string in question.</param>
		/// <returns>The object as a string with quotes, or "null" if the string is.</returns>
		public static string NullableToString(string str)
		{
			return str != null ? '\"' + str + '\"' : "null";
		}

		/// <summary>
		/// Encapsulates type-checking and casting to support nullable objects when getting a hash code.
		/// </summary>
		/// <param name="obj">The object to hash.</param>
		/// <returns>The hash of the object as an int.</returns>
		public static int NullableGetHashCode(object obj)
		{
			return obj != null ? obj.GetHashCode() : 0;
		}

		/// <summary>
		/// Encapsulates type-checking, array-checing, and nested array and object hashing.
		/// </summary>
		/// <typeparam name="TElem">The type of the contained elements.</typeparam>
		/// <param name="arr">The array in question.</param>
		/// <returns>The hash of the array as an int, or 0 if the array is null.</returns>
		public static int NullableGetHashCode<TElem>(TElem[] arr)
		{
			if (arr != null)
			{
				int hashcode;
				hashcode = 17;	 // modified form of prime-number hash algorithm
				for (int i = 0; i < arr.Length; i++)
				{
					// Starts at 17 and folds in each element as hash*23 + element hash, wrapping
					// on overflow in an unchecked context. With element hashes 1 and 2 this gives
					// (17*23 + 1)*23 + 2 = 9018. A null element adds 0, and an empty array gives
					// 17 while a null array gives 0.
					hashcode = (hashcode * 23) + NullableGetHashCode(arr[i]);
				}
				return hashcode;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Encapsulates type-checking, list-checking, and nested list and object hashing.
		/// </summary>
		/// <typeparam name="TElem">The type of the contained elements.</typeparam>
		/// <param name="arr">The list in question.</param>
		/// <returns>The hash of the list as an int, or 0 if the list is null.</returns>
		public static int NullableGetHashCode<TElem>(IList<TElem> arr)
		{
			if (arr != null)
			{
				int hashcode;
				hashcode = 17;	 // modified form of prime-number hash algorithm
				for (int i = 0; i < arr.Count; i++)
				{
					// This is the same fold as the array overload, so an array and a list with
					// equal elements hash the same.
					hashcode = (hashcode * 23) + NullableGetHashCode(arr[i]);
				}
				return hashcode;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Encapsulates type-checking, array-checing, and nested array and object equality.
		/// </summary>
		/// <typeparam name="TElem">The type of the contained elements.</typeparam>
		/// <param name="a">The first array in the comparison.</param>
		/// <param name="b">The second array in the comparison.</param>
		/// <returns>True if the arrays are equivalent, false otherwise.</returns>
		public static bool Equals<TElem>(TElem[] a, TElem[] b)
		{
			if (a == null)
			{
				return b == null;				  // if a is null, the arrays are only equal if b is null
			}
			else if (b == null)
			{
				return false;					   // if b is null (but a isn't), they can't be equal
			}
			else
			{
				// make sure they're the same length
				if (a.Length != b.Length)
				{
					return false;
				}
				else
				{
					// compair all of the elements individually
					for (int i = 0; i < a.Length; i++)
					{
						// object.Equals uses each element's own Equals, so nested arrays are
						// compared by reference, not element by element.
						if (!object.Equals(a[i], b[i]))
						{
							return false;
						}
					}
					return true;
				}
			}
		}

		/// <summary>
		/// Encapsulates type-checking, list-checking, and nested list and object equality.
		/// </summary>
		/// <typeparam name="TElem">The type of the contained elements.</typeparam>
		/// <param name="a">The first list in the comparison.</param>
		/// <param name="b">The second list in the comparison.</param>
		/// <returns>True if the lists are equivalent, false otherwise.</returns>
		public static bool Equals<TElem>(IList<TElem> a, IList<TElem> b)
		{
			if (a == null)
			{
				return b == null;				  // if a is null, the lists are only equal if b is null
			}
			else if (b == null)
			{
				return false;					   // if b is null (but a isn't), they can't be equal
			}
			else
			{
				// make sure they're the same length
				if (a.Count != b.Count)
				{
					return false;
				}
				else
				{
					// compare all of the elements individually
					for (int i = 0; i < a.Count; i++)
					{
						// As with arrays, nested collections are compared by reference.
						if (!object.Equals(a[i], b[i]))
						{
							return false;
						}
					}
					return true;
				}
			}
		}

		#endregion


		// ******************************************************************************************
		// ATTRIBUTES
		// 

		#region Attributes
		private static System.Collections.Generic.Dictionary<ushort, Type> s_idMap = new System.Collections.Generic.Dictionary<ushort, Type>();
		#endregion

		// ******************************************************************************************
		// CONSTRUCTORS
		// 


		#region Constructors

		protected RxNetMessageBase()
		{
		}

		#endregion

		// ******************************************************************************************
		// ABSTRACT, VIRTUAL, AND OVERRIDE METHODS
		// 

		#region Abstract, Virtual, and Override Methods

		/// <summary>
		/// Gets the message identifier.
		/// </summary>
		/// This exists rather than a static because we need to reference the 
		/// properties of the child classes without reflection.
		/// <value>The message identifier.</value>
		public virtual ushort Id
		{
			// The base members throw, so every concrete message must override Id, IsFixedSize,
			// GetBinarySize, ToBinary and FromBinary before it is sized, serialized or
			// distributed.
			get { throw new System.NotImplementedException(); }
		}

		/// <summary>
		/// Get the size of the message in bytes.
		/// </summary>
		/// <returns>The message size in bytes.</returns>
		public virtual int GetBinarySize(DateTime referenceDate)
		{
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// Returns whether or not this class has a fixed de/serailized size.
		/// </summary>
		public virtual bool IsFixedSize
		{
			get { throw new System.NotImplementedException(); }
		}

		/// <summary>
		/// Serializes the current message to the binary data format.
		/// </summary>
		/// <param name="data">The buffer to write the data into.</param>
		public virtual void ToBinary(BinaryWriter data, DateTime referenceDate)
		{
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// Deserializes the binary data format and updates the current message.
		/// </summary>
		/// <param name="data">The buffer to read the data from.</param>
		public virtual void FromBinary(BinaryReader data, DateTime referenceDate)
		{
			throw new System.NotImplementedException();
		}

		#endregion

		// ******************************************************************************************
		// PROTECTED METHODS 
		// 

		#region Protected De/Serialization Methods

		protected static bool Read_boolean(BinaryReader dataIn)
		{
			 // Any nonzero byte reads as true, while Write_boolean only writes 0 or 1.
			 return Read_uint8(dataIn) != 0;
		}
		public static void Write_boolean(BinaryWriter dataOut, bool value)
		{
			Write_uint8(dataOut, value ? (byte)1 : (byte)0);
		}

		protected static sbyte Read_int8(BinaryReader dataIn)
		{
			return dataIn.ReadSByte();
		}
		protected static void Write_int8(BinaryWriter dataOut, sbyte value)
		{
			dataOut.Write(value);
		}

		protected static byte Read_uint8(BinaryReader dataIn)
		{
			return dataIn.ReadByte();
		}
		protected static void Write_uint8(BinaryWriter dataOut, byte value)
		{
			dataOut.Write(value);
		}

		/// <summary>
		/// BinaryReader and BinaryWriter always use little-endian order. Every multi-byte integer
		/// here passes through Endian.Swap on both read and write, so a new field type must do the
		/// same to match the existing wire format.
		/// </summary>
		protected static ushort Read_uint16(BinaryReader dataIn)
		{
			return Endian.Swap(dataIn.ReadUInt16());
		}
		protected static void Write_uint16(BinaryWriter dataOut, ushort value)
		{
			dataOut.Write(Endian.Swap(value));
		}

		protected static short Read_int16(BinaryReader dataIn)
		{
			return Endian.Swap(dataIn.ReadInt16());
		}
		protected static void Write_int16(BinaryWriter dataOut, short value)
		{
			dataOut.Write(Endian.Swap(value));
		}

		protected static uint Read_uint32(BinaryReader dataIn)
		{
			return Endian.Swap(dataIn.ReadUInt32());
		}
		protected static void Write_uint32(BinaryWriter dataOut, uint value)
		{
			dataOut.Write(Endian.Swap(value));
		}

		protected static int Read_int32(BinaryReader dataIn)
		{
			return Endian.Swap(dataIn.ReadInt32());
		}
		protected static void Write_int32(BinaryWriter dataOut, int value)
		{
			dataOut.Write(Endian.Swap(value));
		}

		protected static ulong Read_uint64(BinaryReader dataIn)
		{
			return Endian.Swap(dataIn.ReadUInt64());
		}
		protected static void Write_uint64(BinaryWriter dataOut, ulong value)
		{
			dataOut.Write(Endian.Swap(value));
		}

		protected static long Read_int64(BinaryReader dataIn)
		{
			return Endian.Swap(dataIn.ReadInt64());
		}
		protected static void Write_int64(BinaryWriter dataOut, long value)
		{
			dataOut.Write(Endian.Swap(value));
		}

		/// <summary>
		/// Floats travel as their raw 32-bit pattern through Read_int32 and Write_int32, so they
		/// get the same byte-order handling as int32 values.
		/// </summary>
		protected static float Read_float(BinaryReader dataIn)
		{
			int i = Read_int32(dataIn);
			return Reinterpret.AsFloat(i);
		}
		protected static void Write_float(BinaryWriter dataOut, float value)
		{
			int i = Reinterpret.AsInt(value);
			Write_int32(dataOut, i);
		}

		protected static int GetSize_RxGukey(RxGukey s)
		{
			return 16;								  // 128-bits = 16 bytes
		}
		protected static RxGukey Read_RxGukey(BinaryReader dataIn)
		{
			// ReadBytes returns fewer than 16 bytes at the end of the stream instead of throwing.
			byte[] bytes = dataIn.ReadBytes(16);
			return new RxGukey(bytes);
		}
		protected static void Write_RxGukey(BinaryWriter dataOut, RxGukey value)
		{
			// The 16-byte sizes hold only while ToBytes yields 16 bytes, the amount Read_RxGukey
			// reads back.
			dataOut.Write(value.ToBytes());
		}

		protected static int GetSize_RxGukey_array(List<RxGukey> values)
		{
			// Each key is a fixed 16 bytes after the uintv count, so 3 keys take 1 + 48 = 49
			// bytes.
			return GetSize_uintv((uint)values.Count) + values.Count * 16;
		}
		protected static List<RxGukey> Read_RxGukey_array(BinaryReader dataIn)
		{
			uint numElements = Read_uintv(dataIn);
			// Capacity is limited to what the remaining bytes could hold, so a large count read
			// from the stream does not allocate up front. The loop still attempts numElements
			// keys.
			List<RxGukey> arr = new List<RxGukey>((int)Math.Min(numElements, GetRemainingBytes(dataIn) / 16));
			for (int i = 0; i < numElements; i++)
			{
				arr.Add(Read_RxGukey(dataIn));
			}
			return arr;
		}
		protected static void Write_RxGukey_array(BinaryWriter dataOut, List<RxGukey> values)
		{
			Write_uintv(dataOut, (uint)values.Count);
			for (int i = 0; i < values.Count; i++)
			{
				Write_RxGukey(dataOut, values[i]);
			}
		}

		/// <summary>
		/// Gives the encoded length of a uintv. The first three bytes carry 7 payload bits each and
		/// the fourth carries 8, so 3*7 + 8 = 29 bits, which is why UINTV_MAX is 2^29 - 1. For
		/// example, 127 takes 1 byte, 128 takes 2, 0x1fffff takes 3 and 0x200000 takes 4. Values
		/// above UINTV_MAX throw.
		/// </summary>
		public static int GetSize_uintv(uint value)
		{
			if (value < 0
				|| value > UINTV_MAX)
			{
				throw new ArgumentOutOfRangeException("value");
			}
			if (value < 0x00000080)
			{
				return 1;										   // 7 bits or less
			}
			else if (value < 0x00004000)
			{
				return 2;										   // 14 bits or less
			}
			else if (value < 0x00200000)
			{
				return 3;										   // 21 bits or less
			}
			else
			{
				return 4;										   // 29 bits or less
			}
		}
		/// <summary>
		/// Reads the form written by Write_uintv, least significant group first, in at most 4
		/// bytes. A missing first or second byte surfaces as the reader's own end-of-stream
		/// exception and leaves the position moved. Only a missing third or fourth byte restores
		/// the starting position before throwing. The stream must report Length and Position.
		/// </summary>
		public static uint Read_uintv(BinaryReader dataIn)
		{
			uint b;													   // we'll be reading in byte-sized chunks

			// length check to increase exception safety
			uint value = 0x00000000;							 // the value we hope to return
			long initialStreamPosition = dataIn.BaseStream.Position;   // mark our current position in case we throw an exception

			// attempt to read uintv
			b = dataIn.ReadByte();
			value |= b & 0x0000007f;
			if ((b & 0x00000080) == 0x00000000)
			{
				return value;
			}

			b = dataIn.ReadByte();
			value |= (b & 0x0000007f) << 7;
			if ((b & 0x00000080) == 0x00000000)
			{
				return value;
			}

			// Can we read at least 1 more byte from the buffer?
			if (dataIn.BaseStream.Position < dataIn.BaseStream.Length)
			{
				b = dataIn.ReadByte();
				value |= (b & 0x0000007f) << 14;
				if ((b & 0x00000080) == 0x00000000)
				{
					return value;
				}
			}
			else
			{
				// reset the stream for debugging purposes
				dataIn.BaseStream.Position = initialStreamPosition;
				throw new Exception("Failed to read uintv because there weren't enough bytes in the stream.");
			}

			// Can we read at least 1 more byte from the buffer?
			if (dataIn.BaseStream.Position < dataIn.BaseStream.Length)
			{
				b = dataIn.ReadByte();
				// The fourth byte is taken whole with no continuation bit, matching Write_uintv,
				// and shifting by 21 places its 8 bits at bits 21 to 28.
				value |= (b << 21);										 // as per the algorithm, the most significant chunk is required to be at most only 1 bytes (boundaries of unsigned ints)
				return value;
			}
			else
			{
				// reset the stream for debugging purposes
				dataIn.BaseStream.Position = initialStreamPosition;
				throw new Exception("Failed to read uintv because there weren't enough bytes in the stream.");
			}
		}
		/// <summary>
		/// Writes the low 7 bits first and sets the high bit whenever more bytes follow. For
		/// example, 300 is written as 0xAC 0x02: 300 &amp; 0x7f = 0x2c plus the continuation bit,
		/// then 300 &gt;&gt; 7 = 2. This must stay in step with GetSize_uintv and Read_uintv.
		/// </summary>
		public static void Write_uintv(BinaryWriter dataOut, uint value)
		{
			uint outValue;

			if (value < 0
				|| value > UINTV_MAX)
			{
				throw new ArgumentException("value");
			}

			// write the least significant bits first, pre-pending ones to 
			// indicate that there are additional bytes worth of information
			outValue = value & 0x0000007f;
			if (value > outValue)
			{
				outValue |= 0x00000080;
			}
			dataOut.Write((byte)outValue);
			
			value >>= 7;											   // right-shift the input to remove the portion we've already written
			if (value == 0x00000000)
			{
				return;												   // if we've written all of the important data, we're done
			}

			outValue = value & 0x0000007f;
			if (value > outValue)
			{
				outValue |= 0x00000080;
			}
			dataOut.Write((byte)outValue);

			value >>= 7;											   // right-shift the input to remove the portion we've already written
			if (value == 0x00000000)
			{
				return;												   // if we've written all of the important data, we're done
			}

			outValue = value & 0x0000007f;
			if (value > outValue)
			{
				outValue |= 0x00000080;
			}
			dataOut.Write((byte)outValue);

			value >>= 7;											   // right-shift the input to remove the portion we've already written
			if (value == 0x00000000)
			{
				return;												   // if we've written all of the important data, we're done
			}

			// After three shifts at most 8 bits remain (UINTV_MAX >> 21 = 0xff), so the fourth
			// byte carries data in all 8 bits and has no continuation flag.
			dataOut.Write((byte)value);
		}

		private static long GetRemainingBytes(BinaryReader dataIn)
		{
			return Math.Max(0L, dataIn.BaseStream.Length - dataIn.BaseStream.Position);
		}
		private static uint GetNStringBytes(string value)
		{
			return (value != null) ? (uint)System.Text.Encoding.UTF8.GetByteCount(value) : 0;
		}
		/// <summary>
		/// The size uses the UTF-8 byte count, not the character count: "é" is 2 bytes, so the
		/// string takes 1 + 2 = 3. A null string is sized and written as length 0.
		/// </summary>
		protected static int GetSize_String(string value)
		{
			uint nBytes = GetNStringBytes(value);
			return RxNetMessageBase.GetSize_uintv(nBytes) + (int)nBytes;					// uintv to store the length, and then length bytes for the actual string
		}
		protected static string Read_String(BinaryReader dataIn)
		{
			uint nBytes = RxNetMessageBase.Read_uintv(dataIn);
			if (nBytes > 0)
			{
				// The read is limited to the bytes left, so a length larger than the stream yields
				// a shorter string instead of an exception.
				byte[] byteArray = dataIn.ReadBytes((int)Math.Min(nBytes, GetRemainingBytes(dataIn)));
				return System.Text.Encoding.UTF8.GetString(byteArray);										// never include the '\0' in the strings!
			}
			// A zero length gives an empty string, so a null written by Write_String comes back as
			// string.Empty.
			return string.Empty;
		}
		protected static void Write_String(BinaryWriter dataOut, string value)
		{
			uint nBytes = GetNStringBytes(value);
			RxNetMessageBase.Write_uintv(dataOut, nBytes);
			if (nBytes > 0)
			{
				byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(value);
				dataOut.Write(byteArray);
			}
		}

		protected static int GetSize_String_array(List<string> values)
		{
			int size = RxNetMessageBase.GetSize_uintv((uint)values.Count);
			for (int i = 0; i < values.Count; i++)
			{
				size += RxNetMessageBase.GetSize_String(values[i]);
			}
			return size;
		}
		protected static List<string> Read_String_array(BinaryReader dataIn)
		{
			int numElements = (int)RxNetMessageBase.Read_uintv(dataIn);
			List<string> arr = new List<string>();
			for (int i = 0; i < numElements; i++)
			{
				arr.Add(RxNetMessageBase.Read_String(dataIn));
			}
			return arr;
		}
		protected static void Write_String_array(BinaryWriter dataOut, List<string> values)
		{
			RxNetMessageBase.Write_uintv(dataOut, (uint)values.Count);
			for (int i = 0; i < values.Count; i++)
			{
				RxNetMessageBase.Write_String(dataOut, values[i]);
			}
		}

		/// <summary>
		/// Dates are signed 32-bit whole seconds counted from TimeTools.javaStartDate. The
		/// reference date parameter is not used.
		/// </summary>
		protected static int GetSize_RxDate(DateTime value, DateTime deprecatedReferenceDate)
		{
			return 4;											   // 32-bits
		}
		protected static DateTime Read_RxDate(BinaryReader dataIn, DateTime deprecatedReferenceDate)
		{
			int seconds = Read_int32(dataIn);
			return TimeTools.javaStartDate + TimeSpan.FromSeconds(seconds);
		}
		protected static void Write_RxDate(BinaryWriter dataOut, DateTime value, DateTime deprecatedReferenceDate)
		{
			// The cast drops fractional seconds toward zero, so a date 1.9 s after the start reads
			// back as 1 s after it.
			int seconds = (int)(value - TimeTools.javaStartDate).TotalSeconds;
			Write_int32(dataOut, seconds);
		}

		protected static int GetSize_RxDate_array(List<DateTime> values)
		{
			return GetSize_uintv((uint)values.Count) + values.Count * 4;
		}
		protected static List<DateTime> Read_RxDate_array(BinaryReader dataIn)
		{
			uint numElements = Read_uintv(dataIn);
			List<DateTime> arr = new List<DateTime>();
			for (int i = 0; i < numElements; i++)
			{
				arr.Add(Read_RxDate(dataIn, TimeTools.javaStartDate));
			}
			return arr;
		}
		protected static void Write_RxDate_array(BinaryWriter dataOut, List<DateTime> values)
		{
			Write_uintv(dataOut, (uint)values.Count);
			for (int i = 0; i < values.Count; i++)
			{
				Write_RxDate(dataOut, values[i], TimeTools.javaStartDate);
			}
		}

		protected static int GetSize_int8_array(List<sbyte> values)
		{
			return GetSize_uintv((uint)values.Count) + values.Count;
		}
		protected static List<sbyte> Read_int8_array(BinaryReader dataIn)
		{
			uint numElements = Read_uintv(dataIn);
			List<sbyte> arr = new List<sbyte>();
			for (int i = 0; i < numElements; i++)
			{
				arr.Add(Read_int8(dataIn));
			}
			return arr;
		}
		protected static void Write_int8_array(BinaryWriter dataOut, List<sbyte> values)
		{
			Write_uintv(dataOut, (uint)values.Count);
			for (int i = 0; i < values.Count; i++)
			{
				Write_int8(dataOut, values[i]);
			}
		}

		protected static int GetSize_uint8_array(List<byte> values)
		{
			return GetSize_uintv((uint)values.Count) + values.Count;
		}
		protected static List<byte> Read_uint8_array(BinaryReader dataIn)
		{
			uint numElements = Read_uintv(dataIn);
			List<byte> arr = new List<byte>();
			for (int i = 0; i < numElements; i++)
			{
				arr.Add(Read_uint8(dataIn));
			}
			return arr;
		}
		protected static void Write_uint8_array(BinaryWriter dataOut, List<byte> values)
		{
			Write_uintv(dataOut, (uint)values.Count);
			for (int i = 0; i < values.Count; i++)
			{
				Write_uint8(dataOut, values[i]);
			}
		}

		protected static int GetSize_int16_array(List<short> values)
		{
			return GetSize_uintv((uint)values.Count) + values.Count * 2;
		}
		protected static List<short> Read_int16_array(BinaryReader dataIn)
		{
			uint numElements = Read_uintv(dataIn);
			List<short> arr = new List<short>();
			for (int i = 0; i < numElements; i++)
			{
				arr.Add(Read_int16(dataIn));
			}
			return arr;
		}
		protected static void Write_int16_array(BinaryWriter dataOut, List<short> values)
		{
			Write_uintv(dataOut, (uint)values.Count);
			for (int i = 0; i < values.Count; i++)
			{
				Write_int16(dataOut, values[i]);
			}
		}

		protected static int GetSize_uint16_array(List<ushort> values)
		{
			return GetSize_uintv((uint)values.Count) + values.Count * 2;
		}
		protected static List<ushort> Read_uint16_array(BinaryReader dataIn)
		{
			uint numElements = Read_uintv(dataIn);
			List<ushort> arr = new List<ushort>();
			for (int i = 0; i < numElements; i++)
			{
				arr.Add(Read_uint16(dataIn));
			}
			return arr;
		}
		protected static void Write_uint16_array(BinaryWriter dataOut, List<ushort> values)
		{
			Write_uintv(dataOut, (uint)values.Count);
			for (int i = 0; i < values.Count; i++)
			{
				Write_uint16(dataOut, values[i]);
			}
		}

		protected static int GetSize_int32_array(List<int> values)
		{
			return GetSize_uintv((uint)values.Count) + values.Count * 4;
		}
		protected static List<int> Read_int32_array(BinaryReader dataIn)
		{
			uint numElements = Read_uintv(dataIn);
			List<int> arr = new List<int>();
			for (int i = 0; i < numElements; i++)
			{
				arr.Add(Read_int32(dataIn));
			}
			return arr;
		}
		protected static void Write_int32_array(BinaryWriter dataOut, List<int> values)
		{
			Write_uintv(dataOut, (uint)values.Count);
			for (int i = 0; i < values.Count; i++)
			{
				Write_int32(dataOut, values[i]);
			}
		}

		protected static int GetSize_uint32_array(List<uint> values)
		{
			return GetSize_uintv((uint)values.Count) + values.Count * 4;
		}
		protected static List<uint> Read_uint32_array(BinaryReader dataIn)
		{
			uint numElements = Read_uintv(dataIn);
			List<uint> arr = new List<uint>();
			for (int i = 0; i < numElements; i++)
			{
				arr.Add(Read_uint32(dataIn));
			}
			return arr;
		}
		protected static void Write_uint32_array(BinaryWriter dataOut, List<uint> values)
		{
			Write_uintv(dataOut, (uint)values.Count);
			for (int i = 0; i < values.Count; i++)
			{
				Write_uint32(dataOut, values[i]);
			}
		}

		protected static int GetSize_int64_array(List<long> values)
		{
			return GetSize_uintv((uint)values.Count) + values.Count * 8;
		}
		protected static List<long> Read_int64_array(BinaryReader dataIn)
		{
			uint numElements = Read_uintv(dataIn);
			List<long> arr = new List<long>();
			for (int i = 0; i < numElements; i++)
			{
				arr.Add(Read_int64(dataIn));
			}
			return arr;
		}
		protected static void Write_int64_array(BinaryWriter dataOut, List<long> values)
		{
			Write_uintv(dataOut, (uint)values.Count);
			for (int i = 0; i < values.Count; i++)
			{
				Write_int64(dataOut, values[i]);
			}
		}

		protected static int GetSize_uint64_array(List<ulong> values)
		{
			return GetSize_uintv((uint)values.Count) + values.Count * 8;
		}
		protected static List<ulong> Read_uint64_array(BinaryReader dataIn)
		{
			uint numElements = Read_uintv(dataIn);
			List<ulong> arr = new List<ulong>();
			for (int i = 0; i < numElements; i++)
			{
				arr.Add(Read_uint64(dataIn));
			}
			return arr;
		}
		protected static void Write_uint64_array(BinaryWriter dataOut, List<ulong> values)
		{
			Write_uintv(dataOut, (uint)values.Count);
			for (int i = 0; i < values.Count; i++)
			{
				Write_uint64(dataOut, values[i]);
			}
		}

		protected static int GetSize_float_array(List<float> values)
		{
			return GetSize_uintv((uint)values.Count) + values.Count * 4;
		}
		protected static List<float> Read_float_array(BinaryReader dataIn)
		{
			uint numElements = Read_uintv(dataIn);
			List<float> arr = new List<float>();
			for (int i = 0; i < numElements; i++)
			{
				arr.Add(Read_float(dataIn));
			}
			return arr;
		}
		protected static void Write_float_array(BinaryWriter dataOut, List<float> values)
		{
			Write_uintv(dataOut, (uint)values.Count);
			for (int i = 0; i < values.Count; i++)
			{
				Write_float(dataOut, values[i]);
			}
		}

		protected static int GetSize_uintv_array(List<uint> values)
		{
			int size = GetSize_uintv((uint)values.Count);
			for (int i = 0; i < values.Count; i++)
			{
				size += GetSize_uintv(values[i]);
			}
			return size;
		}
		protected static List<uint> Read_uintv_array(BinaryReader dataIn)
		{
			uint numElements = Read_uintv(dataIn);
			List<uint> arr = new List<uint>();
			for (int i = 0; i < numElements; i++)
			{
				arr.Add(Read_uintv(dataIn));
			}
			return arr;
		}
		protected static void Write_uintv_array(BinaryWriter dataOut, List<uint> values)
		{
			Write_uintv(dataOut, (uint)values.Count);
			for (int i = 0; i < values.Count; i++)
			{
				Write_uintv(dataOut, values[i]);
			}
		}

		protected static int GetSize_Id(uint value)
		{
			return GetSize_uintv(value);
		}
		protected static uint Read_Id(BinaryReader dataIn)
		{
			return Read_uintv(dataIn);
		}
		protected static void Write_Id(BinaryWriter dataOut, uint value)
		{
			Write_uintv(dataOut, value);
		}

		protected static int GetSize_Id_array(List<uint> values)
		{
			return GetSize_uintv_array(values);
		}
		protected static List<uint> Read_Id_array(BinaryReader dataIn)
		{
			return Read_uintv_array(dataIn);
		}
		protected static void Write_Id_array(BinaryWriter dataOut, List<uint> values)
		{
			Write_uintv_array(dataOut, values);
		}

		/// <summary>
		/// An empty list returns only the size of the count and never calls IsFixedSize, which the
		/// base class throws from. When the first element reports a fixed size, every element is
		/// assumed to share it: 3 elements of 10 bytes give 1 + 30 = 31.
		/// </summary>
		protected static int GetSize_object_array<TObj>(List<TObj> values, DateTime referenceDate) where TObj : RxNetMessageBase
		{
			int size = RxNetMessageBase.GetSize_uintv((uint)values.Count);
			if (values.Count == 0)
			{
				return size;
			}

			// check if we can determine fixed size
			if (values[0].IsFixedSize)
			{
				size += values[0].GetBinarySize(referenceDate) * values.Count;
			}
			else
			{
				for (int i = 0; i < values.Count; i++)
				{
					size += values[i].GetBinarySize(referenceDate);
				}
			}
			return size;
		}
		protected static List<TObj> Read_object_array<TObj>(BinaryReader dataIn, DateTime referenceDate) where TObj : RxNetMessageBase, new()
		{
			uint numElements = RxNetMessageBase.Read_uintv(dataIn);
			List<TObj> arr = new List<TObj>();
			for (int i = 0; i < numElements; i++)
			{
				// Each element is built with its parameterless constructor and then filled by
				// FromBinary, so TObj must override FromBinary.
				TObj obj = new TObj();
				obj.FromBinary(dataIn, referenceDate);
				arr.Add(obj);
			}
			return arr;
		}
		protected static void Write_object_array<TObj>(BinaryWriter dataOut, List<TObj> values, DateTime referenceDate) where TObj : RxNetMessageBase
		{
			Write_uintv(dataOut, (uint)values.Count);
			for (int i = 0; i < values.Count; i++)
			{
				values[i].ToBinary(dataOut, referenceDate);
			}
		}
		#endregion


		#region Private Types
		/// <summary>
		/// Both fields share offset 0, so writing one and reading the other reinterprets the bits
		/// with no numeric conversion; 1.0f reads back as int 0x3f800000.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		private struct Reinterpret
		{
			[FieldOffset(0)] public int Int;
			[FieldOffset(0)] public float Float;

			/// <summary>
			/// A struct constructor must assign every field, and the field assigned last is the one
			/// whose bits are kept.
			/// </summary>
			public Reinterpret(int i) { Float = 0; Int = i; }
			public Reinterpret(float f) { Int = 0; Float = f; }

			public static int AsInt(float f)
			{
				return (new Reinterpret(f)).Int;
			}

			public static float AsFloat(int i)
			{
				return (new Reinterpret(i)).Float;
			}
		}
		#endregion
	}
}
