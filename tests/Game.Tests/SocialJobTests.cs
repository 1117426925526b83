using System;
using System.Linq;
using GameServer;
using masquerade_netmodule;
using Play;
using UnityEngine;
using Xunit;

/// <summary>Post box, friends, SNS invites, chat and another player's info, from the city.</summary>
[Collection("Game")]
public class SocialJobTests
{
	/// <summary>Runs frames (answering message boxes) until the condition holds or the limit.</summary>
	static void RunUntil(Driver d, Func<bool> done, int frames = 300)
	{
		// Stops at the first frame where the condition holds; the frame count only bounds the
		// wait.
		for (int i = 0; i < frames && !done(); i++)
		{
			EngineHost.Frame();
			d.Update();
		}
		// Asserted again so that running out of frames fails the test instead of passing quietly.
		Assert.True(done());
	}

	/// <summary>Taps a button of the shown message box; returns its text.</summary>
	static string AnswerMessageBox(string button)
	{
		UIMsgBox box = Popup<UIMsgBox>();
		Assert.NotNull(box);
		string text = Driver.Field<UILabel>(box, "_contents").text;
		box.SendMessage(button);
		return text;
	}

	static T Popup<T>() where T : MonoBehaviour
	{
		T popup = UnityEngine.Object.FindObjectOfType<T>();
		// A popup that exists but is hidden counts as absent, so RunUntil keeps waiting until it
		// shows.
		return popup != null && popup.gameObject.activeInHierarchy ? popup : null;
	}

	/// <summary>A list's shown row for a list index.</summary>
	static T Row<T>(MonoBehaviour popup, int index) where T : UIScrollListBase
	{
		// Single throws when no shown row, or more than one, carries the index, so only an index
		// on screen can be tapped.
		return popup.GetComponentsInChildren<T>().Single(r => r.ListItem.Index == index);
	}

	static Account Me(GameServerHost server)
	{
		// Every read or write of server state in these tests holds server.Sync.
		lock (server.Sync)
			return server.FindAccountByLoginId(HiveMgr.UserInfo.VID);
	}

	/// <summary>A second player on the server, named and playing a class, for the player to find.</summary>
	static Account Other(GameServerHost server, string name, int pcid = 102)
	{
		lock (server.Sync)
		{
			bool isNew;
			// Each name gets its own login id; whether the account is new is not used.
			Account other = server.Login(name + "-id", out isNew);
			other.Data.Name = name;
			// The default 102 is the character id the inspect test expects to see.
			other.ActivePCID = pcid;
			return other;
		}
	}

	static void MakeFriends(GameServerHost server, Account a, Account b)
	{
		lock (server.Sync)
		{
			// Both sides are added, so each account lists the other as a friend.
			a.Friends.Add(b.UserIdx);
			b.Friends.Add(a.UserIdx);
		}
	}

	[Fact]
	public void PostBox_TakesAGiftReadsDeletesAndSendsALetter()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			Account me = Me(server);
			Account other = Other(server, "Postman");
			MakeFriends(server, me, other);
			int ruby;
			// attendance day 4002's item, posted as the attendance claim posts it
			EventData.REWARDGROUP day = Singleton<DataMgr>.Inst.GetEventData(4002).StructREWARDGROUP[0];
			int itemId = day.RewardIndex[0];
			lock (server.Sync)
			{
				ruby = me.Data.Ruby;
				// A null sender posts the gift as a system gift rather than one from a player.
				me.SendGift(null, Post.BoxGift, (byte)GIFT_TYPE.DIA, 50);
				// The item id is set on the returned post while the lock is still held, before the
				// client can read it.
				me.SendGift(null, Post.BoxGift, Post.GiftItem, day.Amount).ItemIndex = itemId;
				other.SendLetter(me, "Hello", "Welcome to town");
				me.SendGift(other, Post.BoxFriendPoint, (byte)GIFT_TYPE.FRIENDPOINT, 10);
			}

			UnityEngine.Object.FindObjectOfType<UICityTopMenu>().SendMessage("OnClickPost");
			RunUntil(d, () => Popup<UIPopupPost>() != null);
			UIPopupPost post = Popup<UIPopupPost>();

			// receive: the gift tab opens first; its two posts' reward buttons
			Row<UIScrollPostContent>(post, 0).OnClick_Reward();
			// Row 0 is tapped again because the first gift taken leaves the list, which moves the
			// second post up to index 0.
			Row<UIScrollPostContent>(post, 0).OnClick_Reward();
			lock (server.Sync)
			{
				Assert.Equal(ruby + 50, me.Data.Ruby);
				Assert.DoesNotContain(me.Posts, p => p.Box == Post.BoxGift);
				Assert.Equal(day.Amount, me.FindCharacter(me.ActivePCID).Items.Single(i => i.Id == itemId).Count);
			}
			// The client's own copy must match the server after the rewards are taken.
			Assert.Equal(ruby + 50, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby);
			Assert.Equal(day.Amount, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount(ITEMTYPE.GOODS, itemId));

			// the friend's gift: the friendship-point tab names its sender
			post.SendMessage("OnClick_FriendPoint");
			Assert.Equal("Postman", Driver.Field<UILabel>(Row<UIScrollPostContent>(post, 0), "_lblNickName").text);
			// opening that gift takes it, and the letters below still open
			Row<UIScrollPostContent>(post, 0).OnClick_Read();
			lock (server.Sync)
				Assert.DoesNotContain(me.Posts, p => p.Box == Post.BoxFriendPoint);

			// read: the received letters
			post.SendMessage("OnClick_Message");
			Row<UIScrollPostContent>(post, 0).OnClick_Read();
			Assert.Equal("Welcome to town", Driver.Field<UILabel>(post, "_lblMessageBoxContent").text);
			Assert.Equal("Postman", Driver.Field<UILabel>(post, "_lblMessageBoxSender").text);
			lock (server.Sync)
				Assert.Equal(1, me.Posts.Single(p => p.Box == Post.BoxReceived).Read);
			post.SendMessage("OnClick_ExitMessageBox");

			// delete: confirmed yes in the message box
			Row<UIScrollPostContent>(post, 0).OnClick_Delete();
			// The message box text is checked as well, so the test notices if the wrong
			// confirmation appears.
			Assert.Equal("Delete this letter?", AnswerMessageBox("OnButtonYes"));
			lock (server.Sync)
				Assert.DoesNotContain(me.Posts, p => p.Box == Post.BoxReceived);

			// send: a letter to the friend picked in the make-message list
			post.SendMessage("OnClick_MakeMessage");
			post.PopupListMakeMessageFriendType.value = "Game friends";
			post.SendMessage("OnClick_SelectFriendType");
			// Only one game friend exists, so selecting all must give exactly one recipient.
			post.SendMessage("OnClick_AllSelect", true);
			Assert.Equal("1 selected", Driver.Field<UILabel>(post, "_lblSelectTotalCount").text);
			Driver.Field<UIInput>(post, "_inputMakeMessageTitle").value = "Thanks";
			Driver.Field<UIInput>(post, "_inputMakeMessageContent").value = "See you at the gate";
			post.SendMessage("OnClick_Submit");
			lock (server.Sync)
			{
				Post letter = other.Posts.Single(p => p.Box == Post.BoxReceived);
				Assert.Equal("Thanks", letter.Title);
				Assert.Equal("See you at the gate", letter.Message);
				Assert.Equal(me.UserIdx, letter.UserIdx);
				Assert.Contains(me.Posts, p => p.Box == Post.BoxSent && p.UserIdx == other.UserIdx);
			}
		}
	}

	[Fact]
	public void Friends_AcceptDenySearchRequestGiftAndDelete()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			Account me = Me(server);
			Account asker = Other(server, "Asker");
			Account pest = Other(server, "Pest", 103);
			Account wanderer = Other(server, "Wanderer");
			lock (server.Sync)
			{
				asker.RequestFriend(me);
				pest.RequestFriend(me);
			}

			RunUntil(d, () => Popup<UICityMenu>() != null);
			Popup<UICityMenu>().SendMessage("OnClick_Menu_Friend");
			RunUntil(d, () => Popup<UIPopupFriends>() != null);
			UIPopupFriends friends = Popup<UIPopupFriends>();

			// the requests: accept the first asker, turn down the other
			friends.SendMessage("OnClick_AddFriend");
			var requests = Driver.Field<System.Collections.Generic.List<FriendDetailInfo>>(friends, "_listReqFriends");
			// The request order is not fixed, so names are compared sorted and rows are found by
			// each name's index.
			Assert.Equal(new[] { "Asker", "Pest" }, requests.Select(r => r.Info.mNickname).OrderBy(n => n));
			Row<UIScrollFriendRequest>(friends, requests.FindIndex(r => r.Info.mNickname == "Asker")).OnClick_Add();
			Assert.Equal("Accept Asker as a friend?", AnswerMessageBox("OnButtonYes"));
			Row<UIScrollFriendRequest>(friends, requests.FindIndex(r => r.Info.mNickname == "Pest")).OnClick_Delete();
			Assert.Equal("Turn down Pest?", AnswerMessageBox("OnButtonYes"));
			lock (server.Sync)
			{
				// Accepting makes the friendship two-way; turning Pest down empties the requests
				// and gives Pest no friend.
				Assert.Equal(new[] { asker.UserIdx }, me.Friends);
				Assert.Equal(new[] { me.UserIdx }, asker.Friends);
				Assert.Empty(me.FriendRequests);
				Assert.Empty(pest.Friends);
			}

			// search by name and ask for friendship
			Driver.Field<UIInput>(friends, "_inputSearch").value = "Wander";
			friends.SendMessage("OnSubmitSearchKey");
			var promote = Driver.Field<System.Collections.Generic.List<FriendDetailInfo>>(friends, "_listPromoteFriends");
			Assert.Equal("Wanderer", promote.Single().Info.mNickname);
			Row<UIScrollFriendPromote>(friends, 0).OnClick_Add();
			Assert.Equal("Ask Wanderer to be friends?", AnswerMessageBox("OnButtonYes"));
			lock (server.Sync)
				Assert.Equal(new[] { me.UserIdx }, wanderer.FriendRequests);

			// the friend list: give friendship points, then remove the friend
			friends.SendMessage("OnClick_GameFriend");
			var list = Driver.Field<System.Collections.Generic.List<FriendDetailInfo>>(friends, "_listGameFriends");
			Assert.Equal("Asker", list.Single().Info.mNickname);
			int points = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint;
			Row<UIScrollFriendGame>(friends, 0).OnClick_SendGift();
			// The row's send flag clears once the gift has gone.
			Assert.False(list[0].IsSendGift);
			lock (server.Sync)
			{
				// The sender gains FriendGiftSenderPoints, while the receiver gets a post worth
				// FriendGiftReceiverPoints.
				Assert.Equal(points + GameHandlers.FriendGiftSenderPoints, me.Data.FriendPoint);
				Post gift = asker.Posts.Single();
				Assert.Equal(Post.BoxFriendPoint, gift.Box);
				Assert.Equal(GameHandlers.FriendGiftReceiverPoints, gift.Amount);
			}
			Assert.Equal(points + GameHandlers.FriendGiftSenderPoints, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint);

			Row<UIScrollFriendGame>(friends, 0).OnClick_DeleteFriend();
			Assert.Equal("Remove Asker from your friends?", AnswerMessageBox("OnButtonYes"));
			// The client list empties as soon as the removal is confirmed, without waiting for a
			// refresh.
			Assert.Empty(list);
			lock (server.Sync)
			{
				Assert.Empty(me.Friends);
				Assert.Empty(asker.Friends);
			}
		}
	}

	[Fact]
	public void Chat_SendsALineEntersAChannelAndPollsOtherPlayersLines()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			Account me = Me(server);
			Account other = Other(server, "Chatter");
			string language = LocalizeMgr.Inst.LocalizeLanguage.ToString();
			lock (server.Sync)
				server.Chat.Add(new ChatMessage { Type = (short)eChatType.NOTICE, Seq = 1, UserName = "GM", Message = "Server opens at noon", Language = language });

			UnityEngine.Object.FindObjectOfType<UICityTopMenu>().SendMessage("OnClickChatting");
			UIChat chat = Popup<UIChat>();
			Assert.NotNull(chat);
			Assert.Equal("Channel 1", Driver.Field<UIInput>(chat, "_inputChannel").value);
			var notices = Driver.Field<System.Collections.Generic.List<ChatDetailInfo>>(chat, "_listNoticeDetail");
			Assert.Contains(notices, n => n.Content.EndsWith("[Notice] Server opens at noon"));

			// send a line
			Driver.Field<UIInput>(chat, "_inputChat").value = "Hello city";
			chat.SendMessage("OnSubmit_SendMessage");
			lock (server.Sync)
			{
				ChatMessage line = server.Chat.Last();
				Assert.Equal("Hello city", line.Message);
				Assert.Equal(me.UserIdx, line.UserIdx);
				Assert.Equal((short)eChatType.NORMAL, line.Type);
				Assert.Equal(language, line.Language);
			}

			// move to another channel
			Driver.Field<UIInput>(chat, "_inputChannel").value = "7";
			chat.SendMessage("OnSubmit_EnterChannel");
			Assert.Equal("Channel 7", Driver.Field<UIInput>(chat, "_inputChannel").value);
			lock (server.Sync)
				Assert.Equal(7, me.ChatChannel);

			// another player's line reaches the open chat through the polling
			lock (server.Sync)
				server.Chat.Add(new ChatMessage { Type = (short)eChatType.NORMAL, Seq = server.Chat.Last().Seq + 1, UserIdx = other.UserIdx, UserName = "Chatter", Message = "Hi there", Language = language });
			var lines = Driver.Field<System.Collections.Generic.Dictionary<UIChat.TabType, System.Collections.Generic.List<ChatDetailInfo>>>(chat, "_listChatDetail")[UIChat.TabType.TAB_NORMAL];
			// the chat keeps lines newest first, a long one wrapped over several
			Func<string> text = () => string.Concat(lines.Select(l => l.Content).Reverse());
			// The line only arrives through periodic polling, hence the longer frame limit.
			RunUntil(d, () => text().Contains("Hi there"), 2000);
			Assert.Contains("[u]Chatter[/u]: Hi there", text());
			Assert.Contains(lines, l => l.UserName == "Chatter" && l.UserIdx == other.UserIdx);

			// the line's sender card asks them to be friends
			UIScrollChatLabel row = chat.GetComponentsInChildren<UIScrollChatLabel>().First(r => lines[r.ListItem.Index].UserIdx == other.UserIdx);
			row.OnClick_Label();
			Assert.True(Driver.Field<GameObject>(chat, "_goUserInfo").activeSelf);
			chat.SendMessage("OnClick_RequestFriend");
			Assert.Equal("Send Chatter a friend request?", AnswerMessageBox("OnButtonYes"));
			lock (server.Sync)
				Assert.Equal(new[] { me.UserIdx }, other.FriendRequests);
		}
	}

	[Fact]
	public void Inspect_AFriendsAvatarShowsTheirCharacterAsItPlays()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			Account me = Me(server);
			Account other = Other(server, "Sorceress");
			MakeFriends(server, me, other);
			lock (server.Sync)
			{
				Character c = other.ActiveCharacter;
				c.Level = 12;
				c.Equips.Add(new Equip { Idx = 900, Id = 120011000, InstallPresetId = 0 });
				// The preset's first slot points at the equip with Idx 900, so the shown equip
				// list holds exactly that item.
				other.ActivePreset.Equip[0] = 900;
			}

			RunUntil(d, () => Popup<UICityMenu>() != null);
			Popup<UICityMenu>().SendMessage("OnClick_Menu_Friend");
			RunUntil(d, () => Popup<UIPopupFriends>() != null);
			// the avatar of the friend's row
			Row<UIScrollFriendGame>(Popup<UIPopupFriends>(), 0).OnClick_DetailInfo();
			RunUntil(d, () => Popup<UIPopupUserDetailInfo>() != null);

			UIPopupUserDetailInfo info = Popup<UIPopupUserDetailInfo>();
			OtherUserPresetInfo shown = Driver.Field<OtherUserPresetInfo>(info, "_otherUserPresetInfo");
			Assert.Equal(other.UserIdx, shown.mUserIdx);
			Assert.Equal(102, shown.mCharID);
			Assert.Contains("Sorceress", Driver.Field<UILabel>(info, "_labelNameAndLevel").text);
			Assert.Contains("12", Driver.Field<UILabel>(info, "_labelNameAndLevel").text);
			Assert.Equal(120011000, Driver.Field<System.Collections.Generic.List<EquipItem_Client>>(info, "_otherUserEquipItemClientList").Single().ItemData.Index);
			Assert.Equal(new[] { 2010001, 2020001, 1510001 }, shown.mListSkill);
		}
	}

	/// <summary>
	/// A guest is offered the Hive sign-in instead of invites; the Facebook sign-in is refused by
	/// the Hive stand-in (no Facebook here), so nothing is linked and the sign-in stays offered.
	/// </summary>
	[Fact]
	public void Sns_GuestIsOfferedHiveSignInAndARefusedFacebookSignInLinksNothing()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			Account me = Me(server);
			RunUntil(d, () => Popup<UICityMenu>() != null);
			Popup<UICityMenu>().SendMessage("OnClick_Menu_Friend");
			RunUntil(d, () => Popup<UIPopupFriends>() != null);
			UIPopupFriends friends = Popup<UIPopupFriends>();

			friends.SendMessage("OnClick_SNSFriend");
			// The guest state is what makes the Hive sign-in appear instead of the invites.
			Assert.True(HiveMgr.IsGuest);
			Assert.True(Driver.Field<GameObject>(friends, "_goHiveLogin").activeSelf);
			// no invited-user list is asked for a guest
			Assert.Null(Driver.Field<Res_SNS_Hive_GetInvitedUserList>(friends, "_hiveInvitedUserList"));

			Assert.True(Driver.Field<GameObject>(friends, "_goTabFaceBook").activeSelf);
			friends.SendMessage("OnClick_SNS_FaceBookTab");
			Assert.True(Driver.Field<GameObject>(friends, "_goFaceBookLogin").activeSelf);
			friends.SendMessage("OnClick_SNS_FaceBookLogin");
			// After the refused sign-in the login button stays and the invite panel stays hidden.
			Assert.True(Driver.Field<GameObject>(friends, "_goFaceBookLogin").activeSelf);
			Assert.False(Driver.Field<GameObject>(friends, "_goFaceBookFriendInvite").activeSelf);
			lock (server.Sync)
			{
				// A refused sign-in must leave no Facebook id on the account, neither its own nor
				// an inviter's.
				Assert.Null(me.FacebookId);
				Assert.Null(me.InviterFacebookId);
			}
		}
	}
}
