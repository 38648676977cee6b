/*
 * Tests core client pieces without a running server. Thrift messages round-trip inside packets,
 * both below and above the compression size, and unknown fields and message ids are tolerated. The
 * strings table falls back to the key, and main-thread calls queued from elsewhere run on the next
 * frame. Sound and aiming settings persist in prefs across a restart.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Thrift.Protocol;
using Thrift.Transport;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class ProtocolAndCoreTests
{
	/// <summary>
	/// Builds a successful ladder answer with the given number of top-ten rows. Each row's values
	/// step with its index: row 0 has id 100, rank 1 and value 5000, and row 1 has id 101, rank 2
	/// and value 4999. More rows therefore give a larger encoding.
	/// </summary>
	static LadderResponseMessage Ladder(int rows)
	{
		LadderResponseMessage msg = new LadderResponseMessage { Code = LADDER_CODE.SUCCESS, Desc = "weekly", Country_name = "Texas", Top10 = new List<TLadderInfo>() };
		for (int i = 0; i < rows; i++)
			msg.Top10.Add(new TLadderInfo { Id = 100 + i, Name = "Gunslinger " + i, Rank = i + 1, Value = 5000 - i, Badge_info = new TBadgeInfo { League = COMPETITION_LEAGUE.LEAGUE_3, Highest_rank = i + 2, Count = 3 } });
		return msg;
	}

	// As SocketGameManager sends and receives: the message in a TPacket, the packet's bytes, read back from a larger receive buffer.
	static LadderResponseMessage SendAndReceive(LadderResponseMessage sent, out TPacket onWire)
	{
		// The session id is set after encoding, so the read-back also shows that the packet's own
		// fields survive the trip.
		onWire = ThriftUtils.EncodeMessage(sent);
		onWire.Session_id = 7;
		// The packet's bytes sit at the front of a buffer much larger than they are. The read can
		// only succeed if it stops at the packet's end and ignores the trailing zeros.
		byte[] recvBuffer = new byte[8192];
		ThriftUtils.ThriftData(onWire).CopyTo(recvBuffer, 0);
		TPacket packet = ThriftUtils.ObjectFromThriftData(typeof(TPacket), recvBuffer) as TPacket;
		Assert.Equal(7, packet.Session_id);
		return ThriftUtils.DecodeMessage(packet) as LadderResponseMessage;
	}

	/// <summary>
	/// Compares field by field because the two messages are separate objects. Each row compares as
	/// tuples: one assert covers its scalars and one its badge. Ladder was never set on the sent
	/// message, so it must come back null.
	/// </summary>
	static void AssertSame(LadderResponseMessage sent, LadderResponseMessage got)
	{
		Assert.Equal(sent.Code, got.Code);
		Assert.Equal(sent.Desc, got.Desc);
		Assert.Equal(sent.Country_name, got.Country_name);
		Assert.Equal(sent.Top10.Count, got.Top10.Count);
		for (int i = 0; i < sent.Top10.Count; i++)
		{
			TLadderInfo a = sent.Top10[i], b = got.Top10[i];
			Assert.Equal((a.Id, a.Name, a.Rank, a.Value), (b.Id, b.Name, b.Rank, b.Value));
			Assert.Equal((a.Badge_info.League, a.Badge_info.Highest_rank, a.Badge_info.Count), (b.Badge_info.League, b.Badge_info.Highest_rank, b.Badge_info.Count));
		}
		Assert.Null(got.Ladder);
	}

	[Fact]
	public void AMessageRoundTripsThroughAPacketBelowAndAboveTheCompressionSize()
	{
		// Two rows stay under the compression size, so the packet goes out uncompressed. Thirty
		// rows exceed it, and then the payload must be compressed and also smaller than the raw
		// encoding.
		LadderResponseMessage small = Ladder(2);
		Assert.True(ThriftUtils.ThriftData(small).Length < ThriftUtils.MsgCompressMinSize);
		AssertSame(small, SendAndReceive(small, out TPacket packet));
		Assert.False(packet.Is_compressed);

		LadderResponseMessage big = Ladder(30);
		byte[] raw = ThriftUtils.ThriftData(big);
		Assert.True(raw.Length > ThriftUtils.MsgCompressMinSize);
		AssertSame(big, SendAndReceive(big, out packet));
		Assert.True(packet.Is_compressed);
		Assert.True(packet.Msg_payload.Length < raw.Length);
	}

	[Fact]
	public void UnknownFieldsAreSkippedAndAnUnknownMessageIdDecodesToNothing()
	{
		// Hand-writes a ladder answer with the binary protocol. Field 1 carries a string where the
		// struct expects another type. Fields 40 and 41 are ids the struct does not know: 40 is a
		// nested struct holding a list and a map, and 41 is a 64-bit integer. The known fields 2
		// and 7 sit on either side of them.
		MemoryStream stream = new MemoryStream();
		TProtocol prot = new TBinaryProtocol(new TStreamTransport(stream, stream));
		prot.WriteFieldBegin(new TField("code", TType.UTF8, 1));
		prot.WriteString("SUCCESS");
		prot.WriteFieldBegin(new TField("desc", TType.UTF8, 2));
		prot.WriteString("weekly");
		prot.WriteFieldBegin(new TField("newer", TType.Struct, 40));
		prot.WriteFieldBegin(new TField("tags", TType.List, 1));
		prot.WriteListBegin(new TList(TType.String, 2));
		prot.WriteString("a");
		prot.WriteString("b");
		prot.WriteFieldBegin(new TField("scores", TType.Map, 2));
		prot.WriteMapBegin(new TMap(TType.I32, TType.Double, 1));
		prot.WriteI32(1);
		prot.WriteDouble(2.5);
		// This stop closes only the nested struct of field 40. The reader must skip that whole
		// struct, list and map included, to find field 41 after it.
		prot.WriteFieldStop();
		prot.WriteFieldBegin(new TField("newer_code", TType.I64, 41));
		prot.WriteI64(99);
		prot.WriteFieldBegin(new TField("country_name", TType.UTF8, 7));
		prot.WriteString("Texas");
		prot.WriteFieldStop();

		LadderResponseMessage msg = ThriftUtils.ObjectFromThriftData(typeof(LadderResponseMessage), stream.ToArray()) as LadderResponseMessage;
		Assert.Equal("weekly", msg.Desc);
		Assert.Equal("Texas", msg.Country_name);
		// Field 1 arrived with the wrong wire type, so it was skipped and its isset flag stays
		// false.
		Assert.False(msg.__isset.code);

		// A packet whose message id matches no known message decodes to null rather than throwing.
		TPacket packet = ThriftUtils.EncodeMessage(msg);
		packet.Msg_id = -5;
		Assert.Null(ThriftUtils.DecodeMessage(packet));
	}

	[Fact]
	public void TheStringsTableAnswersKeysAndFallsBackToTheKey()
	{
		// Prefs point at a fresh temporary folder, so no language saved by another run can affect
		// the lookups. At the end the player's folder is restored and the language is initialised
		// again from it.
		string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Path.GetRandomFileName()), playerFolder = PlayerPrefs.Folder;
		PlayerPrefs.Folder = folder;
		HNLocalizationUtils.InitLanguage();
		Assert.Equal("Sign up", HNStrings.Get(HNString.REGISTER));
		Assert.Equal("The connection to the server was lost.\nCheck your network and try again.", HNStrings.Get("MESSAGE_NO_CONNECTION"));
		// The key comes back unchanged, because the table's fallback gives the key itself.
		Assert.Equal("RENAME", HNStrings.Get(HNString.RENAME));

		// With Arabic chosen, the current language reports Arabic, yet REGISTER gives the same
		// text as before.
		UserContext.SetUserLanguage("ar");
		HNLocalizationUtils.InitLanguage();
		Assert.Equal("Arabic", HNLocalizationUtils.GetCurrentLanguage());
		Assert.Equal("Sign up", HNStrings.Get(HNString.REGISTER));
		PlayerPrefs.Folder = playerFolder;
		HNLocalizationUtils.InitLanguage();
		Directory.Delete(folder, true);
	}

	/// <summary>
	/// Targets for the main-thread queue, which calls them by method name. Got records its argument
	/// and the thread it ran on. Fail throws. Requeue records its argument and then queues a
	/// further call to Got while the queue is being run.
	/// </summary>
	class Receiver
	{
		public List<string> calls = new List<string>();
		public int thread;

		void Got(string what) { calls.Add(what); thread = System.Environment.CurrentManagedThreadId; }

		void Fail(string what) { throw new System.InvalidOperationException(what); }

		void Requeue(string what) { calls.Add(what); ThreadScheduler.CallInMainThread(this, "Got", what + " again"); }
	}

	[Fact]
	public void ACallQueuedFromAnotherThreadRunsOnTheNextFrame()
	{
		// Reset clears engine state before the scheduler hook is installed. The first tick happens
		// before anything is queued, so only the later tick can run the call.
		Engine.Reset();
		ThreadSchedulerHook.Install();
		Engine.Tick();
		Receiver receiver = new Receiver();
		Thread socket = new Thread(() => ThreadScheduler.CallInMainThread(receiver, "Got", "packet"));
		socket.Start();
		socket.Join();
		// Queuing from another thread runs nothing by itself. The call waits until the next frame
		// on the test's thread, and Got records that it ran there.
		Assert.Empty(receiver.calls);
		Engine.Tick();
		Assert.Equal(new[] { "packet" }, receiver.calls);
		Assert.Equal(System.Environment.CurrentManagedThreadId, receiver.thread);
	}

	[Fact]
	public void AFailingCallDoesNotStopTheOthersAndCallsQueuedMeanwhileWaitAFrame()
	{
		Engine.Reset();
		ThreadSchedulerHook.Install();
		Receiver receiver = new Receiver();
		// Fail is queued first, so its exception must not stop Requeue, queued after it, from
		// running in the same frame.
		ThreadScheduler.CallInMainThread(receiver, "Fail", "broken");
		ThreadScheduler.CallInMainThread(receiver, "Requeue", "first");
		Engine.Tick();
		// The call that Requeue queues while the queue is running waits for the following frame.
		Assert.Equal(new[] { "first" }, receiver.calls);
		Engine.Tick();
		Assert.Equal(new[] { "first", "first again" }, receiver.calls);
	}

	[Fact]
	public void SoundAndAimingSettingsSurviveARestart()
	{
		// Both settings are written through their screens with prefs in a temporary folder. The
		// engine and user context are then dropped and rebuilt from the same folder, as a restart
		// would do.
		string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Path.GetRandomFileName()), playerFolder = PlayerPrefs.Folder;
		Engine.Reset();
		PlayerPrefs.Folder = folder;
		UserContext.instance = null;
		GameUtils.MockEnvironment();
		new GameObject("MainSettingsVib").AddComponent<MainSettingsScene>().OnActivateSoundEffect(false);
		new GameObject("AimingCtrlSettings").AddComponent<AimingCtrlSettingsScene>().OnActivateGyro(true);

		Engine.Reset();
		UserContext.instance = null;
		PlayerPrefs.Folder = folder;
		GameUtils.MockEnvironment();
		// Sound effects off comes back as 0 and the gyro choice as aiming method 1. With sound
		// off, playing a clip adds no AudioSource to the object.
		Assert.Equal(0f, UserContext.instance.soundEffectsSetting);
		Assert.Equal(1, UserContext.instance.aimingMethodSetting);
		GameObject gun = new GameObject("Gun");
		AudioController.PlaySoundClip(new AudioClip(), gun, true);
		Assert.Null(gun.GetComponent<AudioSource>());

		// Cleanup clears the user context and restores the player's prefs folder before deleting
		// the temporary one.
		UserContext.instance = null;
		PlayerPrefs.Folder = playerFolder;
		Directory.Delete(folder, true);
	}
}
