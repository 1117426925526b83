/*
 * Shows one event gacha winner as a list row, with a badge frame, a class image and a level and
 * name label, and opens that user's detail popup on click. Init must run before OnClick_UserInfo,
 * which reads the stored user index.
 */
using UnityEngine;

public class UIShopRandomBoxWinnerSimpleInfo : UIScrollListBase
{
	public UISprite CharClassFrameImg;
	public UISprite CharClassImg;
	public UILabel _lblInfo;
	private masquerade_netmodule.EventGachaWinUserInfo _userInfo;
	private bool _isOnClick_UserInfo;

	// -----------------------------------------
	// Destroy
	private void OnDestroy()
	{
		CharClassFrameImg = null;
		CharClassImg = null;
		_lblInfo = null;
		_userInfo = null;
	}

	// -----------------------------------------
	// Init
	public bool Init(masquerade_netmodule.EventGachaWinUserInfo userInfo)
	{
		// Any exception, including one from a missing PCData for mCharID, is logged and makes Init
		// return false.
		try
		{
			_userInfo = userInfo;
			PCData pcData = Singleton<DataMgr>.Inst.GetPCData(_userInfo.mCharID);

			GameUIMgr.SetFrameAndFace(_userInfo.mBadgeID, ref CharClassFrameImg);
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref CharClassImg, pcData.CharacterClass);

			_lblInfo.text = Text.Str("Lv.", _userInfo.mLevel, " ", _userInfo.mUserName);
			return true;
		}
		catch (System.Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
		return false;
	}

	// -----------------------------------------
	// OnClick_UserInfo
	public void OnClick_UserInfo()
	{
		// The flag blocks re-entry only while the request is in progress, because it is cleared as
		// soon as the call returns and before the result is checked.
		if (_isOnClick_UserInfo)
			return;
		_isOnClick_UserInfo = true;

		// 유저 정보 요청
		masquerade_netmodule.Res_General_GetOtherUserInfo res = NetModule.General_GetOtherUserInfo(_userInfo.mUserIdx);
		_isOnClick_UserInfo = false;
		if (res == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}
		else if (res.mResult != 0)
		{
			// A response with a non-zero mResult is shown as a server error and does not open the
			// popup.
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
			return;
		}

		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupUserDetailInfo", res.mOtherUserInfo);
	}

}
