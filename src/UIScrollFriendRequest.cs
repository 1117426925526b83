/*
 * One row in the friend request list of UIPopupFriends. Init fills the row from a user record:
 * class icon, badge frame, nickname with level, and then either attack and armor values or the
 * time since the last connection, depending on the sort type. The row keeps its parent and index,
 * so the add, delete and detail buttons call back to the parent with that index.
 */
using masquerade_netmodule;
using UnityEngine;

public class UIScrollFriendRequest : UIScrollListBase
{
	[SerializeField]
	private UISprite _sprCharClass;

	[SerializeField]
	private UISprite _sprCharClassFrame;

	[SerializeField]
	private GameObject _goBadge;

	[SerializeField]
	private UILabel _lblNickName;

	[SerializeField]
	private GameObject _goBattlePower;

	[SerializeField]
	private UILabel _lblAttack;

	[SerializeField]
	private UILabel _lblArmor;

	[SerializeField]
	private UILabel _lblTime;

	[SerializeField]
	private UIButton _btnAddFriend;

	[SerializeField]
	private UISprite _sprAddFriendLock;

	private UIPopupFriends _parentUI;

	/// <summary>
	/// Stays -1 until Init assigns the row's position. The click handlers pass it to the parent
	/// unchanged.
	/// </summary>
	private int _curIndex = -1;

	private void OnDestroy()
	{
		_sprCharClass = null;
		_lblNickName = null;
		_lblAttack = null;
		_lblArmor = null;
		_lblTime = null;
		_btnAddFriend = null;
		_sprAddFriendLock = null;
		_parentUI = null;
	}

	public void Init(UIPopupFriends parent, int index, masquerade_netmodule.UserInfo userInfo, CHARACTERCLASS charClass, bool activeAddFriend, bool isBadge, SORT_TYPE sortType)
	{
		_parentUI = parent;
		_curIndex = index;
		// The add button and its lock sprite are set to opposite states, so exactly one of them is
		// enabled.
		_btnAddFriend.enabled = activeAddFriend;
		_sprAddFriendLock.enabled = !activeAddFriend;
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref _sprCharClass, charClass);
		GameUIMgr.SetFrameAndFace(userInfo.mBadgeID, ref _sprCharClassFrame);
		NGUITools.SetActive(_goBadge, isBadge);
		_lblNickName.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel("Lv. ", userInfo.mLevel.ToString(), userInfo.mNickname);
		if (_goBattlePower != null)
		{
			_goBattlePower.SetActive(value: false);
		}
		// All three value labels are hidden first, and the branch below shows only the ones that
		// fit the current sort.
		_lblAttack.gameObject.SetActive(value: false);
		_lblArmor.gameObject.SetActive(value: false);
		_lblTime.gameObject.SetActive(value: false);
		if (sortType == SORT_TYPE.Attack_Ascending || sortType == SORT_TYPE.Attack_Descending || sortType == SORT_TYPE.Armor_Ascending || sortType == SORT_TYPE.Armor_Descending)
		{
			if (_goBattlePower != null)
			{
				_goBattlePower.SetActive(value: true);
			}
			_lblAttack.gameObject.SetActive(value: true);
			_lblAttack.text = Text.Str(userInfo.mAttack);
			_lblArmor.gameObject.SetActive(value: true);
			_lblArmor.text = Text.Str(userInfo.mArmor);
		}
		else
		{
			_lblTime.gameObject.SetActive(value: true);
			// 86400 is the number of seconds in a day, so 259200 gives 3. A result below 1 uses
			// one fixed string, 1 up to but not including 100 formats the count into a second
			// string, and 100 or more uses a third string.
			float num = userInfo.mPassConnectTime / 86400;
			if (num < 1f)
			{
				_lblTime.text = Singleton<DataMgr>.Inst.GetStringNameData(111113);
			}
			else if (num < 100f)
			{
				_lblTime.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(111114), num);
			}
			else
			{
				_lblTime.text = Singleton<DataMgr>.Inst.GetStringNameData(111115);
			}
		}
	}

	public void OnClick_Add()
	{
		if (!(_parentUI == null))
		{
			_parentUI.AcceptReqFriend(_curIndex);
		}
	}

	public void OnClick_Delete()
	{
		if (!(_parentUI == null))
		{
			_parentUI.DenyReqFriend(_curIndex);
		}
	}

	public void OnClick_DetailInfo()
	{
		if (!(_parentUI == null))
		{
			_parentUI.ShowReqDetailInfo(_curIndex);
		}
	}
}
