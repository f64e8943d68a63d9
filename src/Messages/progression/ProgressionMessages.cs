/*
 * Defines a payload-less holder of map-name string constants and two progression messages: one
 * carrying a server name and port, the other a tutorial name. Each message writes and reads its
 * fields in the same order through the base helpers. Its GetBinarySize adds the string's size to
 * the bytes of any fixed fields.
 */
using System;

namespace Messages.progression
{
	/// <summary>
	/// Has no Id and no serialized fields; on the wire it is zero bytes, and it serves as a
	/// container for the constants below.
	/// </summary>
	public class RxProgression_Constants : Engine.Network.RxNetMessageBase, System.IEquatable<RxProgression_Constants>
	{
		/// <summary>
		/// Plain compile-time strings; nothing in this class reads them, and they are not part of
		/// the binary form.
		/// </summary>
		public const string s_lobbyMapName = "lobby";

		public const string MAP_NAME_EMPTY = "emptylevel";

		public const string s_defaultMapName = "default";

		public const string MAP_REASON_RECONNECT = "reconnect";

		public const string MAP_NAME_NONE = "none";

		public const string s_introMapName = "intro";

		public const int binarySize = 0;

		public const bool fixedSize = true;

		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
		}

		public override string ToString()
		{
			return "{ " + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxProgression_Constants)
			{
				return Equals((RxProgression_Constants)obj);
			}
			return false;
		}

		public bool Equals(RxProgression_Constants other)
		{
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			return hash;
		}
	}

	public class RxProgression_NextServerMessage : Engine.Network.RxNetMessageBase, System.IEquatable<RxProgression_NextServerMessage>
	{
		public string server;

		/// <summary>
		/// Unsigned 16-bit, so any port from 0 to 65535 fits and is sent as 2 bytes.
		/// </summary>
		public ushort port;

		public const ushort messageId = 32811;

		public const bool fixedSize = false;

		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize(DateTime __referenceDate)
		{
			// String size plus 2 bytes for the uint16 port. For example, if the string helper
			// reports 10 bytes for the server, the message is 12 bytes.
			return (
			  GetSize_String(this.server)
			+ 2);
		}

		public override ushort Id { get { return messageId; } }

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			// Server first, then port. FromBinary mirrors this order, and reading the port first
			// would take it from the string's bytes.
			Write_String(__data, this.server);
			Write_uint16(__data, this.port);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			this.server = Read_String(__data);
			this.port = Read_uint16(__data);
		}

		public override string ToString()
		{
			return "{ " + "server = " + NullableToString(this.server) + "; " + "port = " + NullableToString(this.port) + "; " + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxProgression_NextServerMessage)
			{
				return Equals((RxProgression_NextServerMessage)obj);
			}
			return false;
		}

		public bool Equals(RxProgression_NextServerMessage other)
		{
			if (!object.Equals(this.server, other.server))
			{
				return false;
			}
			// Both server and port must match; object.Equals compares the boxed ushort values.
			if (!object.Equals(this.port, other.port))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + NullableGetHashCode(this.server);
			hash = hash * 23 + NullableGetHashCode(this.port);
			return hash;
		}
	}

	public class RxProgression_TutorialFinishedMessage : Engine.Network.RxNetMessageBase, System.IEquatable<RxProgression_TutorialFinishedMessage>
	{
		/// <summary>
		/// The only field of the message; its string is the entire payload.
		/// </summary>
		public string tutorialName;

		public const ushort messageId = 17610;

		public const bool fixedSize = false;

		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return (
			  GetSize_String(this.tutorialName)
			);
		}

		public override ushort Id { get { return messageId; } }

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			Write_String(__data, this.tutorialName);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			this.tutorialName = Read_String(__data);
		}

		public override string ToString()
		{
			return "{ " + "tutorialName = " + NullableToString(this.tutorialName) + "; " + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxProgression_TutorialFinishedMessage)
			{
				return Equals((RxProgression_TutorialFinishedMessage)obj);
			}
			return false;
		}

		public bool Equals(RxProgression_TutorialFinishedMessage other)
		{
			if (!object.Equals(this.tutorialName, other.tutorialName))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			// The result is 391 plus the tutorial name's hash.
			hash = hash * 23 + NullableGetHashCode(this.tutorialName);
			return hash;
		}
	}
}
