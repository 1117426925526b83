/*
 * Runs the daily attendance board for normal users. Init fetches attendance state from the server,
 * fills one reward cell per check-in event and remembers the cell for the next claim. After two
 * seconds it calls OnClick_Accept by itself. A successful claim raises the unread post count,
 * plays the sound and starts the cell's Attend animation. The cell's finish callback then clears
 * the re-entry flag and checks for the auto-equip popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UIPopupEventAttend : BasePopup
{
    [SerializeField]
    UIEventAttendRewardIconInfo[] _rewardList;

    /// <summary>
    /// Disabled in Init and turned on only after a successful claim.
    /// </summary>
    PlayAudioClip _playAudioClip;
    masquerade_netmodule.Res_Event_GetAttendanceInfo _res_Event_GetAttendanceInfo;
    /// <summary>
    /// Cell position of the event whose Index equals mNextAttendanceID; it stays 0 if no event
    /// matches.
    /// </summary>
    int _savedIndex;
    /// <summary>
    /// Stays set from the start of a claim until the cell animation ends, and is cleared at once if
    /// the request fails.
    /// </summary>
    bool _isOnClick_Accept;

    void OnDestroy()
    {
        if (_rewardList != null)
        {
            for (int i = 0; i < _rewardList.Length; ++i)
            {
                _rewardList[i] = null;
            }
        }
        _rewardList = null;
    }

    public override bool Init(params object[] paramList)
    {
        _isFakePage = false;
        _isShowBackImage = false;

        base.Init(paramList);

        try
        {
            _playAudioClip = this.GetComponent<PlayAudioClip>();
            if (_playAudioClip != null)
            {
                _playAudioClip.enabled = false;
            }

            _res_Event_GetAttendanceInfo = NetModule.Event_GetAttendanceInfo();
            if (_res_Event_GetAttendanceInfo == null)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                return false;
            }
            else if (_res_Event_GetAttendanceInfo.mResult != 0)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Event_GetAttendanceInfo.mResult);
                return false;
            }

            List<EventData> eventDataList = Singleton<DataMgr>.Inst.GetEventDataListBy(EVENTPATTERN.CHECKIN, USERTYPE.NORMAL);
            // The loop stops at the shorter of the event list and the cell array. With event
            // indexes 101 to 107 and a next ID of 104, cells 0 to 2 show as claimed and
            // _savedIndex becomes 3.
            for (int i = 0; i < eventDataList.Count && i < _rewardList.Length; ++i)
            {
                _rewardList[i].Init(i + 1, eventDataList[i], (eventDataList[i].Index < _res_Event_GetAttendanceInfo.mNextAttendanceID), false);
                if (eventDataList[i].Index == _res_Event_GetAttendanceInfo.mNextAttendanceID)
                {
                    _savedIndex = i;
                }
            }

            this.StartCoroutine(processAccept());

            return true;
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }

        return false;
    }

    IEnumerator processAccept()
    {
        yield return new WaitForSeconds(2f);

        this.OnClick_Accept();
    }

    public void OnClick_Accept()
    {
        Debug.Log("##[Info] 출석체크 클릭");
        // A positive mNextAttendTime stops the claim before any request is sent.
        if (_res_Event_GetAttendanceInfo != null && _res_Event_GetAttendanceInfo.mNextAttendTime > 0)
        {
            Debug.Log("##[Info] 출석체크 상품을 받을 수 있는 시간이 아니다.");
            return;
        }

        // 보상 받을 공간이 없으면
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
        {
            return;
        }

        if (_isOnClick_Accept)
            return;
        _isOnClick_Accept = true;

        // The result decides whether the flag is released now or only after the animation.
        masquerade_netmodule.Res_Event_AttendGame res = NetModule.Event_AttendGame();
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            _isOnClick_Accept = false;
            return;
        }
        else if (res.mResult != 0)
        {
            // Result 33036 also aborts the claim, but shows no error box.
            if (res.mResult != 33036)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
            }

            _isOnClick_Accept = false;
            return;
        }

        // Raises the local unread count by one and sends it to the top menu's onSetPostBadge.
        ++LobbyInfo.General_CityInfo.mNonReadPostCnt;
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);
        // 선물 상자 열리는 효과나 사운드 출력 후
        onFinishedMainEffect();
    }

    void onFinishedMainEffect()
    {
        if (_playAudioClip != null)
        {
            _playAudioClip.enabled = true;
            _playAudioClip.Play();
        }

        _rewardList[_savedIndex].Attend(onFinishedEffect);
    }

    void onFinishedEffect()
    {
        _isOnClick_Accept = false;

        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckAutoEquipPopup();
    }
}
