/*
 * Shows one recommended-player row and calls its UIPopupFriends parent directly when a button is
 * clicked. Init stores the parent and the row index, and sets the add-friend button or its lock,
 * the class icon, the frame and the level-plus-name label. Attack and armor appear only when
 * sorting by attack or armor.
 */
using UnityEngine;

public class UIScrollFriendPromote : UIScrollListBase
{
    [SerializeField]
    UISprite _sprCharClass;
    [SerializeField]
    UISprite _sprCharClassFrame;

    [SerializeField]
    UILabel _lblNickName;
    [SerializeField]
    GameObject _goBattlePower;
    [SerializeField]
    UILabel _lblAttack;
    [SerializeField]
    UILabel _lblArmor;
    [SerializeField]
    UILabel _lblTime;

    [SerializeField]
    UIButton _btnAddFriend;
    [SerializeField]
    UISprite _sprAddFriendLock;

    UIPopupFriends _parentUI;

    /// <summary>
    /// Set by Init and passed back to the parent. It is -1 before Init, though the handlers return
    /// early then anyway because _parentUI is null.
    /// </summary>
    int _curIndex = -1;

    void OnDestroy()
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

    public void Init(UIPopupFriends parent, int index, masquerade_netmodule.UserInfo userInfo, CHARACTERCLASS charClass, bool activeAddFriend, SORT_TYPE sortType)
    {
        _parentUI = parent;
        _curIndex = index;

        _btnAddFriend.enabled = activeAddFriend;
        _sprAddFriendLock.enabled = !activeAddFriend;

        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref _sprCharClass, charClass);
        GameUIMgr.SetFrameAndFace(userInfo.mBadgeID, ref _sprCharClassFrame);

        _lblNickName.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel("Lv. ", userInfo.mLevel.ToString(), userInfo.mNickname);

        if (_goBattlePower != null)
        {
            // Everything is hidden first. _lblTime is never shown again in this class, so only the
            // attack and armor sorts show any stat.
            _goBattlePower.SetActive(false);
        }
        _lblAttack.gameObject.SetActive(false);
        _lblArmor.gameObject.SetActive(false);
        _lblTime.gameObject.SetActive(false);

        if (sortType == SORT_TYPE.Attack_Ascending || sortType == SORT_TYPE.Attack_Descending || sortType == SORT_TYPE.Armor_Ascending || sortType == SORT_TYPE.Armor_Descending)
        {
            if (_goBattlePower != null)
            {
                _goBattlePower.SetActive(true);
            }
            _lblAttack.gameObject.SetActive(true);
            _lblAttack.text = Text.Str(userInfo.mAttack);
            _lblArmor.gameObject.SetActive(true);
            _lblArmor.text = Text.Str(userInfo.mArmor);
        }
    }

    public void OnClick_Add()
    {
        if (_parentUI == null)
            return;

        // Uses the index given to Init rather than ListItem.Index.
        _parentUI.AddPromoteFriend(_curIndex);
    }

    public void OnClick_DetailInfo()
    {
        if (_parentUI == null)
            return;

        _parentUI.ShowPromoteDetailInfo(_curIndex);
    }
}
