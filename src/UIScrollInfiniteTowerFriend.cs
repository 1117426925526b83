/*
 * One row of the friend list: Init shows the friend's class icon (when the character ID has PC
 * data) and name and keeps the user index, and OnClick_DetailInfo requests that user's info from
 * the server, guarding against re-entry and showing a disconnect or error box on failure.
 */
using UnityEngine;

public class UIScrollInfiniteTowerFriend : UIScrollListBase
{
    public UISprite ClassIconImg;
    public UILabel NicknameLabel;
    public UILabel UpdateTimeLabel;

    bool _isOnClick_DetailInfo = false;
    /// <summary>
    /// -1 until Init stores the friend's user index.
    /// </summary>
    long _userIdx = -1;

    void OnDestroy()
    {
        ClassIconImg = null;
        NicknameLabel = null;
        UpdateTimeLabel = null;
    }

    public void Init(masquerade_netmodule.Infinite_FriendInfo friendInfo)
    {
        _userIdx = friendInfo.mUserIdx;

        PCData data = Singleton<DataMgr>.Inst.GetPCData(friendInfo.mCharID);
        if (data != null)
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref ClassIconImg, data.CharacterClass);

        NicknameLabel.text = "Lv." + "1 " + friendInfo.mUserName;
    }

    public void OnClick_DetailInfo()
    {
        if (_isOnClick_DetailInfo)
            return;

        _isOnClick_DetailInfo = true;

        masquerade_netmodule.Res_General_GetOtherUserInfo res = NetModule.General_GetOtherUserInfo(_userIdx);

        _isOnClick_DetailInfo = false;
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }

        if (res.mResult != (int)masquerade_netmodule.ERROR.SUCCESS)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
            return;
        }
    }
}
