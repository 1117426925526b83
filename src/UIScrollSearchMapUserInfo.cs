/*
 * Fills one row of a hunter list with a portrait, a level-and-name caption and a status badge. It
 * also forwards clicks to the parent UI by SendMessage, passing the row index. Init sets up the
 * row. Update then counts down the rest timer of a resting hunter and rewrites the badge text.
 * Selecting a resting hunter offers to end the rest for rubies, with the price scaled to the
 * remaining time. After the server confirms, the hunter becomes normal and the parent is told to
 * resort its list.
 */
using System;
using UnityEngine;
using masquerade_netmodule;

public class UIScrollSearchMapUserInfo : UIScrollListBase {
	[SerializeField]
	private GameObject		_statusObj;
	[SerializeField]
	private UILabel			_lblStatus;
	[SerializeField]
	private GameObject		_selectObj;
	[SerializeField]
	private UICharFace		_uiCharFace;

	private GameObject		_parentUI;
	private HunterDetailInfo	_hunterDetailInfo = null;
	/// <summary>
	/// Format string for the resting status, kept so the countdown can be rewritten into it each
	/// frame.
	/// </summary>
	private string _stringStatus = string.Empty;

	private void OnDestroy(){
		_statusObj = null;
		_lblStatus = null;
		_selectObj = null;
		_parentUI = null;		
	}

	public void Init(GameObject parent, HunterDetailInfo hunterDetailInfo)
	{
		_parentUI = parent;
		_hunterDetailInfo = hunterDetailInfo;

		_uiCharFace.Init (_hunterDetailInfo.Info.mBadgeID, _hunterDetailInfo.CharClass, 
			GameUIMgr.Inst.GetStringUserInfoByLevel ("Lv.", _hunterDetailInfo.Info.mLevel.ToString (), _hunterDetailInfo.Info.mNickname));

		// The badge appears only for non-normal statuses, and the switch below picks its text;
		// unknown values fall to the search text.
		_statusObj.SetActive (_hunterDetailInfo.UserStatus != (int)SEARCH_USERSTATUS_DETAIL.NORMAL ? true : false);
		if (_hunterDetailInfo.UserStatus != (int)SEARCH_USERSTATUS_DETAIL.NORMAL) {
			switch ((SEARCH_USERSTATUS_DETAIL)_hunterDetailInfo.UserStatus) {
			case SEARCH_USERSTATUS_DETAIL.SEARCH:
			default:
				_lblStatus.text = Singleton<DataMgr>.Inst.GetStringNameData (111011);
				break;
			case SEARCH_USERSTATUS_DETAIL.DISPATCH:
				_lblStatus.text = Singleton<DataMgr>.Inst.GetStringNameData (112051);
				break;
			case SEARCH_USERSTATUS_DETAIL.REST:
				// Resting text needs the remaining time inserted, so it is stored and formatted by
				// refreshRestString instead of being written directly.
				_stringStatus = Singleton<DataMgr>.Inst.GetStringNameData (112054);
				refreshRestString ();
				break;
			case SEARCH_USERSTATUS_DETAIL.PK_SELECT:
				_lblStatus.text = Singleton<DataMgr>.Inst.GetStringNameData (112050);
				break;
			}
		}

		if (_selectObj != null) {
			_selectObj.SetActive (_hunterDetailInfo.IsSelect);
		}
	}

	private void refreshRestString()
	{
		if (_hunterDetailInfo.mRemainRestTime > 0.0f) {
			// For example 3725 seconds gives 1 hour, 2 minutes and 5 seconds, shown as 01:02:05 in
			// the {0} slot of the status string.
			int hour = (int)(_hunterDetailInfo.mRemainRestTime / 3600);
			int min = (int)((_hunterDetailInfo.mRemainRestTime % 3600) / 60);
			int sec = (int)(_hunterDetailInfo.mRemainRestTime % 60);

			string remainString = string.Format ("{0:00}:{1:00}:{2:00}", hour, min, sec);
			_lblStatus.text = string.Format (_stringStatus, remainString);
		} else {
			// With no time left the status string is shown without a time.
			_lblStatus.text = _stringStatus;
		}
	}

	void Update()
	{
		// Ticking continues while the value is zero or more, so one extra frame takes it below
		// zero and the label falls back to the plain status string.
		if (_hunterDetailInfo.UserStatus == (int)SEARCH_USERSTATUS_DETAIL.REST &&
			_hunterDetailInfo.mRemainRestTime >= 0.0f) {
			_hunterDetailInfo.mRemainRestTime -= UnityEngine.Time.deltaTime;
			refreshRestString ();
		}
	}

	#region UI_EVENT
	public void OnClick_DetailInfo()
	{
		if (_parentUI == null) {
			return;
		}
		_parentUI.SendMessage ("ShowDetailInfo", ListItem.Index, SendMessageOptions.DontRequireReceiver);
	}

	public void OnClick_Select()
	{
		if (_hunterDetailInfo.UserStatus == (int)SEARCH_USERSTATUS_DETAIL.REST) {
			// Cost grows with the remaining rest, rounded up: with a formula cost of 10, a break
			// time of 60 and 1800 seconds left, 10 × 1800 / 3600 = 5 rubies.
			int consumeRuby = (int)Mathf.Ceil ((float)Singleton<DataMgr>.Inst.GetFormulaValue (FORMULA.SEARCH_COMEBACK_RUBY) *
				_hunterDetailInfo.mRemainRestTime / (60f * (float)Singleton<DataMgr>.Inst.GetFormulaValue (FORMULA.SEARCH_BREAKTIME)));
			string str = string.Format (Singleton<DataMgr>.Inst.GetStringNameData (112040), _hunterDetailInfo.Info.mNickname, consumeRuby);
			GameUIMgr.Inst.ShowMsgBoxCurrency(CURRENCY.RUBY, str, consumeRuby, onConfirmQuitRest);
			return;
		} else if (_hunterDetailInfo.UserStatus != (int)SEARCH_USERSTATUS_DETAIL.NORMAL) {
			return;
		}

		if (_parentUI == null) {
			return;
		}
		// Only normal hunters reach this point, and the parent decides what selection means.
		_parentUI.SendMessage ("selectListItem", ListItem.Index, SendMessageOptions.DontRequireReceiver);
	}

	private void onConfirmQuitRest(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.YES) {
			// The request carries a single user index, this row's hunter.
			Res_SearchMap_Wakeup_RestUser res = NetModule.SearchMap_Wakeup_RestUser (new long[]{
				_hunterDetailInfo.Info.mUserIdx
			});

			if(res == null)
			{
				GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
				return;
			}

			if(res.mResult != 0)
			{
				GameUIMgr.Inst.ShowServerErrorMessageBox(res.mResult);
				return;
			}

			// The hunter is marked normal only if the server woke exactly this user, but the ruby
			// balance is still synced after any successful reply.
			if (res.mWakeupUserList.Count == 1 && _hunterDetailInfo.Info.mUserIdx == res.mWakeupUserList [0]) {
				_hunterDetailInfo.UserStatus = (int)SEARCH_USERSTATUS_DETAIL.NORMAL;
			}

			GameMgr.Inst.UserInfo.Ruby = res.mRemainRuby;

			if (_parentUI != null) {
				// The parent is asked to resort, since the hunter's status changed its position in
				// the list.
				_parentUI.SendMessage ("resortHunterList", ListItem.Index, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	#endregion
}
