/*
 * Writes values to a stream or Command through the Bralefen serializer and reads them back in the
 * same order, through raw stream calls, Command buffers, C-struct layouts of GtSerializable types,
 * the two games' auto-field commands, and JSON via Jsonlization. Each nested type lists its wire
 * layout in GetObjectData, one info.AddValue per field, and only that method is shown for both
 * writing and reading, so the order of those calls is the byte order. Several tests end with a
 * sentinel 77 after the values under test, so any read that takes too many or too few bytes shows
 * up as a wrong final integer. The constructor sets the static string encoding that every test
 * shares.
 */
using System.Collections.Generic;
using System.IO;
using Bralefen.Common;
using Bralefen.Serialization;
using Xunit;

// The Bralefen serializer through the calls another program makes: Serializer, Command, Jsonlization.
public class SerializerTests
{
	/// <summary>
	/// Laid out as an int, a WIDE_UTF8 string, then a list of uint, in the order GetObjectData adds
	/// them.
	/// </summary>
	public class Seat : Serializable
	{
		public int m_iSeat;
		public string m_sName = string.Empty;
		public List<uint> m_vecChips = new List<uint>();
		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => m_iSeat);
			// The string type given here is used in both directions; a writer and a reader that
			// disagreed on it would shift every later field.
			info.AddValue(() => m_sName, StringType.WIDE_UTF8);
			info.AddValue(() => m_vecChips);
		}
	}

	/// <summary>
	/// Nests a Seat and a list of lists, so writing it into a Command exercises an object inside an
	/// object and containers inside containers.
	/// </summary>
	public class Table : Serializable
	{
		public short m_sRound;
		public Seat m_seat = new Seat();
		public List<List<int>> m_vecReels = new List<List<int>>();
		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => m_sRound);
			info.AddValue(() => m_seat);
			info.AddValue(() => m_vecReels);
		}
	}

	// The C struct { char flag; int money; short level; char kind; short rank; char name[6]; }.
	public class GtPlayer : GtSerializable
	{
		public byte m_flag;
		public int m_iMoney;
		public short m_sLevel;
		public byte m_kind;
		public short m_sRank;
		public string m_sName = string.Empty;
		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => m_flag);
			info.AddValue(() => m_iMoney);
			info.AddValue(() => m_sLevel);
			info.AddValue(() => m_kind);
			info.AddValue(() => m_sRank);
			// A fixed six-byte char array, so "Bo" takes six bytes with four zeros after it and
			// the whole struct comes to 20 bytes.
			info.AddValue(() => m_sName, StringType.CHAR_ARRAY, 6);
		}
	}

	// Commands of the two games whose fields travel in declaration order.
	public class DraraLioMark : DraraLio.AutoFieldStrSeriable { public char m_cMark; public int m_iSeat; }
	/// <summary>
	/// The same two fields as DraraLioMark under the other game's base, so the two encodings can be
	/// compared on one value.
	/// </summary>
	public class SeasonsMark : SeasonsGreetings.AutoFieldStrSeriable { public char m_cMark; public int m_iSeat; }

	/// <summary>
	/// rootName is the key that wraps the JSON when JSerialize puts it on a stream; fields added
	/// without a name go out under their field names, as m_bVip and m_fRate do in the expected
	/// JSON.
	/// </summary>
	public class Profile : Jsonlizable
	{
		public int m_iLevel;
		public string m_sNick = string.Empty;
		public bool m_bVip;
		public float m_fRate;
		public List<int> m_vecGames = new List<int>();
		public void GetObjectData(JsonlizationInfo info)
		{
			info.rootName = "profile";
			info.AddValue(() => m_iLevel, "level");
			info.AddValue(() => m_sNick, "nick");
			info.AddValue(() => m_bVip);
			info.AddValue(() => m_fRate);
			info.AddValue(() => m_vecGames, "games");
		}
	}

	// The games set the encoding once (it cannot be unset), as iG07_Join_Send.init does.
	public SerializerTests()
	{
		// xUnit builds a new instance for each test, so this runs every time; the NONE check makes
		// only the first run assign BIG5.
		if (Serializer.stringEncoding == SerializationStringEncoding.NONE)
			Serializer.stringEncoding = SerializationStringEncoding.BIG5;
	}

	[Fact]
	public void ValuesStringsAndListsRoundTrip()
	{
		// All values go into one stream back to back, so each read must consume exactly the bytes
		// its write produced.
		MemoryStream ms = new MemoryStream();
		Serializer.Serialize(ms, -5);
		Serializer.Serialize(ms, 4000000000u);
		Serializer.Serialize(ms, (short)-300);
		Serializer.Serialize(ms, (byte)200);
		Serializer.Serialize(ms, 2.5f);
		Serializer.Serialize(ms, 0.125);
		Serializer.Serialize(ms, true);
		// The same kinds of text in several StringTypes, to show which keep non-ASCII characters.
		Serializer.Serialize(ms, "Bet 7", StringType.NARROW);
		Serializer.Serialize(ms, "玩家 é", StringType.WIDE);
		Serializer.Serialize(ms, "玩家 é", StringType.WIDE_UTF8);
		Serializer.Serialize(ms, "Café", StringType.CHAR_ARRAY);
		Serializer.Serialize(ms, "Café", StringType.NARROW);
		Serializer.Serialize(ms, new List<int> { 3, -1 });
		Serializer.Serialize(ms, new List<List<int>> { new List<int> { 1, 2 }, new List<int>(), new List<int> { 9 } });
		Serializer.Serialize(ms, new List<string> { "a", "中" }, StringType.WIDE_UTF8);
		// Sentinel: it reads back as 77 only if every earlier read stopped at the right byte.
		Serializer.Serialize(ms, 77);

		// Rewind before reading; the reads then follow the writes one for one.
		ms.Position = 0;
		int i = 0; uint u = 0; short s = 0; byte b = 0; float f = 0; double d = 0; bool t = false;
		Serializer.Deserialize(ms, ref i);
		Serializer.Deserialize(ms, ref u);
		Serializer.Deserialize(ms, ref s);
		Serializer.Deserialize(ms, ref b);
		Serializer.Deserialize(ms, ref f);
		Serializer.Deserialize(ms, ref d);
		Serializer.Deserialize(ms, ref t);
		Assert.Equal((-5, 4000000000u, (short)-300, (byte)200, 2.5f, 0.125, true), (i, u, s, b, f, d, t));

		string narrow = "", wide = "", utf8 = "", chars = "", narrowAccent = "";
		Serializer.Deserialize(ms, ref narrow, StringType.NARROW);
		Serializer.Deserialize(ms, ref wide, StringType.WIDE);
		Serializer.Deserialize(ms, ref utf8, StringType.WIDE_UTF8);
		Serializer.Deserialize(ms, ref chars, StringType.CHAR_ARRAY);
		Serializer.Deserialize(ms, ref narrowAccent, StringType.NARROW);
		Assert.Equal(new[] { "Bet 7", "玩家 é", "玩家 é", "Café" }, new[] { narrow, wide, utf8, chars });
		// The Big5 tables hold no entries, so a NARROW non-ASCII character comes back as '?';
		// its length prefix counts the bytes written, so what follows still reads right.
		Assert.Equal("Caf?", narrowAccent);

		List<int> list = new List<int>();
		List<List<int>> nested = new List<List<int>>();
		List<string> names = new List<string>();
		Serializer.Deserialize(ms, ref list);
		Serializer.Deserialize(ms, ref nested);
		Serializer.Deserialize(ms, ref names, StringType.WIDE_UTF8);
		Assert.Equal(new List<int> { 3, -1 }, list);
		// The empty inner list comes back empty and the 9 after it is in place, so each inner list
		// carries its own count.
		Assert.Equal(new[] { new List<int> { 1, 2 }, new List<int>(), new List<int> { 9 } }, nested);
		Assert.Equal(new List<string> { "a", "中" }, names);
		int end = 0;
		Serializer.Deserialize(ms, ref end);
		Assert.Equal(77, end);
		// Position equal to Length proves nothing was left unread.
		Assert.Equal(ms.Length, ms.Position);
	}

	[Fact]
	public void CommandReadsBackWhatItWrote()
	{
		Table table = new Table { m_sRound = 12 };
		table.m_seat.m_iSeat = 3;
		table.m_seat.m_sName = "莊家";
		table.m_seat.m_vecChips.AddRange(new uint[] { 5, 100 });
		table.m_vecReels.Add(new List<int> { 4, 4, 7 });
		table.m_vecReels.Add(new List<int> { 1 });

		// The type passed here reaches the receiver through sent.type.
		Command sent = new Command(0x1234);
		sent.WriteInt32(-9);
		sent.WriteObject(table);
		sent.WriteVector(new List<uint> { 1, 23, 7 });
		sent.WriteString("好運", StringType.WIDE);
		sent.WriteBoolean(true);

		// As the other end receives it: type and content bytes.
		Command got = new Command(sent.type, sent.content);
		// Reads follow the write order above: int, object, vector, string, bool.
		Assert.Equal(-9, got.ReadInt32());
		Table back = got.ReadObject<Table>();
		Assert.Equal(12, back.m_sRound);
		Assert.Equal(3, back.m_seat.m_iSeat);
		Assert.Equal("莊家", back.m_seat.m_sName);
		Assert.Equal(new List<uint> { 5, 100 }, back.m_seat.m_vecChips);
		Assert.Equal(new[] { new List<int> { 4, 4, 7 }, new List<int> { 1 } }, back.m_vecReels);
		Assert.Equal(new List<uint> { 1, 23, 7 }, got.ReadVector<uint>());
		Assert.Equal("好運", got.ReadString(StringType.WIDE));
		Assert.True(got.ReadBoolean());
	}

	[Fact]
	public void GtStructuresAreLaidOutLikeCStructs()
	{
		MemoryStream ms = new MemoryStream();
		// The cast makes the call resolve to the GtSerializable overload; money 0x01020304 comes
		// out as 4, 3, 2, 1, least significant byte first.
		Serializer.Serialize(ms, (GtSerializable)new GtPlayer { m_flag = 1, m_iMoney = 0x01020304, m_sLevel = 0x0506, m_kind = 7, m_sRank = 0x0809, m_sName = "Bo" });

		// flag at 0, money aligned to 4, level at 8, kind at 10, rank aligned to 12, name[6] from
		// 14, zero-padded.
		Assert.Equal(new byte[] { 1, 0, 0, 0, 4, 3, 2, 1, 6, 5, 7, 0, 9, 8, (byte)'B', (byte)'o', 0, 0, 0, 0 }, ms.ToArray());

		ms.Position = 0;
		// The reader fills the instance passed by ref, so a GtPlayer must be supplied for it to
		// know the fields.
		GtSerializable value = new GtPlayer();
		Serializer.Deserialize(ms, ref value);
		GtPlayer back = (GtPlayer)value;
		Assert.Equal((1, 0x01020304, 0x0506, 7, 0x0809, "Bo"), (back.m_flag, back.m_iMoney, back.m_sLevel, back.m_kind, back.m_sRank, back.m_sName));

		// A fixed-length field takes its length in encoded bytes, the two-byte characters too.
		ms.SetLength(0);
		// The lengths 4 and 6 are byte counts; the reads pass the same counts, or the sentinel 77
		// would be read from the wrong offset.
		Serializer.Serialize(ms, "好", StringType.WIDE, 4);
		Serializer.Serialize(ms, "玩家", StringType.WIDE, 6);
		Serializer.Serialize(ms, 77);
		ms.Position = 0;
		string one = "", two = "";
		int end = 0;
		Serializer.Deserialize(ms, ref one, StringType.WIDE, 4);
		Serializer.Deserialize(ms, ref two, StringType.WIDE, 6);
		Serializer.Deserialize(ms, ref end);
		Assert.Equal(("好", "玩家", 77), (one, two, end));
	}

	[Fact]
	public void TheGamesCommandsCarryACharAboveAsciiInOneByte()
	{
		Command sent = new Command(1);
		// The fields go out in declaration order, m_cMark then m_iSeat.
		new DraraLioMark { m_cMark = 'é', m_iSeat = 3 }.Serialize(sent);
		DraraLioMark drara = new DraraLioMark();
		drara.Unserialize(new Command(sent.type, sent.content));
		// Five bytes: four for the int leave one for 'é'.
		Assert.Equal(5, sent.content.Length);

		sent = new Command(1);
		new SeasonsMark { m_cMark = 'é', m_iSeat = 4 }.Serialize(sent);
		SeasonsMark seasons = new SeasonsMark();
		seasons.Unserialize(new Command(sent.type, sent.content));
		// Both games decode that single byte back to 'é'.
		Assert.Equal(('é', 3, 'é', 4), (drara.m_cMark, drara.m_iSeat, seasons.m_cMark, seasons.m_iSeat));
	}

	[Fact]
	public void JsonlizeThenDejsonlizeRoundTrips()
	{
		// The quotes in the nick check that strings are escaped.
		Profile profile = new Profile { m_iLevel = 3, m_sNick = "Ann \"A\"", m_bVip = true, m_fRate = 1.5f };
		profile.m_vecGames.AddRange(new[] { 3211, 3806 });

		string json = Jsonlization.Jsonlize(profile);
		// Named fields use the names given to AddValue, quotes become \", and 1.5f prints as 1.5.
		Assert.Equal("{\"level\":3,\"nick\":\"Ann \\\"A\\\"\",\"m_bVip\":true,\"m_fRate\":1.5,\"games\":[3211,3806]}", json);
		Profile back = new Profile();
		// Dejsonlize fills the instance passed by ref.
		Jsonlization.Dejsonlize(json, ref back);
		Assert.Equal((3, "Ann \"A\"", true, 1.5f), (back.m_iLevel, back.m_sNick, back.m_bVip, back.m_fRate));
		Assert.Equal(new List<int> { 3211, 3806 }, back.m_vecGames);

		// On a stream the JSON goes under its root name as a WIDE_UTF8 string.
		MemoryStream ms = new MemoryStream();
		// JSerialize wraps the JSON as {"profile": ...} and writes it as a WIDE_UTF8 string, which
		// is why a plain string read shows the wrapper.
		Serializer.JSerialize(ms, profile);
		ms.Position = 0;
		string wire = "";
		Serializer.Deserialize(ms, ref wire, StringType.WIDE_UTF8);
		Assert.Equal("{\"profile\":" + json + "}", wire);
		ms.Position = 0;
		Jsonlizable read = new Profile();
		// JDeserialize reads the same wrapped string and fills the Profile under the root key.
		Serializer.JDeserialize(ms, ref read);
		Assert.Equal("Ann \"A\"", ((Profile)read).m_sNick);
		Assert.Equal(new List<int> { 3211, 3806 }, ((Profile)read).m_vecGames);
	}
}
