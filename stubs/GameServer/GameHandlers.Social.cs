// Game server stand-in: the social jobs' requests (post box, friends, SNS invites, chat, another player's info).
using System;
using System.Collections.Generic;
using masquerade_netmodule;

namespace GameServer
{
	public partial class GameHandlers
	{
		/// <summary>Friendship points a friend gift gives the giver (the Formula table's FRIEND_SENDER_FRIENDSHIPPOINT).</summary>
		public const int FriendGiftSenderPoints = 10;
		/// <summary>Friendship points the friend's gift post holds (the same amount).</summary>
		public const int FriendGiftReceiverPoints = 10;
		/// <summary>Most players a recommendation lists.</summary>
		const int RecommendCount = 10;
		/// <summary>The channel an account is put in when it first asks for one.</summary>
		const long FirstChatChannel = 1;

		partial void RegisterSocial(PacketServer game)
		{
			game.Register((short)COMMAND.Post_GetListSystem, PostGetListSystem);
			game.Register(MSG_ID.CS_POST_GET_LIST_USER, PostGetListUser);
			game.Register(MSG_ID.CS_POST_READ, PostRead);
			game.Register(MSG_ID.CS_POST_DELETE, PostDelete);
			game.Register(MSG_ID.CS_POST_RECEIVE_GIFT, PostReceiveGift);
			game.Register(MSG_ID.CS_POST_SEND, PostSend);

			game.Register((short)EN_PACKET_TYPE.CP_FRIEND_LINK_LIST_REQ, FriendGetLinkList);
			game.Register((short)EN_PACKET_TYPE.CP_FRIEND_REQUEST_LINK_LIST_REQ, FriendGetRequestLinkList);
			game.Register((short)EN_PACKET_TYPE.CP_FRIEND_SEARCH_USER_REQ, FriendSearchUser);
			game.Register((short)EN_PACKET_TYPE.CP_FRIEND_RECOMMEND_LIST_REQ, FriendGetRecommandList);
			game.Register((short)EN_PACKET_TYPE.CP_FRIEND_LINK_REQ, FriendRequestLink);
			game.Register((short)EN_PACKET_TYPE.CP_FRIEND_LINK_ACCEPT_REQ, FriendAcceptLink);
			game.Register((short)EN_PACKET_TYPE.CP_FRIEND_LINK_DENY_REQ, FriendDenyLink);
			game.Register((short)EN_PACKET_TYPE.CP_FRIEND_LINK_DELETE_REQ, FriendDeleteLink);
			game.Register((short)EN_PACKET_TYPE.CP_FRIEND_GIVE_GIFT_REQ, FriendGiveGift);

			game.Register((short)EN_PACKET_TYPE.CP_SNS_HIVE_GET_INVITED_USER_LIST_REQ, SnsHiveGetInvitedUserList);
			game.Register((short)EN_PACKET_TYPE.CP_SNS_INVITE_USER_REQ, SnsInviteUser);
			game.Register((short)EN_PACKET_TYPE.CP_SNS_FACEBOOK_GET_INVITE_INFO_REQ, SnsFacebookGetInviteInfo);
			game.Register((short)EN_PACKET_TYPE.CP_SNS_FACEBOOK_LOGIN_REQ, SnsFacebookLogin);
			game.Register((short)EN_PACKET_TYPE.CP_SNS_FACEBOOK_NOTIFY_INVITER_REQ, SnsFacebookNotifyInviter);

			game.Register(MSG_ID.CS_CHAT_GET_CHANNEL_ID, ChatGetChannelID);
			game.Register((short)PacketID.NtoS_Chat_EnterChannel, ChatEnterChannel);
			game.Register((short)PacketID.NtoS_Chat_SendMessage, ChatSendMessage);
			game.Register((short)PacketID.NtoS_Chat_GetNoticeMessage, ChatGetNoticeMessage);

			game.Register((short)Protocol.PACKET_GENERAL_GETOTHERUSERINFO, GetOtherUserInfo);
		}

		// ---- post box ----

		void PostGetListSystem(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_POST_GET_LIST_SYSTEM_NOT_EXIST_USER, out a))
				return;
			byte box = q.Body.readByte();
			if (box != Post.BoxGift && box != Post.BoxFriendPoint && box != Post.BoxGacha)
			{
				w.writeInt(ERR_ID.ERR_POST_GET_LIST_SYSTEM_UNKNOWN_TYPE);
				return;
			}
			List<Post> posts = PostsIn(a, box);
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(posts.Count);
			foreach (Post p in posts)
			{
				w.writeLong(p.Idx);
				w.writeLong(p.UserIdx);
				w.writeInt(p.CharId);
				w.writeInt(p.BadgeId);
				w.write(p.UserName);
				w.write(p.Title);
				w.writeInt(p.TitleStringId);
				w.writeByte((byte)(p.IsMessage ? 1 : 0));
				w.writeInt(RemainSeconds(p.ExpireAt));
				w.writeByte(p.Read);
				w.writeByte(p.Box);
				w.writeByte(0); // notice type
				w.writeByte(p.TakeItem);
				w.writeByte(p.GiftType);
				w.writeInt(p.ItemIndex);
				w.writeInt(p.Amount);
			}
		}

		void PostGetListUser(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_POST_GET_LIST_USER_NOT_EXIST_USER, out a))
				return;
			byte box = q.Body.readByte();
			if (box != Post.BoxReceived && box != Post.BoxSent)
			{
				w.writeInt(ERR_ID.ERR_POST_GET_LIST_USER_UNKNOWN_TYPE);
				return;
			}
			List<Post> posts = PostsIn(a, box);
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(posts.Count);
			foreach (Post p in posts)
			{
				w.writeLong(p.Idx);
				w.writeLong(p.UserIdx);
				w.writeInt(p.CharId);
				w.writeInt(p.BadgeId);
				w.write(p.UserName);
				w.write(p.Title);
				w.writeByte((byte)(p.IsMessage ? 1 : 0));
				w.writeInt(RemainSeconds(p.ExpireAt));
				w.writeByte(p.Read);
				w.writeByte(p.Box);
			}
		}

		void PostRead(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_POST_READ_NOT_EXIST_USER, out a))
				return;
			Post p = a.FindPost(q.Body.readLong());
			if (p == null)
			{
				w.writeInt(ERR_ID.ERR_POST_READ_NOT_EXIST_POST);
				return;
			}
			p.Read = 1;
			w.writeInt(ERR_ID.ERR_OK);
			w.write(p.Message);
		}

		/// <summary>Only letters (received or sent) are deleted by their owner.</summary>
		void PostDelete(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_POST_DELETE_NOT_EXIST_USER, out a))
				return;
			Post p = a.FindPost(q.Body.readLong());
			if (p == null)
			{
				w.writeInt(ERR_ID.ERR_POST_DELETE_INPUTDATA);
				return;
			}
			if (p.Box != Post.BoxReceived && p.Box != Post.BoxSent)
			{
				w.writeInt(ERR_ID.ERR_POST_DELETE_NO_USER_DELETE);
				return;
			}
			a.Posts.Remove(p);
			w.writeInt(ERR_ID.ERR_OK);
			w.writeLong(p.Idx);
		}

		/// <summary>
		/// Takes the gifts of the listed posts into the account (all or none). A taken gift post
		/// leaves the box; a letter stays, marked taken. An item gift (Post.GiftItem) puts its item
		/// in the active character's inventory: equipment as new pieces, anything else on its stack.
		/// Gacha gifts need random box data the stand-in doesn't have.
		/// </summary>
		void PostReceiveGift(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_POST_RECEIVE_GIFT_NOT_EXIST_USER, ERR_ID.ERR_POST_RECEIVE_GIFT_NOT_EXIST_CHAR, out a, out c))
				return;
			int count = q.Body.readInt();
			var posts = new List<Post>();
			for (int i = 0; i < count; i++)
			{
				Post p = a.FindPost(q.Body.readLong());
				if (p == null)
				{
					w.writeInt(ERR_ID.ERR_POST_RECEIVE_GIFT_NOT_EXIST_POST);
					return;
				}
				if (p.TakeItem != 0)
				{
					w.writeInt(ERR_ID.ERR_POST_RECEIVE_GIFT_ALREADY_TAKE_ITEM);
					return;
				}
				if (p.GiftType == 0 || p.ItemIndex == -1)
				{
					w.writeInt(ERR_ID.ERR_POST_RECEIVE_GIFT_NO_GIFT_ITEM);
					return;
				}
				if (p.GiftType == (byte)GIFT_TYPE.GACHA)
				{
					w.writeInt(ERR_ID.ERR_POST_RECEIVE_GIFT_NOT_EXIST_RANDOM_INFO);
					return;
				}
				if (p.GiftType != Post.GiftItem && !Enum.IsDefined(typeof(GIFT_TYPE), (int)p.GiftType))
				{
					w.writeInt(ERR_ID.ERR_POST_RECEIVE_GIFT_UNKNOWN_TYPE);
					return;
				}
				posts.Add(p);
			}

			var items = new List<Item>();
			var equips = new List<Equip>();
			foreach (Post p in posts)
			{
				if (p.GiftType == Post.GiftItem)
				{
					EquipItemData equip = Tables.GetEquipItemData(p.ItemIndex);
					if (equip != null)
					{
						for (int i = 0; i < p.Amount; i++)
						{
							Equip e = NewEquip(a, equip);
							c.Equips.Add(e);
							equips.Add(e);
						}
					}
					else
					{
						Item item = c.AddStackItem(a, p.ItemIndex, p.Amount);
						if (!items.Contains(item))
							items.Add(item);
					}
					c.ItemVersion++;
				}
				switch ((GIFT_TYPE)p.GiftType)
				{
				case GIFT_TYPE.GOLD: a.Data.GameMoney += p.Amount; break;
				case GIFT_TYPE.DIA: a.Data.Ruby += p.Amount; break;
				case GIFT_TYPE.FRIENDPOINT: a.Data.FriendPoint += p.Amount; break;
				case GIFT_TYPE.STAMINA: a.Data.Stamina = (short)(a.Data.Stamina + p.Amount); break;
				case GIFT_TYPE.TOPAZ:
				case GIFT_TYPE.MP: a.Data.Topaz += p.Amount; break;
				}
				p.TakeItem = 1;
				p.Read = 1;
				if (!p.IsMessage)
					a.Posts.Remove(p);
			}
			_host.Log("game: user idx " + a.UserIdx + " took the gifts of " + posts.Count + " post(s)");

			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.GameMoney);
			w.writeInt(a.Data.Ruby);
			w.writeInt(a.Data.FriendPoint);
			w.writeInt(a.Data.Topaz);
			w.writeShort(a.Data.Stamina);
			w.writeLong(c.ItemVersion);
			w.writeInt(items.Count);
			foreach (Item item in items)
			{
				w.writeLong(item.Idx);
				w.writeInt(item.Id);
				w.writeShort(item.Count);
			}
			w.writeInt(0); // jewels
			w.writeInt(equips.Count);
			foreach (Equip e in equips)
				WriteEquip(w, e);
			w.writeInt(0); // gacha results
			w.writeInt(0); // new masks
		}

		void PostSend(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_POST_SEND_NOT_EXIST_USER, out a))
				return;
			string title = q.Body.readString();
			string message = q.Body.readString();
			int count = q.Body.readInt();
			var receivers = new List<Account>();
			for (int i = 0; i < count; i++)
			{
				long idx = q.Body.readLong();
				if (idx == a.UserIdx)
				{
					w.writeInt(ERR_ID.ERR_POST_SEND_NO_SELF_POST);
					return;
				}
				Account to = _host.FindAccount(idx);
				if (to == null)
				{
					w.writeInt(ERR_ID.ERR_POST_SEND_NOT_EXIST_RECEIVER);
					return;
				}
				receivers.Add(to);
			}
			if (receivers.Count == 0)
			{
				w.writeInt(ERR_ID.ERR_POST_SEND_NOT_EXIST_RECEIVER);
				return;
			}
			if (string.IsNullOrEmpty(title))
			{
				w.writeInt(ERR_ID.ERR_POST_SEND_NOT_EXIST_TITLE);
				return;
			}
			if (string.IsNullOrEmpty(message))
			{
				w.writeInt(ERR_ID.ERR_POST_SEND_NOT_EXIST_MESSAGE);
				return;
			}

			var sent = new List<long>();
			foreach (Account to in receivers)
			{
				a.SendLetter(to, title, message);
				sent.Add(a.Posts[a.Posts.Count - 1].Idx);
			}
			_host.Log("game: user idx " + a.UserIdx + " sent '" + title + "' to " + receivers.Count + " player(s)");
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(sent.Count);
			foreach (long idx in sent)
				w.writeLong(idx);
		}

		static List<Post> PostsIn(Account a, byte box)
		{
			DateTime now = DateTime.UtcNow;
			a.Posts.RemoveAll(p => p.ExpireAt <= now);
			return a.Posts.FindAll(p => p.Box == box);
		}

		static int RemainSeconds(DateTime at)
		{
			double s = (at - DateTime.UtcNow).TotalSeconds;
			return s > 0 ? (int)s : 0;
		}

		// ---- friends ----

		void FriendGetLinkList(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_FRIEND_GET_LINK_LIST_NOT_EXIST_USER, out a))
				return;
			List<Account> friends = Accounts(a.Friends);
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(friends.Count);
			foreach (Account f in friends)
			{
				w.writeLong(f.UserIdx);
				w.writeInt(f.ActivePCID);
				w.writeShort(LevelOf(f));
				w.write(f.Data.Name);
				w.writeInt(f.ActiveBadgeId);
				w.writeInt(0); // seconds since the friend's last connection: the stand-in doesn't record them
				w.writeInt(a.FriendGiftWait(f.UserIdx));
				WriteStats(w, f);
			}
		}

		void FriendGetRequestLinkList(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_FRIEND_GET_REQUEST_LINK_LIST_NOT_EXIST_USER, out a))
				return;
			WriteUserList(w, Accounts(a.FriendRequests), false);
		}

		/// <summary>Players (with a character) whose name holds the search text, other than the asker.</summary>
		void FriendSearchUser(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_FRIEND_SEARCH_USER_NOT_EXIST_USER, out a))
				return;
			string name = q.Body.readString();
			if (string.IsNullOrEmpty(name))
			{
				w.writeInt(ERR_ID.ERR_FRIEND_SEARCH_USER_INPUTDATA);
				return;
			}
			List<Account> found = FindAccounts(o => o != a && o.ActiveCharacter != null && o.Data.Name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0);
			WriteUserList(w, found, true);
		}

		/// <summary>Players with a character who are neither the asker, its friends, nor already asked either way.</summary>
		void FriendGetRecommandList(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_FRIEND_GET_RECOMMAND_LIST_NOT_EXIST_USER, ERR_ID.ERR_FRIEND_GET_RECOMMAND_LIST_NOT_EXIST_CHAR, out a, out c))
				return;
			List<Account> found = FindAccounts(o => o != a && o.ActiveCharacter != null && !a.IsFriend(o.UserIdx)
				&& !a.FriendRequests.Contains(o.UserIdx) && !o.FriendRequests.Contains(a.UserIdx));
			if (found.Count > RecommendCount)
				found.RemoveRange(RecommendCount, found.Count - RecommendCount);
			WriteUserList(w, found, false);
		}

		void FriendRequestLink(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_FRIEND_REQUEST_LINK_NOT_EXIST_USER, out a))
				return;
			long idx = q.Body.readLong();
			Account other = _host.FindAccount(idx);
			int result = ERR_ID.ERR_OK;
			if (idx == a.UserIdx)
				result = ERR_ID.ERR_FRIEND_REQUEST_LINK_INPUT_DATA;
			else if (other == null)
				result = ERR_ID.ERR_FRIEND_REQUEST_LINK_NOT_EXIST_REQUEST_USER;
			else if (other.ActiveCharacter == null)
				result = ERR_ID.ERR_FRIEND_REQUEST_LINK_NO_OTHER_PRESENT_INFO;
			else if (a.IsFriend(idx))
				result = ERR_ID.ERR_FRIEND_REQUEST_LINK_ALREADY_FRIEND;
			else if (other.FriendRequests.Contains(a.UserIdx))
				result = ERR_ID.ERR_FRIEND_REQUEST_LINK_ALREADY_REQUEST_FRIEND;
			else if (a.FriendRequests.Contains(idx))
				result = ERR_ID.ERR_FRIEND_REQUEST_LINK_ALREADY_REQUESTED_FRIEND;
			if (result == ERR_ID.ERR_OK)
			{
				a.RequestFriend(other);
				_host.Log("game: user idx " + a.UserIdx + " asked user idx " + idx + " for friendship");
			}
			w.writeInt(result);
		}

		void FriendAcceptLink(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_FRIEND_ACCEPT_LINK_NOT_EXIST_USER, out a))
				return;
			long idx = q.Body.readLong();
			Account other = _host.FindAccount(idx);
			if (other == null)
			{
				a.FriendRequests.Remove(idx);
				w.writeInt(ERR_ID.ERR_FRIEND_ACCEPT_LINK_NOT_EXIST_REQUEST_USER);
				return;
			}
			if (!a.FriendRequests.Contains(idx))
			{
				w.writeInt(a.IsFriend(idx) ? ERR_ID.ERR_FRIEND_ACCEPT_LINK_ALREADY_FRIEND : ERR_ID.ERR_FRIEND_ACCEPT_LINK_NOT_REQUEST_FRIEND);
				return;
			}
			a.FriendRequests.Remove(idx);
			other.FriendRequests.Remove(a.UserIdx);
			a.Friends.Add(idx);
			other.Friends.Add(a.UserIdx);
			_host.Log("game: user idx " + a.UserIdx + " and user idx " + idx + " are friends");
			w.writeInt(ERR_ID.ERR_OK);
			w.writeLong(idx);
		}

		void FriendDenyLink(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_FRIEND_DENY_LINK_NOT_EXIST_USER, out a))
				return;
			long idx = q.Body.readLong();
			if (!a.FriendRequests.Remove(idx))
			{
				w.writeInt(ERR_ID.ERR_FRIEND_DENY_LINK_NOT_REQUEST_FRIEND);
				return;
			}
			w.writeInt(ERR_ID.ERR_OK);
			w.writeLong(idx);
		}

		void FriendDeleteLink(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_FRIEND_DELETE_LINK_NOT_EXIST_USER, out a))
				return;
			long idx = q.Body.readLong();
			if (!a.Friends.Remove(idx))
			{
				w.writeInt(ERR_ID.ERR_FRIEND_DELETE_LINK_NO_FRIEND);
				return;
			}
			a.FriendGiftSentAt.Remove(idx);
			Account other = _host.FindAccount(idx);
			if (other != null)
			{
				other.Friends.Remove(a.UserIdx);
				other.FriendGiftSentAt.Remove(a.UserIdx);
			}
			w.writeInt(ERR_ID.ERR_OK);
			w.writeLong(idx);
		}

		/// <summary>
		/// Friendship points for every listed friend (all or none): each friend gets a gift post, the
		/// giver the giver's share, and the friend can't be given again until the term has passed.
		/// </summary>
		void FriendGiveGift(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_FRIEND_GIVE_GIFT_NOT_EXIST_USER, out a))
				return;
			int count = q.Body.readInt();
			var friends = new List<Account>();
			for (int i = 0; i < count; i++)
			{
				long idx = q.Body.readLong();
				Account f = _host.FindAccount(idx);
				if (f == null || !a.IsFriend(idx))
				{
					w.writeInt(ERR_ID.ERR_FRIEND_GIVE_GIFT_NO_FRIEND);
					return;
				}
				if (a.FriendGiftWait(idx) > 0 || friends.Contains(f))
				{
					w.writeInt(ERR_ID.ERR_FRIEND_GIVE_GIFT_ALREADY_SEND);
					return;
				}
				friends.Add(f);
			}
			if (friends.Count == 0)
			{
				w.writeInt(ERR_ID.ERR_FRIEND_GIVE_GIFT_INPUTDATA);
				return;
			}

			DateTime now = DateTime.UtcNow;
			foreach (Account f in friends)
			{
				a.FriendGiftSentAt[f.UserIdx] = now;
				f.SendGift(a, Post.BoxFriendPoint, (byte)GIFT_TYPE.FRIENDPOINT, FriendGiftReceiverPoints);
				a.Data.FriendPoint += FriendGiftSenderPoints;
			}
			_host.Log("game: user idx " + a.UserIdx + " gave friendship points to " + friends.Count + " friend(s)");
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(friends.Count);
			foreach (Account f in friends)
				w.writeLong(f.UserIdx);
			w.writeInt(a.Data.FriendPoint);
		}

		/// <summary>The user list of the request, recommend and search replies; search adds the metadata int.</summary>
		static void WriteUserList(PacketStream w, List<Account> users, bool withMetaData)
		{
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(users.Count);
			foreach (Account u in users)
			{
				w.writeLong(u.UserIdx);
				w.writeInt(u.ActivePCID);
				w.writeShort(LevelOf(u));
				w.writeInt(u.ActiveBadgeId);
				w.write(u.Data.Name);
				if (withMetaData)
					w.writeInt(0);
				w.writeInt(0); // seconds since the last connection: not recorded
				WriteStats(w, u);
			}
		}

		static void WriteStats(PacketStream w, Account u)
		{
			Preset p = u.ActivePreset;
			w.writeInt(p != null ? p.Attack : 0);
			w.writeInt(p != null ? p.Armor : 0);
			w.writeInt(p != null ? p.Life : 0);
		}

		static short LevelOf(Account u)
		{
			Character c = u.ActiveCharacter;
			return c != null ? c.Level : (short)0;
		}

		/// <summary>The accounts that match.</summary>
		List<Account> FindAccounts(Predicate<Account> match)
		{
			var list = new List<Account>();
			foreach (Account u in _host.Accounts)
				if (match(u))
					list.Add(u);
			return list;
		}

		List<Account> Accounts(List<long> userIdx)
		{
			var list = new List<Account>();
			foreach (long idx in userIdx)
			{
				Account u = _host.FindAccount(idx);
				if (u != null)
					list.Add(u);
			}
			return list;
		}

		// ---- SNS invites ----

		void SnsHiveGetInvitedUserList(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_SNS_HIVE_GET_INVITED_USER_LIST_NOT_EXIST_USER, out a))
				return;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.InvitedHiveUsers.Count);
			w.writeInt(a.InvitedHiveUsers.Count);
			foreach (string id in a.InvitedHiveUsers)
				w.write(id);
		}

		/// <summary>Records the invited Hive users (by uid, else vid) or Facebook ids; answers that kind's invite count.</summary>
		void SnsInviteUser(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_SNS_INVITE_USER_NOT_EXIST_USER, out a))
				return;
			int type = q.Body.readInt();
			int count = q.Body.readInt();
			var ids = new List<string>();
			for (int i = 0; i < count; i++)
			{
				string vid = q.Body.readString();
				string uid = q.Body.readString();
				ids.Add(string.IsNullOrEmpty(uid) ? vid : uid);
			}
			List<string> invited = type == (int)SNSTYPE.HIVE ? a.InvitedHiveUsers : type == (int)SNSTYPE.FACEBOOK ? a.InvitedFacebookUsers : null;
			if (invited == null || ids.Count == 0 || ids.Exists(string.IsNullOrEmpty))
			{
				w.writeInt(ERR_ID.ERR_SNS_INVITE_USER_INPUTDATA);
				return;
			}
			if (ids.Exists(invited.Contains))
			{
				w.writeInt(ERR_ID.ERR_SNS_INVITE_USER_ALREADY_INVITE);
				return;
			}
			invited.AddRange(ids);
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(invited.Count);
		}

		void SnsFacebookGetInviteInfo(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_SNS_FACEBOOK_GET_INVITE_INFO_NOT_EXIST_USER, out a))
				return;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.InvitedFacebookUsers.Count);
			w.write(a.FacebookId ?? string.Empty);
		}

		void SnsFacebookLogin(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_SNS_FACEBOOK_LOGIN_NOT_EXIST_USER, out a))
				return;
			string facebookId = q.Body.readString();
			if (string.IsNullOrEmpty(facebookId))
			{
				w.writeInt(ERR_ID.ERR_SNS_FACEBOOK_LOGIN_INPUTDATA);
				return;
			}
			a.FacebookId = facebookId;
			w.writeInt(ERR_ID.ERR_OK);
		}

		void SnsFacebookNotifyInviter(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_SNS_FACEBOOK_NOTIFY_INVITER_NOT_EXIST_USER, out a))
				return;
			string inviter = q.Body.readString();
			if (string.IsNullOrEmpty(inviter))
			{
				w.writeInt(ERR_ID.ERR_SNS_FACEBOOK_NOTIFY_INVITER_INPUTDATA);
				return;
			}
			a.InviterFacebookId = inviter;
			w.writeInt(ERR_ID.ERR_OK);
		}

		// ---- chat ----

		void ChatGetChannelID(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_CHAT_GET_CHANNEL_ID_NOT_EXIST_USER, out a))
				return;
			if (a.ChatChannel == 0)
				a.ChatChannel = FirstChatChannel;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeLong(a.ChatChannel);
		}

		void ChatEnterChannel(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_CHAT_ENTER_CHANNEL_NOT_EXIST_USER, out a))
				return;
			long channel = q.Body.readLong();
			if (channel <= 0)
			{
				w.writeInt(ERR_ID.ERR_CHAT_ENTER_CHANNEL_INPUTDATA);
				return;
			}
			if (channel == a.ChatChannel)
			{
				w.writeInt(ERR_ID.ERR_CHAT_ENTER_CHANNEL_SAME_CHANNEL);
				return;
			}
			a.ChatChannel = channel;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeLong(channel);
		}

		/// <summary>
		/// A normal line joins the host's chat list, which Chat_GetMessage hands to every poller of
		/// its language. There are no guilds. A whisper can't be delivered: the chat list has no
		/// receiver, so every poller would get it; the named player is answered as not reachable.
		/// </summary>
		void ChatSendMessage(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_CHAT_SEND_MESSAGE_NOT_EXIST_USER, out a))
				return;
			byte tab = q.Body.readByte();
			string language = q.Body.readString();
			string message = q.Body.readString();
			string whisperTo = q.Body.readString();
			if (a.ChatChannel == 0)
			{
				w.writeInt(ERR_ID.ERR_CHAT_SEND_MESSAGE_NO_CHANNEL);
				return;
			}
			if (string.IsNullOrEmpty(message) || string.IsNullOrEmpty(language))
			{
				w.writeInt(ERR_ID.ERR_CHAT_SEND_MESSAGE_INPUTDATA);
				return;
			}
			switch ((UIChat.TabType)tab)
			{
			case UIChat.TabType.TAB_NORMAL:
				break;
			case UIChat.TabType.TAB_GUILD:
				w.writeInt(ERR_ID.ERR_CHAT_SEND_MESSAGE_NO_GUILD);
				return;
			case UIChat.TabType.TAB_WHISPER:
				if (whisperTo == a.Data.Name)
					w.writeInt(ERR_ID.ERR_CHAT_SEND_MESSAGE_NOT_SEND_SELF_MESSAGE);
				else if (FindAccounts(o => o.Data.Name == whisperTo).Count == 0)
					w.writeInt(ERR_ID.ERR_CHAT_SEND_MESSAGE_NOT_FIND_WHISPER_USER);
				else
					w.writeInt(ERR_ID.ERR_CHAT_SEND_MESSAGE_NOT_ONLINE_WHISPER_USER);
				return;
			default:
				w.writeInt(ERR_ID.ERR_CHAT_SEND_MESSAGE_UNKNOWN_CHANNEL_TYPE);
				return;
			}

			long seq = _host.Chat.Count > 0 ? _host.Chat[_host.Chat.Count - 1].Seq + 1 : 1;
			_host.Chat.Add(new ChatMessage { Type = (short)eChatType.NORMAL, Seq = seq, UserIdx = a.UserIdx, UserName = a.Data.Name, Message = message, Language = language });
			_host.Log("game: chat from user idx " + a.UserIdx + " (" + language + "): " + message);
			w.writeInt(ERR_ID.ERR_OK);
		}

		/// <summary>The notice lines (eChatType.NOTICE) of the host's chat list in the asked language.</summary>
		void ChatGetNoticeMessage(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_CHAT_GET_NOTICE_MESSAGE_NOT_EXIST_USER, out a))
				return;
			string language = q.Body.readString();
			List<ChatMessage> notices = _host.Chat.FindAll(m => m.Type == (short)eChatType.NOTICE && m.Language == language);
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(notices.Count);
			foreach (ChatMessage m in notices)
			{
				w.writeShort(m.Type);
				w.write(m.Message);
			}
		}

		// ---- another player ----

		/// <summary>The other player's active character as it plays: its preset's mask, equipment and skills.</summary>
		void GetOtherUserInfo(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_GENERAL_GET_OTHER_USER_INFO_NOT_EXIST_USER, out a))
				return;
			Account other = _host.FindAccount(q.Body.readLong());
			if (other == null)
			{
				w.writeInt(ERR_ID.ERR_GENERAL_GET_OTHER_USER_INFO_NOT_EXIST_VIEW_USER);
				return;
			}
			Character c = other.ActiveCharacter;
			if (c == null)
			{
				w.writeInt(ERR_ID.ERR_GENERAL_GET_OTHER_USER_INFO_NOT_CREATE_CHARACTER);
				return;
			}
			Preset p = other.ActivePreset;
			var equips = new List<Equip>();
			foreach (long idx in p.Equip)
			{
				Equip e = idx != 0 ? c.Equips.Find(x => x.Idx == idx) : null;
				if (e != null)
					equips.Add(e);
			}
			var skills = new List<int>();
			foreach (int id in p.ActiveSkills)
				if (id != 0) skills.Add(id);
			foreach (int id in p.PassiveSkills)
				if (id != 0) skills.Add(id);

			w.writeInt(ERR_ID.ERR_OK);
			w.writeLong(other.UserIdx);
			w.write(other.Data.Name);
			w.writeInt(c.CharId);
			w.writeShort(c.Level);
			w.writeInt(p.MaskId);
			w.writeInt(c.BadgeId);
			w.writeInt(equips.Count);
			foreach (Equip e in equips)
				WriteEquip(w, e);
			w.writeInt(skills.Count);
			foreach (int id in skills)
				w.writeInt(id);
		}
	}
}
