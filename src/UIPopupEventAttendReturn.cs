/*
 * Runs the attendance board for dormant users. It adds a summary cell and uses a visual effect
 * instead of a sound. Init fetches attendance state, fills cells from the DORMANT check-in events,
 * shows the last event in _rewardLast and calls OnClick_Accept after half a second. On a
 * successful claim the effect plays first, and its completion starts the claimed cell's Attend
 * animation. That animation's callback clears the re-entry flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using masquerade_netmodule;
using masquerade_netmodule.Event;

public class UIPopupEventAttendReturn : BasePopup
{
    [SerializeField]
    UIEventAttendRewardIconInfo[] _rewardList;
    [SerializeField]
    UIEventAttendRewardIconInfo _rewardLast;
    /// <summary>
    /// Stopped in Init and played only after a successful claim. When it is unassigned, the claim
    /// goes straight to the cell animation.
    /// </summary>
    [SerializeField]
    NSUIEffect _goEffect;

    Res_Event_GetAttendanceInfo _res_Event_GetAttendanceInfo;
    int _savedIndex;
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
        _rewardLast = null;
    }

    public override bool Init(params object[] paramList)
    {
        _isFakePage = false;

        base.Init(paramList);

        try
        {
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

            if (_goEffect != null)
            {
                _goEffect.Stop();
            }

            // USERTYPE.DORMANT
            List<EventData> eventDataList = Singleton<DataMgr>.Inst.GetEventDataListBy(EVENTPATTERN.CHECKIN, USERTYPE.DORMANT);
            // With no dormant events the popup fails to open, which also keeps the last-event
            // lookup below from reading an empty list.
            if (eventDataList.Count <= 0)
            {
                return false;
            }

            for (int i = 0; i < eventDataList.Count && i < _rewardList.Length; ++i)
            {
                // Days before the next one to claim show as claimed.
                _rewardList[i].Init(i + 1, eventDataList[i], (eventDataList[i].Index < _res_Event_GetAttendanceInfo.mNextAttendanceID));
                if (eventDataList[i].Index == _res_Event_GetAttendanceInfo.mNextAttendanceID)
                {
                    _savedIndex = i;
                }
            }

            // Always shows the final event. The day label gets -1, and isAccept defaults to false,
            // so this cell never shows as claimed.
            _rewardLast.Init(-1, eventDataList[eventDataList.Count - 1]);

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
        // There is no null check here, so this relies on Init having stored a response.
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

        Res_Event_AttendGame res = NetModule.Event_AttendGame();
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            _isOnClick_Accept = false;
            return;
        }
        else if (res.mResult != 0)
        {
            // 33036 aborts without a message, and like every failure it releases the flag.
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
        if (_goEffect != null)
        {
            // onFinishedMainEffect is the effect's completion callback, so the cell animation
            // waits for the effect.
            _goEffect.Play(onFinishedMainEffect);
        }
        else
        {
            onFinishedMainEffect();
        }
    }

    void onFinishedMainEffect()
    {
        // _savedIndex must lie within _rewardList; it stays 0 when no event matched
        // mNextAttendanceID.
        _rewardList[_savedIndex].Attend(onFinishedEffect);
    }

    void onFinishedEffect()
    {
        _isOnClick_Accept = false;

        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckAutoEquipPopup();
    }
}
