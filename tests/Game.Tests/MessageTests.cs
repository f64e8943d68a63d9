/*
 * Checks that two multiplayer messages survive a trip through their binary form unchanged.
 * RoundTrip writes a message with a fixed UTC reference time and checks that GetBinarySize matches
 * the bytes written. It then reads the bytes into a fresh instance with the same reference and
 * checks that every byte was consumed. Key builds 16-byte keys that differ only in their last
 * byte.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;
using Messages.multiplayer;
using Xunit;

namespace Game.Tests
{
	public class MessageTests
	{
		static T RoundTrip<T>(T message) where T : RxNetMessageBase, new()
		{
			// Size, write and read all get this same reference time, so the check is symmetric for
			// time-dependent fields.
			DateTime reference = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			MemoryStream stream = new MemoryStream();
			message.ToBinary(new BinaryWriter(stream), reference);
			Assert.Equal(message.GetBinarySize(reference), (int)stream.Length);
			stream.Position = 0;
			T copy = new T();
			copy.FromBinary(new BinaryReader(stream), reference);
			// A reader that stops short of the stream's end fails here, even if the fields it did
			// read are equal.
			Assert.Equal(stream.Length, stream.Position);
			return copy;
		}

		static RxGukey Key(byte b)
		{
			byte[] bytes = new byte[16];
			// Key(9) gives fifteen zero bytes followed by 9, and the assertion on reporter relies
			// on two such keys comparing equal.
			bytes[15] = b;
			return new RxGukey(bytes);
		}

		[Fact]
		public void TeamReportIsReadBackAsWritten()
		{
			RxMultiplayer_ReportTeamGukeysMessage sent = new RxMultiplayer_ReportTeamGukeysMessage();
			sent.heroGukeys.AddRange(new[] { Key(1), Key(2), Key(3) });
			sent.indices.AddRange(new[] { 0, 2, 4 });
			sent.reportID = new RxMultiplayer_ReportID() { reporter = Key(9), id = 5 };

			RxMultiplayer_ReportTeamGukeysMessage read = RoundTrip(sent);

			Assert.Equal(sent, read);
			Assert.Equal(sent.GetHashCode(), read.GetHashCode());
			Assert.Equal(new List<int> { 0, 2, 4 }, read.indices);
			Assert.Equal(Key(9), read.reportID.reporter);
			Assert.Equal(5, read.reportID.id);
		}

		[Fact]
		public void SessionStateIsReadBackAsWrittenAndTellsTeamsApart()
		{
			RxMultiplayer_StateMessage sent = new RxMultiplayer_StateMessage();
			sent.state.leaderGukey = Key(1);
			sent.state.missionXML = "coop_mission";
			sent.state.metaData = "{\"regionKey\":\"r1\"}";
			sent.state.teams.Add(new RxMultiplayer_Team() { ownerGukey = Key(1), indices = { 0, 1 } });
			sent.state.teams.Add(new RxMultiplayer_Team() { ownerGukey = Key(2), indices = { 3 } });
			sent.state.readyPlayers.Add(Key(2));
			sent.state.reportID = new RxMultiplayer_ReportID() { reporter = Key(2), id = 1 };
			sent.state.gameStartTime = new DateTime(2020, 1, 1, 0, 3, 0, DateTimeKind.Utc);

			RxMultiplayer_StateMessage read = RoundTrip(sent);

			Assert.Equal(sent, read);
			Assert.Equal(2, read.state.teams.Count);
			Assert.Equal(sent.state.gameStartTime, read.state.gameStartTime);

			// Team 1's only index changes from 3 to 4, and the messages must then differ, so
			// equality looks inside each team's index list.
			read.state.teams[1].indices[0] = 4;
			Assert.NotEqual(sent, read);
		}
	}
}
