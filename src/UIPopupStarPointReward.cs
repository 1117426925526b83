/*
 * Fills a recycling scroll list with stage star reward entries. Init sets the title from the
 * string table, loads the reward list and orders it with sortList. It then gives the panel the
 * entry count and delegateDetailStarRewardItem. The panel calls that delegate with each slot and
 * its index into the sorted list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class UIPopupStarPointReward : BasePopup
{
    [SerializeField]
    private GameObject _goStarRewardUI = null;
    [SerializeField]
    private UIDraggableRecyclePanel _dragPanelStarReward = null;
    [SerializeField]
    private UILabel _lblTitle = null;

    private List<StageStarRewardData> _listStageStarRewardData;

    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);

        _lblTitle.text = Singleton<DataMgr>.Inst.GetStringNameData(102401);

        _isFakePage = false;

        // 스타를 맞게 정렬
        _listStageStarRewardData = Singleton<DataMgr>.Inst.GetStageStarRewardDataList();
        sortList();

        _dragPanelStarReward.Init(_listStageStarRewardData.Count, delegateDetailStarRewardItem, null);

        return true;
    }

    private void sortList()
    {
        // Entries whose star count is above the city's mRewardClearStar come first and those at or
        // below it come last, each group in ascending order; with mRewardClearStar 20 and counts
        // 10, 30, 40, 20 the order becomes 30, 40, 10, 20.
        _listStageStarRewardData.Sort
            (
            (a, b) =>
            {
                if (a.StageStarCount <= LobbyInfo.General_CityInfo.mRewardClearStar && b.StageStarCount > LobbyInfo.General_CityInfo.mRewardClearStar)
                {
                    return 1;
                }
                if (a.StageStarCount > LobbyInfo.General_CityInfo.mRewardClearStar && b.StageStarCount <= LobbyInfo.General_CityInfo.mRewardClearStar)
                {
                    return -1;
                }
                if (a.StageStarCount < b.StageStarCount)
                {
                    return -1;
                }
                else if (a.StageStarCount == b.StageStarCount)
                {
                    return 0;
                }

                return 1;
            }
                );
    }

    void delegateDetailStarRewardItem(UIListItem item, int index)
    {
        // The slot is hidden first, so a slot without the row component or with a failed Init
        // stays hidden.
        item.Target.SetActive(false);

        UIScrollStarPointReward starPointRewardItem = item.Target.GetComponent<UIScrollStarPointReward>();

        if (starPointRewardItem == null)
            return;

        if (false == starPointRewardItem.Init(_listStageStarRewardData[index]))
            return;

        item.Target.SetActive(true);
    }
}
