using System;
using System.IO;
using Engine.Network;
using Messages.account;
using Xunit;

namespace Game.Tests
{
	public class WireMessageTests
	{
		static T RoundTrip<T>(T message) where T : RxNetMessageBase, new()
		{
			DateTime reference = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			MemoryStream stream = new MemoryStream();
			message.ToBinary(new BinaryWriter(stream), reference);
			Assert.Equal(message.GetBinarySize(reference), (int)stream.Length);
			stream.Position = 0;
			T copy = new T();
			copy.FromBinary(new BinaryReader(stream), reference);
			return copy;
		}

		[Fact]
		public void DateResponseIsReadBackAsWritten()
		{
			RxAccount_DateResponse sent = new RxAccount_DateResponse { dateMS = 1600000000123L, offsetSeconds_DEBUG = -42 };
			RxAccount_DateResponse read = RoundTrip(sent);
			Assert.Equal(sent, read);
			Assert.Equal(1600000000123L, read.dateMS);
		}
	}
}
