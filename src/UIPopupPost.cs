/*
 * Runs a mailbox popup with tabs for system gifts, friend-point gifts, gacha gifts, received and
 * sent messages, plus a panel for writing a message to chosen friends. Each tab's posts are
 * fetched from NetModule into a per-tab cache and drawn through _dragPostList, whose row callback
 * binds each row to one PostDetailInfo. Claiming, reading and deleting all call the server, then
 * edit that cache, refresh the scroll view and recount tab badges, which chackPostBadge also
 * pushes to UICityTopMenu. The compose panel loads friends into a per-FriendType cache, keeps
 * selection flags on each entry and sends the selected user indices in one request.
 */
using System.Collections.Generic;
using UnityEngine;

using masquerade_netmodule;

public class UIPopupPost : BasePopup
{
	/// <summary>
	/// refreshPostList casts a TabType to byte as the list type it requests, so these numeric
	/// values (TAB_GIFT = 1 through TAB_MESSAGE_SEND = 5) go to the server as is and reordering
	/// them changes the requests.
	/// </summary>
	public enum TabType
	{
		None = 0,
		TAB_GIFT,
		TAB_FRIENDPOINT,
		TAB_GACHA,
		TAB_MESSAGE_RECV,
		TAB_MESSAGE_SEND,
		TAB_MAKE_MESSAGE
	}

	/// <summary>
	/// OnClick_SelectFriendType casts a dropdown index straight to FriendType, so these values
	/// double as dropdown positions: index 0 is Friend_ALL and index 1 is Friend_GAME.
	/// </summary>
	public enum FriendType
	{
		Friend_ALL = 0,
		Friend_GAME = 1,
		Friend_GUILD = 3,
	}

	private const int _maxCountMakeMessageFriends = 50;

	/// <summary>
	/// String IDs of the friend-type dropdown entries, in dropdown order; Init reads element 0 for
	/// the starting value, so an empty array throws there and Init returns false through its catch.
	/// </summary>
	[SerializeField]
	private int[] _stringID_FriendType;

	[SerializeField]
	private UIDraggableRecyclePanel _dragPostList;
	[SerializeField]
	private UIDraggableRecyclePanel _dragFriendList;

	[SerializeField]
	private UIPanel _panelPostList;
	[SerializeField]
	private UIPanel _panelMakeMessage;

	[SerializeField]
	private GameObject _goSubTitle;
	[SerializeField]
	private UILabel _lblSubTitle;

	[SerializeField]
	private UILabel _lblPostEmpty;

	[SerializeField]
	private UIButton _btnAllRecvPost;

	[SerializeField]
	private GameObject _goMessageRecvSend;

	[SerializeField]
	private NSUIBadgeButton _btnTabGift;
	[SerializeField]
	private NSUIBadgeButton _btnTabFriendPoint;
	[SerializeField]
	private NSUIBadgeButton _btnTabGacha;
	[SerializeField]
	private NSUIBadgeButton _btnTabMessage;

	[SerializeField]
	private UIInput _inputMakeMessageTitle;
	[SerializeField]
	private UIInput _inputMakeMessageContent;

	[SerializeField]
	private UIToggle _toggleAllSelectFriend;
	[SerializeField]
	private UILabel _lblAllSelectFriend;

	[SerializeField]
	private UILabel _lblSelectTotalCount;

	[SerializeField]
	private GameObject _goMessageBox;
	[SerializeField]
	private UILabel _lblMessageBoxTitle;
	[SerializeField]
	private UILabel _lblMessageBoxSender;
	[SerializeField]
	private UILabel _lblMessageBoxContent;

	[SerializeField]
	private TweenAlpha _tweenCheckAction;
	[SerializeField]
	private UILabel _lblCheckAction;

	public UIPopupList PopupListMakeMessageFriendType;

	/// <summary>
	/// Captured in Start and written back by showPanelMakeMessage, so each friend-list rebuild
	/// starts from the same scroll offset.
	/// </summary>
	private Vector3 _dragFriendListOrigPos = Vector3.zero;

	/// <summary>
	/// Handlers index getPostDetailList(_curTabType) with row numbers, so this must name the list
	/// the post scroll view was last built from.
	/// </summary>
	private TabType _curTabType = TabType.TAB_GIFT;
	/// <summary>
	/// Last message sub-tab chosen; OnClick_Message reopens it and showPanelPost picks the subtitle
	/// from it.
	/// </summary>
	private TabType _saveMessageTabType = TabType.TAB_MESSAGE_RECV;

	private FriendType _curFriendType;

	/// <summary>
	/// Display strings parallel to _stringID_FriendType; OnClick_SelectFriendType searches it to
	/// turn the dropdown text back into an index.
	/// </summary>
	private List<string> _stringByFriendType = new List<string>();
	/// <summary>
	/// Post cache keyed by tab; getPostDetailList creates each entry on first use, and the scroll
	/// view, badges and handlers all read these same list instances.
	/// </summary>
	private Dictionary<TabType, List<PostDetailInfo>> _listPostDetail = new Dictionary<TabType, List<PostDetailInfo>>();
	/// <summary>
	/// Friend cache for the compose panel keyed by friend type; each entry carries its own IsSelect
	/// flag, which Submit reads.
	/// </summary>
	private Dictionary<FriendType, List<PostFriendDetailInfo>> _listMakeMessageFriendDetail = new Dictionary<FriendType, List<PostFriendDetailInfo>>();

	/// <summary>
	/// Guard flags: each is set while its handler runs, so a nested call arriving mid-handler
	/// returns at once.
	/// </summary>
	private bool _isOnClick_TabOnPanel = false;
	private bool _isOnClickPostRead = false;
	private bool _isOnClickPostReward = false;

	/// <summary>
	/// Response kept when a gacha claim yields exactly one item and the gacha open popup is shown;
	/// that path does not add the items, and onResultBuyGachaItem adds them from here.
	/// </summary>
	private Res_Post_ReceiveGift _ret_GachaItem = null;

	/// <summary>
	/// Row index stored by onClickBtnDelete for the confirmation callback onDeletePost, which reads
	/// the current tab's list at this index.
	/// </summary>
	private int _deleteIndex = 0;

	private void Start()
	{
		_dragFriendListOrigPos = _dragFriendList.transform.localPosition;
	}

	/// <summary>
	/// The setter folds every value except TAB_MESSAGE_SEND into TAB_MESSAGE_RECV, so assigning
	/// TAB_GIFT stores TAB_MESSAGE_RECV.
	/// </summary>
	private TabType SaveMessageTabType
	{
		get
		{
			return _saveMessageTabType;
		}
		set
		{
			_saveMessageTabType = value;
			if (_saveMessageTabType != TabType.TAB_MESSAGE_SEND)
			{
				_saveMessageTabType = TabType.TAB_MESSAGE_RECV;
			}
		}
	}

	/// <summary>
	/// Drops widget references and nulls each cached entry and list before dropping both
	/// dictionaries.
	/// </summary>
	private void OnDestroy()
	{
		_dragPostList = null;
		_dragFriendList = null;
		
		_panelPostList = null;
		_panelMakeMessage = null;
		
		_goSubTitle = null;
		_lblSubTitle = null;
		
		_lblPostEmpty = null;
		
		_btnAllRecvPost = null;
		
		_goMessageRecvSend = null;
		
		_btnTabGift = null;
		_btnTabFriendPoint = null;
		_btnTabGacha = null;
		_btnTabMessage = null;
		
		_inputMakeMessageTitle = null;
		_inputMakeMessageContent = null;
		
		_toggleAllSelectFriend = null;
		_lblAllSelectFriend = null;
		
		_lblSelectTotalCount = null;
		
		_goMessageBox = null;
		_lblMessageBoxTitle = null;
		_lblMessageBoxSender = null;
		_lblMessageBoxContent = null;
		
		_tweenCheckAction = null;
		_lblCheckAction = null;

		_stringByFriendType = null;
		if (_listPostDetail != null)
		{
			// Keys are copied first because the loop assigns dictionary values, and changing a
			// Dictionary while enumerating its Keys collection can throw.
			List<TabType> listKey = new List<TabType>(_listPostDetail.Keys);
			for (int i = 0; i < listKey.Count; ++i)
			{
				if (_listPostDetail[listKey[i]] != null)
				{
					for (int j = 0; j < _listPostDetail[listKey[i]].Count; ++j)
					{
						_listPostDetail[listKey[i]][j] = null;
					}
					_listPostDetail[listKey[i]] = null;
				}
			}
			listKey = null;
		}
		_listPostDetail = null;
		if (_listMakeMessageFriendDetail != null)
		{
			List<FriendType> listKey = new List<FriendType>(_listMakeMessageFriendDetail.Keys);
			for (int i = 0; i < listKey.Count; ++i)
			{
				if (_listMakeMessageFriendDetail[listKey[i]] != null)
				{
					for (int j = 0; j < _listMakeMessageFriendDetail[listKey[i]].Count; ++j)
					{
						_listMakeMessageFriendDetail[listKey[i]][j] = null;
					}
					_listMakeMessageFriendDetail[listKey[i]] = null;
				}
			}
			listKey = null;
		}
		_listMakeMessageFriendDetail = null;
	}

	/// <summary>
	/// Calls base.Init, resets both inputs, rebuilds the friend-type dropdown, opens the stored tab
	/// and then loads the other tabs so every badge has data; any exception is reported and turns
	/// into false.
	/// </summary>
	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);

		try
		{
			_inputMakeMessageTitle.value = string.Empty;
			// The same placeholder string is compared in OnInput_MakeMessageTitle, so a title left
			// as the placeholder is rejected.
			_inputMakeMessageTitle.defaultText = Singleton<DataMgr>.Inst.GetStringNameData(111234);
			_inputMakeMessageContent.value = string.Empty;
			_inputMakeMessageContent.defaultText = Singleton<DataMgr>.Inst.GetStringNameData(111235);
			
			PopupListMakeMessageFriendType.value = Singleton<DataMgr>.Inst.GetStringNameData(_stringID_FriendType[0]);
			PopupListMakeMessageFriendType.items.Clear();
			for (int i = 0; i < _stringID_FriendType.Length; ++i)
			{
				// Appended in the same order as the dropdown items, which keeps dropdown positions
				// and _stringByFriendType indices aligned.
				_stringByFriendType.Add(Singleton<DataMgr>.Inst.GetStringNameData(_stringID_FriendType[i]));
				PopupListMakeMessageFriendType.items.Add(Singleton<DataMgr>.Inst.GetStringNameData(_stringID_FriendType[i]));
			}
			// showPanelPost returns early when the tab is already current, so _curTabType is reset
			// to None to force the stored tab (TAB_GIFT on first open) to load and draw.
			TabType curTabType = _curTabType;
			_curTabType = TabType.None;
			onClick_TabOnPanel(curTabType);

			// The tab just opened was already fetched by showPanelPost, so only the others are
			// loaded here; e.g. with TAB_GIFT open, friend-point, gacha and received-message lists
			// are fetched. Any failed fetch shows its error and makes Init return false.
			if (_curTabType != TabType.TAB_GIFT && !refreshPostList(TabType.TAB_GIFT))
			{
				return false;
			}
			if (_curTabType != TabType.TAB_FRIENDPOINT && !refreshPostList(TabType.TAB_FRIENDPOINT))
			{
				return false;
			}
			if (_curTabType != TabType.TAB_GACHA && !refreshPostList(TabType.TAB_GACHA))
			{
				return false;
			}
			if (_curTabType != TabType.TAB_MESSAGE_RECV && !refreshPostList(TabType.TAB_MESSAGE_RECV))
			{
				return false;
			}

			updateMakeMessageSelectCountText();
			hideCheckAction();

			return true;
		}
		catch (System.Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
			return false;
		}
	}

	//Override
	public override void OnClick_Exit()
	{
		base.OnClick_Exit();
		// Recounts unread and unclaimed posts on exit and sends the total to UICityTopMenu so the
		// lobby badge matches what was claimed or read here.
		LobbyInfo.General_CityInfo.mNonReadPostCnt = getCountBadge();
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage(typeof(UICityTopMenu).Name, "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);

		//페이지 변경 전 체크.
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckAutoEquipPopup();
	}

	public void OnClick_Gift()
	{
		onClick_TabOnPanel(TabType.TAB_GIFT);
	}

	public void OnClick_FriendPoint()
	{
		onClick_TabOnPanel(TabType.TAB_FRIENDPOINT);
	}

	public void OnClick_Gacha()
	{
		onClick_TabOnPanel(TabType.TAB_GACHA);
	}

	public void OnClick_Message()
	{
		// Reopens whichever message sub-tab was chosen last, TAB_MESSAGE_RECV until one is picked.
		onClick_TabOnPanel(SaveMessageTabType);
	}

	public void OnClick_RecvMessage()
	{
		SaveMessageTabType = TabType.TAB_MESSAGE_RECV;

		onClick_TabOnPanel(TabType.TAB_MESSAGE_RECV);
	}

	public void OnClick_SendMessage()
	{
		SaveMessageTabType = TabType.TAB_MESSAGE_SEND;

		onClick_TabOnPanel(TabType.TAB_MESSAGE_SEND);
	}

	public void OnClick_MakeMessage()
	{
		onClick_TabOnPanel(TabType.TAB_MAKE_MESSAGE);
	}

	/// <summary>
	/// Swaps between the post list panel and the compose panel; only the compose branch sets
	/// _curTabType here, because showPanelPost sets it itself and needs the old value to detect a
	/// repeat click.
	/// </summary>
	private void onClick_TabOnPanel(TabType tabType)
	{
		if (_isOnClick_TabOnPanel) {
			return;
		}
		_isOnClick_TabOnPanel = true;

		_panelPostList.gameObject.SetActive(tabType != TabType.TAB_MAKE_MESSAGE);
		_panelMakeMessage.gameObject.SetActive(tabType == TabType.TAB_MAKE_MESSAGE);

		if (tabType == TabType.TAB_MAKE_MESSAGE)
		{
			_curTabType = tabType;
			showPanelMakeMessage(_curFriendType);
		}
		else
		{
			showPanelPost(tabType);
		}

		_isOnClick_TabOnPanel = false;
	}
		
	/// <summary>
	/// The message flag is read before claiming because a claimed non-message post is removed from
	/// the list, after which index would point at another row.
	/// </summary>
	private void onClickPostRead(int index)
	{
		if (_isOnClickPostRead) {
			return;
		}
		_isOnClickPostRead = true;

		bool isMessage = getPostDetailList(_curTabType)[index].PostInfo.mIsMessage != 0;
		onClickPostReward(index);
		if (isMessage)
		{
			showMessageBox(index);
		}

		_isOnClickPostRead = false;
	}

	/// <summary>
	/// The body is fetched from the server only while Message equals string.Empty and is then
	/// cached on the entry, so reopening the same message makes no request.
	/// </summary>
	private void showMessageBox(int index)
	{
		PostDetailInfo detailInfo = getPostDetailList(_curTabType)[index];
		if (detailInfo.PostInfo.mIsMessage == 0)
		{
			return;
		}
		if (detailInfo.Message == string.Empty)
		{
			Res_Post_Read ret = NetModule.GetReadByPost(detailInfo.PostInfo.mPostIdx);
			if (ret == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				return;
			}
			if (ret.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(ret.mResult, null, false);
				return;
			}
			detailInfo.Message = ret.mMessage;
		}

		_goMessageBox.gameObject.SetActive(true);
		_lblMessageBoxTitle.text = detailInfo.PostInfo.mTitle;
		_lblMessageBoxSender.text = detailInfo.PostInfo.mUserName;
		_lblMessageBoxContent.text = detailInfo.Message;

		// Marks the post read only in the local entry, then redraws the rows and recounts badges
		// from that flag.
		detailInfo.PostInfo.mReadPost = 1;
		_dragPostList.Refresh();
		chackPostBadge(_curTabType);
	}

	public void OnClick_ExitMessageBox()
	{
		_goMessageBox.SetActive(false);
	}

	public void OnClick_AllTakeReward()
	{
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(111241), MODAL_TYPE.YESNO, onAllTakeReward);
	}

	/// <summary>
	/// Walks the current tab from the last row to the first. A -1 from checkRecvRewardByPost skips
	/// that post; a -2 cancels the whole batch with no request. With posts [claimable, taken, over
	/// cap], the walk starts at the over-cap post and returns, so nothing is sent. Otherwise every
	/// collected index goes out in one request.
	/// </summary>
	private void onAllTakeReward(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.YES)
		{
			List<long> listPostIdx = new List<long>();
			for (int i = getPostDetailList(_curTabType).Count - 1; i >= 0; --i)
			{
				long postIdx = checkRecvRewardByPost(getPostDetailList(_curTabType)[i]);
				if (postIdx == -1)
				{
					continue;
				}
				else if (postIdx == -2)
				{
					return;
				}

				listPostIdx.Add(postIdx);
			}
			netModuleRecvRewardByPost(listPostIdx);
		}
	}

	/// <summary>
	/// Posts with nothing to claim (-1) or that would overflow (-2) return here without a request;
	/// the gacha flag is passed only for gacha gifts so the reward step can open the gacha result
	/// view.
	/// </summary>
	private void onClickPostReward(int index)
	{
		PostDetailInfo detailInfo = getPostDetailList(_curTabType)[index];
		long postIdx = checkRecvRewardByPost(detailInfo);
		if (postIdx == -1 || postIdx == -2)
		{
			return;
		}
		if (_isOnClickPostReward) {
			return;
		}
		_isOnClickPostReward = true;

		List<long> listPostIdx = new List<long>();
		listPostIdx.Add(postIdx);
		netModuleRecvRewardByPost(listPostIdx, detailInfo.mGiftType == (int)GIFT_TYPE.GACHA);

		_isOnClickPostReward = false;
	}

	/// <summary>
	/// Returns the post index when it can be claimed, -1 when there is nothing to claim (message
	/// tabs, already taken, or mItemIndex of -1), and -2 when CheckFullGoodsByTakeReward reports
	/// the matching currency full or, for gacha, the inventory is full. TOPAZ and MP gifts are both
	/// checked as REWARDTYPE.TOPAZ.
	/// </summary>
	private long checkRecvRewardByPost(PostDetailInfo detailInfo)
	{
		if (_curTabType == TabType.TAB_MESSAGE_RECV || _curTabType == TabType.TAB_MESSAGE_SEND || _curTabType == TabType.TAB_MAKE_MESSAGE)
		{
			return -1;
		}
		if (detailInfo.mTakeItem != 0)
		{
			return -1;
		}
		if (detailInfo.mItemIndex == -1)
		{
			return -1;
		}

		if (detailInfo.mGiftType == (int)GIFT_TYPE.GOLD && GlobalFunction.CheckFullGoodsByTakeReward(REWARDTYPE.GOLD, detailInfo.mAmount))
		{
			return -2;
		}
		if (detailInfo.mGiftType == (int)GIFT_TYPE.DIA && GlobalFunction.CheckFullGoodsByTakeReward(REWARDTYPE.RUBY, detailInfo.mAmount))
		{
			return -2;
		}
		if (detailInfo.mGiftType == (int)GIFT_TYPE.FRIENDPOINT && GlobalFunction.CheckFullGoodsByTakeReward(REWARDTYPE.FRIENDSHIPPOINT, detailInfo.mAmount))
		{
			return -2;
		}
		if (detailInfo.mGiftType == (int)GIFT_TYPE.STAMINA && GlobalFunction.CheckFullGoodsByTakeReward(REWARDTYPE.ACTIONPOINT, detailInfo.mAmount))
		{
			return -2;
		}
		if ((detailInfo.mGiftType == (int)GIFT_TYPE.TOPAZ || detailInfo.mGiftType == (int)GIFT_TYPE.MP) && GlobalFunction.CheckFullGoodsByTakeReward(REWARDTYPE.TOPAZ, detailInfo.mAmount))
		{
			return -2;
		}
		if (detailInfo.mGiftType == (int)GIFT_TYPE.GACHA && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
		{
			return -2;
		}
		return detailInfo.PostInfo.mPostIdx;
	}

	/// <summary>
	/// Sends one claim request for all given post indices and on success overwrites the five
	/// currency totals with the server's remaining amounts rather than adding to them.
	/// </summary>
	private void netModuleRecvRewardByPost(List<long> listPostIdx, bool isGacha = false)
	{
		Res_Post_ReceiveGift ret = NetModule.ReceiveGiftByPost(listPostIdx);
		if (ret == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}
		if (ret.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(ret.mResult, null, false);
			return;
		}

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = ret.mRemainGold;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = ret.mRemainRuby;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint = ret.mRemainFP;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina = ret.mRemainStamina;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz = ret.mRemainTopaz;

		// The gacha branch counts granted items as the mCnt sums of the three item lists plus one
		// per mNewMask entry; e.g. one equip with mCnt 1 and nothing else gives 1, which opens the
		// single-item gacha popup, while 2 or more adds the items at once and shows a message box.
		if (isGacha && ret.mListGacha_Result.Count > 0)
		{
			int itemCnt = 0;
			for (int i = 0; i < ret.mListAddItem.Count; ++i)
			{
				itemCnt += ret.mListAddItem[i].mCnt;
			}
			for (int i = 0; i < ret.mListAddItem_Jewel.Count; ++i)
			{
				itemCnt += ret.mListAddItem_Jewel[i].mCnt;
			}
			for (int i = 0; i < ret.mListAddItem_Equip.Count; ++i)
			{
				itemCnt += ret.mListAddItem_Equip[i].mCnt;
			}
			for (int i = 0; i < ret.mNewMask.Count; ++i)
			{
				itemCnt += 1;
			}

			if (itemCnt == 1)
			{
				_ret_GachaItem = ret;
				if (ret.mListGacha_Result.Count > 0)
				{
					MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(typeof(UIPopupShopGachaItemOpen).Name, new object[] { gameObject, true, null, 0, createRes_Shop_BuyGachaItem(ret), true });
				}
			}
			else
			{
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem(ret.mItemVersion, ret.mListAddItem_Equip, ret.mListAddItem, ret.mNewMask);
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(27122), MODAL_TYPE.OK);
			}
		}
		else
		{
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem(ret.mItemVersion, ret.mListAddItem_Equip, ret.mListAddItem, ret.mNewMask);
		}

		// Each claimed post is looked up by index in the current tab and marked taken; non-message
		// posts are then removed, while messages stay listed.
		for (int i = 0; i < listPostIdx.Count; ++i)
		{ 
			PostDetailInfo detailInfo = getPostDetailList(_curTabType).Find(data => data.PostInfo.mPostIdx == listPostIdx[i]);
			detailInfo.mTakeItem = 1;
			if (detailInfo.PostInfo.mIsMessage == 0)
			{
				deletePostSlot(detailInfo.PostInfo.mPostIdx);
			}
		}
		_dragPostList.Refresh();
		chackPostBadge(_curTabType);

		checkBtnAllRecvReward();

		// Plays the confirmation tween from its start; EventDelegate.Add with oneShot true removes
		// hideCheckAction after it fires once, so repeated claims do not stack callbacks.
		_lblCheckAction.text = Singleton<DataMgr>.Inst.GetStringNameData(111210);
		_tweenCheckAction.gameObject.SetActive(true);
		_tweenCheckAction.enabled = true;
		_tweenCheckAction.ResetToBeginning();
		EventDelegate.Add(_tweenCheckAction.onFinished, hideCheckAction, true);
	}

	/// <summary>
	/// Copies the claim response into the shop response shape the gacha open popup takes; the item
	/// lists are the same references, not copies, and mNewMask is not carried over.
	/// </summary>
	private Res_Shop_BuyGachaItem createRes_Shop_BuyGachaItem(Res_Post_ReceiveGift ret)
	{
		return new Res_Shop_BuyGachaItem()
		{
			mRemainRuby = ret.mRemainRuby,
			mRemainGold = ret.mRemainGold,
			mRemainFP = ret.mRemainFP,
			mRemainTopaz = ret.mRemainTopaz,
			mRemainStamina = ret.mRemainStamina,
			mItemVersion = ret.mItemVersion,
			mListAddItem = ret.mListAddItem,
			mListAddItem_Jewel = ret.mListAddItem_Jewel,
			mListAddItem_Equip = ret.mListAddItem_Equip,
			mListGacha_Result = ret.mListGacha_Result
		};
	}

	/// <summary>
	/// Adds the items held from the single-item gacha path; does nothing when no such response is
	/// stored.
	/// </summary>
	private void onResultBuyGachaItem()
	{
		if (_ret_GachaItem == null)
		{
			return;
		}

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem(_ret_GachaItem.mItemVersion, _ret_GachaItem.mListAddItem_Equip, _ret_GachaItem.mListAddItem, _ret_GachaItem.mNewMask);
	}

	private void hideCheckAction()
	{
		_tweenCheckAction.gameObject.SetActive(false);
	}

	/// <summary>
	/// Stores the row index and asks for confirmation; onDeletePost acts on the answer.
	/// </summary>
	private void onClickBtnDelete(int index)
	{
		_deleteIndex = index;
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(111236), MODAL_TYPE.YESNO, onDeletePost);
	}

	private void onDeletePost(MSGBOX_RESULT result)
	{
		// The entry is read before the answer is checked, so _deleteIndex must still be a valid
		// row even when the user says no.
		PostDetailInfo detailInfo = getPostDetailList(_curTabType)[_deleteIndex];
		if (result != MSGBOX_RESULT.YES)
		{
			return;
		}

		Res_Post_Delete ret = NetModule.GetDeleteByPost(detailInfo.PostInfo.mPostIdx);
		if (ret == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}
		if (ret.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(ret.mResult, null, false);
			return;
		}
		// Removed locally only after the server confirms the delete.
		deletePostSlot(detailInfo.PostInfo.mPostIdx);
	}

	/// <summary>
	/// Removes the row from the local list without any server request.
	/// </summary>
	private void onClickDeletePostByTimeEnd(int index)
	{
		PostDetailInfo detailInfo = getPostDetailList(_curTabType)[index];
		deletePostSlot(detailInfo.PostInfo.mPostIdx);
	}

	/// <summary>
	/// Looks the post up by index rather than by row, so it still finds the right entry after
	/// earlier removals have shifted rows.
	/// </summary>
	private void deletePostSlot(long postIdx)
	{
		PostDetailInfo detailInfo = getPostDetailList(_curTabType).Find(data => data.PostInfo.mPostIdx == postIdx);
		getPostDetailList(_curTabType).Remove(detailInfo);

		_dragPostList.Refresh();
		chackPostBadge(_curTabType);
	}

	/// <summary>
	/// Repeated selection of the current tab returns without refetching. The list is cleared before
	/// fetching, so a failed fetch leaves it empty and shows the empty label.
	/// </summary>
	private void showPanelPost(TabType tabType)
	{
		if (_curTabType == tabType)
		{
			return;
		}
		_curTabType = tabType;

		refreshPostList(_curTabType);
		_lblPostEmpty.gameObject.SetActive(getPostDetailList(_curTabType).Count <= 0);

		_goSubTitle.SetActive(tabType == TabType.TAB_MESSAGE_RECV || tabType == TabType.TAB_MESSAGE_SEND);
		_lblSubTitle.text = Singleton<DataMgr>.Inst.GetStringNameData(SaveMessageTabType == TabType.TAB_MESSAGE_RECV ? 111216 : 111217);

		_goMessageRecvSend.SetActive(tabType == TabType.TAB_MESSAGE_RECV || tabType == TabType.TAB_MESSAGE_SEND);

		checkBtnAllRecvReward();

		// The scroll view is rebuilt with the new count after the list is filled; building it
		// earlier would draw a stale count.
		_dragPostList.Init(getPostDetailList(_curTabType).Count, delegate_PostItem, null);
	}

	/// <summary>
	/// Rows whose index is past the end of the list are hidden, which is how rows vanish after a
	/// delete or claim followed by Refresh.
	/// </summary>
	private void delegate_PostItem(UIListItem item, int index)
	{
		if (index >= getPostDetailList(_curTabType).Count)
		{
			item.Target.gameObject.SetActive(false);
			return;
		}

		UIScrollPostContent scrollPostContent = item.Target.GetComponent<UIScrollPostContent>();
		if (scrollPostContent == null)
		{
			return;
		}
		scrollPostContent.gameObject.SetActive(true);

		scrollPostContent.Init(base.gameObject, getPostDetailList(_curTabType)[index]);
	}

	/// <summary>
	/// Clears this tab's cache, then rebuilds it from the server. On a null or failed response it
	/// returns false with the cache left empty. Tab types with no case here (None,
	/// TAB_MAKE_MESSAGE) are only cleared and recounted.
	/// </summary>
	private bool refreshPostList(TabType tabType)
	{
		getPostDetailList(tabType).Clear();
		switch (tabType)
		{
		case TabType.TAB_GIFT:
		case TabType.TAB_FRIENDPOINT:
		case TabType.TAB_GACHA:
			{
				Res_Post_GetListSystem ret = NetModule.GetListSystemByPost((byte)tabType);
				if (ret == null)
				{
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
					return false;
				}
				if (ret.mResult != 0)
				{
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(ret.mResult, null, false);
					return false;
				}
				for (int i = 0; i < ret.mListPost.Count; ++i)
				{
					PostDetailInfo detailInfo = new PostDetailInfo();
					detailInfo.PostInfo = ret.mListPost[i];

					Post_SystemGift systemGiftData = ret.mListPost[i];
					detailInfo.mGiftType = ret.mListPost[i].mGiftType;
					detailInfo.mItemIndex = ret.mListPost[i].mItemIndex;
					detailInfo.mAmount = ret.mListPost[i].mAmount;
					detailInfo.mTakeItem = ret.mListPost[i].mTakeItem;

					// A sender index above 100 is treated as a player and the class is read from
					// the PC data for mCharID; any other value is used as a string ID for the
					// sender name, with badge 1000 and no class.
					if (ret.mListPost[i].mUserIdx > 100)
					{
						detailInfo.CharClass = Singleton<DataMgr>.Inst.GetPCData(detailInfo.PostInfo.mCharID).CharacterClass;
					}
					else
					{
						detailInfo.PostInfo.mUserName = Singleton<DataMgr>.Inst.GetStringNameData((int)ret.mListPost[i].mUserIdx);
						detailInfo.PostInfo.mBadgeID = 1000;
						detailInfo.CharClass = CHARACTERCLASS.NONE;
					}

					// A title string ID builds the title from that template; mTitle, when not
					// empty, is split on commas into format arguments, e.g. "5,10" fills {0} with
					// "5" and {1} with "10". A missing template only logs a warning and keeps the
					// title as received.
					if (systemGiftData.mTitleStringID != 0)
					{
						if (!string.IsNullOrEmpty(Singleton<DataMgr>.Inst.GetStringNameData(systemGiftData.mTitleStringID)))
						{
							if (systemGiftData.mTitle != string.Empty)
							{
								string[] param = systemGiftData.mTitle.Split(',');
								
								// For these two title IDs the first argument is taken from a
								// string ID parsed from that argument; int.Parse throws when it
								// is not a number, and Init then returns false.
								if (param.Length >= 1 && (systemGiftData.mTitleStringID == 102294 || systemGiftData.mTitleStringID == 102316))
								{
									string str = Singleton<DataMgr>.Inst.GetStringNameData(int.Parse(param[0]));
									if (!string.IsNullOrEmpty(str))
									{
										param[0] = str;
									}
								}
								else
								{
									// For this title ID the first argument is an item ID and is
									// replaced by that item's name when item data exists;
									// otherwise the raw text stays.
									if(param.Length >= 1 && systemGiftData.mTitleStringID == 310917) {
										ItemBaseData info = Singleton<DataMgr>.Inst.GetItemData(int.Parse(param[0]));
										if(info != null) {
											param[0] = Singleton<DataMgr>.Inst.GetStringNameData(info.StringIndex);
										}
									}
								}

								// The string array binds as the params argument list, so a
								// template with more placeholders than arguments throws
								// FormatException.
								detailInfo.PostInfo.mTitle = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(systemGiftData.mTitleStringID), param);
							}
							else
							{
								detailInfo.PostInfo.mTitle = Singleton<DataMgr>.Inst.GetStringNameData(systemGiftData.mTitleStringID);
							}
						}
						else
						{
							Debug.LogWarning("##[Warning] [index : " + i + "][tabType : " + tabType + "] StringID : " + systemGiftData.mTitleStringID);
						}
					}

					getPostDetailList(tabType).Add(detailInfo);
				}
				break;
			}
		case TabType.TAB_MESSAGE_RECV:
		case TabType.TAB_MESSAGE_SEND:
			{
				// User messages carry no gift, so the gift fields are zeroed;
				// checkRecvRewardByPost already returns -1 on message tabs.
				Res_Post_GetListUser ret = NetModule.GetListUserByPost((byte)tabType);
				if (ret == null)
				{
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
					return false;
				}
				if (ret.mResult != 0)
				{
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(ret.mResult, null, false);
					return false;
				}
				for (int i = 0; i < ret.mListPost.Count; ++i)
				{
					PostDetailInfo detailInfo = new PostDetailInfo();
					detailInfo.PostInfo = ret.mListPost[i];
					detailInfo.mGiftType = 0;
					detailInfo.mItemIndex = 0;
					detailInfo.mAmount = 0;
					detailInfo.mTakeItem = 0;
					detailInfo.CharClass = Singleton<DataMgr>.Inst.GetPCData(detailInfo.PostInfo.mCharID).CharacterClass;

					getPostDetailList(tabType).Add(detailInfo);
				}
				break;
			}
		}
		chackPostBadge(tabType);
		return true;
	}

	/// <summary>
	/// Creates an empty list for a tab on first request, so callers never get null and Clear or Add
	/// always act on the cached instance.
	/// </summary>
	private List<PostDetailInfo> getPostDetailList(TabType type)
	{
		if (_listPostDetail.ContainsKey(type))
		{
			return _listPostDetail[type];
		}
		List<PostDetailInfo> postDetail = new List<PostDetailInfo>();
		_listPostDetail.Add(type, postDetail);
		return _listPostDetail[type];
	}

	/// <summary>
	/// The select-all toggle appears only for GAME and GUILD types, each with its own label; for
	/// ALL the label is left as is but hidden with the toggle.
	/// </summary>
	private void initMakeMessage(FriendType friendType)
	{
		_toggleAllSelectFriend.gameObject.SetActive(friendType == FriendType.Friend_GAME || friendType == FriendType.Friend_GUILD);
		if (friendType == FriendType.Friend_GAME)
		{
			_lblAllSelectFriend.text = Singleton<DataMgr>.Inst.GetStringNameData(111225);
		}
		else if (friendType == FriendType.Friend_GUILD)
		{
			_lblAllSelectFriend.text = Singleton<DataMgr>.Inst.GetStringNameData(111224);
		} 
		
		_lblPostEmpty.gameObject.SetActive(false);
	}

	private List<PostFriendDetailInfo> getListFriendDetail(FriendType friendType)
	{
		if (_listMakeMessageFriendDetail.ContainsKey(friendType))
		{
			return _listMakeMessageFriendDetail[friendType];
		}
		List<PostFriendDetailInfo> listFriendDetail = new List<PostFriendDetailInfo>();
		_listMakeMessageFriendDetail.Add(friendType, listFriendDetail);
		return _listMakeMessageFriendDetail[friendType];
	}

	/// <summary>
	/// Sets the toggle and every friend's flag in the given type's list to the same value.
	/// </summary>
	private void setAllSelectFriendList(FriendType friendType, bool toggleValue)
	{
		_toggleAllSelectFriend.value = toggleValue;
		for (int i = 0; i < getListFriendDetail(friendType).Count; ++i)
		{
			getListFriendDetail(friendType)[i].IsSelect = toggleValue;
		}
	}

	/// <summary>
	/// Clears selection on the previous type before switching, so picks never carry across types.
	/// _curFriendType must be set before refreshFriendList, whose sort reads _curFriendType rather
	/// than its argument.
	/// </summary>
	private void showPanelMakeMessage(FriendType friendType)
	{
		setAllSelectFriendList(_curFriendType, false);

		_curFriendType = friendType;
		initMakeMessage(_curFriendType);
		refreshFriendList(_curFriendType);
		_dragFriendList.Init(getListFriendDetail(_curFriendType).Count, delegate_MakeMessageFriendItem, null);
		_dragFriendList.transform.localPosition = _dragFriendListOrigPos;
		updateMakeMessageSelectCountText();
	}

	/// <summary>
	/// Passes the stored IsSelect so a recycled row shows the right selection state for its entry.
	/// </summary>
	private void delegate_MakeMessageFriendItem(UIListItem item, int index)
	{
		if (index >= getListFriendDetail(_curFriendType).Count)
		{
			item.Target.gameObject.SetActive(false);
			return;
		}
		
		UIScrollPostUserInfo scrollPostUserInfo = item.Target.GetComponent<UIScrollPostUserInfo>();
		if (scrollPostUserInfo == null)
		{
			return;
		}
		scrollPostUserInfo.gameObject.SetActive(true);

		PostFriendDetailInfo data = getListFriendDetail(_curFriendType)[index];

		masquerade_netmodule.UserInfo userInfo = data.UserInfo;
		scrollPostUserInfo.Init(this, userInfo, data.CharClass, data.IsSelect);
	}

	public void OnChange_MessageContent()
	{
		// Clears the line limit of the content label once the text changes.
		if (_inputMakeMessageContent != null && _inputMakeMessageContent.label != null && _inputMakeMessageContent.label.maxLineCount != 0)
		{
			_inputMakeMessageContent.label.maxLineCount = 0;
		}
	}

	public void OnClick_SelectFriendType()
	{
		// Matches by Contains, first match winning; with entries "All friends" and "Game friends",
		// a value of "friends" resolves to index 0. The index is then cast to FriendType.
		int selectIndex = _stringByFriendType.FindIndex(data => data.Contains(PopupListMakeMessageFriendType.value));
		if (selectIndex == -1)
		{
			return;
		}
		showPanelMakeMessage((FriendType)selectIndex);
	}

	public void OnClick_AllSelect(bool val)
	{
		setAllSelectFriendList(_curFriendType, val);
		_dragFriendList.Refresh();
		updateMakeMessageSelectCountText();
	}

	public void OnClick_FriendSlot(UIScrollPostUserInfo info)
	{
		// Toggles the entry behind the clicked row and updates that row directly instead of
		// refreshing the whole list.
		PostFriendDetailInfo data = getListFriendDetail(_curFriendType)[info.ListItem.Index];
		data.IsSelect = !data.IsSelect;
		info.OnSelectFriend(data.IsSelect);
		updateMakeMessageSelectCountText();
	}

	private void updateMakeMessageSelectCountText()
	{
		// Label is empty when nothing is selected; otherwise the format string gets the count,
		// e.g. 3.
		int selectCount = getListFriendDetail(_curFriendType).FindAll(data => data.IsSelect == true).Count;
		_lblSelectTotalCount.text = selectCount > 0 ? string.Format(Singleton<DataMgr>.Inst.GetStringNameData(111226), selectCount) : string.Empty;
	}

	public void OnInput_MakeMessageTitle(ref bool isOK)
	{
		// Rejects a title equal to the placeholder or whose length is outside 2 to 20; e.g. 1
		// character fails, 20 passes, 21 fails.
		if (_inputMakeMessageTitle.value.Equals(Singleton<DataMgr>.Inst.GetStringNameData(111234)) || _inputMakeMessageTitle.value.Length < 2 || 20 < _inputMakeMessageTitle.value.Length)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Text.Str(Singleton<DataMgr>.Inst.GetStringNameData(111234)), MODAL_TYPE.OK);
			isOK = false;
		}
		else
		{
			isOK = true;
		}
	}

	public void OnInput_MakeMessageContent(ref bool isOK)
	{
		// Same rule for the message body with a 2 to 200 character range.
		if (_inputMakeMessageContent.value.Equals(Singleton<DataMgr>.Inst.GetStringNameData(111235)) || _inputMakeMessageContent.value.Length < 2 || 200 < _inputMakeMessageContent.value.Length)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Text.Str(Singleton<DataMgr>.Inst.GetStringNameData(111235)), MODAL_TYPE.OK);
			isOK = false;
		}
		else
		{
			isOK = true;
		}
	}

	private bool _isOnClick_Submit = false;
	/// <summary>
	/// Checks run in order (at least one friend selected, valid title, valid body) before the guard
	/// is taken. Selected user indices are collected in list order and sent in one request; the
	/// guard is released on every exit, and on success the confirmation tween plays while the
	/// inputs keep their text.
	/// </summary>
	public void OnClick_Submit()
	{
		if (getListFriendDetail(_curFriendType).FindAll(data => data.IsSelect == true).Count == 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(111232), MODAL_TYPE.OK);
			return;
		}

		bool isOK = false;
		OnInput_MakeMessageTitle(ref isOK);
		if (!isOK)
		{
			return;
		}
		OnInput_MakeMessageContent(ref isOK);
		if (!isOK)
		{
			return;
		}
		if (_isOnClick_Submit) {
			return;
		}
		_isOnClick_Submit = true;

		List<long> listUserIdx = new List<long>();
		for (int i = 0; i < getListFriendDetail(_curFriendType).Count; ++i)
		{
			if (!getListFriendDetail(_curFriendType)[i].IsSelect)
			{
				continue;
			}
			listUserIdx.Add(getListFriendDetail(_curFriendType)[i].UserInfo.mUserIdx);
		}

		Res_Post_Send ret = NetModule.SendByPost(new Req_Post_Send() { mTitle = _inputMakeMessageTitle.value, mMessage = _inputMakeMessageContent.value, mReceiverUserList = listUserIdx});
		if (ret == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			_isOnClick_Submit = false;
			return;
		}
		if (ret.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(ret.mResult, null, false);
			_isOnClick_Submit = false;
			return;
		}

		_isOnClick_Submit = false;
		_tweenCheckAction.gameObject.SetActive(true);
		_tweenCheckAction.enabled = true;
		_tweenCheckAction.ResetToBeginning();
		EventDelegate.Add(_tweenCheckAction.onFinished, hideCheckAction, true);
		_lblCheckAction.text = Singleton<DataMgr>.Inst.GetStringNameData(111242);
	}

	/// <summary>
	/// Makes one friend-link request whatever the friend type; users already in the list by
	/// mUserIdx are skipped, so a repeated user from the server appears once. The class comes from
	/// mUsingCharacterID. On failure the error is shown and the list stays as it was.
	/// </summary>
	private void netModuleGetFriendList(FriendType friendType)
	{
		masquerade_netmodule.Res_Friend_GetLinkList ret = NetModule.Friend_GetLinkList();

		if (ret == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}
		if (ret.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(ret.mResult, null, false);
			return;
		}

		for (int i = 0; i < ret.mListUserInfo.Count; ++i)
		{
			if (getListFriendDetail(friendType).Exists(data => data.UserInfo.mUserIdx == ret.mListUserInfo[i].mUserIdx))
			{
				continue;
			}
			PostFriendDetailInfo friendDetailInfo = new PostFriendDetailInfo();
			friendDetailInfo.UserInfo = ret.mListUserInfo[i];
			friendDetailInfo.CharClass = Singleton<DataMgr>.Inst.GetPCData(friendDetailInfo.UserInfo.mUsingCharacterID).CharacterClass;
			
			getListFriendDetail(friendType).Add(friendDetailInfo);
		}
	}

	/// <summary>
	/// Clears the list, then loads only for Friend_ALL and Friend_GAME, so any other type stays
	/// empty.
	/// </summary>
	private void refreshFriendList(FriendType friendType)
	{
		getListFriendDetail(friendType).Clear();

		switch (friendType)
		{
		case FriendType.Friend_ALL:
			{
				netModuleGetFriendList(friendType);

				break;
			}
		case FriendType.Friend_GAME:
			{
				netModuleGetFriendList(friendType);

				break;
			}
		}

		// Orders by level, highest first, then by nickname ascending with null names first; levels
		// 30, 45, 30 named "b", "x", "a" sort as 45 "x", 30 "a", 30 "b".
		getListFriendDetail(_curFriendType).Sort((a, b) => 
		{
			if (a.UserInfo.mLevel > b.UserInfo.mLevel)
			{
				return -1;
			}
			else if (a.UserInfo.mLevel == b.UserInfo.mLevel)
			{
				if (a.UserInfo.mNickname == null && b.UserInfo.mNickname == null)
				{
					return 0;	
				}
				if (a.UserInfo.mNickname == null)
				{
					return -1;	
				}
				if (b.UserInfo.mNickname == null)
				{
					return 1;	
				}

				return a.UserInfo.mNickname.CompareTo(b.UserInfo.mNickname);
			}
			else
			{
				return 1;
			}
		}); 
	}

	/// <summary>
	/// Gift badge counts posts that are unclaimed or unread; friend-point and gacha badges count
	/// every post still listed, since claimed ones are removed; the message badge counts unread
	/// received posts even when called for the sent tab. The total then goes to LobbyInfo and the
	/// top menu.
	/// </summary>
	private void chackPostBadge(TabType tabType)
	{
		switch (tabType)
		{
		case TabType.TAB_GIFT:
			{
				int count = 0;
				for (int i = 0; i < getPostDetailList(TabType.TAB_GIFT).Count; ++i)
				{
					PostDetailInfo detailInfo = getPostDetailList(TabType.TAB_GIFT)[i];
					// E.g. three gifts: claimed and read, claimed but unread, unclaimed but read;
					// this counts 2.
					if (detailInfo.mTakeItem == 0 || detailInfo.PostInfo.mReadPost == 0)
					{
						count ++;
					}
				}
				_btnTabGift.SetBadgeCount(count);

				break;
			}
		case TabType.TAB_FRIENDPOINT:
			{
				_btnTabFriendPoint.SetBadgeCount(getPostDetailList(TabType.TAB_FRIENDPOINT).Count);

				break;
			}
		case TabType.TAB_GACHA:
			{
				_btnTabGacha.SetBadgeCount(getPostDetailList(TabType.TAB_GACHA).Count);

				break;
			}
		case TabType.TAB_MESSAGE_RECV:
		case TabType.TAB_MESSAGE_SEND:
			{
				int count = 0;		
				for (int i = 0; i < getPostDetailList(TabType.TAB_MESSAGE_RECV).Count; ++i)
				{
					if (getPostDetailList(TabType.TAB_MESSAGE_RECV)[i].PostInfo.mReadPost == 0)
					{
						count ++;
					}
				}
				_btnTabMessage.SetBadgeCount(count);

				break;
			}
		}

		LobbyInfo.General_CityInfo.mNonReadPostCnt = getCountBadge();
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage(typeof(UICityTopMenu).Name, "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);
	}

	/// <summary>
	/// Sums the same per-tab rules chackPostBadge uses; sent messages never add to the total.
	/// </summary>
	private int getCountBadge()
	{
		int count = 0;
		for (int i = 0; i < getPostDetailList(TabType.TAB_GIFT).Count; ++i)
		{
			PostDetailInfo detailInfo = getPostDetailList(TabType.TAB_GIFT)[i];
			if (detailInfo.mTakeItem == 0 || detailInfo.PostInfo.mReadPost == 0)
			{
				count ++;
			}
		}

		if (getPostDetailList(TabType.TAB_FRIENDPOINT).Count > 0)
		{
			count += getPostDetailList(TabType.TAB_FRIENDPOINT).Count;
		}
		if (getPostDetailList(TabType.TAB_GACHA).Count > 0)
		{
			count += getPostDetailList(TabType.TAB_GACHA).Count;
		}

		for (int i = 0; i < getPostDetailList(TabType.TAB_MESSAGE_RECV).Count; ++i)
		{
			if (getPostDetailList(TabType.TAB_MESSAGE_RECV)[i].PostInfo.mReadPost == 0)
			{
				count ++;
			}
		}
				
		return count;
	}

	/// <summary>
	/// The claim-all button is hidden on gacha, message and compose tabs; onAllTakeReward never
	/// passes the gacha flag. On gift and friend-point tabs it shows when any post has mTakeItem
	/// equal to 0.
	/// </summary>
	private void checkBtnAllRecvReward()
	{
		if (_curTabType == TabType.TAB_GACHA || _curTabType == TabType.TAB_MESSAGE_RECV || _curTabType == TabType.TAB_MESSAGE_SEND || _curTabType == TabType.TAB_MAKE_MESSAGE)
		{
			_btnAllRecvPost.gameObject.SetActive(false);
			return;
		}
		_btnAllRecvPost.gameObject.SetActive(false);
		for (int i = 0; i < getPostDetailList(_curTabType).Count; ++i)
		{
			if (getPostDetailList(_curTabType)[i].mTakeItem != 0)
			{
				continue;
			}
			_btnAllRecvPost.gameObject.SetActive(true);
			return;
		}
	}
}
