// Game server stand-in: the answers to the requests of the start chain, read from the request and the account.
using System;
using System.Collections.Generic;
using masquerade_netmodule;

namespace GameServer
{
	/// <summary>
	/// One method per request. Each reads the fields its NetSession fn_* writes and answers with the
	/// result code and exactly the fields its Handle_* reads, in that order and width.
	/// </summary>
	public partial class GameHandlers
	{
		/// <summary>Result for a request the stand-in has no answer for: no server serves it.</summary>
		public const int UnhandledRequest = ERR_ID.ERR_GET_CONNECT_SERVER_INFO_NO_SERVER;

		readonly GameServerHost _host;

		public GameHandlers(GameServerHost host)
		{
			_host = host;
		}

		public void RegisterLobby(PacketServer lobby)
		{
			lobby.Register((short)Protocol.PACKET_GENERAL_VERSIONCHECK, VersionCheck, (short)Protocol.PACKET_GENERAL_VERSIONCHECK_RES);
		}

		// the jobs' requests, one file each: GameHandlers.<Area>.cs
		partial void RegisterStage(PacketServer game);
		partial void RegisterItems(PacketServer game);
		partial void RegisterGrowth(PacketServer game);
		partial void RegisterSocial(PacketServer game);
		partial void RegisterBattle(PacketServer game);
		partial void RegisterSearch(PacketServer game);
		partial void RegisterShop(PacketServer game);

		public void RegisterGame(PacketServer game)
		{
			RegisterStage(game);
			RegisterItems(game);
			RegisterGrowth(game);
			RegisterSocial(game);
			RegisterBattle(game);
			RegisterSearch(game);
			RegisterShop(game);
			game.Register((short)Protocol.PACKET_SYSTEM_PING, Ping);
			game.Register((short)Protocol.PACKET_SYSTEM_ECHO, Echo);
			game.Register((short)Protocol.PACKET_GENERAL_ISVALIDSESSIONKEY, IsValidSessionKey);
			game.Register((short)Protocol.PACKET_GENERAL_SEQUENCESYNC, SequenceSync);
			game.Register((short)PACKET.REQ_GENERAL_COMPLETE_FILE_DOWNLOAD, CompleteFileDownload);
			game.Register((short)Protocol.PACKET_GENERAL_LOGIN_HIVE, LoginHive);
			game.Register((short)Protocol.PACKET_GENERAL_LOGINFAKE_HIVE, LoginHive);
			game.Register((short)Protocol.PACKET_GENERAL_GETUSERINFO, GetUserInfo);
			game.Register((short)Protocol.PACKET_GENERAL_GETCHARACTERLIST, GetCharacterList);
			game.Register((short)Protocol.PACKET_GENERAL_CHANGEUSERNAME, ChangeUserName);
			game.Register((short)Protocol.PACKET_GENERAL_SELECTPLAYER, SelectCharacter);
			game.Register((short)Protocol.PACKET_GENERAL_GETMONEYINFO, GetMoneyInfo);
			game.Register((short)Protocol.PACKET_GENERAL_GETVIPINFO, GetVIPInfo);
			game.Register((short)PACKET.REQ_GENERAL_GETVIDINFOLIST, GetVIDInfoList);
			game.Register((short)PACKET.REQ_GENERAL_GET_CITY_INFO, GetCityInfo);
			game.Register((short)PACKET.REQ_GENERAL_GETPUSHSETTING, GetPushSetting);
			game.Register((short)MSG_ID.CS_PRESET_GET_INFO, PresetGetInfo);
			game.Register((short)MSG_ID.CS_STAGE_GET_STAMINA, StageGetStamina);
			game.Register((short)MSG_ID.CS_STAGE_GET_SPOT_LIST, StageGetSpotList);
			game.Register((short)MSG_ID.CS_QUEST_GET_LIST, QuestGetList);
			game.Register((short)EGlobal_PacketID.EQUIP_GETLIST, EquipGetList);
			game.Register((short)EGlobal_PacketID.TUTORIAL_GETCOMPLETELIST, TutorialGetCompleteList);
			game.Register((short)PACKET.REQ_ITEM_GET_LIST, ItemGetList);
			game.Register((short)PACKET.REQ_MASK_GET_LIST, MaskGetList);
			game.Register((short)PACKET.REQ_SKILL_GETLIST, SkillGetList);
			game.Register((short)PacketID.NtoS_Chat_GetMessage, ChatGetMessage);
			game.Register((short)PacketID.NtoS_Shop_GetMonthlyItemInfo, ShopGetMonthlyItemInfo);
			game.Register((short)PacketID.NtoS_Shop_GetGachaItemInfo, ShopGetGachaItemInfo);
			game.Register((short)EGlobal_PacketID.WORLDBOSS_GETMYTICKETINFO, WorldBossGetMyTicketInfo);
			game.Register((short)EGlobal_PacketID.EVENT_GETATTENDANCEINFO, EventGetAttendanceInfo);
		}

		// ---- common request heads ----

		/// <summary>Reads user idx + session key; true when they name the live session of an account.</summary>
		bool Session(PacketRequest q, PacketStream w, int notExistUser, out Account a)
		{
			long userIdx = q.Body.readLong();
			string sessionKey = q.Body.readString();
			a = _host.FindAccount(userIdx);
			if (a == null)
			{
				w.writeInt(notExistUser);
				return false;
			}
			if (a.SessionKey != sessionKey || (q.Account != null && q.Account != a))
			{
				a = null;
				w.writeInt(ERR_ID.ERR_INVALID_SESSIONKEY);
				return false;
			}
			return true;
		}

		/// <summary>Session head followed by the PC id the request is for.</summary>
		bool SessionChar(PacketRequest q, PacketStream w, int notExistUser, int notExistChar, out Account a, out Character c)
		{
			c = null;
			if (!Session(q, w, notExistUser, out a))
				return false;
			int pcid = q.Body.readInt();
			c = a.FindCharacter(pcid);
			if (c == null)
			{
				w.writeInt(notExistChar);
				return false;
			}
			return true;
		}

		// ---- lobby ----

		void VersionCheck(PacketRequest q, PacketStream w)
		{
			string loginId = q.Body.readString();
			_host.Log("lobby: version check from '" + loginId + "' -> game server " + GameServerHost.Address + ":" + _host.GamePort);
			w.writeInt(ERR_ID.ERR_OK);
			w.write(GameServerHost.Address);
			w.writeShort((short)_host.GamePort);
		}

		// ---- system ----

		void Ping(PacketRequest q, PacketStream w)
		{
			int tick = q.Body.readInt();
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(tick);
		}

		void Echo(PacketRequest q, PacketStream w)
		{
			string message = q.Body.readString();
			w.writeInt(ERR_ID.ERR_OK);
			w.write(message);
		}

		void IsValidSessionKey(PacketRequest q, PacketStream w)
		{
			long userIdx = q.Body.readLong();
			string sessionKey = q.Body.readString();
			Account a = _host.FindAccount(userIdx);
			if (a == null)
				w.writeInt(ERR_ID.ERR_GENERAL_ISVALIDSESSIONKEY_NOT_EXIST_USER);
			else if (a.SessionKey != sessionKey)
				w.writeInt(ERROR.INVALID_SESSION); // the account logged in again elsewhere
			else
				w.writeInt(ERR_ID.ERR_OK);
		}

		void SequenceSync(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_SYSTEM_SYNC_SEQUENCE_NOT_EXIST_USER, out a))
				return;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.NextRequestSeq);
			w.writeInt(a.ResponseSeq);
		}

		// ---- general ----

		void CompleteFileDownload(PacketRequest q, PacketStream w)
		{
			byte osType = q.Body.readByte();
			string did = q.Body.readString();
			_host.Log("game: file download complete, os " + osType + ", did '" + did + "'");
			w.writeInt(ERR_ID.ERR_OK);
		}

		void LoginHive(PacketRequest q, PacketStream w)
		{
			string vid = q.Body.readString();
			string vidSessionKey = q.Body.readString();
			string uid = q.Body.readString();
			byte osType = q.Body.readByte();
			string deviceName = q.Body.readString();
			string did = q.Body.readString();
			byte loginType = q.Body.readByte();
			if (string.IsNullOrEmpty(vid))
			{
				w.writeInt(ERR_ID.ERR_GENERAL_LOGIN_HIVE_INPUTDATA);
				return;
			}

			bool isNew;
			Account a = _host.Login(vid, out isNew);
			_host.Log("game: login '" + vid + "' (uid '" + uid + "', os " + osType + ", type " + loginType + ") -> user idx " + a.UserIdx + (isNew ? ", new account" : ""));
			w.writeInt(ERR_ID.ERR_OK);
			w.writeLong(a.UserIdx);
			w.write(a.SessionKey);
			w.writeInt(a.NextRequestSeq);
			w.writeInt(a.ResponseSeq);
			w.writeByte((byte)(isNew ? 1 : 0));
		}

		void GetUserInfo(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_GENERAL_GET_USERINFO_NOT_EXIST_USER, out a))
				return;
			Character active = a.FindCharacter(a.ActivePCID);
			w.writeInt(ERR_ID.ERR_OK);
			w.write(a.Data.Name);
			w.writeInt(a.Data.Ruby);
			w.writeInt(a.Data.GameMoney);
			w.writeInt(a.ActivePCID);
			w.writeInt(a.Data.VipLevel);
			w.writeInt(a.ActivePCID);
			w.writeShort((short)(active != null ? active.UsingPresetId : 0));
		}

		void GetCharacterList(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_GENERAL_GET_CHARACTER_LIST_NOT_EXIST_USER, out a))
				return;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.Characters.Count);
			foreach (Character c in a.Data.Characters)
			{
				w.writeInt(c.CharId);
				w.writeInt(c.UseMaskId);
				w.writeShort(c.Level);
				w.writeInt(c.Exp);
				w.writeInt(c.BadgeId);
			}
		}

		void SelectCharacter(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_GENERAL_SELECT_CHARACTER_NOT_EXIST_USER, out a))
				return;
			int charId = q.Body.readInt();
			if (a.FindCharacter(charId) == null)
			{
				w.writeInt(ERR_ID.ERR_GENERAL_SELECT_CHARACTER_NOT_EXIST_CHAR);
				return;
			}
			a.ActivePCID = charId;
			_host.Log("game: user idx " + a.UserIdx + " selected character " + charId);
			w.writeInt(ERR_ID.ERR_OK);
		}

		void ChangeUserName(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_GENERAL_CHANGE_NAME_NOT_EXIST_USER, out a))
				return;
			string name = q.Body.readString();
			if (string.IsNullOrWhiteSpace(name))
			{
				w.writeInt(ERR_ID.ERR_GENERAL_CHANGE_NAME_EMPTY_NAME);
				return;
			}
			if (_host.IsNameTaken(name, a))
			{
				w.writeInt(ERR_ID.ERR_GENERAL_CHANGE_NAME_EXIST_NAME);
				return;
			}
			a.Data.Name = name;
			_host.Log("game: user idx " + a.UserIdx + " is now named '" + name + "'");
			w.writeInt(ERR_ID.ERR_OK);
		}

		void GetMoneyInfo(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_GENERAL_GET_MONEY_INFO_NOT_EXIST_USER, out a))
				return;
			q.Body.readInt(); // PC id: money belongs to the account
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.GameMoney);
			w.writeInt(a.Data.Ruby);
			w.writeInt(a.Data.FriendPoint);
			w.writeInt(a.Data.Topaz);
			w.writeInt(a.Data.GachaTicket);
		}

		void GetVIPInfo(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_GENERAL_GET_VIP_INFO_NOT_EXIST_USER, out a))
				return;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeShort((short)a.Data.VipLevel);
			w.writeInt(a.Data.VipExp);
		}

		void GetPushSetting(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_GENERAL_GET_PUSH_SETTING_NOT_EXIST_USER, out a))
				return;
			PushSetting p = a.Data.Push;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeByte(p.PushAll);
			w.writeByte(p.Notice);
			w.writeByte(p.Search);
			w.writeByte(p.CorpsBattle);
			w.writeByte(p.NightPush);
		}

		/// <summary>The accounts (of the listed login ids) that exist, with their name, gold and ruby.</summary>
		void GetVIDInfoList(PacketRequest q, PacketStream w)
		{
			int count = q.Body.readInt();
			var found = new List<Account>();
			for (int i = 0; i < count; i++)
			{
				Account a = _host.FindAccountByLoginId(q.Body.readString());
				if (a != null)
					found.Add(a);
			}
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(found.Count);
			foreach (Account a in found)
			{
				w.write(a.LoginId);
				w.write(a.Data.Name);
				w.writeInt(a.Data.GameMoney);
				w.writeInt(a.Data.Ruby);
			}
		}

		/// <summary>
		/// The city summary, from the account: its post box, searches, search quests offered, chest
		/// slots, mines, wandering shop, star-point chest and review step. The stand-in has no corps
		/// battle, bar, events or world boss, so those are zero and their lists empty; missions and
		/// achievements count the rewards waiting (goal reached, not taken); its shop offers come from
		/// the shop tables and its monthly pass time is the account's (-1: it has none).
		/// </summary>
		void GetCityInfo(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_GENERAL_GET_CITY_INFO_NOT_EXIST_USER, ERR_ID.ERR_GENERAL_GET_CITY_INFO_NOT_EXIST_CHAR, out a, out c))
				return;
			int searchesDone = a.Search.Dispatches.FindAll(d => SecondsLeft(d.EndsAt) <= 0).Count;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeByte(0);   // corps battle exists
			w.writeInt(a.Posts.FindAll(p => p.ExpireAt > DateTime.UtcNow && (p.Box == Post.BoxReceived ? p.Read == 0 : p.Box != Post.BoxSent && (p.TakeItem == 0 || p.Read == 0))).Count); // unread posts, as UIPopupPost.getCountBadge counts them
			w.writeInt(OpenSearchQuests(c).Count); // search quests
			w.writeByte(0);   // user in bar
			w.writeByte((byte)(WanderHere(a) ? 1 : 0)); // wander shop
			w.writeInt(a.Data.MonthlyNextRecvTime); // monthly remain time
			w.writeInt(a.Data.NextAttendTime); // attendance remain time
			w.writeByte((byte)a.Search.ChestSlots.FindAll(s => SecondsLeft(s.OpensAt) <= 0).Count); // opened chests complete
			w.writeByte((byte)a.Search.Mines.Count); // mines
			w.writeInt(searchesDone); // search map complete
			w.writeLong(0);   // friend version
			w.writeInt(c.Missions.FindAll(m => !m.Rewarded && Tables.GetMissionData(m.MissionId) is MissionData row && m.Point >= row.GoalCount).Count); // mission rewards waiting
			w.writeInt(c.Missions.FindAll(m => !m.Rewarded && Tables.GetAchievementData(m.MissionId) is AchievementData row && m.Point >= row.GoalCount).Count); // achievement rewards waiting
			w.writeByte((byte)(EventGachaRows(c).Count > 0 ? 1 : 0)); // event gacha
			w.writeInt(0);    // special popup shop id
			w.writeByte(0);   // growth pack
			w.writeByte(0);   // monthly special pack
			w.writeByte(a.Data.AndroidStarWatch);
			w.writeByte(a.Data.IOSStarWatch);
			w.writeInt(c.RewardClearStar);
			w.writeInt(c.TotalClearStar());
			WriteCityShopIds(a, c, w); // shop id list: the cash packages on sale
			w.writeInt(searchesDone > 0 ? 2 : a.Search.Dispatches.Count > 0 ? 1 : 0); // search map status: 1 searching, 2 a search is done
			w.writeByte(0);   // world boss status
			w.writeInt(0);    // world boss remain time
			w.writeInt(0);    // world boss id
			w.writeInt(0);    // buff list
		}

		// ---- per character ----

		void PresetGetInfo(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_PRESET_GET_INFO_NOT_EXIST_USER, ERR_ID.ERR_PRESET_GET_INFO_NOT_EXIST_CHAR, out a, out c))
				return;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeByte(c.UsingPresetId);
			w.writeByte((byte)c.Presets.Count);
			for (int i = 0; i < c.Presets.Count; i++)
			{
				Preset p = c.Presets[i];
				w.writeByte((byte)i);
				w.writeInt(p.MaskId);
				w.writeInt(p.SkinId);
				for (int e = 0; e < 8; e++)
					w.writeLong(At(p.Equip, e));
				for (int s = 0; s < 2; s++)
					w.writeInt(At(p.ActiveSkills, s));
				for (int s = 0; s < 3; s++)
					w.writeInt(At(p.PassiveSkills, s));
				w.writeInt(p.Attack);
				w.writeInt(p.Armor);
				w.writeInt(p.Life);
			}
		}

		void StageGetStamina(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_STAGE_GET_STAMINA_NOT_EXIST_USER, ERR_ID.ERR_STAGE_GET_STAMINA_NOT_EXIST_CHAR, out a, out c))
				return;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeShort(a.Data.Stamina);
			w.writeInt(0); // remaining time to the next point: the stand-in doesn't regenerate stamina
		}

		void StageGetSpotList(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_STAGE_GET_SPOT_LIST_NOT_EXIST_USER, ERR_ID.ERR_STAGE_GET_SPOT_LIST_NOT_EXIST_CHAR, out a, out c))
				return;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(c.Spots.Count);
			foreach (Spot s in c.Spots)
			{
				w.writeInt(s.SpotId);
				w.writeByte(s.ClearLevel);
				w.writeByte(s.ComboClear);
			}
		}

		void QuestGetList(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_QUEST_GET_LIST_NOT_EXIST_USER, ERR_ID.ERR_QUEST_GET_LIST_NOT_EXIST_CHAR, out a, out c))
				return;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(c.Quests.Count);
			foreach (Quest quest in c.Quests)
			{
				w.writeInt(quest.QuestId);
				w.writeByte(quest.Status);
				w.writeInt(quest.RemainOpenTime);
				w.writeInt(quest.ClearStages.Count);
				foreach (int stage in quest.ClearStages)
					w.writeInt(stage);
			}
		}

		void EquipGetList(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_EQUIP_GET_LIST_NOT_EXIST_USER, ERR_ID.ERR_EQUIP_GET_LIST_NOT_EXIST_CHAR, out a, out c))
				return;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(c.Equips.Count);
			foreach (Equip e in c.Equips)
				WriteEquip(w, e);
		}

		void TutorialGetCompleteList(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_TUTORIAL_GET_COMPLETE_LIST_NOT_EXIST_USER, out a))
				return;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.Tutorials.Count);
			foreach (int id in a.Data.Tutorials)
				w.writeInt(id);
		}

		void ItemGetList(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_ITEM_GETLIST_NOT_EXIST_USER, ERR_ID.ERR_ITEM_GETLIST_NOT_EXIST_CHAR, out a, out c))
				return;
			q.Body.readLong(); // the client's item version; the whole list is sent with the current one
			w.writeInt(ERR_ID.ERR_OK);
			w.writeLong(c.ItemVersion);
			w.writeInt(c.Items.Count);
			foreach (Item i in c.Items)
			{
				w.writeLong(i.Idx);
				w.writeInt(i.Id);
				w.writeShort(i.Count);
			}
		}

		void MaskGetList(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_MASK_GET_LIST_NOT_EXIST_USER, ERR_ID.ERR_MASK_GET_LIST_NOT_EXIST_CHAR, out a, out c))
				return;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(c.Masks.Count);
			foreach (int id in c.Masks)
				w.writeInt(id);
		}

		void SkillGetList(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_SKILL_GET_LIST_NOT_EXIST_USER, ERR_ID.ERR_SKILL_GET_LIST_NOT_EXIST_CHAR, out a, out c))
				return;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(c.Skills.Count);
			foreach (int id in c.Skills)
				w.writeInt(id);
		}

		// ---- shop, world boss ----

		/// <summary>The account's monthly pass (a new account has none: next receive time -1, nothing to collect).</summary>
		void ShopGetMonthlyItemInfo(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_SHOP_GET_MONTHLY_ITEM_INFO_NOT_EXIST_USER, out a))
				return;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.MonthlyNextRecvTime);
			w.writeInt(a.Data.MonthlyAddRuby);
			w.writeInt(a.Data.MonthlyNextBuyTime);
		}

		/// <summary>The gacha offers: the shop's gacha rows for the character's class.</summary>
		void ShopGetGachaItemInfo(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_SHOP_GET_GACHA_ITEM_INFO_NOT_EXIST_USER, ERR_ID.ERR_SHOP_GET_GACHA_ITEM_INFO_NOT_EXIST_CHAR, out a, out c))
				return;
			w.writeInt(ERR_ID.ERR_OK);
			WriteGachaList(a, c, w);
		}

		/// <summary>The account's world boss tickets; the stand-in doesn't recharge them, so no recharge time runs.</summary>
		void WorldBossGetMyTicketInfo(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_WORLDBOSS_GET_MYTICKET_INFO_NOT_EXIST_USER, ERR_ID.ERR_WORLDBOSS_GET_MYTICKET_INFO_NOT_EXIST_CHAR, out a, out c))
				return;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.WorldBossTicket);
			w.writeInt(0);
		}

		/// <summary>The account's attendance: the stand-in runs no attendance event, so a new account has none due.</summary>
		void EventGetAttendanceInfo(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_EVENT_GET_ATTENDANCE_INFO_NOT_EXIST_USER, out a))
				return;
			q.Body.readInt(); // PC id: attendance belongs to the account
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.NextAttendanceId);
			w.writeInt(a.Data.NextAttendTime);
		}

		// ---- chat ----

		/// <summary>The chat messages in the asked languages that came after the account's last poll.</summary>
		void ChatGetMessage(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_CHAT_GET_MESSAGE_NOT_EXIST_USER, out a))
				return;
			int count = q.Body.readInt();
			var languages = new HashSet<string>();
			for (int i = 0; i < count; i++)
				languages.Add(q.Body.readString());

			List<ChatMessage> messages = _host.Chat.FindAll(m => m.Seq > a.LastChatSeq && languages.Contains(m.Language));
			if (_host.Chat.Count > 0)
				a.LastChatSeq = _host.Chat[_host.Chat.Count - 1].Seq;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(messages.Count);
			foreach (ChatMessage m in messages)
			{
				w.writeShort(m.Type);
				w.writeLong(m.Seq);
				w.writeLong(m.UserIdx);
				w.write(m.UserName);
				w.write(m.Message);
			}
		}

		static T At<T>(T[] values, int i)
		{
			return values != null && i < values.Length ? values[i] : default(T);
		}
	}
}
