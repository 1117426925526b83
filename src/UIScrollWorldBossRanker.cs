/*
 * Displays one row of the world boss ranking: a medal sprite for ranks 1 to 3 and a label
 * otherwise, a character face captioned with level and name, and total damage. Clicking the row
 * fetches that user's details from the server and opens the detail popup.
 */
using UnityEngine;
using masquerade_netmodule;

public class UIScrollWorldBossRanker : UIScrollListBase
{
	[SerializeField] private UISprite _sprRank = null;
	[SerializeField] private UILabel _lblRank = null;
	[SerializeField] private UICharFace _uiCharFace = null;
	[SerializeField] private UILabel _lblScore = null;

	private GameObject		_parent = null;
	private int				_index = 0;
	private WorldBoss_UserInfo _userInfo = null;

	public void Init(GameObject parent, int index, WorldBoss_UserInfo userInfo)
	{
		_parent     = parent;
		_index		= index;
		_userInfo	= userInfo;

		// Exactly one of sprite or label is visible. Rank 0 shows "-", and negative ranks fall to
		// the default case and show the number.
		_sprRank.gameObject.SetActive(_userInfo.mRank > 0 && _userInfo.mRank <= 3);
		_lblRank.gameObject.SetActive(_userInfo.mRank <= 0 || _userInfo.mRank > 3);

		switch(_userInfo.mRank)
		{
			case 0:
				_lblRank.text = "-";
				break;
			case 1:
				_sprRank.spriteName = "icon_grade_1";
				break;
			case 2:
				_sprRank.spriteName = "icon_grade_2";
				break;
			case 3:
				_sprRank.spriteName = "icon_grade_3";
				break;
			default:
				_lblRank.text = _userInfo.mRank.ToString();
				break;
		}

		PCData pcData = Singleton<DataMgr>.Inst.GetPCData(userInfo.mCharID);

		string userInfoStr = "Lv." + userInfo.mLevel + " " + userInfo.mUserName;
		_uiCharFace.Init(userInfo.mBadgeID, pcData.CharacterClass, userInfoStr, string.Empty);

		// "##,#" inserts group separators but formats zero as an empty string, so zero and
		// negative damage are shown as "0".
		_lblScore.text = userInfo.mTotalDamage > 0 ? userInfo.mTotalDamage.ToString("##,#") : "0";
	}

	public void OnClick_DetailInfo()
	{

		if( null == _userInfo )
		{
			return;
		}

		// A null reply shows the disconnection alert and a non-zero result shows the server error;
		// only a success opens the popup.
		Res_General_GetOtherUserInfo res = NetModule.General_GetOtherUserInfo(_userInfo.mUserIdx);
		if( null == res )
		{
			GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}

		if( 0 != res.mResult )
		{
			GameUIMgr.Inst.ShowServerErrorMessageBox(res.mResult);
			return;
		}

		LobbyMgr.Inst.OpenUIPopup("UIPopupUserDetailInfo", res.mOtherUserInfo);
	}
}
