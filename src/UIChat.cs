/*
 * Runs an in-game chat window with three tabs (normal, guild and whisper), plus a notice strip, a
 * channel field, a user popup and a language picker. Incoming ChatInfo batches are queued by
 * GetMessageByNetModule and drained frame by frame by processCheckMessageList into
 * processGetMessageByNetModule. That method turns each message into one or more wrapped,
 * colour-tagged ChatDetailInfo lines, keeping the newest line at index 0 of per-tab lists. The
 * recycle panels pull from those lists through delegate_ChatItem and delegate_NoticeItem, which
 * read whichever tab _curTabType names. Outgoing text goes through rate and repeat limits before
 * sendMessageByNetModule. The chosen languages are kept in PlayerPrefs and fill the language list
 * of the one Req_Chat_GetMessage object that GetReq_Chat_GetMessage hands out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using masquerade_netmodule;

//-------------------------------------------------------------------
public class UIChat : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs key for the enabled chat languages, stored as SystemLanguage names each followed
	/// by a comma, for example "Korean,English,".
	/// </summary>
	private const string KEY_MULTI_LANGUAGE = "Key_Multi_Language";

	/// <summary>
	/// Each value is a single bit, and sendMessageByNetModule casts it to byte as mType, so the
	/// server receives 2, 4 or 8. None is only assigned briefly in ShowChat and has no list in
	/// _listChatDetail.
	/// </summary>
	public enum TabType
	{
		None = 0,
		TAB_NORMAL      = (1 << 1),					// 일반
		TAB_GUILD       = (1 << 2),					// 길드 또는 팀
		TAB_WHISPER     = (1 << 3),					// 귓속말
	}

	[SerializeField] UIDraggableRecyclePanelExtensions _draggablePanelNotice;	// 공지
	[SerializeField] UIDraggableRecyclePanelExtensions _draggablePanelChat;		// 대화목록
	[SerializeField] UIToggle _uiToggleNormal;									// 일반 탭 On_Off
	[SerializeField] UIToggle _uiToggleGuild;									// 길드 탭 On_Off
	[SerializeField] UIToggle _uiToggleWhisper;									// 귓속말 탭 On_Off
	[SerializeField] NSUIBadgeButton _uiBadgeButtonGuild;						// 길드 채팅 버튼에 뱃지 이미지 활성/비활성
	[SerializeField] NSUIBadgeButton _uiBadgeButtonWhisper;						// 귓속말 채팅 버튼에 뱃지 이미지 활성/비활성
	[SerializeField] UIInput _inputChannel;										// 채널
	[SerializeField] UIInput _inputChat;										// 대화 입력
	[SerializeField] UIInput _inputWhisperUser;									// 귓속말 입력
	[SerializeField] UILabel _lblStateSymbol;									// 일반 or 길드 심볼
	[SerializeField] GameObject _goStateSymbol;									// 길드 심볼 활성/비활성
	[SerializeField] GameObject _goUserInfo;									// 유저 정보 활성/비활성
	[SerializeField] UISprite _sprCharClass;									// 클래스 이미지
	[SerializeField] UISprite _sprCharClassFrame;								// 클래스 이미지 프레임
	[SerializeField] UILabel _lblNickName;										// 유저 닉네임
	[SerializeField] UILabel _lblGuildName;										// 유저 길드명

	// 라벨 길이 계산용
	private UILabel _lblTemp;

	/// <summary>
	/// Chooses both the list the chat panel displays and the mType sent with outgoing messages; it
	/// must always be a key that Awake added to _listChatDetail.
	/// </summary>
	private TabType _curTabType = TabType.TAB_NORMAL;							// 현재 일반 or 길드 or 귓속말(탭)
	/// <summary>
	/// Zero means no channel is known yet, so ShowChat asks the server for one; it stays zero after
	/// a failed request, so the next ShowChat retries.
	/// </summary>
	private long _curChannelID = 0;
	/// <summary>
	/// Set by ShowChat and invoked with true by OnClick_Exit before the window deactivates.
	/// </summary>
	private DelegateBool _deleFinish = null;

	/// <summary>
	/// Time.time of the last send that passed every check; OnSubmit_SendMessage compares it with
	/// the CHAT_INPUT_LIMIT_TIME formula value.
	/// </summary>
	private float _saveTimeSendMessage;
	/// <summary>
	/// Sliding window of recent send times, created on first use in OnSubmit_SendMessage and capped
	/// through the CHAT_BAN_LIMIT_COUNTPERSEC formula.
	/// </summary>
	private List<float> _listSendMessageTime;
	/// <summary>
	/// Counts back-to-back submissions equal to _oldMessage and resets to 0 when the text differs
	/// or a block starts.
	/// </summary>
	private int _repeatMessageCount;

	/// <summary>
	/// Maximum stored entries per tab; once a tab's list reaches it, insertListChatDetail removes
	/// the last (oldest) entry before adding new lines.
	/// </summary>
	[SerializeField] private int _saveLineCount = 1000;
	/// <summary>
	/// Index 0 holds the newest notice, because every insert goes to the front.
	/// </summary>
	private List<ChatDetailInfo> _listNoticeDetail = new List<ChatDetailInfo>() ;							// _draggablePanelNotice 리스트
	/// <summary>
	/// Awake adds the three tab keys; indexing with any other TabType throws KeyNotFoundException.
	/// </summary>
	private Dictionary<TabType, List<ChatDetailInfo>> _listChatDetail = new Dictionary<TabType, List<ChatDetailInfo>>();	// _draggablePanelChat 탭별 리스트

	public float IntervalChatUpdate = 2.0f;

	public TabType CurTabType
	{
		get
		{
			return _curTabType;
		}
	}

	/// <summary>
	/// Drops the inspector references and both list containers as the component is destroyed.
	/// </summary>
	void OnDestroy()
	{
		_draggablePanelNotice = null;
		_draggablePanelChat = null;
		_uiToggleNormal = null;
		_uiToggleGuild = null;
		_uiToggleWhisper = null;
		_uiBadgeButtonGuild = null;
		_uiBadgeButtonWhisper = null;
		_inputChannel = null;
		_inputChat = null;
		_inputWhisperUser = null;
		_lblStateSymbol = null;
		_goStateSymbol = null;
		_goUserInfo = null;
		_sprCharClass = null;
		_lblNickName = null;
		_lblGuildName = null;
		
		if( _listNoticeDetail != null)
		{
			for(int i=0; i<_listNoticeDetail.Count; ++i)
			{
				_listNoticeDetail[i] = null;
			}
		}
		_listNoticeDetail = null;
		_listChatDetail = null;

		_lblTemp = null;
	}

	/// <summary>
	/// Coroutines stop when the object is disabled, so messages queued while hidden are drained
	/// again here on re-enable.
	/// </summary>
	void OnEnable()
	{
		if( _listChatInfo.Count > 0)
		{
			StartCoroutine(processCheckMessageList());
		}
	}

	/// <summary>
	/// Unity halts the batch coroutine on disable without running its final line, so clearing the
	/// handle here lets processCheckMessageList start a new batch later instead of waiting forever
	/// on a stale one.
	/// </summary>
	void OnDisable()
	{
		_processGetMessageByNetModule = null;
	}

	/// <summary>
	/// The three tab lists must exist before ShowChat or any incoming message indexes them; the
	/// hidden measuring label is created here as well.
	/// </summary>
	void Awake()
	{
		List<ChatDetailInfo> listChatInfo_0 = new List<ChatDetailInfo>() ;							// _tabType == TAB_NORMAL의 _draggablePanelChat 리스트
		_listChatDetail.Add(TabType.TAB_NORMAL, listChatInfo_0);

		List<ChatDetailInfo> listChatInfo_1 = new List<ChatDetailInfo>() ;							// _tabType == TAB_GUILD의 _draggablePanelChat 리스트
		_listChatDetail.Add(TabType.TAB_GUILD, listChatInfo_1);

		List<ChatDetailInfo> listChatInfo_2 = new List<ChatDetailInfo>() ;							// _tabType == TAB_WHISPER의 _draggablePanelChat 리스트
		_listChatDetail.Add(TabType.TAB_WHISPER, listChatInfo_2);

		createTempLabel();
	}

	/// <summary>
	/// 채팅창 show
	/// </summary>
	public void ShowChat(DelegateBool deleFinish=null)
	{
		// Called each time the window opens; it refreshes the placeholders, the channel field and
		// the notices, then reapplies the current tab.
		_deleFinish = deleFinish;

		_inputChannel.defaultText = DataMgr.Inst.GetStringNameData(111403);
		_inputChat.value = string.Empty;
		_inputChat.defaultText = DataMgr.Inst.GetStringNameData(111410);
		// The whisper field starts with the prompt text, which checkWhisperUserName treats as an
		// unset name.
		_inputWhisperUser.value = DataMgr.Inst.GetStringNameData(101009);

		_goStateSymbol.SetActive(false);
		_goUserInfo.SetActive(false);

		// _draggablePanelChat.ListView.Count 부족 현상
		if(_listChatDetail[TabType.TAB_WHISPER].Count <= 0)
		{
			// On the first open the whisper list is empty, so one blank entry is added to both the
			// normal and whisper lists (the same object in both), and the panel is rebound to the
			// current tab's count.
			ChatDetailInfo info = CreateChatDetailInfo(-1, GameUIMgr.Inst.UITextColorOption.ColorTextNormal, string.Empty);
			_listChatDetail[TabType.TAB_NORMAL].Insert(0, info);
			_listChatDetail[TabType.TAB_WHISPER].Insert(0, info);
			_draggablePanelChat.Init(_listChatDetail[_curTabType].Count, delegate_ChatItem);
		}

		// 채널ID는 변하지 않는 한 한번 받아오면 된다.
		if(_curChannelID == 0)
		{
			// Only the first successful request sets _curChannelID; after that the else branch
			// just shows the stored ID in the formatted field.
			getChannelIDByNetModule();
		}
		else
		{
			_inputChannel.value = string.Format(DataMgr.Inst.GetStringNameData(111402), _curChannelID.ToString());
		}

		// Notices are requested again on every open, and the notice list is rebuilt from the
		// response.
		getNoticeMessageByNetModule();

		// onClick_TabOnPanel overwrites _curTabType at once, so passing the saved tab re-applies
		// its toggle, symbol label, badges and panel contents.
		TabType type = _curTabType;
		_curTabType = TabType.None;
		onClick_TabOnPanel(type);
	}

	/// <summary>
	/// 채팅창 닫기 : OnClick callback 함수
	/// </summary>
	public void OnClick_Exit()
	{
		// The callback fires before deactivation; the deactivation then triggers OnDisable.
		if( _deleFinish != null)
		{
			_deleFinish(true);
		}

		gameObject.SetActive(false);
	}

	/// <summary>
	/// 일반 탭 : OnClick callback 함수
	/// </summary>
	public void OnClick_TabNormal()
	{
		onClick_TabOnPanel(TabType.TAB_NORMAL);
	}

	/// <summary>
	/// 길드 탭 : OnClick callback 함수
	/// </summary>
	public void OnClick_TabGuild()
	{
		onClick_TabOnPanel(TabType.TAB_GUILD);
	}

	/// <summary>
	/// 귓속말 탭 : OnClick callback 함수
	/// </summary>
	public void OnClick_TabWhisper()
	{
		onClick_TabOnPanel(TabType.TAB_WHISPER);
	}

	/// <summary>
	/// 패널의 각 탭 변경 및 리스트 내용 갱신
	/// </summary>
	/// <param name="tabType"></param>
	private void onClick_TabOnPanel(TabType tabType)
	{
		// The tab must be set before _draggablePanelChat.Init, because Init calls
		// delegate_ChatItem, which reads _listChatDetail[_curTabType].
		_curTabType = tabType;

		// The symbol shows on the normal and guild tabs; on the whisper tab the name input appears
		// instead.
		_goStateSymbol.SetActive(_curTabType == TabType.TAB_GUILD || _curTabType == TabType.TAB_NORMAL);
		_inputWhisperUser.gameObject.SetActive(_curTabType == TabType.TAB_WHISPER);

		if( _curTabType == TabType.TAB_NORMAL)
		{
			_lblStateSymbol.text = DataMgr.Inst.GetStringNameData(111301);
		}
		else if( _curTabType == TabType.TAB_GUILD)
		{
			_lblStateSymbol.text = DataMgr.Inst.GetStringNameData(102004);
		}

		// Rebinding with the new tab's count makes the recycle panel fetch every visible row again
		// from that tab's list.
		_draggablePanelChat.Init(_listChatDetail[_curTabType].Count, delegate_ChatItem);

		if( _curTabType == TabType.TAB_NORMAL)
		{
			_uiToggleNormal.value = true;
		}
		else if( _curTabType == TabType.TAB_GUILD)
		{
			_uiToggleGuild.value = true;
			// Opening the guild or whisper tab clears that tab's badge in GameUIMgr; the normal
			// tab has no badge.
			GameUIMgr.Inst.ClearBadgeGuildChat();
		}
		else if( _curTabType == TabType.TAB_WHISPER)
		{
			_uiToggleWhisper.value = true;
			GameUIMgr.Inst.ClearBadgeWhisperChat();
		}
	}

	/// <summary>
	/// UIInput_Submit : callback 함수
	/// 대화입력란에서 enter를 눌러 서버로 전송하기
	/// </summary>
	public void OnSubmit_SendMessage()
	{
		// Each check below returns early and leaves the typed text in place; only a send that gets
		// through every check clears the input. Text equal to the placeholder string counts as
		// nothing typed.
		if( _inputChat.value.Equals(DataMgr.Inst.GetStringNameData(111410)))
		{
			return;
		}

		if( string.IsNullOrEmpty(_inputChat.value) == true)
		{
			return;;
		}

		// 서버와 정한 시간 만큼 텀
		if( Time.time - _saveTimeSendMessage < DataMgr.Inst.GetFormulaValue(FORMULA.CHAT_INPUT_LIMIT_TIME))
		{
			// The alert goes into the normal list whatever tab is open. For example, with a limit
			// of 3, a last send at 10.0 and a submit at 11.5, the gap of 1.5 is below 3, so the
			// alert is shown and nothing is sent.
			addListNormalByAlarm(string.Format(DataMgr.Inst.GetStringNameData(111412), DataMgr.Inst.GetFormulaValue(FORMULA.CHAT_INPUT_LIMIT_TIME)));
			return;
		}

		// 보내는 메시지 100자 제한
		if( _inputChat.value.Length > 100)
		{
			// Length is counted in UTF-16 characters, so 100 is accepted and 101 is rejected.
			addListNormalByAlarm(DataMgr.Inst.GetStringNameData(111411));
			return;
		}

		// Stays empty outside the whisper tab, so normal and guild sends carry no recipient.
		string whisperUserName = string.Empty;
		if( _curTabType == TabType.TAB_WHISPER)
		{
			if( checkWhisperUserName() == false)
			{
				return;
			}

			whisperUserName = _inputWhisperUser.value;
		}

		// 타자 30초 도배 제한
		if( Time.time - _blockChatStartTime < 30.0f)
		{
			// The block lasts 30 seconds from _blockChatStartTime; its starting value of -1000
			// lets the first sends through.
			addListNormalByAlarm(DataMgr.Inst.GetStringNameData(111420));
			return;
		}

		// 같은 대화를 일정 회수 이상 - 일시 정지용
		if( _oldMessage == _inputChat.value)
		{
			// _oldMessage changes only after a send gets through. With CHAT_BAN_LIMIT_COUNT 3,
			// sending "hi" four times in a row gives counts 0, 1, 2 and 3, and the fourth attempt
			// starts the block.
			_repeatMessageCount++;
		}
		else
		{
			_repeatMessageCount = 0;
		}

		// 정한 숫자(횟수) 이상 보내지 못하도록
		if( _repeatMessageCount >= DataMgr.Inst.GetFormulaValue(FORMULA.CHAT_BAN_LIMIT_COUNT))
		{
			// The block starts with no alert; the alert at the 30-second check appears on the next
			// submit inside the block.
			_blockChatStartTime = Time.time;
			_repeatMessageCount = 0;
			return;
		}

		if( _listSendMessageTime == null)
		{
			_listSendMessageTime = new List<float>();
		}

		// 초 당 메시지 보내지 못 하도록 - 스팸방지
		if( _listSendMessageTime.Count >= DataMgr.Inst.GetFormulaValue(FORMULA.CHAT_BAN_LIMIT_COUNTPERSEC))
		{
			// Once the window holds N times, the oldest is dropped and the next oldest is
			// compared. With N 3, times [1, 2, 3] and a submit at 3.5, the window becomes [2, 3],
			// and 3.5 - 2 = 1.5; if CHAT_BAN_LIMIT_SECOND is 2, the block starts and this time is
			// not recorded.
			_listSendMessageTime.RemoveAt(0);
			if( Time.time - _listSendMessageTime[0] < DataMgr.Inst.GetFormulaValue(FORMULA.CHAT_BAN_LIMIT_SECOND))
			{
				_blockChatStartTime = Time.time;
				return;
			}
		}

		// 전송한 시간을 _listSendMessageTime에 수집
		_listSendMessageTime.Add(Time.time);

		// The request is sent before the input is cleared; _oldMessage and _saveTimeSendMessage
		// update even when the server answers with an error, because sendMessageByNetModule
		// returns nothing.
		sendMessageByNetModule(_inputChat.value, whisperUserName);
		_oldMessage = _inputChat.value;
		_inputChat.value = string.Empty;
		_saveTimeSendMessage = Time.time;
	}

	/// <summary>
	/// _tabType이 TAB_NORMAL 일 때 _draggablePanelChat에 메시지 추가
	/// </summary>
	/// <param name="message">추가할 메시지</param>
	private void addListNormalByAlarm(string message)
	{
		// Builds a colour-tagged line with no clickable ranges and inserts it straight into the
		// normal list, without multi-line splitting or the _saveLineCount trim.
		ChatDetailInfo info = new ChatDetailInfo();
		info.Content = Text.Str(encodeAlpha(GameUIMgr.Inst.UITextColorOption.ColorTextAlarm), message);
		_listChatDetail[TabType.TAB_NORMAL].Insert(0, info);
		updateDraggablePanel();
	}

	/// <summary>
	/// 입력된 이름 유효성 체크
	/// </summary>
	/// <returns>true : 정상, false : 에러</returns>
	private bool checkWhisperUserName()
	{
		// An empty field, or one still holding the prompt, is reset to the prompt and rejected;
		// otherwise the name must be 2 to 10 characters long, ends included.
		if( string.IsNullOrEmpty(_inputWhisperUser.value) ||
		    _inputWhisperUser.value.Contains(DataMgr.Inst.GetStringNameData(101009)) )			// 닉네임 을(를) 입력하세요.
		{
			_inputWhisperUser.value = DataMgr.Inst.GetStringNameData(101009);
			GameUIMgr.Inst.ShowMessageBox(Text.Str(DataMgr.Inst.GetStringNameData(101001)), MODAL_TYPE.OK);		// 닉네임 을(를) 입력하세요.
			return false;
		}
		else if( _inputWhisperUser.value.Length < 2 || 10 < _inputWhisperUser.value.Length)		// 닉네임은(는) 2자 이상 10자 이내어야 합니다.
		{
			GameUIMgr.Inst.ShowMessageBox(Text.Str(DataMgr.Inst.GetStringNameData(101002)), MODAL_TYPE.OK);
			return false;
		}

		return true;
	}

	/// <summary>
	/// 귓속말 입력창에서 enter 입력시 유효성 체크
	/// </summary>
	public void OnSubmit_WhisperUserName()
	{
		// When the field holds the player's own name, the method returns before validating and
		// shows no message box.
		if( string.Equals(GameMgr.Inst.UserInfo.BaseInfo.mName, _inputWhisperUser.value))
		{
			return;
		}

		checkWhisperUserName();
	}

	/// <summary>
	/// 채널 입력란에서 enter를 눌러 채널 이동
	/// </summary>
	public void OnSubmit_EnterChannel()
	{
		long channel = 0;

		// The field normally shows formatted text, so parsing succeeds only when the user has
		// typed plain digits; any other text restores the formatted current channel.
		if( long.TryParse(_inputChannel.value, out channel) == false)
		{
			_inputChannel.value = string.Format(DataMgr.Inst.GetStringNameData(111402), _curChannelID.ToString());
			return;
		}

		enterChannelByNetModule(channel);
	}

	/// <summary>
	/// 공지사항 요청
	/// </summary>
	private void getNoticeMessageByNetModule()
	{
		// One request object is reused across calls; only its language is refreshed before each
		// call.
		_reqGetNoticeMessage.mLanguage = LocalizeMgr.Inst.LocalizeLanguage.ToString();
		Res_Chat_GetNoticeMessage res_getNotice = NetModule.GetNoticeMessageByChat(_reqGetNoticeMessage);
		if(res_getNotice == null)
		{
			GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}

		if(res_getNotice.mResult != (int)ERROR.SUCCESS)
		{
			GameUIMgr.Inst.ShowServerErrorMessageBox(res_getNotice.mResult);
			return;
		}

		// The list is cleared and rebuilt, and each notice is inserted at the front, so the last
		// notice in the response ends up at index 0. The panel is rebound after each insert, and
		// not at all when the response has no notices.
		_listNoticeDetail.Clear();
		if( res_getNotice.mNotice.Count > 0)
		{
			for(int i=0; i<res_getNotice.mNotice.Count; ++i)
			{
				ChatDetailInfo info = CreateChatDetailInfo(111407, GameUIMgr.Inst.UITextColorOption.ColorTextNotice, res_getNotice.mNotice[i].mMessage);
				_listNoticeDetail.Insert(0, info);
				
				_draggablePanelNotice.Init(_listNoticeDetail.Count, delegate_NoticeItem);
			}
		}
	}

	/// <summary>
	/// Chat 메시지 요청
	/// </summary>
	public void GetMessageByNetModule(ref List<ChatInfo> mChatList)
	{
		// While earlier messages are still queued, the call returns without touching mChatList, so
		// the caller keeps those messages for a later call. Otherwise they move into the queue and
		// the caller's list is emptied.
		if( _listChatInfo.Count > 0)
		{
			return;
		}

		for(int i=0; i<mChatList.Count; ++i)
		{
			_listChatInfo.Add(mChatList[i]);
		}

		mChatList.Clear();

		StartCoroutine(processCheckMessageList());
	}
	/// <summary>
	/// Queue of received messages waiting to be processed; GetMessageByNetModule fills it and
	/// processCheckMessageList empties it.
	/// </summary>
	private List<ChatInfo> _listChatInfo = new List<ChatInfo>();
	/// <summary>
	/// Checks once per frame; when no batch is running, it copies the queue into a new list, clears
	/// the queue and starts a batch on the copy. The loop ends once the queue is empty after a
	/// handoff.
	/// </summary>
	private IEnumerator processCheckMessageList()
	{
		while(_listChatInfo.Count > 0)
		{
			yield return null;

			if( _processGetMessageByNetModule == null)
			{
				List<ChatInfo> mChatList = new List<ChatInfo>();
				for(int i=0; i<_listChatInfo.Count; ++i)
				{
					mChatList.Add(_listChatInfo[i]);
				}
				_listChatInfo.Clear();

				_processGetMessageByNetModule = processGetMessageByNetModule(mChatList);
				StartCoroutine(_processGetMessageByNetModule);
			}
		}
	}

	private void endProcessGetMessage()
	{

	}

	/// <summary>
	/// Non-null while a batch coroutine is running; set back to null at the end of the batch and in
	/// OnDisable.
	/// </summary>
	private IEnumerator _processGetMessageByNetModule;
	/// <summary>
	/// Sends each message in the batch to its list by chat type, then adjusts the scroll once for
	/// the whole batch.
	/// </summary>
	private IEnumerator processGetMessageByNetModule(List<ChatInfo> listChatInfo)
	{
		for(int i=0; i<listChatInfo.Count; ++i)
		{
			// 차단된 유저의 메세지는 출력되지 않게 할 것
			if( _listBlockUser.Contains(listChatInfo[i].mUserIdx) == true)
			{
				continue;
			}

			if( listChatInfo[i].mChatType == (int)eChatType.INFORM)
			{
				// 시스템 메시지 표시
				GameUIMgr.Inst.SystemMessage(Text.Str(listChatInfo[i].mUserName, " : ", listChatInfo[i].mMessage));

				continue;
			}

			switch((eChatType)listChatInfo[i].mChatType)
			{
				case eChatType.NORMAL:			// 일반대화
				{
					// Normal messages get the template text for their type, a banned-word filter
					// on the body and the sender name underlined in place of {0}, with its
					// character range recorded.
					ChatDetailInfo detailInfo = CreateChatDetailInfo(111404, GameUIMgr.Inst.UITextColorOption.ColorTextNormal, DataMgr.Inst.BannedWords.CheckBannedWord(listChatInfo[i].mMessage), listChatInfo[i].mUserName, listChatInfo[i].mUserIdx);
					insertListChatDetail(TabType.TAB_NORMAL, detailInfo);
				}
				break;
				case eChatType.GUILD:			// 길드대화
				{
					ChatDetailInfo detailInfo = CreateChatDetailInfo(111405, GameUIMgr.Inst.UITextColorOption.ColorTextGuild, DataMgr.Inst.BannedWords.CheckBannedWord(listChatInfo[i].mMessage), listChatInfo[i].mUserName, listChatInfo[i].mUserIdx);
					insertListChatDetail(TabType.TAB_GUILD, detailInfo);
				}
				break;
				case eChatType.WHISPER_RECEPTION:		// 귓속말 받았을 때
				{
					ChatDetailInfo detailInfo = CreateChatDetailInfo(111406, GameUIMgr.Inst.UITextColorOption.ColorTextWhisper, DataMgr.Inst.BannedWords.CheckBannedWord(listChatInfo[i].mMessage), listChatInfo[i].mUserName, listChatInfo[i].mUserIdx);
					// {1} becomes the player's own name. The same object goes into both lists, and
					// insertListChatDetail overwrites Content with its first wrapped line, so the
					// full text is saved and restored so that the second insert can wrap it again.
					detailInfo.Content = detailInfo.Content.Replace("{1}", GameMgr.Inst.UserInfo.BaseInfo.mName);
					string fullContent = detailInfo.Content;
					insertListChatDetail(TabType.TAB_NORMAL, detailInfo);
					detailInfo.Content = fullContent;
					insertListChatDetail(TabType.TAB_WHISPER, detailInfo);
				}
				break;
				case eChatType.WHISPER:			// 귓속말 보냈을 때
				{
					// The object is shared between the two lists in the same way as for received
					// whispers, with the full text restored between the inserts.
					ChatDetailInfo detailInfo = CreateChatDetailInfoForWhisper(listChatInfo[i], GameUIMgr.Inst.UITextColorOption.ColorTextWhisper);
					if( detailInfo != null)
					{
						string fullContent = detailInfo.Content;
						insertListChatDetail(TabType.TAB_NORMAL, detailInfo) ;
						detailInfo.Content = fullContent;
						insertListChatDetail(TabType.TAB_WHISPER, detailInfo) ;
					}
				}
				break;
				case eChatType.NOTICE:			// 공지사항
				{
					ChatDetailInfo detailInfo = CreateChatDetailInfo(111407, GameUIMgr.Inst.UITextColorOption.ColorTextNotice, listChatInfo[i].mMessage, listChatInfo[i].mUserName, listChatInfo[i].mUserIdx);
					// Notices skip the banned-word filter and the line-wrapping step, and the
					// notice panel is rebound right away.
					_listNoticeDetail.Insert(0, detailInfo);
				}
				_draggablePanelNotice.Init(_listNoticeDetail.Count, delegate_NoticeItem);
				break;
				case eChatType.EQUIPMENT:		// 장비
				{
					// A null result, from a malformed message or missing data, drops the message
					// without showing anything.
					ChatDetailInfo detailInfo = CreateChatDetailInfoForEquipment(listChatInfo[i], GameUIMgr.Inst.UITextColorOption.ColorTextEquip);
					if( detailInfo != null)
					{
						insertListChatDetail(TabType.TAB_NORMAL, detailInfo) ;
					}
				}
				break;
				default:
				break;
			}
		}

		// Waits one frame before adjusting the scroll; the adjustment runs when the batch had any
		// messages, even if every one was skipped.
		yield return null;

		if( listChatInfo.Count > 0)
		{
			// 리스트의 스크롤 조정
			updateDraggablePanel();
		}

		// Releasing the handle lets processCheckMessageList start the next batch.
		_processGetMessageByNetModule = null;
	}

	// 쉼표로 구분된 메시지를 argCount 개의 정수로 분리
	public static int[] GetSplitByGainItem(string content, int argCount)
	{
		// Fields past argCount are ignored; int.Parse throws on a field that is not numeric.
		// "111,2005,3" with argCount 3 gives [111, 2005, 3]; "111,2005" gives null, and so does
		// any negative value.
		string[] splits = content.Split(',');
		if( splits.Length < argCount)
		{
			Debug.LogError(Text.Str("##[Error] Invalid Message : ", content));
			return null;
		}

		int[] result = new int[argCount];
		for(int i=0; i<argCount; ++i)
		{
			result[i] = int.Parse(splits[i]);
			if( result[i] < 0)
			{
				Debug.LogError(Text.Str("##[Error] Invalid Message : ", content, ", splits[1] : ", splits[i]));
				return null;
			}
		}

		return result;
	}

	/// <summary>
	/// Chat 메시지 보내기
	/// </summary>
	/// <param name="mMessage"></param>
	/// <param name="mWhisperUserName"></param>
	private void sendMessageByNetModule(string mMessage, string mWhisperUserName)
	{
		// mType is the current tab's bit value cast to byte; the whisper name is empty except on
		// the whisper tab.
		Res_Chat_SendMessage res_sendMessage = NetModule.SendMessageByChat(new Req_Chat_SendMessage() { mType = (byte)_curTabType, mLanguage = LocalizeMgr.Inst.LocalizeLanguage.ToString(), mMessage = mMessage, mWhisperUserName = mWhisperUserName });
		if(res_sendMessage == null)
		{
			GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}

		if(res_sendMessage.mResult != (int)ERROR.SUCCESS)
		{
			GameUIMgr.Inst.ShowServerErrorMessageBox(res_sendMessage.mResult);
			return;
		}
	}

	/// <summary>
	/// 채팅 채널ID 요청 : 최초 채팅창을 열었을 때 한번 호출한다.
	/// </summary>
	private void getChannelIDByNetModule()
	{
		Res_Chat_GetChannelID res_getChannel = NetModule.GetChannelIDByChat();
		if(res_getChannel == null)
		{
			GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}

		if(res_getChannel.mResult != (int)ERROR.SUCCESS)
		{
			GameUIMgr.Inst.ShowServerErrorMessageBox(res_getChannel.mResult);
			return;
		}

		// On success the ID is stored, the channel field is formatted, and an entry notice is
		// posted to the normal list.
		_curChannelID = res_getChannel.mChannelID;
		_inputChannel.value = string.Format(DataMgr.Inst.GetStringNameData(111402), res_getChannel.mChannelID.ToString());
		addListEnterChannel(_curChannelID);
	}

	/// <summary>
	/// _tabType이 TAB_NORMAL 일 때 _draggablePanelChat에 메시지 추가
	/// </summary>
	/// <param name="mChannelID"></param>
	private void addListEnterChannel(long mChannelID)
	{
		ChatDetailInfo info = new ChatDetailInfo();
		// The alert template's {0} is replaced with the channel number; for channel 7 the line
		// reads the template with 7 in that place.
		info.Content = Text.Str(encodeAlpha(GameUIMgr.Inst.UITextColorOption.ColorTextAlarm), DataMgr.Inst.GetStringNameData(111413));
		info.Content = info.Content.Replace("{0}", mChannelID.ToString());
		_listChatDetail[TabType.TAB_NORMAL].Insert(0, info);
		updateDraggablePanel();
	}

	/// <summary>
	/// 채팅 채널 입장 요청
	/// </summary>
	/// <param name="channelID">입장하려는 채널ID</param>
	private void enterChannelByNetModule(long channelID)
	{
		Res_Chat_EnterChannel res_enter = NetModule.EnterChannelByChat(channelID);
		if(res_enter == null)
		{
			GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}

		if(res_enter.mResult != (int)ERROR.SUCCESS)
		{
			GameUIMgr.Inst.ShowServerErrorMessageBox(res_enter.mResult);
			return;
		}

		// Uses the channel ID the server returns, which is not necessarily the one requested.
		_curChannelID = res_enter.mEnterChannelID;
		_inputChannel.value = string.Format(DataMgr.Inst.GetStringNameData(111402), _curChannelID.ToString());
		addListEnterChannel(_curChannelID);
	}

	/// <summary>
	/// NSUIBadgeButton의 count
	/// </summary>
	/// <param name="count"></param>
	public void SetGuildChatBadge(int count)
	{
		_uiBadgeButtonGuild.SetBadgeCount(count);
	}

	/// <summary>
	/// NSUIBadgeButton의 count
	/// </summary>
	/// <param name="count"></param>
	public void SetWhisperChatBadge(int count)
	{
		_uiBadgeButtonWhisper.SetBadgeCount(count);

	}

	/// <summary>
	/// _tabType에 따른 ChatDetailInfo 추가
	/// </summary>
	/// <param name="tabType"></param>
	/// <param name="detailInfo"></param>
	private void insertListChatDetail(TabType tabType, ChatDetailInfo detailInfo)
	{
		// The trim removes just one old entry even when the message wraps into several lines.
		if( _listChatDetail[tabType].Count >= _saveLineCount)
		{
			_listChatDetail[tabType].RemoveAt(_listChatDetail[tabType].Count-1);
		}

		// _listContent is shared scratch space, so it is cleared before each split. For wrapped
		// lines A, B and C, A stays on detailInfo and is inserted first, then copies holding B and
		// C go in front, leaving the list starting C, B, A.
		_listContent.Clear();
		checkMultiLine(detailInfo.Content, ref _listContent);
		detailInfo.Content = _listContent[0];
		_listChatDetail[tabType].Insert(0, detailInfo);

		// 첫번째 라인 이후
		for(int i=1; i<_listContent.Count; ++i)
		{
			ChatDetailInfo copyInfo = copyChatDetailInfo(detailInfo);
			copyInfo.Content = _listContent[i];
			_listChatDetail[tabType].Insert(0, copyInfo);
		}
	}

	/// <summary>
	/// Copies only Content, UserIdx and ItemID, so continuation lines carry no UserName and no
	/// ListPosNumber ranges.
	/// </summary>
	private ChatDetailInfo copyChatDetailInfo(ChatDetailInfo info)
	{
		ChatDetailInfo copyInfo = new ChatDetailInfo();
		copyInfo.Content = info.Content;
		copyInfo.UserIdx = info.UserIdx;
		copyInfo.ItemID = info.ItemID;

		return copyInfo;
	}

	/// <summary>
	/// ChatDetailInfo 클래스 정보 입력
	/// </summary>
	/// <param name="stringID">Key</param>
	/// <param name="color"></param>
	/// <param name="message"></param>
	/// <param name="userName"></param>
	/// <param name="userIdx"></param>
	/// <returns></returns>
	public static ChatDetailInfo CreateChatDetailInfo(int stringID, Color color, string message, string userName = "", long userIdx = 0)
	{
		// Content is the colour tag, then the template for stringID, then the message; the first
		// {0} is then replaced with the underlined userName and its range recorded. ShowChat
		// passes -1 and an empty message to make a blank placeholder line.
		ChatDetailInfo info = new ChatDetailInfo();
		info.UserIdx = userIdx;
		info.UserName = userName;
		info.Content = Text.Str(encodeAlpha(color), DataMgr.Inst.GetStringNameData(stringID), message);
		SetStringPosNumber(ref info, userName, "{0}");

		return info;
	}

	/// <summary>
	/// Whisper ChatDetailInfo 클래스 정보 입력
	/// </summary>
	/// <param name="chatInfo"></param>
	/// <param name="textColor"></param>
	/// <returns></returns>
	public static ChatDetailInfo CreateChatDetailInfoForWhisper(ChatInfo chatInfo, Color textColor)
	{
		// In the whisper template {0} becomes the player's own name as plain text, and {1} becomes
		// the sender name underlined with its recorded range.
		ChatDetailInfo info = new ChatDetailInfo();
		info.UserIdx = chatInfo.mUserIdx;
		info.UserName = chatInfo.mUserName;

		info.Content = Text.Str(encodeAlpha(textColor), DataMgr.Inst.GetStringNameData(111406), DataMgr.Inst.BannedWords.CheckBannedWord(chatInfo.mMessage));
		info.Content = info.Content.Replace("{0}", GameMgr.Inst.UserInfo.BaseInfo.mName);
		SetStringPosNumber(ref info, chatInfo.mUserName, "{1}");

		return info;
	}

	/// <summary>
	/// Equipment ChatDetailInfo 클래스 정보 입력
	/// </summary>
	/// <param name="chatInfo"></param>
	/// <param name="textColor"></param>
	/// <returns></returns>
	public static ChatDetailInfo CreateChatDetailInfoForEquipment(ChatInfo chatInfo, Color textColor)
	{
		// 메시지 형식 : 문자열ID, 장비ID, 단계
		int[] array = GetSplitByGainItem(chatInfo.mMessage, 3);
		// Null when the message has fewer than three numeric fields or contains a negative one.
		if( array == null)
		{
			return null;
		}

		EquipItemData equipData = DataMgr.Inst.GetEquipItemData(array[1]);
		if( equipData != null)
		{
			
			// The template needs {0}, {1} and {2}, because string.Format below fills them with the
			// name, the item and the level.
			string message = DataMgr.Inst.GetStringNameData(array[0]);
			if( string.IsNullOrEmpty(message))
			{
				Debug.LogWarning(Text.Str("##[Warning] UIChat Gain Equip Invalid StringID : ", array[0]));
				return null;
			}
			else if( message.Contains("{0}") == false || message.Contains("{1}") == false ||message.Contains("{2}") == false)
			{
				Debug.LogWarning(Text.Str("##[Warning] UIChat Gain Equip Invalid StringID : ", array[0], ", String : ", message));
				return null;
			};

			if( GameUIMgr.Inst.UITextColorOption == null || GameUIMgr.Inst.UITextColorOption.ColorByStarLv == null)
			{
				Debug.LogWarning(Text.Str("##[Warning] UIChat UITextColorOption.ColorByStarLv Invalid args[2] : ", array[2]));
				return null;
			};

			ChatDetailInfo info = new ChatDetailInfo();

			// If array[2] matches reforge data, the colour comes from the item's StarGrade and the
			// displayed number is redata.Level; otherwise array[2] is used as both colour grade
			// and displayed number.
			ReforgeData redata = DataMgr.Inst.GetReforgeData(array[2]);
			if( redata != null)
			{
				int gradeTable = equipData.StarGrade;
				// Grades outside 1..ColorByStarLv.Length fall back to 1; with 5 colours, StarGrade
				// 7 uses index 0.
				if( gradeTable <= 0 || gradeTable > GameUIMgr.Inst.UITextColorOption.ColorByStarLv.Length)
				{
					gradeTable = 1;
				}

				// The item name is wrapped in its grade colour and followed by the base colour
				// tag, so the text after it goes back to textColor.
				info.Content = string.Format(message, Text.Str(encodeAlpha(textColor), chatInfo.mUserName), Text.Str(encodeAlpha(GameUIMgr.Inst.UITextColorOption.ColorByStarLv[gradeTable-1]), DataMgr.Inst.GetStringNameData(equipData.StringIndex), encodeAlpha(textColor)), Text.Str(encodeAlpha(textColor),redata.Level));
			}
			else
			{
				// 개조단계가 아니라 강화단계
				int grade = array[2];
				// The same fallback applies to the displayed number: with 5 colours, a value of 7
				// shows as 1 in the first colour.
				if( grade <= 0 || grade > GameUIMgr.Inst.UITextColorOption.ColorByStarLv.Length)
				{
					grade = 1;
				}

				info.Content = string.Format(message, Text.Str(encodeAlpha(textColor), chatInfo.mUserName), Text.Str(encodeAlpha(GameUIMgr.Inst.UITextColorOption.ColorByStarLv[grade-1]), DataMgr.Inst.GetStringNameData(equipData.StringIndex), encodeAlpha(textColor)), Text.Str(encodeAlpha(textColor), grade));
			}

			info.UserIdx = chatInfo.mUserIdx;
			info.UserName = chatInfo.mUserName;
			info.ItemID = array[1];
			// Records an empty range at 0 and a range covering the whole content.
			info.ListPosNumber.Add(new Vector2(0, 0));
			info.ListPosNumber.Add(new Vector2(0, info.Content.Length));

			return info;
		}

		return null;
	}

	/// <summary>
	/// content 문자열의 해당 arg들을 원하는 val로 바꾸고 바뀐 시작,끝 위치 저장
	/// </summary>
	/// <param name="detailInfo">원본 content를 가진 정보</param>
	/// <param name="val">바꾸려는 단어</param>
	/// <param name="arg">교체 기준</param>
	public static void SetStringPosNumber(ref ChatDetailInfo detailInfo, string val, string arg)
	{
		// start is found in the content before replacement, and Replace changes every occurrence
		// while only the first range is recorded. For content "[FFFFFFFF]{0}: hi" and "Bob", val
		// becomes "[u]Bob[/u]" (10 chars), start is 10 and the range is (10, 20). A missing arg
		// gives start -1.
		val =Text.Str("[u]", val, "[/u]");
		var start = detailInfo.Content.IndexOf(arg);
		detailInfo.Content = detailInfo.Content.Replace(arg, val);
		detailInfo.ListPosNumber.Add(new Vector2(start, start + val.Length));
	}

	/// <summary>
	/// 색상을 [RRGGBBAA] 형식의 문자열로 변환한다.
	/// </summary>
	/// <param name="color"></param>
	/// <returns></returns>
	public static string encodeAlpha(Color color)
	{
		// color[i] reads r, g, b and a in that order. For (1, 0.5, 0, 1), 0.5 * 255 = 127.5 rounds
		// to 128 (0x80), which yields "[FF8000FF]".
		string hex = "[";
		int intensity = 0;
		for (int i = 0; i < 4; ++i)
		{
			intensity = Mathf.Clamp(Mathf.RoundToInt(color[i] * 255f), 0, 255);
			intensity &= 255;
			hex += intensity.ToString("X2");
		}
		hex += "]";
		return hex;
	}

	/// <summary>
	/// 스크롤 조정
	/// </summary>
	private void updateDraggablePanel()
	{
		// A null Tail means the panel has not laid out any items yet, so there is nothing to
		// adjust.
		if(_draggablePanelChat.Tail == null)
		{
			return;
		}

		// UIDraggablePanelDynamic의 void Layout() 구조이다.
		if(_draggablePanelChat.Tail.Index <= _draggablePanelChat.ListView.Count - 1)
		{
			// 이것 처럼 Init()을 한번더 해야 여러줄의 메시지가 나온다.
			// 하지만 실시간으로 채팅을 받을 경우 Init()을 계속 초기화하기 때문에 스크롤바의 위치가 아래로 고정된다.
			_draggablePanelChat.Init(_listChatDetail[_curTabType].Count, delegate_ChatItem);
		}
	}

	/// <summary>
	/// chat list 갱신
	/// </summary>
	/// <param name="item"></param>
	/// <param name="index"></param>
	private void delegate_ChatItem(UIListItem item, int index)
	{
		// Recycled items past the end of the current tab's list are hidden; items without a
		// UIScrollChatLabel are left as they are.
		if( index >= _listChatDetail[_curTabType].Count)
		{
			item.Target.gameObject.SetActive(false);
			return;
		}
		
		UIScrollChatLabel scrollChat = item.Target.GetComponent<UIScrollChatLabel>();
		
		if( scrollChat == null)
		{
			return;
		}
		scrollChat.gameObject.SetActive(true);

		ChatDetailInfo info = _listChatDetail[_curTabType][index];

		// Passes this window so the label can report clicks back through OnClickChatItem.
		scrollChat.Init(this, info.Content, info.ListPosNumber);
	}

	/// <summary>
	/// notice list 갱신
	/// </summary>
	/// <param name="item"></param>
	/// <param name="index"></param>
	private void delegate_NoticeItem(UIListItem item, int index)
	{
		// Same binding as delegate_ChatItem, but over the notice list.
		if( index >= _listNoticeDetail.Count)
		{
			item.Target.gameObject.SetActive(false);
			return;
		}
		
		UIScrollChatLabel scrollChat = item.Target.GetComponent<UIScrollChatLabel>();
		if( scrollChat == null)
		{
			return;
		}
		scrollChat.gameObject.SetActive(true);

		ChatDetailInfo info = _listNoticeDetail[index];

		scrollChat.Init(this, info.Content, info.ListPosNumber);
	}

	/// <summary>
	/// 채팅대화 클릭했을 때 호출
	/// </summary>
	/// <param name="index"></param>
	/// <param name="itemIndex"></param>
	public void OnClickChatItem(int index, int itemIndex)
	{
		// Works only in the lobby; index refers to the current tab's list. The flag is set and
		// cleared around the synchronous calls below, so a nested call while they run is ignored.
		if( GameMgr.Inst.UserInfo.IsLobby() == false)
		{
			return;
		}
		
		// 클릭한 대화가 자신이면 무시
		if( string.Equals(GameMgr.Inst.UserInfo.BaseInfo.mName, _listChatDetail[_curTabType][index].UserName) == true)
		{
			return;
		}

		if( _isOnClickChatItem == true)
		{
			return;
		}
		_isOnClickChatItem = true;

		// itemIndex가 0일 때 userName 클릭, 0이 아닐 때는 상세 정보창까지 연다
		if( itemIndex == 0)
		{
			showUserInfo(index);
		}
		else
		{
			showUserInfo(index);
			// OnClick_UserInfo closes the popup and the chat window before it opens the detail
			// popup.
			OnClick_UserInfo();
		}

		_isOnClickChatItem = false;
	}

	/// <summary>
	/// callback 함수 : 팝업 유저창 닫기
	/// </summary>
	public void OnClick_ExitUserInfo()
	{
		_goUserInfo.SetActive(false);
	}

	/// <summary>
	/// 다른 유저 정보 표시
	/// </summary>
	/// <param name="index"></param>
	private void showUserInfo(int index)
	{
		// The popup is hidden first, so it stays hidden if the request fails.
		OnClick_ExitUserInfo();

		Res_General_GetOtherUserInfo res_info = NetModule.General_GetOtherUserInfo(_listChatDetail[_curTabType][index].UserIdx);
		if(res_info == null)
		{
			GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}
		else if(res_info.mResult != (int)ERROR.SUCCESS)
		{
			GameUIMgr.Inst.ShowServerErrorMessageBox(res_info.mResult);
			return;
		}

		_goUserInfo.SetActive(true);
		// The label reads, for example, "Lv 12 " followed by the user's name.
		_lblNickName.text = Text.Str("Lv ", res_info.mOtherUserInfo.mLevel, " ", res_info.mOtherUserInfo.mUserName);
		_lblGuildName.text = string.Empty;
		PCData pcData = DataMgr.Inst.GetPCData(res_info.mOtherUserInfo.mCharID);
		GameUIMgr.Inst.SetImageByCharacterClass(ref _sprCharClass, pcData.CharacterClass);
		GameUIMgr.SetFrameAndFace(res_info.mOtherUserInfo.mBadgeID, ref _sprCharClassFrame);

		if( _seveUserInfo == null)
		{
			_seveUserInfo = new Res_General_GetOtherUserInfo();
		}
		// The saved response serves the friend, whisper, block and detail buttons, which all read
		// _seveUserInfo.mOtherUserInfo.
		_seveUserInfo = res_info;
	}

	/// <summary>
	/// 팝업 유저창 -> 친구 신청
	/// </summary>
	public void OnClick_RequestFriend()
	{
		// The popup is closed before the confirmation box; the request is sent only when OK is
		// chosen.
		OnClick_ExitUserInfo();

		GameUIMgr.Inst.ShowMessageBox(string.Format(DataMgr.Inst.GetStringNameData(111505), _seveUserInfo.mOtherUserInfo.mUserName), MODAL_TYPE.OKCANCEL, resultRequestFriendMsgBox);		// {0} 님에게 친구 신청 하시겠습니까?
	}

	/// <summary>
	/// 팝업 유저창 - 친구 신청 메시지 박스 콜백
	/// </summary>
	/// <param name="result">메시지 박스의 선택 결과</param>
	private void resultRequestFriendMsgBox(MSGBOX_RESULT result)
	{
		if( result == MSGBOX_RESULT.OK)
		{
			// The link request goes to the user saved by the last successful showUserInfo.
			ResBase res = NetModule.Friend_RequestLink(_seveUserInfo.mOtherUserInfo.mUserIdx);
			if(res == null)
			{
				GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
				return;
			}
			else if(res.mResult != (int)ERROR.SUCCESS)
			{
				GameUIMgr.Inst.ShowServerErrorMessageBox(res.mResult);
				return;
			}
		}
	}

	/// <summary>
	/// 팝업 유저창 - 귓속말
	/// </summary>
	public void OnClick_Whisper()
	{
		OnClick_ExitUserInfo();

		// Switches to the whisper tab first, because that shows the name field; the name is filled
		// in and the chat input is focused.
		onClick_TabOnPanel(TabType.TAB_WHISPER);
		_inputWhisperUser.value = _seveUserInfo.mOtherUserInfo.mUserName;
		_inputChat.isSelected = true;
	}

	/// <summary>
	/// 팝업 유저창에서 상대방 상세 정보
	/// </summary>
	public void OnClick_UserInfo()
	{
		// Outside the lobby only a system message is shown; otherwise the popup and the chat
		// window close, which fires the finish callback, before the detail popup opens.
		if( GameMgr.Inst.UserInfo.IsLobby() == false)
		{
			GameUIMgr.Inst.SystemMessage(DataMgr.Inst.GetStringNameData(111421));		// 이 곳에서는 이용할 수 없습니다.
			return;
		}
		
		OnClick_ExitUserInfo();
		OnClick_Exit();

		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupUserDetailInfo", _seveUserInfo.mOtherUserInfo);	// 상대방의 정보창을 연다
	}

	public void OnClick_BlockUser()
	{
		// Asks for confirmation; the block applies only through resultBlockUserMsgBox.
		GameUIMgr.Inst.ShowMessageBox(string.Format(DataMgr.Inst.GetStringNameData(111504), _seveUserInfo.mOtherUserInfo.mUserName), MODAL_TYPE.OKCANCEL, resultBlockUserMsgBox);		// {0} 님을 차단하시겠습니까?
	}

	/// <summary>
	/// 팝업 유저창 - 차단 메시지 박스 콜백
	/// </summary>
	/// <param name="result">메시지 박스의 선택 결과</param>
	private void resultBlockUserMsgBox(MSGBOX_RESULT result)
	{
		if( result == MSGBOX_RESULT.OK)
		{
			// The block list lives only in memory and accepts duplicate entries; it affects
			// messages processed after this point.
			_listBlockUser.Add(_seveUserInfo.mOtherUserInfo.mUserIdx);
		}
	}

	private void showItemInfo(int index)
	{
		// Reads ItemID from the current tab's entry, shows its tooltip, then closes the chat
		// window.
		ChatDetailInfo info = _listChatDetail[_curTabType][index];

		if( GlobalFunction.GetItemType(info.ItemID) != ITEMTYPE.EQUIPMENT)
		{
			// 기타 아이템 정보
			GameUIMgr.Inst.ShowUITooltipItemSimpleInfo(0, info.ItemID, 1);
		}
		else
		{
			GameUIMgr.Inst.ShowUITooltipItemSimpleInfo(0, info.ItemID, 1);
		}

		OnClick_Exit();
	}
	
	/// <summary>
	/// Scratch list of wrapped lines, reused by insertListChatDetail and checkMultiLine.
	/// </summary>
	private List<string> _listContent = new List<string>();
	private List<long> _listBlockUser = new List<long>();			// 차단된 유저 IDX 리스트
	/// <summary>
	/// Starts far in the past so that the 30-second check passes from startup.
	/// </summary>
	private float _blockChatStartTime = -1000.0f;					// 채팅 차단이 시작된 시간 체크
	private string _oldMessage = string.Empty;
	
	private bool _isOnClickChatItem = false;
	/// <summary>
	/// Stays null until a showUserInfo call succeeds.
	/// </summary>
	private Res_General_GetOtherUserInfo _seveUserInfo;				// 유저 정보창 Show할 때 저장해둠, callback 함수에 필요

	private Req_Chat_GetNoticeMessage _reqGetNoticeMessage = new Req_Chat_GetNoticeMessage();
	#region // 다국어 공지

	/// <summary>
	/// Measures with the hidden label: text that prints no taller than one fontSize fits and is
	/// returned whole. Otherwise the prefix grows one character at a time until it wraps. If
	/// "abcde" is the first prefix to wrap, "abcd" is added to the list and "ef" is returned as the
	/// remainder.
	/// </summary>
	private string calculateMultiLine(string text, ref List<string> list)
	{
		if(_lblTemp == null)
		{
			list.Add(text);
			return string.Empty;
		}
		
		_lblTemp.text = text;
		if(_lblTemp.fontSize >= _lblTemp.printedSize.y)
		{
			list.Add(text);
			return string.Empty;
		}

		for(int i = 0; i <= text.Length; ++i)
		{
			_lblTemp.text = text.Substring(0, i);
			if(_lblTemp.fontSize < _lblTemp.printedSize.y)
			{
				list.Add(text.Substring(0, i - 1));
				return text.Substring(i - 1);
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Counts wrapped continuations across the whole text of one checkMultiLine call, not per line.
	/// </summary>
	int _checkMultiCount = 0;
	/// <summary>
	/// Splits on newlines first, then wraps each piece again and again until nothing remains.
	/// Without the label nothing is added to list.
	/// </summary>
	private void checkMultiLine(string text, ref List<string> list)
	{
		if(_lblTemp == null)
		{
			return;
		}

		_checkMultiCount = 0;

		string[] lines = text.Split('\n');
		for(int i = 0; i < lines.Length; ++i)
		{
			string remaining = lines[i];
			while(true)
			{
				remaining = calculateMultiLine(remaining, ref list);
				if(string.IsNullOrEmpty(remaining))
				{
					break;
				}

				++_checkMultiCount;
				// After 30 continuations the current line's remainder is dropped; later lines then
				// stop after their first wrapped piece, because the counter is already past the
				// cap.
				if(_checkMultiCount > 30)
				{
					Debug.LogError(Text.Str("##[Error] Error _checkMultiCount ", _checkMultiCount));
					break;
				}
			}
		}
	}

	private void createTempLabel()
	{
		// The cloned label is parented to this window and kept inactive, and serves only to
		// measure text. If loading fails, _lblTemp stays null.
		UIScrollChatLabel chatLabel = AssetBundleMgr.LoadAssetUI<UIScrollChatLabel>("UI/Controls/Scroll/UIScrollChatLabel", ".prefab");
		if(chatLabel == null)
		{
			Debug.LogError("##[Error][Resources.Load]Fail UI/Controls/Scroll/UIScrollChatLabel");
			return;
		}

		GameObject goTemp = GameObject.Instantiate(chatLabel.LabelContent.gameObject) as GameObject;
		if(goTemp == null)
		{
			return;
		}
		goTemp.transform.parent = transform;
		goTemp.SetActive(false);
		_lblTemp = goTemp.GetComponent<UILabel>();
	}

	public Req_Chat_GetMessage GetReq_Chat_GetMessage()
	{
		// The request is built only on the first call: the current UI language comes first, then
		// the saved selections with duplicates skipped. Later calls return the same object, which
		// SetMainChatLanguage and OnClick_ExitMultiLanguage modify.
		if( _isLoadMultiLanguage == false)
		{
			_isLoadMultiLanguage = true;
			_reqChatGetMessage = new Req_Chat_GetMessage();
			deviceLoadMultiLanguage();

			// 현재 설정된 언어는 반드시 추가한다.
			_reqChatGetMessage.mLanguage.Add(LocalizeMgr.Inst.LocalizeLanguage.ToString());
			// 유저 설정 선택 언어를 추가한다.
			for(int i=0; i<_listMultiLanguage.Count; ++i)
			{
				if( _listMultiLanguage[i].IsOn == false)
				{
					continue;
				}

				string language = _listMultiLanguage[i].SystemLanguage.ToString();
				if( _reqChatGetMessage.mLanguage.Contains(language))
				{
					continue;
				}
				_reqChatGetMessage.mLanguage.Add(language);
			}
		}

		return _reqChatGetMessage;
	}

	public void SetMainChatLanguage()
	{
		// Leaves only the current UI language in the request and sets the toggles to match it;
		// nothing is written to PlayerPrefs here.
		_reqChatGetMessage.mLanguage.Clear();

		// 현재 설정된 언어는 반드시 추가한다.
		_reqChatGetMessage.mLanguage.Add(LocalizeMgr.Inst.LocalizeLanguage.ToString());


		resetListMultiLanguage();
		// Find returns null when the current language is not one of the supported entries; no
		// toggle is turned on then.
		MultiLanguage language = _listMultiLanguage.Find(data => data.SystemLanguage == LocalizeMgr.Inst.LocalizeLanguage);
		if( language != null)
		{
			language.IsOn = true;
		}
	}

	/// <summary>
	/// Null until resetListMultiLanguage runs, by way of GetReq_Chat_GetMessage or
	/// SetMainChatLanguage; OnClick_MultiLanguage and the toggle handlers depend on it existing.
	/// </summary>
	private List<MultiLanguage> _listMultiLanguage = null;
	[SerializeField] GameObject _goMultiLanguage;
	[SerializeField] UIDraggableRecyclePanel _draggableMultiLanguage;

	private Req_Chat_GetMessage _reqChatGetMessage = new Req_Chat_GetMessage();
	private bool _isLoadMultiLanguage = false;
	
	public void OnClick_MultiLanguage()
	{
		_goMultiLanguage.SetActive(true);
		// Rebinds the picker to the full supported list with its current toggle states.
		_draggableMultiLanguage.Init(_listMultiLanguage.Count, delegate_MultiLanguage);
	}

	/// <summary>
	/// 선택된 언어 설정을 로컬에 저장하고 요청에 사용할 언어 목록을 갱신한다.
	/// </summary>
	public void OnClick_ExitMultiLanguage()
	{
		// The request is rebuilt from the toggles alone, so the current UI language is not forced
		// in here. With Korean and English on, it becomes ["Korean", "English"]; with none on, it
		// is empty.
		deviceSaveMultiLanguage();

		// 초기화
		_reqChatGetMessage.mLanguage.Clear();

		for(int i=0; i<_listMultiLanguage.Count; ++i)
		{
			if( _listMultiLanguage[i].IsOn == false)
			{
				continue;
			}

			string language = _listMultiLanguage[i].SystemLanguage.ToString();
			if( _reqChatGetMessage.mLanguage.Contains(language))
			{
				continue;
			}
			_reqChatGetMessage.mLanguage.Add(language);
		}

		_goMultiLanguage.SetActive(false);
	}

	public void OnClickMultiLanguageInfo(int index, bool isOn)
	{
		// index is the picker row, which matches the list order set in resetListMultiLanguage.
		_listMultiLanguage[index].IsOn = isOn;
	}

	private void delegate_MultiLanguage(UIListItem item, int index)
	{
		// Rows past the end of the list, or rows shown before the list exists, are hidden.
		if( _listMultiLanguage == null || index >= _listMultiLanguage.Count)
		{
			item.Target.gameObject.SetActive(false);
			return;
		}
		
		UIScrollChatToggleLanguage scrollChat = item.Target.GetComponent<UIScrollChatToggleLanguage>();
		if( scrollChat == null)
		{
			return;
		}
		scrollChat.gameObject.SetActive(true);
		
		scrollChat.Init(this, _listMultiLanguage[index].SystemLanguage, _listMultiLanguage[index].IsOn);
	}

	private void deviceSaveMultiLanguage()
	{
		// Each enabled language is written followed by a comma, for example "Korean,English,"; the
		// trailing comma leaves an empty last piece, which the loader skips.
		StringBuilder str = new StringBuilder();
		for(int i=0; i<_listMultiLanguage.Count; ++i)
		{
			if( _listMultiLanguage[i].IsOn == false)
			{
				continue;
			}

			str.Append(Text.Str(_listMultiLanguage[i].SystemLanguage, ','));
		}

		PlayerPrefs.SetString(KEY_MULTI_LANGUAGE, str.ToString());
	}

	private void deviceLoadMultiLanguage()
	{
		resetListMultiLanguage();

		// With no saved key, the current UI language name is stored, without a comma, as the
		// default selection.
		if( PlayerPrefs.HasKey(KEY_MULTI_LANGUAGE) == false)
		{
			// 초기화
			PlayerPrefs.SetString(KEY_MULTI_LANGUAGE, LocalizeMgr.Inst.LocalizeLanguage.ToString());
		}

		string load = PlayerPrefs.GetString(KEY_MULTI_LANGUAGE);
		// An empty saved string, from saving with every toggle off, enables nothing.
		if( load == string.Empty || load.Length <= 0)
		{
			return;
		}

		string[] language = load.Split(',');
		for(int i=0; i<language.Length; ++i)
		{
			if( language[i] == string.Empty || language[i].Length <= 0)
			{
				continue;
			}
			
			SystemLanguage parse = Util.ParseEnum<SystemLanguage>(language[i]);
			// Parsed names that match no supported entry are ignored.
			MultiLanguage multiLanguage = _listMultiLanguage.Find(data => data.SystemLanguage == parse);
			if( multiLanguage != null)
			{
				multiLanguage.IsOn = true;
			}
		}
	}

	private MultiLanguage createMultiLanguage(SystemLanguage systemLanguage)
	{
		MultiLanguage info = new MultiLanguage();
		info.SystemLanguage = systemLanguage;
		info.IsOn = false;

		return info;
	}
	/// <summary>
	/// The first call creates the supported languages in picker order, all off; later calls only
	/// switch every toggle off.
	/// </summary>
	private void resetListMultiLanguage()
	{
		// 초기화
		if( _listMultiLanguage == null )
		{
			_listMultiLanguage = new List<MultiLanguage>();

			// 서버에서 지원되는 언어
			_listMultiLanguage.Add(createMultiLanguage(SystemLanguage.Korean));				// 한국어
			_listMultiLanguage.Add(createMultiLanguage(SystemLanguage.ChineseSimplified));	// 중국어 간체
			_listMultiLanguage.Add(createMultiLanguage(SystemLanguage.ChineseTraditional));	// 중국어 번체
			_listMultiLanguage.Add(createMultiLanguage(SystemLanguage.Japanese));			// 일본어
			_listMultiLanguage.Add(createMultiLanguage(SystemLanguage.English));			// 영어
			_listMultiLanguage.Add(createMultiLanguage(SystemLanguage.Spanish));			// 스페인어
			_listMultiLanguage.Add(createMultiLanguage(SystemLanguage.German));				// 독일어
			_listMultiLanguage.Add(createMultiLanguage(SystemLanguage.French));				// 프랑스어
			_listMultiLanguage.Add(createMultiLanguage(SystemLanguage.Russian));			// 러시아어
			_listMultiLanguage.Add(createMultiLanguage(SystemLanguage.Portuguese));			// 포르투갈어
			_listMultiLanguage.Add(createMultiLanguage(SystemLanguage.Vietnamese));			// 베트남어
			_listMultiLanguage.Add(createMultiLanguage(SystemLanguage.Thai));				// 태국어
			_listMultiLanguage.Add(createMultiLanguage(SystemLanguage.Indonesian));			// 인도네시아어
		}
		else
		{
			for(int i=0; i<_listMultiLanguage.Count; ++i)
			{
				_listMultiLanguage[i].IsOn = false;
			}
		}
	}
	#endregion
}
