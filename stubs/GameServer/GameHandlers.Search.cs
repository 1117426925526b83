// Game server stand-in: the answers to the search jobs (search-map dispatch, mines, chest boxes, wandering merchant).
using System;
using System.Collections.Generic;
using masquerade_netmodule;

namespace GameServer
{
	public partial class GameHandlers
	{
		// ---- numbers the stand-in uses (from the game data's rows where the data has them) ----

		/// <summary>Formula SEARCH_BREAKTIME: the minutes a searcher rests.</summary>
		int SearchBreakMinutes { get { return (int)Tables.GetFormulaValue(FORMULA.SEARCH_BREAKTIME); } }
		/// <summary>The client's own characters as searchers: their fixed ids (UISearchMap.createUserInfo) are the PC ids 101-103.</summary>
		const long OwnSearcherMin = 101, OwnSearcherMax = 103;

		/// <summary>Chest items (the ids UIChestbox counts), Formula CHEST_NUMBEROFSLOT, opening time and ruby to open at once.</summary>
		public const int NormalChestId = 900011000, RareChestId = 900012000;
		const byte ChestSlotMax = 4;
		static readonly Dictionary<int, int[]> ChestKinds = new Dictionary<int, int[]>
		{
			// chest id -> seconds to open, ruby to open at once, gold in it, ruby in it
			{ NormalChestId, new[] { 3 * 3600, 10, 100, 0 } },
			{ RareChestId, new[] { 8 * 3600, 30, 300, 5 } },
		};

		/// <summary>A dig's hours; it gives its Mine row's Gold x 12 (as UIPopupMineDefense shows it), Ruby and Amount_Min of Material_Index.</summary>
		const int MineDigSeconds = 4 * 3600;
		/// <summary>A won plunder takes this share (1/n) of the plundered mine's gold and ruby.</summary>
		const int PlunderShare = 5;

		/// <summary>The merchant's refreshes a visit: one, at MERCHANT_REFRESHRUBY_1ST (the client shows one price).</summary>
		const int WanderRefreshMax = 1;
		/// <summary>How long the merchant a search found stays (the data names no stay).</summary>
		const int WanderStayHours = 2;

		long _nextSearchIdx = 1;
		/// <summary>Draws the searches' outcomes (a fixed seed, as the gacha's).</summary>
		readonly Random _searchRandom = new Random(53);

		partial void RegisterSearch(PacketServer game)
		{
			game.Register(MSG_ID.CS_SEARCH_MAP_GET_LIST_ENABLE_MAP, SearchMapGetListEnableMap);
			game.Register(MSG_ID.CS_SEARCH_MAP_VIEW_STATUS, SearchMapViewStatus);
			game.Register(MSG_ID.CS_SEARCH_MAP_DISPATCH, SearchMapDispatch);
			game.Register(MSG_ID.CS_SEARCH_MAP_COMPLETE_DISPATCH_IMMEDIATELY, SearchMapCompleteDispatchImmediately);
			game.Register(MSG_ID.CS_SEARCH_MAP_CONFIRM_RESULT, SearchMapConfirmResult);
			game.Register(MSG_ID.CS_SEARCH_MAP_GET_LIST_UNABLE_FRIEND, SearchMapGetListUnableFriend);
			game.Register(MSG_ID.CS_SEARCH_MAP_WAKEUP_REST_USER, SearchMapWakeupRestUser);

			game.Register(MSG_ID.CS_CHESTBOX_VIEW_STATUS_INFO, ChestboxViewStatusInfo);
			game.Register(MSG_ID.CS_CHESTBOX_ASSIGN, ChestboxAssign);
			game.Register(MSG_ID.CS_CHESTBOX_COMPLETE_IMMEDIATELY, ChestboxCompleteImmediately);
			game.Register(MSG_ID.CS_CHESTBOX_OPEN, ChestboxOpen);

			game.Register(MSG_ID.CS_WANDER_SHOP_VIEW_STATUS_INFO, WanderShopViewStatusInfo);
			game.Register(MSG_ID.CS_WANDER_SHOP_REFRESH_ITEM_LIST, WanderShopRefreshItemList);
			game.Register(MSG_ID.CS_WANDER_SHOP_BUY_ITEM, WanderShopBuyItem);

			game.Register(MSG_ID.CS_MINE_GET_LIST, MineGetList);
			game.Register(MSG_ID.CS_MINE_DIG_START, MineDigStart);
			game.Register(MSG_ID.CS_MINE_DIG_END, MineDigEnd);
			game.Register(MSG_ID.CS_MINE_VIEW_STATUS_INFO, MineViewStatusInfo);
			game.Register(MSG_ID.CS_MINE_GET_PLUNDER_LIST, MineGetPlunderList);
			game.Register(MSG_ID.CS_MINE_PLUNDER_START, MinePlunderStart);
			game.Register(MSG_ID.CS_MINE_PLUNDER_END, MinePlunderEnd);
		}

		static int SecondsLeft(DateTime until)
		{
			double s = (until - DateTime.UtcNow).TotalSeconds;
			return s <= 0 ? 0 : (int)Math.Ceiling(s);
		}

		/// <summary>A ruby price for the part of a time still to run, rounded up, at least 1 (as the client works it out).</summary>
		static int RubyForTimeLeft(int rubyAtFull, int secondsLeft, int fullSeconds)
		{
			return Math.Max(1, (int)Math.Ceiling(rubyAtFull * (double)secondsLeft / fullSeconds));
		}

		// ---- searchers (helpers) ----

		/// <summary>Someone the account can send: one of its own other characters (id 101-103) or a friend.</summary>
		class Helper
		{
			public long Idx;
			public int CharId;
			public int BadgeId;
			public short Level;
			public string Name;
		}

		Helper FindHelper(Account a, long idx)
		{
			if (idx >= OwnSearcherMin && idx <= OwnSearcherMax)
			{
				Character own = a.FindCharacter((int)idx);
				if (own == null || own.CharId == a.ActivePCID)
					return null;
				return new Helper { Idx = idx, CharId = own.CharId, BadgeId = own.BadgeId, Level = own.Level, Name = a.Data.Name };
			}
			Account friend = IsSearchFriend(a, idx) ? _host.FindAccount(idx) : null;
			if (friend == null)
				return null;
			Character fc = friend.FindCharacter(friend.ActivePCID);
			return new Helper { Idx = idx, CharId = friend.ActivePCID, BadgeId = fc != null ? fc.BadgeId : 0, Level = fc != null ? fc.Level : (short)1, Name = friend.Data.Name };
		}

		bool IsSearchFriend(Account a, long idx)
		{
			return a.Friends.Contains(idx);
		}

		/// <summary>What a helper is doing for the account: 0 free, else a SEARCH_USERSTATUS_DETAIL, with the rest time left.</summary>
		byte HelperStatus(Account a, long idx, out int restLeft)
		{
			restLeft = 0;
			if (a.Search.Dispatches.Exists(d => d.SearcherIdx == idx))
				return (byte)SEARCH_USERSTATUS_DETAIL.SEARCH;
			if (a.Search.Mines.Exists(m => m.DefenderIdx == idx && (m.Type == (byte)MINE_TYPE.DIG || m.Type == (byte)MINE_TYPE.OPERATION_COMPLETE)))
				return (byte)SEARCH_USERSTATUS_DETAIL.DISPATCH;
			DateTime until;
			if (a.Search.Resting.TryGetValue(idx, out until))
			{
				restLeft = SecondsLeft(until);
				if (restLeft > 0)
					return (byte)SEARCH_USERSTATUS_DETAIL.REST;
				a.Search.Resting.Remove(idx);
			}
			return (byte)SEARCH_USERSTATUS_DETAIL.NORMAL;
		}

		// ---- search map ----

		/// <summary>Every search map the data has is open to dispatch.</summary>
		void SearchMapGetListEnableMap(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_SEARCH_MAP_GET_LIST_ENABLE_MAP_NOT_EXIST_USER, ERR_ID.ERR_SEARCH_MAP_GET_LIST_ENABLE_MAP_NOT_EXIST_CHAR, out a, out c))
				return;
			w.writeInt(ERR_ID.ERR_OK);
			List<SearchData> maps = Tables.GetListSearchData();
			w.writeInt(maps.Count);
			foreach (SearchData map in maps)
				w.writeInt(map.Index);
		}

		static void WriteDispatch(PacketStream w, SearchDispatch d)
		{
			w.writeLong(d.Idx);
			w.writeInt(d.MapId);
			w.writeInt(SecondsLeft(d.EndsAt));
			w.writeLong(d.SearcherIdx);
			w.writeInt(d.CharId);
			w.writeInt(d.BadgeId);
			w.writeShort(d.Level);
			w.write(d.Name);
		}

		void SearchMapViewStatus(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_SEARCH_MAP_VIEW_STATUS_NOT_EXIST_USER, ERR_ID.ERR_SEARCH_MAP_VIEW_STATUS_NOT_EXIST_CHAR, out a, out c))
				return;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Search.Dispatches.Count);
			foreach (SearchDispatch d in a.Search.Dispatches)
				WriteDispatch(w, d);
		}

		/// <summary>Sends each (map, searcher) pair out; all pairs are checked before any is sent.</summary>
		void SearchMapDispatch(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_SEARCH_MAP_DISPATCH_NOT_EXIST_USER, ERR_ID.ERR_SEARCH_MAP_DISPATCH_NOT_EXIST_CHAR, out a, out c))
				return;
			int count = q.Body.readInt();
			var maps = new List<int>();
			var helpers = new List<Helper>();
			for (int i = 0; i < count; i++)
			{
				int mapId = q.Body.readInt();
				long idx = q.Body.readLong();
				if (Tables.GetSearchData(mapId) == null)
				{
					w.writeInt(ERR_ID.ERR_SEARCH_MAP_DISPATCH_NO_OPEN_MAP);
					return;
				}
				if (a.Search.Dispatches.Exists(d => d.MapId == mapId) || maps.Contains(mapId))
				{
					w.writeInt(ERR_ID.ERR_SEARCH_MAP_DISPATCH_ALREADY_SEARCH);
					return;
				}
				if (idx == a.UserIdx)
				{
					w.writeInt(ERR_ID.ERR_SEARCH_MAP_DISPATCH_NO_SELF);
					return;
				}
				Helper h = FindHelper(a, idx);
				if (h == null)
				{
					w.writeInt(ERR_ID.ERR_SEARCH_MAP_DISPATCH_NOT_FRIEND_USER);
					return;
				}
				int restLeft;
				byte status = HelperStatus(a, idx, out restLeft);
				if (status == (byte)SEARCH_USERSTATUS_DETAIL.REST)
				{
					w.writeInt(ERR_ID.ERR_SEARCH_MAP_DISPATCH_REST_FRIEND_USER);
					return;
				}
				if (status != (byte)SEARCH_USERSTATUS_DETAIL.NORMAL || helpers.Exists(x => x.Idx == idx))
				{
					w.writeInt(ERR_ID.ERR_SEARCH_MAP_DISPATCH_NOT_SEARCH_FRIEND);
					return;
				}
				maps.Add(mapId);
				helpers.Add(h);
			}
			if (count <= 0)
			{
				w.writeInt(ERR_ID.ERR_SEARCH_MAP_DISPATCH_INPUTDATA);
				return;
			}

			var sent = new List<SearchDispatch>();
			for (int i = 0; i < maps.Count; i++)
			{
				Helper h = helpers[i];
				var d = new SearchDispatch
				{
					Idx = _nextSearchIdx++, MapId = maps[i], SearcherIdx = h.Idx, CharId = h.CharId, BadgeId = h.BadgeId,
					Level = h.Level, Name = h.Name, EndsAt = DateTime.UtcNow.AddSeconds(Tables.GetSearchData(maps[i]).Time),
				};
				a.Search.Dispatches.Add(d);
				sent.Add(d);
			}
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(sent.Count);
			foreach (SearchDispatch d in sent)
				WriteDispatch(w, d);
		}

		void SearchMapCompleteDispatchImmediately(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_SEARCH_MAP_COMPLETE_DISPATCH_IMMEDIATELY_NOT_EXIST_USER, ERR_ID.ERR_SEARCH_MAP_COMPLETE_DISPATCH_IMMEDIATELY_NOT_EXIST_CHAR, out a, out c))
				return;
			long idx = q.Body.readLong();
			SearchDispatch d = a.Search.Dispatches.Find(x => x.Idx == idx);
			if (d == null)
			{
				w.writeInt(ERR_ID.ERR_SEARCH_MAP_COMPLETE_DISPATCH_IMMEDIATELY_NOT_EXIST_SEARCH_MAP);
				return;
			}
			int left = SecondsLeft(d.EndsAt);
			if (left <= 0)
			{
				w.writeInt(ERR_ID.ERR_SEARCH_MAP_COMPLETE_DISPATCH_IMMEDIATELY_ALREADY_COMPLETE);
				return;
			}
			SearchData map = Tables.GetSearchData(d.MapId);
			int ruby = RubyForTimeLeft(map.Ruby_QuickSearch, left, (int)map.Time);
			if (a.Data.Ruby < ruby)
			{
				w.writeInt(ERR_ID.ERR_SEARCH_MAP_COMPLETE_DISPATCH_IMMEDIATELY_NOT_ENOUGH_RUBY);
				return;
			}
			a.Data.Ruby -= ruby;
			d.EndsAt = DateTime.UtcNow;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeLong(d.Idx);
			w.writeInt(a.Data.Ruby);
		}

		/// <summary>One finished search's outcome: what the result names in its item id and amount, and an equip it gave.</summary>
		class SearchFind
		{
			public SEARCHMAP_RESULT Result;
			public int ItemId;
			public int Amount;
			public int CorpsTickets;
			public Equip Equip;
		}

		/// <summary>The Mine row of a mine a search finds: the last row of the character's level or below.</summary>
		MineData SearchMineRow(Character c)
		{
			return Tables.Mines.FindLast(m => m.Level <= c.Level);
		}

		/// <summary>The row's equip for the character's class (Item4Lambast, Item4Phaedra, Item4Reaper).</summary>
		EquipItemData SearchItemRow(Character c, SearchData row)
		{
			CHARACTERCLASS cls = ClassOf(c);
			int id = cls == CHARACTERCLASS.LAMBAST ? row.Item4Lambast : cls == CHARACTERCLASS.PHAEDRA ? row.Item4Phaedra : cls == CHARACTERCLASS.REAPER ? row.Item4Reaper : 0;
			return id != 0 ? Tables.GetEquipItemData(id) : null;
		}

		/// <summary>Whether another account has a mine being dug, the target a plunder site needs.</summary>
		bool PlunderTargetExists(Account a)
		{
			foreach (Account other in _host.Accounts)
			{
				if (other == a)
					continue;
				foreach (Mine m in other.Search.Mines)
				{
					UpdateMine(m);
					if (m.Type == (byte)MINE_TYPE.DIG)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Draws a finished search's outcome by its Search row's rates, all weights of one draw, leaving out
		/// what can't be found now, and gives it: a chest, a corps battle ticket, the merchant for
		/// WanderStayHours, an empty mine or a plunder site, gold, ruby or the class's equip. MIA is the
		/// searcher gone missing, Pub nothing found; Chest is a normal chest (TREASUREBOX_BAD, the sprite
		/// UIChestboxItem draws a normal chest with), RareChest a rare one (TREASUREBOX_NORMAL, chest_good).
		/// </summary>
		SearchFind SearchFindOf(Account a, Character c, SearchDispatch d)
		{
			SearchData row = Tables.GetSearchData(d.MapId);
			MineData mine = SearchMineRow(c);
			EquipItemData equip = SearchItemRow(c, row);
			List<SearchQuestOffer> quests = OpenSearchQuests(c);
			var rates = new (SEARCHMAP_RESULT Result, double Rate)[]
			{
				(SEARCHMAP_RESULT.CHARACTER_DIE, row.Rate_MIA),
				(SEARCHMAP_RESULT.COMPLETE, row.Rate_Pub),
				(SEARCHMAP_RESULT.COROSEUM, row.Rate_CorpsBattle),
				(SEARCHMAP_RESULT.QUEST, quests.Count > 0 ? row.Rate_Quest : 0),
				(SEARCHMAP_RESULT.TREASUREBOX_BAD, row.Rate_Chest),
				(SEARCHMAP_RESULT.TREASUREBOX_NORMAL, row.Rate_RareChest),
				(SEARCHMAP_RESULT.WANDERSHOP, row.Rate_Merchant),
				(SEARCHMAP_RESULT.MINE_EMPTY, mine != null ? row.Rate_Mine : 0),
				(SEARCHMAP_RESULT.MINE_ATTACK, mine != null && PlunderTargetExists(a) ? row.Rate_PlunderMine : 0),
				(SEARCHMAP_RESULT.BUFF_ITEM, equip != null ? row.Rate_Item : 0),
				(SEARCHMAP_RESULT.BUFF_GOLD, row.Rate_Gold),
				(SEARCHMAP_RESULT.BUFF_RUBY, row.Rate_Ruby),
			};
			double total = 0;
			foreach (var r in rates)
				total += r.Rate;
			double roll = _searchRandom.NextDouble() * total;
			var find = new SearchFind { Result = SEARCHMAP_RESULT.COMPLETE };
			foreach (var r in rates)
			{
				if (r.Rate <= 0 || (roll -= r.Rate) >= 0)
					continue;
				find.Result = r.Result;
				break;
			}

			switch (find.Result)
			{
			case SEARCHMAP_RESULT.COROSEUM:
				Battle(a).CorpsTickets.Add(1);
				find.CorpsTickets = Battle(a).CorpsTickets.Current;
				break;
			case SEARCHMAP_RESULT.QUEST:
				find.ItemId = quests[0].QuestId;
				break;
			case SEARCHMAP_RESULT.TREASUREBOX_BAD:
			case SEARCHMAP_RESULT.TREASUREBOX_NORMAL:
				find.ItemId = find.Result == SEARCHMAP_RESULT.TREASUREBOX_BAD ? NormalChestId : RareChestId;
				find.Amount = 1;
				a.SearchAddChest(find.ItemId, 1);
				break;
			case SEARCHMAP_RESULT.WANDERSHOP:
				a.SearchOpenWanderShop(TimeSpan.FromHours(WanderStayHours));
				break;
			case SEARCHMAP_RESULT.MINE_EMPTY:
			case SEARCHMAP_RESULT.MINE_ATTACK:
				find.ItemId = mine.Index;
				a.SearchAddMine((byte)(find.Result == SEARCHMAP_RESULT.MINE_EMPTY ? MINE_TYPE.EMPTY : MINE_TYPE.PLUNDER), mine.Index, d.MapId);
				break;
			case SEARCHMAP_RESULT.BUFF_GOLD:
				find.Amount = _searchRandom.Next(row.Gold_min, row.Gold_max + 1);
				a.Data.GameMoney += find.Amount;
				break;
			case SEARCHMAP_RESULT.BUFF_RUBY:
				find.Amount = _searchRandom.Next(row.Ruby_min, row.Ruby_max + 1);
				a.Data.Ruby += find.Amount;
				break;
			case SEARCHMAP_RESULT.BUFF_ITEM:
				find.Equip = NewEquip(a, equip);
				c.Equips.Add(find.Equip);
				c.ItemVersion++;
				find.ItemId = equip.Index;
				find.Amount = 1;
				break;
			}
			return find;
		}

		/// <summary>
		/// Takes the finished searches in: each finds what SearchFindOf draws, and its searcher goes to
		/// rest for SEARCH_BREAKTIME.
		/// </summary>
		void SearchMapConfirmResult(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_SEARCH_MAP_CONFIRM_RESULT_NOT_EXIST_USER, ERR_ID.ERR_SEARCH_MAP_CONFIRM_RESULT_NOT_EXIST_CHAR, out a, out c))
				return;
			int count = q.Body.readInt();
			var done = new List<SearchDispatch>();
			for (int i = 0; i < count; i++)
			{
				long idx = q.Body.readLong();
				SearchDispatch d = a.Search.Dispatches.Find(x => x.Idx == idx);
				if (d == null || done.Contains(d))
				{
					w.writeInt(ERR_ID.ERR_SEARCH_MAP_CONFIRM_RESULT_NOT_EXIST_SEARCHMAP);
					return;
				}
				if (SecondsLeft(d.EndsAt) > 0)
				{
					w.writeInt(ERR_ID.ERR_SEARCH_MAP_CONFIRM_RESULT_NOT_COMPLETE);
					return;
				}
				done.Add(d);
			}
			if (done.Count == 0)
			{
				w.writeInt(ERR_ID.ERR_SEARCH_MAP_CONFIRM_RESULT_INPUTDATA);
				return;
			}
			var finds = new List<SearchFind>();
			foreach (SearchDispatch d in done)
			{
				a.Search.Dispatches.Remove(d);
				a.Search.Resting[d.SearcherIdx] = DateTime.UtcNow.AddMinutes(SearchBreakMinutes);
				finds.Add(SearchFindOf(a, c, d));
			}
			List<SearchFind> equips = finds.FindAll(f => f.Equip != null);

			w.writeInt(ERR_ID.ERR_OK);
			w.writeLong(done[0].Idx);
			w.writeInt(a.Data.GameMoney);
			w.writeInt(a.Data.Ruby);
			w.writeInt(0); // items
			w.writeInt(0); // jewels
			w.writeInt(equips.Count);
			foreach (SearchFind f in equips)
				WriteEquip(w, f.Equip);
			w.writeInt(0); // new masks
			w.writeInt(done.Count);
			for (int i = 0; i < done.Count; i++)
			{
				SearchDispatch d = done[i];
				w.writeLong(d.Idx);
				w.writeInt(d.MapId);
				w.writeByte((byte)finds[i].Result);
				w.writeInt(finds[i].ItemId);
				w.writeInt(finds[i].Amount);
				w.writeByte(0); // find disappear
				w.writeLong(d.SearcherIdx);
				w.writeInt(d.CharId);
				w.writeInt(d.BadgeId);
				w.writeShort(d.Level);
				w.write(d.Name);
				w.writeInt(finds[i].CorpsTickets);
			}
		}

		/// <summary>The helpers that can't be sent now: searching, digging a mine or resting.</summary>
		void SearchMapGetListUnableFriend(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_SEARCH_MAP_GET_LIST_UNABLE_FRIEND_NOT_EXIST_USER, ERR_ID.ERR_SEARCH_MAP_GET_LIST_UNABLE_FRIEND_NOT_EXIST_CHAR, out a, out c))
				return;
			var busy = new List<long>();
			foreach (SearchDispatch d in a.Search.Dispatches)
				if (!busy.Contains(d.SearcherIdx)) busy.Add(d.SearcherIdx);
			foreach (Mine m in a.Search.Mines)
				if (m.DefenderIdx != 0 && !busy.Contains(m.DefenderIdx)) busy.Add(m.DefenderIdx);
			foreach (long idx in new List<long>(a.Search.Resting.Keys))
				if (!busy.Contains(idx)) busy.Add(idx);

			var rows = new List<KeyValuePair<long, int[]>>();
			foreach (long idx in busy)
			{
				int restLeft;
				byte status = HelperStatus(a, idx, out restLeft);
				if (status != (byte)SEARCH_USERSTATUS_DETAIL.NORMAL)
					rows.Add(new KeyValuePair<long, int[]>(idx, new[] { status, restLeft }));
			}
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(rows.Count);
			foreach (var r in rows)
			{
				w.writeLong(r.Key);
				w.writeByte((byte)r.Value[0]);
				w.writeInt(r.Value[1]);
			}
		}

		/// <summary>Wakes resting searchers for ruby: SEARCH_COMEBACK_RUBY for a full rest, the part left of it otherwise.</summary>
		void SearchMapWakeupRestUser(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_SEARCH_MAP_WAKEUP_REST_USER_NOT_EXIST_USER, ERR_ID.ERR_SEARCH_MAP_WAKEUP_REST_USER_NOT_EXIST_CHAR, out a, out c))
				return;
			int count = q.Body.readInt();
			var woken = new List<long>();
			int ruby = 0;
			for (int i = 0; i < count; i++)
			{
				long idx = q.Body.readLong();
				int restLeft;
				if (HelperStatus(a, idx, out restLeft) != (byte)SEARCH_USERSTATUS_DETAIL.REST || woken.Contains(idx))
				{
					w.writeInt(ERR_ID.ERR_SEARCH_MAP_WAKEUP_REST_USER_NOT_EXIST_RESTUSER);
					return;
				}
				woken.Add(idx);
				ruby += RubyForTimeLeft((int)Tables.GetFormulaValue(FORMULA.SEARCH_COMEBACK_RUBY), restLeft, SearchBreakMinutes * 60);
			}
			if (a.Data.Ruby < ruby)
			{
				w.writeInt(ERR_ID.ERR_SEARCH_MAP_WAKEUP_REST_USER_NOT_ENOUGH_RUBY);
				return;
			}
			a.Data.Ruby -= ruby;
			foreach (long idx in woken)
				a.Search.Resting.Remove(idx);
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.Ruby);
			w.writeInt(woken.Count);
			foreach (long idx in woken)
				w.writeLong(idx);
		}

		// ---- chest boxes ----

		static void WriteChestSlot(PacketStream w, ChestSlot s)
		{
			w.writeByte(s.SlotNo);
			w.writeInt(s.ChestId);
			w.writeInt(SecondsLeft(s.OpensAt));
			w.writeInt(s.OpenRuby);
		}

		void ChestboxViewStatusInfo(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_CHESTBOX_VIEW_STATUS_INFO_NOT_EXIST_USER, ERR_ID.ERR_CHESTBOX_VIEW_STATUS_INFO_NOT_EXIST_CHAR, out a, out c))
				return;
			var held = new List<KeyValuePair<int, int>>();
			foreach (var kv in a.Search.Chests)
				if (kv.Value > 0) held.Add(kv);
			w.writeInt(ERR_ID.ERR_OK);
			w.writeByte(ChestSlotMax);
			w.writeInt(held.Count);
			foreach (var kv in held)
			{
				w.writeInt(kv.Key);
				w.writeShort((short)kv.Value);
			}
			w.writeInt(a.Search.ChestSlots.Count);
			foreach (ChestSlot s in a.Search.ChestSlots)
				WriteChestSlot(w, s);
		}

		/// <summary>Puts a held chest into a free slot; it starts opening.</summary>
		void ChestboxAssign(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_CHESTBOX_ASSIGN_NOT_EXIST_USER, ERR_ID.ERR_CHESTBOX_ASSIGN_NOT_EXIST_CHAR, out a, out c))
				return;
			byte slot = q.Body.readByte();
			int chestId = q.Body.readInt();
			int[] kind;
			if (!ChestKinds.TryGetValue(chestId, out kind))
			{
				w.writeInt(ERR_ID.ERR_CHESTBOX_ASSIGN_NOT_EXIST_CHESTITEM_ID);
				return;
			}
			if (slot >= ChestSlotMax)
			{
				w.writeInt(ERR_ID.ERR_CHESTBOX_ASSIGN_OVERFLOW);
				return;
			}
			if (a.Search.ChestSlots.Exists(s => s.SlotNo == slot))
			{
				w.writeInt(ERR_ID.ERR_CHESTBOX_ASSIGN_ALREADY_ASSIGN_SLOT);
				return;
			}
			int held;
			if (!a.Search.Chests.TryGetValue(chestId, out held) || held <= 0)
			{
				w.writeInt(ERR_ID.ERR_CHESTBOX_ASSIGN_NO_CHESTITEM);
				return;
			}
			a.Search.Chests[chestId] = held - 1;
			var added = new ChestSlot { SlotNo = slot, ChestId = chestId, OpensAt = DateTime.UtcNow.AddSeconds(kind[0]), OpenRuby = kind[1] };
			a.Search.ChestSlots.Add(added);
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(chestId);
			w.writeShort((short)(held - 1));
			WriteChestSlot(w, added);
		}

		/// <summary>Finishes a slot's opening time for its ruby.</summary>
		void ChestboxCompleteImmediately(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_CHESTBOX_COMPLETE_IMMEDIATELY_NOT_EXIST_USER, ERR_ID.ERR_CHESTBOX_COMPLETE_IMMEDIATELY_NOT_EXIST_CHAR, out a, out c))
				return;
			byte slot = q.Body.readByte();
			ChestSlot s = a.Search.ChestSlots.Find(x => x.SlotNo == slot);
			if (s == null)
			{
				w.writeInt(ERR_ID.ERR_CHESTBOX_COMPLETE_IMMEDIATELY_NOT_EXIST_ASSIGN);
				return;
			}
			if (SecondsLeft(s.OpensAt) <= 0)
			{
				w.writeInt(ERR_ID.ERR_CHESTBOX_COMPLETE_IMMEDIATELY_ALREADY_COMPLETE_TIME);
				return;
			}
			if (a.Data.Ruby < s.OpenRuby)
			{
				w.writeInt(ERR_ID.ERR_CHESTBOX_COMPLETE_IMMEDIATELY_NOT_ENOUGH_RUBY);
				return;
			}
			a.Data.Ruby -= s.OpenRuby;
			s.OpensAt = DateTime.UtcNow;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.Ruby);
			WriteChestSlot(w, s);
		}

		/// <summary>Opens an opened-out chest: its gold and ruby go to the account and the slot is free again.</summary>
		void ChestboxOpen(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_CHESTBOX_OPEN_NOT_EXIST_USER, ERR_ID.ERR_CHESTBOX_OPEN_NOT_EXIST_CHAR, out a, out c))
				return;
			byte slot = q.Body.readByte();
			ChestSlot s = a.Search.ChestSlots.Find(x => x.SlotNo == slot);
			if (s == null)
			{
				w.writeInt(ERR_ID.ERR_CHESTBOX_OPEN_NOT_EXIST_ASSIGN);
				return;
			}
			if (SecondsLeft(s.OpensAt) > 0)
			{
				w.writeInt(ERR_ID.ERR_CHESTBOX_OPEN_NOT_COMPLETE_TIME);
				return;
			}
			int[] kind = ChestKinds[s.ChestId];
			a.Search.ChestSlots.Remove(s);
			a.Data.GameMoney += kind[2];
			a.Data.Ruby += kind[3];
			w.writeInt(ERR_ID.ERR_OK);
			w.writeByte(s.SlotNo);
			w.writeLong(c.ItemVersion);
			w.writeInt(0); // items
			w.writeInt(0); // jewels
			w.writeInt(0); // equipment
			w.writeInt(0); // new masks
			w.writeInt(kind[2]);
			w.writeInt(kind[3]);
			w.writeInt(a.Data.GameMoney);
			w.writeInt(a.Data.Ruby);
		}

		// ---- wandering merchant ----

		/// <summary>
		/// The merchant's offers: the Merchant rows for the character's level and class (or COMMON), each
		/// row's fixed products and one of its other products by Rate, drawn from the account and its refresh count.
		/// </summary>
		List<WanderItem> WanderOffers(Account a, Character c)
		{
			var rng = new Random((int)a.UserIdx * 31 + a.Search.WanderRefreshCount);
			CHARACTERCLASS cls = ClassOf(c);
			var offers = new List<WanderItem>();
			foreach (MerchantData row in Tables.Merchants)
			{
				if (c.Level < row.Level_Min || c.Level > row.Level_Max || row.Class != CHARACTERCLASS.COMMON && row.Class != cls)
					continue;
				var drawn = new List<MerchantData.PRODUCTGROUP>();
				int total = 0;
				foreach (MerchantData.PRODUCTGROUP g in row.StructPRODUCTGROUP)
				{
					if (g.ItemIndex == 0 || WanderMoney(g.Currency) < 0)
						continue;
					if (g.beFixed)
						offers.Add(WanderOffer(offers.Count, g));
					else if (g.Rate > 0)
					{
						drawn.Add(g);
						total += g.Rate;
					}
				}
				int roll = total > 0 ? rng.Next(total) : 0;
				foreach (MerchantData.PRODUCTGROUP g in drawn)
				{
					if ((roll -= g.Rate) >= 0)
						continue;
					offers.Add(WanderOffer(offers.Count, g));
					break;
				}
			}
			return offers;
		}

		static WanderItem WanderOffer(int slot, MerchantData.PRODUCTGROUP g)
		{
			return new WanderItem { SlotId = (byte)slot, ItemId = g.ItemIndex, Count = (short)g.Amount, MoneyType = (byte)WanderMoney(g.Currency), Price = g.Price };
		}

		/// <summary>The shop money a product's currency is paid in (-1: none the merchant takes).</summary>
		static int WanderMoney(CURRENCY currency)
		{
			switch (currency)
			{
			case CURRENCY.GOLD: return (int)Shop.SHOP_MONEY.GOLD;
			case CURRENCY.RUBY: return (int)Shop.SHOP_MONEY.RUBY;
			case CURRENCY.FRIENDSHIPPOINT: return (int)Shop.SHOP_MONEY.FRIENDSHIPPOINT;
			default: return -1;
			}
		}

		bool WanderHere(Account a)
		{
			return SecondsLeft(a.Search.WanderLeavesAt) > 0;
		}

		/// <summary>Whether the merchant is here; on the first look after it came, its offers are stocked.</summary>
		bool WanderHere(Account a, Character c)
		{
			if (!WanderHere(a))
				return false;
			if (a.Search.WanderItems == null)
				a.Search.WanderItems = WanderOffers(a, c);
			return true;
		}

		static void WriteWanderItems(PacketStream w, List<WanderItem> items)
		{
			w.writeInt(items.Count);
			foreach (WanderItem i in items)
			{
				w.writeByte(i.SlotId);
				w.writeInt(i.ItemId);
				w.writeShort(i.Count);
				w.writeByte(i.MoneyType);
				w.writeInt(i.Price);
			}
		}

		void WanderShopViewStatusInfo(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_WANDER_SHOP_VIEW_STATUS_INFO_NOT_EXIST_USER, ERR_ID.ERR_WANDER_SHOP_VIEW_STATUS_INFO_NOT_EXIST_CHAR, out a, out c))
				return;
			if (!WanderHere(a, c))
			{
				w.writeInt(ERR_ID.ERR_WANDER_SHOP_VIEW_STATUS_INFO_NOT_EXIST_SHOP);
				return;
			}
			w.writeInt(ERR_ID.ERR_OK);
			w.writeByte(a.Search.WanderRefreshCount);
			w.writeInt(SecondsLeft(a.Search.WanderLeavesAt));
			WriteWanderItems(w, a.Search.WanderItems);
		}

		/// <summary>New offers for MERCHANT_REFRESHRUBY_1ST ruby, once per visit.</summary>
		void WanderShopRefreshItemList(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_WANDER_SHOP_REFRESH_ITEM_LIST_NOT_EXIST_USER, ERR_ID.ERR_WANDER_SHOP_REFRESH_ITEM_LIST_NOT_EXIST_CHAR, out a, out c))
				return;
			if (!WanderHere(a, c))
			{
				w.writeInt(ERR_ID.ERR_WANDER_SHOP_REFRESH_ITEM_LIST_NOT_EXIST_SHOP);
				return;
			}
			if (a.Search.WanderRefreshCount >= WanderRefreshMax)
			{
				w.writeInt(ERR_ID.ERR_WANDER_SHOP_REFRESH_ITEM_LIST_MANY_REFRESH);
				return;
			}
			int refreshRuby = (int)Tables.GetFormulaValue(FORMULA.MERCHANT_REFRESHRUBY_1ST);
			if (a.Data.Ruby < refreshRuby)
			{
				w.writeInt(ERR_ID.ERR_WANDER_SHOP_REFRESH_ITEM_LIST_NOT_ENOUGH_RUBY);
				return;
			}
			a.Data.Ruby -= refreshRuby;
			a.Search.WanderRefreshCount++;
			a.Search.WanderItems = WanderOffers(a, c);
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.Ruby);
			w.writeInt(SecondsLeft(a.Search.WanderLeavesAt));
			WriteWanderItems(w, a.Search.WanderItems);
		}

		/// <summary>Buys a slot's stack: its price leaves the account, the stack goes to the inventory, the slot is sold out.</summary>
		void WanderShopBuyItem(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_WANDER_SHOP_BUY_ITEM_NOT_EXIST_USER, ERR_ID.ERR_WANDER_SHOP_BUY_ITEM_NOT_EXIST_CHAR, out a, out c))
				return;
			byte slot = q.Body.readByte();
			if (!WanderHere(a, c))
			{
				w.writeInt(ERR_ID.ERR_WANDER_SHOP_BUY_ITEM_NOT_EXIST_SHOP);
				return;
			}
			WanderItem offer = a.Search.WanderItems.Find(i => i.SlotId == slot);
			if (offer == null)
			{
				w.writeInt(ERR_ID.ERR_WANDER_SHOP_BUY_ITEM_OVER_SLOT);
				return;
			}
			if (offer.Count <= 0)
			{
				w.writeInt(ERR_ID.ERR_WANDER_SHOP_BUY_ITEM_SOLD_OUT);
				return;
			}
			int remain;
			switch ((Shop.SHOP_MONEY)offer.MoneyType)
			{
			case Shop.SHOP_MONEY.GOLD:
				if (a.Data.GameMoney < offer.Price) { w.writeInt(ERR_ID.ERR_WANDER_SHOP_BUY_ITEM_NOT_ENOUGH_MONEY); return; }
				remain = a.Data.GameMoney -= offer.Price;
				break;
			case Shop.SHOP_MONEY.RUBY:
				if (a.Data.Ruby < offer.Price) { w.writeInt(ERR_ID.ERR_WANDER_SHOP_BUY_ITEM_NOT_ENOUGH_MONEY); return; }
				remain = a.Data.Ruby -= offer.Price;
				break;
			default:
				if (a.Data.FriendPoint < offer.Price) { w.writeInt(ERR_ID.ERR_WANDER_SHOP_BUY_ITEM_NOT_ENOUGH_MONEY); return; }
				remain = a.Data.FriendPoint -= offer.Price;
				break;
			}
			Item item = a.SearchGiveItem(c, offer.ItemId, offer.Count);
			short bought = offer.Count;
			offer.Count = 0;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeByte(offer.SlotId);
			w.writeByte(offer.MoneyType);
			w.writeInt(remain);
			w.writeLong(c.ItemVersion);
			w.writeInt(1);
			w.writeLong(item.Idx);
			w.writeInt(item.Id);
			w.writeShort(bought);
			w.writeInt(0); // jewels
			w.writeInt(0); // equipment
			w.writeInt(0); // new masks
		}

		// ---- mines ----

		/// <summary>A dig runs out: the mine is dug out (OPERATION_COMPLETE) until it is collected.</summary>
		static void UpdateMine(Mine m)
		{
			if (m.Type == (byte)MINE_TYPE.DIG && SecondsLeft(m.EndsAt) <= 0)
				m.Type = (byte)MINE_TYPE.OPERATION_COMPLETE;
		}

		void MineGetList(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_MINE_GET_LIST_NOT_EXIST_USER, ERR_ID.ERR_MINE_GET_LIST_NOT_EXIST_CHAR, out a, out c))
				return;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Search.Mines.Count);
			foreach (Mine m in a.Search.Mines)
			{
				UpdateMine(m);
				w.writeLong(m.Idx);
				w.writeInt(m.MineId);
				w.writeInt(SecondsLeft(m.EndsAt));
				w.writeByte(m.Type);
				w.writeInt(m.SearchMapId);
				if (m.Type == (byte)eMineType.PublicMine || m.Type == (byte)eMineType.PrivateMine)
				{
					w.writeLong(m.DefenderIdx);
					w.writeInt(m.DefenderCharId);
					w.writeInt(m.DefenderBadgeId);
					w.writeShort(m.DefenderLevel);
					w.write(m.DefenderName);
				}
			}
		}

		/// <summary>Starts digging an empty mine with a helper as its defender.</summary>
		void MineDigStart(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_MINE_DIG_START_NOT_EXIST_USER, ERR_ID.ERR_MINE_DIG_START_NOT_EXIST_CHAR, out a, out c))
				return;
			long mineIdx = q.Body.readLong();
			long helperIdx = q.Body.readLong();
			Mine m = a.Search.Mines.Find(x => x.Idx == mineIdx);
			MineData row = m != null ? Tables.GetMineData(m.MineId) : null;
			if (row == null)
			{
				w.writeInt(ERR_ID.ERR_MINE_DIG_START_NOT_EXIST_MINE);
				return;
			}
			if (m.Type != (byte)MINE_TYPE.EMPTY)
			{
				w.writeInt(m.Type == (byte)MINE_TYPE.DIG ? ERR_ID.ERR_MINE_DIG_START_ALREADY_DIG : ERR_ID.ERR_MINE_DIG_START_NOT_EMPTY_MINE);
				return;
			}
			Helper h = FindHelper(a, helperIdx);
			if (h == null)
			{
				w.writeInt(ERR_ID.ERR_MINE_DIG_START_NO_FRIEND);
				return;
			}
			int restLeft;
			byte status = HelperStatus(a, helperIdx, out restLeft);
			if (status == (byte)SEARCH_USERSTATUS_DETAIL.REST)
			{
				w.writeInt(ERR_ID.ERR_MINE_DIG_START_REST_FRIEND);
				return;
			}
			if (status != (byte)SEARCH_USERSTATUS_DETAIL.NORMAL)
			{
				w.writeInt(ERR_ID.ERR_MINE_DIG_START_WORKING_FRIEND);
				return;
			}
			m.Type = (byte)MINE_TYPE.DIG;
			m.EndsAt = DateTime.UtcNow.AddSeconds(MineDigSeconds);
			m.DefenderIdx = h.Idx;
			m.DefenderCharId = h.CharId;
			m.DefenderBadgeId = h.BadgeId;
			m.DefenderLevel = h.Level;
			m.DefenderName = h.Name;
			m.Gold = row.Gold * 12;
			m.Ruby = row.Ruby;
			m.ItemId = row.Material_Index;
			m.ItemCount = (short)row.Amount_Min;
			m.Plunders.Clear();
			w.writeInt(ERR_ID.ERR_OK);
			w.writeLong(m.Idx);
			w.writeInt(m.MineId);
			w.writeInt(SecondsLeft(m.EndsAt));
			w.writeByte(m.Type);
			w.writeLong(m.DefenderIdx);
			w.writeInt(m.DefenderCharId);
			w.writeInt(m.DefenderBadgeId);
			w.write(m.DefenderName);
		}

		/// <summary>
		/// Collects a dug-out mine (its gold, ruby and material go to the account and the mine is gone),
		/// or a plunder site after its plunder (the site is gone).
		/// </summary>
		void MineDigEnd(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_MINE_DIG_END_NOT_EXIST_USER, ERR_ID.ERR_MINE_DIG_END_NOT_EXIST_CHAR, out a, out c))
				return;
			long mineIdx = q.Body.readLong();
			Mine m = a.Search.Mines.Find(x => x.Idx == mineIdx);
			if (m == null)
			{
				w.writeInt(ERR_ID.ERR_MINE_DIG_END_NOT_EXIST_MINE);
				return;
			}
			UpdateMine(m);
			if (m.Type == (byte)MINE_TYPE.EMPTY)
			{
				w.writeInt(ERR_ID.ERR_MINE_DIG_END_NOT_START_DIG);
				return;
			}
			if (m.Type == (byte)MINE_TYPE.DIG)
			{
				w.writeInt(ERR_ID.ERR_MINE_DIG_END_NOT_FINISH_DIG);
				return;
			}
			a.Search.Mines.Remove(m);
			Item item = null;
			if (m.Type == (byte)MINE_TYPE.OPERATION_COMPLETE)
			{
				a.Data.GameMoney += m.Gold;
				a.Data.Ruby += m.Ruby;
				if (m.ItemId != 0 && m.ItemCount > 0)
					item = a.SearchGiveItem(c, m.ItemId, m.ItemCount);
			}
			w.writeInt(ERR_ID.ERR_OK);
			w.writeLong(m.Idx);
			w.writeLong(m.DefenderIdx);
			w.writeInt(a.Data.Ruby);
			w.writeInt(a.Data.GameMoney);
			w.writeLong(c.ItemVersion);
			w.writeInt(item != null ? 1 : 0);
			if (item != null)
			{
				w.writeLong(item.Idx);
				w.writeInt(item.Id);
				w.writeShort(m.ItemCount);
			}
			w.writeInt(0); // jewels
			w.writeInt(0); // equipment
			w.writeInt(0); // new masks
		}

		void MineViewStatusInfo(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_MINE_VIEW_STATUS_INFO_NOT_EXIST_USER, ERR_ID.ERR_MINE_VIEW_STATUS_INFO_NOT_EXIST_CHAR, out a, out c))
				return;
			long mineIdx = q.Body.readLong();
			Mine m = a.Search.Mines.Find(x => x.Idx == mineIdx);
			if (m == null)
			{
				w.writeInt(ERR_ID.ERR_MINE_VIEW_STATUS_INFO_NOT_EXIST_MINE);
				return;
			}
			UpdateMine(m);
			w.writeInt(ERR_ID.ERR_OK);
			w.writeLong(m.Idx);
			w.writeInt(m.MineId);
			w.writeInt(SecondsLeft(m.EndsAt));
			w.writeLong(m.DefenderIdx);
			w.writeInt(m.DefenderCharId);
			w.writeInt(m.DefenderBadgeId);
			w.writeShort(m.DefenderLevel);
			w.write(m.DefenderName);
			w.writeInt(m.Ruby);
			w.writeInt(m.Gold);
			w.writeInt(m.ItemId);
			w.writeShort(m.ItemCount);
			w.writeInt(m.Plunders.Count);
			foreach (MinePlunder p in m.Plunders)
			{
				Account plunderer = _host.FindAccount(p.PlundererUserIdx);
				Character plundererChar = plunderer != null ? plunderer.FindCharacter(plunderer.ActivePCID) : null;
				w.writeLong(p.PlundererUserIdx);
				w.writeInt(plunderer != null ? plunderer.ActivePCID : 0);
				w.writeInt(plundererChar != null ? plundererChar.BadgeId : 0);
				w.writeShort(plundererChar != null ? plundererChar.Level : (short)1);
				w.write(plunderer != null ? plunderer.Data.Name : string.Empty);
				w.writeInt((int)(DateTime.UtcNow - p.At).TotalSeconds);
				w.writeInt(p.Ruby);
				w.writeInt(p.Gold);
				w.writeByte(p.WinLose);
			}
		}

		/// <summary>Plunder targets for a plunder site: the other accounts' mines being dug.</summary>
		void MineGetPlunderList(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_MINE_GET_PLUNDER_LIST_NOT_EXIST_USER, ERR_ID.ERR_MINE_GET_PLUNDER_LIST_NOT_EXIST_CHAR, out a, out c))
				return;
			long siteIdx = q.Body.readLong();
			if (!a.Search.Mines.Exists(x => x.Idx == siteIdx && x.Type == (byte)MINE_TYPE.PLUNDER))
			{
				w.writeInt(ERR_ID.ERR_MINE_GET_PLUNDER_LIST_NOT_EXIST_MINE);
				return;
			}
			var targets = new List<KeyValuePair<Account, Mine>>();
			foreach (Account other in _host.Accounts)
			{
				if (other == a)
					continue;
				foreach (Mine m in other.Search.Mines)
				{
					UpdateMine(m);
					if (m.Type == (byte)MINE_TYPE.DIG)
						targets.Add(new KeyValuePair<Account, Mine>(other, m));
				}
			}
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(targets.Count);
			foreach (var t in targets)
			{
				Character oc = t.Key.FindCharacter(t.Key.ActivePCID);
				Mine m = t.Value;
				w.writeLong(m.Idx);
				w.writeInt(m.MineId);
				w.writeLong(t.Key.UserIdx);
				w.writeInt(t.Key.ActivePCID);
				w.write(t.Key.Data.Name);
				w.writeInt(oc != null ? oc.BadgeId : 0);
				w.writeLong(m.DefenderIdx);
				w.writeInt(m.DefenderCharId);
				w.writeShort(m.DefenderLevel);
				w.write(m.DefenderName);
				w.writeInt(m.DefenderBadgeId);
				w.writeInt(m.Gold / PlunderShare);
				w.writeInt(m.Ruby / PlunderShare);
			}
		}

		/// <summary>Finds an account's mine by its idx.</summary>
		Mine FindMine(long mineIdx, out Account owner)
		{
			foreach (Account a in _host.Accounts)
			{
				Mine m = a.Search.Mines.Find(x => x.Idx == mineIdx);
				if (m != null) { owner = a; return m; }
			}
			owner = null;
			return null;
		}

		/// <summary>Starts a plunder from a plunder site on another account's mine being dug; answers its defender's preset.</summary>
		void MinePlunderStart(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_MINE_PLUNDER_START_NOT_EXIST_USER, ERR_ID.ERR_MINE_PLUNDER_START_NOT_EXIST_CHAR, out a, out c))
				return;
			long siteIdx = q.Body.readLong();
			long targetIdx = q.Body.readLong();
			if (!a.Search.Mines.Exists(x => x.Idx == siteIdx && x.Type == (byte)MINE_TYPE.PLUNDER))
			{
				w.writeInt(ERR_ID.ERR_MINE_PLUNDER_START_NOT_EXIST_MINE);
				return;
			}
			Account owner;
			Mine target = FindMine(targetIdx, out owner);
			if (target != null)
				UpdateMine(target);
			if (target == null || owner == a || target.Type != (byte)MINE_TYPE.DIG)
			{
				w.writeInt(ERR_ID.ERR_MINE_PLUNDER_START_NOT_EXIST_MINE2);
				return;
			}

			// the defender: the owner's own other character, or the friend digging for it
			Account defAccount = target.DefenderIdx >= OwnSearcherMin && target.DefenderIdx <= OwnSearcherMax ? owner : _host.FindAccount(target.DefenderIdx);
			Character dc = defAccount == null ? null : defAccount == owner ? owner.FindCharacter(target.DefenderCharId) : defAccount.FindCharacter(defAccount.ActivePCID);

			a.Search.Plunder = new MinePlunder
			{
				Idx = _nextSearchIdx++, SessionKey = Guid.NewGuid().ToString("N"), PlundererUserIdx = a.UserIdx,
				TargetOwnerIdx = owner.UserIdx, TargetMineIdx = target.Idx, SiteMineIdx = siteIdx, At = DateTime.UtcNow,
			};
			w.writeInt(ERR_ID.ERR_OK);
			w.writeLong(a.Search.Plunder.Idx);
			w.write(a.Search.Plunder.SessionKey);
			w.writeLong(target.DefenderIdx);
			w.writeInt(target.DefenderCharId);
			w.writeShort(target.DefenderLevel);
			w.writeInt(target.DefenderBadgeId);
			w.write(target.DefenderName);
			Preset p = dc != null && dc.UsingPresetId < dc.Presets.Count ? dc.Presets[dc.UsingPresetId] : null;
			w.writeInt(p != null ? p.MaskId : 0);
			var equips = new List<Equip>();
			if (p != null)
				foreach (long idx in p.Equip)
				{
					Equip e = idx != 0 ? dc.Equips.Find(x => x.Idx == idx) : null;
					if (e != null) equips.Add(e);
				}
			w.writeInt(equips.Count);
			foreach (Equip e in equips)
				WriteEquip(w, e);
			var skills = new List<int>();
			if (p != null)
			{
				foreach (int s in p.ActiveSkills) if (s != 0) skills.Add(s);
				foreach (int s in p.PassiveSkills) if (s != 0) skills.Add(s);
			}
			w.writeInt(skills.Count);
			foreach (int s in skills)
				w.writeInt(s);
		}

		/// <summary>
		/// Ends the plunder started with the same session: a win moves 1/PlunderShare of the target mine's gold
		/// and ruby to the plunderer; win or lose it is listed on the target mine and the plunder site is used up.
		/// </summary>
		void MinePlunderEnd(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_MINE_PLUNDER_END_NOT_EXIST_USER, ERR_ID.ERR_MINE_PLUNDER_END_NOT_EXIST_CHAR, out a, out c))
				return;
			long targetIdx = q.Body.readLong();
			string sessionKey = q.Body.readString();
			byte success = q.Body.readByte();
			long plunderIdx = q.Body.readLong();
			q.Body.readInt(); // clear time
			int logs = q.Body.readInt();
			for (int i = 0; i < logs * 6; i++)
				q.Body.readInt();
			MinePlunder p = a.Search.Plunder;
			if (p == null || p.Idx != plunderIdx || p.TargetMineIdx != targetIdx)
			{
				w.writeInt(ERR_ID.ERR_MINE_PLUNDER_END_INPUTDATA);
				return;
			}
			if (p.SessionKey != sessionKey)
			{
				w.writeInt(ERR_ID.ERR_MINE_PLUNDER_END_WRONG_SESSION_KEY);
				return;
			}
			a.Search.Plunder = null;
			a.Search.Mines.RemoveAll(x => x.Idx == p.SiteMineIdx);
			Account owner = _host.FindAccount(p.TargetOwnerIdx);
			Mine target = owner != null ? owner.Search.Mines.Find(x => x.Idx == targetIdx) : null;
			p.WinLose = success;
			if (target != null)
			{
				if (success != 0)
				{
					p.Gold = target.Gold / PlunderShare;
					p.Ruby = target.Ruby / PlunderShare;
					target.Gold -= p.Gold;
					target.Ruby -= p.Ruby;
					a.Data.GameMoney += p.Gold;
					a.Data.Ruby += p.Ruby;
				}
				target.Plunders.Add(p);
			}
			w.writeInt(ERR_ID.ERR_OK);
			w.writeByte(success);
			w.writeInt(a.Data.Ruby);
			w.writeInt(a.Data.GameMoney);
		}
	}
}
