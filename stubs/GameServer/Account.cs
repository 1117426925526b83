// Game server stand-in: one in-memory account per login, seeded from account.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServer
{
	/// <summary>The readable seed (account.json). Every new login gets a deep copy of it.</summary>
	public partial class AccountSeed
	{
		public string Name { get; set; } = string.Empty;
		public int GameMoney { get; set; }
		public int Ruby { get; set; }
		public int FriendPoint { get; set; }
		public int Topaz { get; set; }
		public int GachaTicket { get; set; }
		public int VipLevel { get; set; }
		public int VipExp { get; set; }
		public short Stamina { get; set; }
		/// <summary>World boss tickets held (a new account holds the data's WB_TICKET_MAX).</summary>
		public int WorldBossTicket { get; set; }
		/// <summary>Monthly pass: time to its next daily ruby, -1 while the account has none.</summary>
		public int MonthlyNextRecvTime { get; set; } = -1;
		/// <summary>Monthly pass: ruby waiting to be collected.</summary>
		public int MonthlyAddRuby { get; set; }
		/// <summary>Monthly pass: time until it can be bought again, 0 when it can be bought now.</summary>
		public int MonthlyNextBuyTime { get; set; }
		/// <summary>Attendance: the event row due next, 0 while no attendance event runs for the account.</summary>
		public int NextAttendanceId { get; set; }
		/// <summary>Attendance: time until the next one can be claimed.</summary>
		public int NextAttendTime { get; set; }
		public PushSetting Push { get; set; } = new PushSetting();
		public List<int> Tutorials { get; set; } = new List<int>();
		/// <summary>The selected character's PC id, 0 until one is selected.</summary>
		public int ActivePCID { get; set; }
		public List<Character> Characters { get; set; } = new List<Character>();

		static readonly JsonSerializerOptions Options = new JsonSerializerOptions
		{
			PropertyNameCaseInsensitive = true,
			ReadCommentHandling = JsonCommentHandling.Skip,
			AllowTrailingCommas = true,
		};

		public static AccountSeed Load(string path)
		{
			return JsonSerializer.Deserialize<AccountSeed>(File.ReadAllText(path), Options);
		}

		public string ToJson()
		{
			return JsonSerializer.Serialize(this, Options);
		}

		public static AccountSeed FromJson(string json)
		{
			return JsonSerializer.Deserialize<AccountSeed>(json, Options);
		}
	}

	public class PushSetting
	{
		public byte PushAll { get; set; }
		public byte Notice { get; set; }
		public byte Search { get; set; }
		public byte CorpsBattle { get; set; }
		public byte NightPush { get; set; }
	}

	/// <summary>One character slot (a PC table row) with what the server keeps for it.</summary>
	public partial class Character
	{
		public int CharId { get; set; }
		public int UseMaskId { get; set; }
		public short Level { get; set; } = 1;
		public int Exp { get; set; }
		public int BadgeId { get; set; }
		public byte UsingPresetId { get; set; }
		public List<Preset> Presets { get; set; } = new List<Preset>();
		public List<int> Masks { get; set; } = new List<int>();
		public List<int> Skills { get; set; } = new List<int>();
		public List<Item> Items { get; set; } = new List<Item>();
		public List<Equip> Equips { get; set; } = new List<Equip>();
		public List<Spot> Spots { get; set; } = new List<Spot>();
		public List<Quest> Quests { get; set; } = new List<Quest>();
		public long ItemVersion { get; set; } = 1;
	}

	public class Preset
	{
		public int MaskId { get; set; }
		public int SkinId { get; set; }
		/// <summary>Equip item idx per slot; always 8 on the wire.</summary>
		public long[] Equip { get; set; } = new long[8];
		public int[] ActiveSkills { get; set; } = new int[2];
		public int[] PassiveSkills { get; set; } = new int[3];
		public int Attack { get; set; }
		public int Armor { get; set; }
		public int Life { get; set; }
	}

	public class Item
	{
		public long Idx { get; set; }
		public int Id { get; set; }
		public short Count { get; set; } = 1;
	}

	public class Equip
	{
		public long Idx { get; set; }
		public int Id { get; set; }
		public int Exp { get; set; }
		public byte Lock { get; set; }
		public byte InstallPresetId { get; set; }
		public float MainAbility { get; set; }
		public float[] SubAbility { get; set; } = new float[3];
		public int[] RandomAbilityId { get; set; } = new int[3];
		public float[] RandomAbilityValue { get; set; } = new float[3];
		public int ReforgeId { get; set; }
		public byte SocketCount { get; set; }
		public long[] Jewels { get; set; } = new long[3];
	}

	public class Spot
	{
		public int SpotId { get; set; }
		public byte ClearLevel { get; set; }
		public byte ComboClear { get; set; }
	}

	public class Quest
	{
		public int QuestId { get; set; }
		public byte Status { get; set; }
		public int RemainOpenTime { get; set; }
		public List<int> ClearStages { get; set; } = new List<int>();
	}

	/// <summary>A logged-in account: the seed's state plus the session and the two sequence counters.</summary>
	public partial class Account
	{
		public string LoginId;
		public long UserIdx;
		public string SessionKey = string.Empty;
		/// <summary>The request sequence the client keys its next request with.</summary>
		public int NextRequestSeq = 1;
		/// <summary>The response sequence the client decrypts the next keyed reply with.</summary>
		public int ResponseSeq = 1;
		/// <summary>The last chat message this account's polling has been given.</summary>
		public long LastChatSeq;
		public AccountSeed Data;
		long _nextItemIdx = 1;

		/// <summary>The selected character (kept in Data so that the state file keeps it).</summary>
		public int ActivePCID
		{
			get { return Data.ActivePCID; }
			set { Data.ActivePCID = value; }
		}

		/// <param name="seed">the seed of a new account, or the saved state of a known one (copied either way).</param>
		public Account(string loginId, long userIdx, AccountSeed seed)
		{
			LoginId = loginId;
			UserIdx = userIdx;
			Data = AccountSeed.FromJson(seed.ToJson());
			foreach (Character c in Data.Characters)
			{
				foreach (Item i in c.Items)
					_nextItemIdx = Math.Max(_nextItemIdx, i.Idx + 1);
				foreach (Equip e in c.Equips)
					_nextItemIdx = Math.Max(_nextItemIdx, e.Idx + 1);
			}
			foreach (Character c in Data.Characters)
			{
				if (c.Presets.Count == 0)
					c.Presets.Add(new Preset { MaskId = c.UseMaskId });
				// Item and equip indices are unique in the account; seeds may leave them 0.
				foreach (Item i in c.Items)
					if (i.Idx == 0) i.Idx = _nextItemIdx++;
				foreach (Equip e in c.Equips)
					if (e.Idx == 0) e.Idx = _nextItemIdx++;
			}
		}

		public Character FindCharacter(int charId)
		{
			return Data.Characters.Find(c => c.CharId == charId);
		}
	}

	/// <summary>A chat line as Chat_GetMessage hands it out.</summary>
	public class ChatMessage
	{
		public short Type;
		public long Seq;
		public long UserIdx;
		public string UserName;
		public string Message;
		public string Language;
	}
}
