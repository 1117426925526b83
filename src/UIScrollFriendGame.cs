/*
 * Shows one friend row in a scrolling list and forwards its button clicks to the list's owner.
 * Init fills the class icon, frame, badge and level-plus-name label, and locks or unlocks the gift
 * button. Depending on the sort type, it shows either attack and armor or a last-connect label.
 * Each click handler sends a named message carrying the row's ListItem.Index to the parent given
 * to Init.
 */
using UnityEngine;

public class UIScrollFriendGame : UIScrollListBase
{
    [SerializeField]
    UISprite _sprCharClass;
    [SerializeField]
    UISprite _sprCharClassFrame;
    [SerializeField]
    GameObject _goBadge;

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
    UIButton _btnSendGift;
    [SerializeField]
    UISprite _sprSendGiftLock;

    [SerializeField]
    UIGrid _btnGroup;

    /// <summary>
    /// Receives the click messages; every handler returns early while it is null, which is the case
    /// before Init.
    /// </summary>
    GameObject _parentUI;

    bool _disabled;

    void OnDestroy()
    {
        _sprCharClass = null;
        _lblNickName = null;
        _lblAttack = null;
        _lblArmor = null;
        _lblTime = null;
        _btnSendGift = null;
        _sprSendGiftLock = null;
        _btnGroup = null;
        _parentUI = null;
    }

    public void Init(GameObject parent, masquerade_netmodule.UserInfo userInfo, CHARACTERCLASS charClass, bool isSendGift, bool isBadge, SORT_TYPE sortType)
    {
        _parentUI = parent;

        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref _sprCharClass, charClass);
        GameUIMgr.SetFrameAndFace(userInfo.mBadgeID, ref _sprCharClassFrame);

        NGUITools.SetActive(_goBadge, isBadge);

        _lblNickName.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel("Lv. ", userInfo.mLevel.ToString(), userInfo.mNickname);

        // The button component and the lock sprite are set to opposite states, so only one of them
        // is active.
        _btnSendGift.enabled = isSendGift;
        _sprSendGiftLock.enabled = !isSendGift;

        if(_goBattlePower != null)
        {
            _goBattlePower.SetActive(false);
        }
        // Every stat and time widget is hidden first, and only the set for the current sort is
        // shown again.
        _lblAttack.gameObject.SetActive(false);
        _lblArmor.gameObject.SetActive(false);
        _lblTime.gameObject.SetActive(false);

        if(sortType == SORT_TYPE.Attack_Ascending || sortType == SORT_TYPE.Attack_Descending || sortType == SORT_TYPE.Armor_Ascending || sortType == SORT_TYPE.Armor_Descending)
        {
            if(_goBattlePower != null)
            {
                _goBattlePower.SetActive(true);
            }
            _lblAttack.gameObject.SetActive(true);
            _lblAttack.text = Text.Str(userInfo.mAttack);
            _lblArmor.gameObject.SetActive(true);
            _lblArmor.text = Text.Str(userInfo.mArmor);
        }
        else
        {
            _lblTime.gameObject.SetActive(true);
            // Dividing by 86400 gives passDay. For example, 172800 gives 2, which fills the
            // placeholder of string 111114. Any value under 86400 shows 111113, and 8640000 or
            // more reaches 100 and shows 111115.
            float passDay = userInfo.mPassConnectTime / 86400;
            if (passDay < 1)
            {
                _lblTime.text = Singleton<DataMgr>.Inst.GetStringNameData(111113/*접속중*/);
            }
            else if (passDay < 100)
            {
                _lblTime.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(111114/*{0}일 지났음*/), passDay);
            }
            else
            {
                _lblTime.text = Singleton<DataMgr>.Inst.GetStringNameData(111115/*100일 경과*/);
            }
        }

        // Repositioned after the toggles above, so the grid is laid out for the current state.
        _btnGroup.Reposition();
    }

    public void OnClick_SendGift()
    {
        if (_parentUI == null)
            return;

        // DontRequireReceiver means a parent without a SendGiftTo method raises no error.
        _parentUI.SendMessage("SendGiftTo", ListItem.Index, SendMessageOptions.DontRequireReceiver);
    }

    public void OnClick_DetailInfo()
    {
        if (_parentUI == null)
            return;

        _parentUI.SendMessage("ShowDetailInfo", ListItem.Index, SendMessageOptions.DontRequireReceiver);
    }

    public void OnClick_DeleteFriend()
    {
        if (_parentUI == null)
            return;

        _parentUI.SendMessage("onDeleteFriend", ListItem.Index, SendMessageOptions.DontRequireReceiver);
    }

    public void OnClick_Select()
    {
        // _disabled is checked only here; the other buttons still work while it is set.
        if (_disabled)
            return;

        if (_parentUI == null)
            return;

        _parentUI.SendMessage("selectGameFriend", ListItem.Index, SendMessageOptions.DontRequireReceiver);
    }
}
