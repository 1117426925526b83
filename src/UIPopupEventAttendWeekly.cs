/*
 * Runs a continuous attendance board for a user type given by the caller. Init fetches attendance
 * state and reads the USERTYPE from paramList[1]. That type sets the title and selects the
 * CONTINUOUSCHECKIN events. Init fills one cell per event, and after half a second it calls
 * OnClick_Accept. A successful claim raises the unread post count, plays the sound and starts the
 * claimed cell's Attend animation. The animation's callback clears the re-entry flag and checks
 * for the auto-equip popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UIPopupEventAttendWeekly : BasePopup
{
    [SerializeField]
    UILabel _lblTitle;
    [SerializeField]
    UIEventAttendRewardIconInfo[] _rewardList;

    PlayAudioClip _playAudioClip;
    masquerade_netmodule.Res_Event_GetAttendanceInfo _res_Event_GetAttendanceInfo;
    int _savedIndex;
    bool _isOnClick_Accept;

    void OnDestroy()
    {
        _lblTitle = null;
        if (_rewardList != null)
        {
            for (int i = 0; i < _rewardList.Length; ++i)
            {
                _rewardList[i] = null;
            }
        }
        _rewardList = null;
        _res_Event_GetAttendanceInfo = null;
    }

    public override bool Init(params object[] paramList)
    {
        _isFakePage = false;
        // Cleared here as well, so a popup that is set up again starts with no pending claim.
        _isOnClick_Accept = false;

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

            // paramList needs at least two entries, and the second must be a boxed USERTYPE.
            // Otherwise the cast throws and the catch below makes Init return false.
            USERTYPE eType = (USERTYPE)paramList[1];
            // NEWIE selects string 102158, and every other type gets 102160.
            _lblTitle.text = Singleton<DataMgr>.Inst.GetStringNameData(eType == USERTYPE.NEWIE ? 102158 /*신규*/ : 102160 /*복귀*/);

            List<EventData> eventDataList = Singleton<DataMgr>.Inst.GetEventDataListBy(EVENTPATTERN.CONTINUOUSCHECKIN, eType);
            // An empty event list for the type makes Init fail without showing a message.
            if (eventDataList.Count <= 0)
            {
                return false;
            }

            for (int i = 0; i < eventDataList.Count && i < _rewardList.Length; ++i)
            {
                // An Index below mNextAttendanceID marks the cell claimed; for example, a next ID
                // of 3 marks events 1 and 2.
                _rewardList[i].Init(i + 1, eventDataList[i], (eventDataList[i].Index < _res_Event_GetAttendanceInfo.mNextAttendanceID));
                if (eventDataList[i].Index == _res_Event_GetAttendanceInfo.mNextAttendanceID)
                {
                    _savedIndex = i;
                }
            }

            // Started after the cells are set, so the automatic claim finds a filled board and the
            // final _savedIndex.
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
        yield return new WaitForSeconds(0.5f);

        this.OnClick_Accept();
    }
    
    public void OnClick_Accept()
    {
        Debug.Log("##[Info] 출석체크 클릭");
        if (_res_Event_GetAttendanceInfo.mNextAttendTime > 0)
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

        // On failure the flag is released at once so a later call can retry. On success it stays
        // set until onFinishedEffect.
        masquerade_netmodule.Res_Event_AttendGame res = NetModule.Event_AttendGame();
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            _isOnClick_Accept = false;
            return;
        }
        else if (res.mResult != 0)
        {
            if (res.mResult != 33036)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
            }

            _isOnClick_Accept = false;
            return;
        }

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
            // The sound starts together with the cell animation, not after it.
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
