/*
 * Drives the spot markers of a map scene for one level offset. OnEnterScene stores the level and
 * initialises each serialized UISpot from the user's spot info found under SpotID plus that level.
 * Spots with no such info are either hidden or built locally. It then rebuilds the quest
 * indicators with AllSpotCreateIndicator. The same SpotID plus level sum is used wherever a UI
 * spot is matched to user, quest or data indices, so OnEnterScene must set the level before the
 * other methods are called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;

using masquerade_netmodule;
using Debug = UnityEngine.Debug;

public class UISpotMgr : MonoBehaviour
{
#region PUBLIC ATTRIBUTE

    /// <summary>
    /// Returns the serialized list itself, so changes made by callers affect this manager.
    /// </summary>
    public List<UISpot> SpotList
    {
        get { return _spotList; }
    }

    #endregion

#region PRIVATE ATTRIBUTE

    [SerializeField]
    private UnityEngine.GameObject _goSpotList;
    [SerializeField]
    private List<UISpot> _spotList = new List<UISpot>();

    [HideInInspector]
    public UISpot CurrentSpot;

    /// <summary>
    /// Offset added to every UISpot.SpotID to form the absolute spot index; for example, SpotID
    /// 5000 at level 2 looks up 5002.
    /// </summary>
    private byte _level;

#endregion

#region PUBLIC METHOD

    public void OnEnterScene(byte Level)
    {
        try
        {
            this._level = Level;

            int spotIndex = 1301010000;
            SpotInfo_Client currSpotInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();
            if (currSpotInfo != null)
            {
                spotIndex = currSpotInfo.Data.Index;
            }

            // 씬 마다 모든 스팟을 생성해서 init 해준다..
            for (int i = 0; i < _spotList.Count; ++i)
            {
                SpotInfo_Client si = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FindSpot(_spotList[i].SpotID + _level);

                // Tutorial spots never use user spot info. On level 0 they get a locally built
                // entry with clear level 0 and the data's main stage, looked up by SpotID without
                // the level offset. On any other level they are hidden.
                if (_spotList[i].SpotType == SPOTTYPE.TUTORIAL)
                {
                    if (this._level == 0)
                    {
                        _spotList[i].gameObject.SetActive(true);

                        SpotInfo_Client tutorialspot = new SpotInfo_Client();
                        tutorialspot.Data = Singleton<DataMgr>.Inst.GetSpotData(_spotList[i].SpotID);
                        tutorialspot.Info = new SpotInfo();
                        tutorialspot.Info.mClearLevel = 0;
                        tutorialspot.Info.mSpotID = _spotList[i].SpotID;
                        tutorialspot.StageID = tutorialspot.Data.MainStageIndex;

                        _spotList[i].Init(tutorialspot, this, 0);
                    }
                    else
                    {
                        _spotList[i].gameObject.SetActive(false);
                    }
 
                    continue;
                }

                if (si == null)
                {
                    // Only SUB spots are hidden when the user has no info for them; spots of other
                    // types stay as they are and only log a warning.
                    if (_spotList[i].SpotType == SPOTTYPE.SUB)
                        _spotList[i].gameObject.SetActive(false);
                    else
                        Debug.LogWarning("##[Warning][UISpotMgr] Not Find Spot index: " + (_spotList[i].SpotID + this._level));

                    continue;
                }
                
                // StageID is reset on the user's spot info object before it is passed to Init.
                si.StageID = 0;
                _spotList[i].Init(si, this, this._level);
            }
        }
        catch (Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }

        // This call sits outside the try, so indicators are rebuilt even if spot setup threw
        // partway through.
        AllSpotCreateIndicator();
    }

    public void SetCurrSpot(UISpot curspot)
    {
        CurrentSpot = curspot;
        // The user info stores the absolute index, not the bare SpotID.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetCurrSpot(curspot.SpotID + _level);
    }

    public SpotData GetFirstSpotData()
    {
        // Matches the first spot whose SpotID has 10000 as its last five digits, e.g. 2310000 %
        // 100000 = 10000. With no match, spot is null.
        UISpot spot = _spotList.Find(delegate(UISpot data) { return data.SpotID % 100000 == 10000; });      // 0과 10000의 차이, hack> 어쩔수 없는 하드코딩!
        SpotData sd = Singleton<DataMgr>.Inst.GetSpotData(spot.SpotID+_level);
        return sd;
    }

    public void SetActiveSpotAll(bool active)
    {
        for (int i = 0; i < _spotList.Count; ++i)
        {
            // GetComponentsInChildren without includeInactive skips colliders on inactive objects,
            // so hidden spots keep their collider state.
            BoxCollider[] childBoxCollider = _spotList[i].GetComponentsInChildren<BoxCollider>();
            for (int j = 0; j < childBoxCollider.Length; j++)
            {
                childBoxCollider[j].enabled = active;
            }
        }
    }

    public void AllSpotCreateIndicator()
    {
        try
        {
            // 이전 인디케이터를 모두 제거한다.
            for (int spotIndex = 0; spotIndex < _spotList.Count; ++spotIndex)
            {
                // Every spot is cleared first, so each call rebuilds all indicators from none.
                _spotList[spotIndex].ClearQuestIndicator();
            }

            UISpot uiSpot = null;

            List<QuestInfo_Client> questList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetQuestListAcceptWithIng();
            for (int i = 0; i < questList.Count; ++i)
            {
                // A quest without Info is offered but not yet accepted; it gets one indicator,
                // with stage 0, at its WhereisSpotIndex.
                if (questList[i].Info == null)                      // 보이는 퀘스트, 아직 퀘스트를 받지 않았음
                {
                    uiSpot = _spotList.Find(delegate(UISpot spot) { return spot.SpotID + _level == questList[i].Data.WhereisSpotIndex; });
                    if (uiSpot != null)
                    {
                        uiSpot.CreateQuestIndicator(questList[i], 0);
                    }
                    continue;
                }

                if (questList[i].Data.QuestType != QUESTTYPE.SERIES)    // 이어지는 퀘스트가 아님
                {
                    for (int j = 0; j < questList[i].Data.StructOBJECTIVE.Length; ++j)
                    {
                        // Objectives are read in order until the first one whose spot index is 0,
                        // which ends the list.
                        if (questList[i].Data.StructOBJECTIVE[j].ObjectiveSpotIndex == 0)
                            break;

                        uiSpot = _spotList.Find(delegate(UISpot spot) { return spot.SpotID + _level == questList[i].Data.StructOBJECTIVE[j].ObjectiveSpotIndex; });

                        // sub 퀘스트는 매번 리셋하기 때문에 스팟밑에 생성할 때 이미 클리어한 스테이지는 제외
                        if (questList[i].Data.QuestGrade == QUESTGRADE.SUB)
                        {
                            // For SUB-grade quests, objectives whose stage is already in
                            // mClearStageID get no indicator.
                            if (questList[i].Info.mClearStageID.Contains(questList[i].Data.StructOBJECTIVE[j].ObjectiveStageIndex))
                                continue;
                        }

                        if (uiSpot != null)
                        {
                            uiSpot.CreateQuestIndicator(questList[i], questList[i].Data.StructOBJECTIVE[j].ObjectiveStageIndex);
                        }
                    }
                }
                else                                                    // 이어지는 퀘스트
                {
                    for (int j = 0; j < questList[i].Data.StructOBJECTIVE.Length; ++j)
                    {
                        // Series quests mark only their first objective whose stage is not yet
                        // cleared, then stop. If all are cleared, none is marked.
                        if (questList[i].Info.mClearStageID.FindIndex(info => info == questList[i].Data.StructOBJECTIVE[j].ObjectiveStageIndex) == -1)
                        {
                            uiSpot = _spotList.Find(delegate(UISpot spot) { return spot.SpotID + _level == questList[i].Data.StructOBJECTIVE[j].ObjectiveSpotIndex; });
                            if (uiSpot != null)
                            {
                                uiSpot.CreateQuestIndicator(questList[i], questList[i].Data.StructOBJECTIVE[j].ObjectiveStageIndex);
                            }
                            break;
                        }
                    }
                    continue;
                }
            }
        }
        catch (Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }
#endregion

#region PRIVATE METHOD

    private void openSpot(int spotIndex)
    {
        // spotIndex is absolute (SpotID plus level). A value of 0 is ignored, and an index that
        // matches no UI spot logs an error without touching user info.
        if (spotIndex == 0)
            return;

        UISpot uiSpot = _spotList.Find(delegate(UISpot spot)
        { return spot.SpotID + this._level == spotIndex; });
        if (uiSpot == null)
        {
            Debug.LogError("##[Error]Not Find Spot Index : " + spotIndex);
            return;
        }
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetSpotClearLevel(spotIndex, 0, 0);
    }

    public void ReleaseLockSpot(int spotIndex)
    {
        // Uses the same absolute-index rule as openSpot, but only the local UISpot is unlocked;
        // user info is not changed.
        if (spotIndex == 0)
            return;

        UISpot uiSpot = _spotList.Find(delegate(UISpot spot)
        { return spot.SpotID + this._level == spotIndex; });
        if (uiSpot == null)
        {
            Debug.LogError("##[Error]Not Find Spot Index : " + spotIndex);
            return;
        }
        uiSpot.IsLock = false;
    }

#endregion
}
