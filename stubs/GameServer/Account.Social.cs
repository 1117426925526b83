// Game server stand-in: what an account keeps for the social jobs (post box, friends, invites, chat channel).
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>One post in an account's post box, as the Post_GetList* replies hand it out.</summary>
	public class Post
	{
		/// <summary>The post box kinds: the list type the client asks for (UIPopupPost.TabType).</summary>
		public const byte BoxGift = (byte)UIPopupPost.TabType.TAB_GIFT, BoxFriendPoint = (byte)UIPopupPost.TabType.TAB_FRIENDPOINT,
			BoxGacha = (byte)UIPopupPost.TabType.TAB_GACHA, BoxReceived = (byte)UIPopupPost.TabType.TAB_MESSAGE_RECV, BoxSent = (byte)UIPopupPost.TabType.TAB_MESSAGE_SEND;
		/// <summary>The gift type of an item post (GIFT_TYPE names none; the post screen shows 11 as an item).</summary>
		public const byte GiftItem = 11;

		public long Idx;
		public byte Box;
		/// <summary>The other side: the sender of a received post, the receiver of a sent one.</summary>
		public long UserIdx;
		public int CharId;
		public int BadgeId;
		public string UserName = string.Empty;
		public string Title = string.Empty;
		public int TitleStringId;
		public string Message = string.Empty;
		public byte Read;
		public byte TakeItem;
		/// <summary>GIFT_TYPE of a system post's gift; 0 for a letter.</summary>
		public byte GiftType;
		public int ItemIndex;
		public int Amount;
		public DateTime ExpireAt;

		public bool IsMessage { get { return !string.IsNullOrEmpty(Message); } }
	}

	public partial class Account
	{
		/// <summary>How long a post stays in the box (the stand-in's own choice).</summary>
		public static readonly TimeSpan PostKeepTime = TimeSpan.FromDays(7);
		/// <summary>How long after a friendship-point gift the same friend can be given one again.</summary>
		public static readonly TimeSpan FriendGiftTerm = TimeSpan.FromDays(1);

		public readonly List<Post> Posts = new List<Post>();
		long _nextPostIdx = 1;

		/// <summary>User idx of the friends.</summary>
		public readonly List<long> Friends = new List<long>();
		/// <summary>User idx of the players who asked this account for friendship, oldest first.</summary>
		public readonly List<long> FriendRequests = new List<long>();
		/// <summary>When this account last gave each friend friendship points.</summary>
		public readonly Dictionary<long, DateTime> FriendGiftSentAt = new Dictionary<long, DateTime>();

		/// <summary>Hive ids (uid, or vid when there is no uid) of the players this account invited.</summary>
		public readonly List<string> InvitedHiveUsers = new List<string>();
		/// <summary>Facebook ids this account invited.</summary>
		public readonly List<string> InvitedFacebookUsers = new List<string>();
		/// <summary>The Facebook id linked by SNS_Facebook_Login (null: none).</summary>
		public string FacebookId;
		/// <summary>The Facebook id of the player who invited this account (null: none told).</summary>
		public string InviterFacebookId;

		/// <summary>The chat channel the account is in (0: none yet).</summary>
		public long ChatChannel;

		public Post AddPost(Post p)
		{
			p.Idx = _nextPostIdx++;
			if (p.ExpireAt == default(DateTime))
				p.ExpireAt = DateTime.UtcNow + PostKeepTime;
			Posts.Add(p);
			return p;
		}

		public Post FindPost(long postIdx)
		{
			return Posts.Find(p => p.Idx == postIdx && p.ExpireAt > DateTime.UtcNow);
		}

		/// <summary>A letter from this account to another: kept in the receiver's box and in this account's sent box.</summary>
		public void SendLetter(Account to, string title, string message)
		{
			to.AddPost(new Post { Box = Post.BoxReceived, Title = title, Message = message, UserIdx = UserIdx, CharId = ActivePCID, BadgeId = ActiveBadgeId, UserName = Data.Name });
			AddPost(new Post { Box = Post.BoxSent, Title = title, Message = message, UserIdx = to.UserIdx, CharId = to.ActivePCID, BadgeId = to.ActiveBadgeId, UserName = to.Data.Name, Read = 1 });
		}

		/// <summary>A gift post from another account (or from the system when from is null).</summary>
		public Post SendGift(Account from, byte box, byte giftType, int amount, string title = "")
		{
			return AddPost(new Post
			{
				Box = box, GiftType = giftType, Amount = amount, Title = title,
				UserIdx = from != null ? from.UserIdx : 0, CharId = from != null ? from.ActivePCID : 0,
				BadgeId = from != null ? from.ActiveBadgeId : 0, UserName = from != null ? from.Data.Name : string.Empty,
			});
		}

		public Character ActiveCharacter { get { return FindCharacter(ActivePCID); } }

		public int ActiveBadgeId { get { Character c = ActiveCharacter; return c != null ? c.BadgeId : 0; } }

		/// <summary>The preset the active character uses (null without an active character).</summary>
		public Preset ActivePreset
		{
			get
			{
				Character c = ActiveCharacter;
				if (c == null || c.Presets.Count == 0)
					return null;
				return c.Presets[c.UsingPresetId < c.Presets.Count ? c.UsingPresetId : 0];
			}
		}

		public bool IsFriend(long userIdx)
		{
			return Friends.Contains(userIdx);
		}

		/// <summary>This account asks the other for friendship: listed in the other's requests.</summary>
		public void RequestFriend(Account other)
		{
			other.FriendRequests.Add(UserIdx);
		}

		/// <summary>Seconds until this account may give the friend friendship points again (0: now).</summary>
		public int FriendGiftWait(long friendIdx)
		{
			DateTime sentAt;
			if (!FriendGiftSentAt.TryGetValue(friendIdx, out sentAt))
				return 0;
			double wait = (sentAt + FriendGiftTerm - DateTime.UtcNow).TotalSeconds;
			return wait > 0 ? (int)Math.Ceiling(wait) : 0;
		}
	}
}
