/*
 * One row of the tower floor list. The popup calls Init with a tower row, its cleared, locked and
 * selected states and that floor's friends; the row keeps its parent, row ID and floor so clicks
 * forward them back (RefreshFloorInfo for the row, ShowFriendList for its friends), and
 * OnChangedFloor, subscribed by the parent, toggles the selected mark.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIScrollInfiniteTowerFloor : UIScrollListBase
{
    public UISprite SelectedImg;
    public UILabel FloorLabel;
    public UISprite ClearImg;
    public GameObject[] FriendDataObj;
    public UISprite[] FriendIcons;
    public UISprite RequirableItemBg;
    public UISprite RequirableItemIcon;
    public UILabel  RequirableItemCount;
    public GameObject Lock;

    /// <summary>
    /// Row ID passed back to RefreshFloorInfo, which looks rows up by this value.
    /// </summary>
    int _index;
    /// <summary>
    /// Floor number, compared in OnChangedFloor and used as the friend-list key.
    /// </summary>
    int _floor;
    UIPopupInfiniteTower _parent;

    void OnDestroy()
    {
        SelectedImg = null;
        FloorLabel = null;
        ClearImg = null;

        if(FriendDataObj != null)
        {
            for (int i = 0; i < FriendDataObj.Length; ++i)
                FriendDataObj[i] = null;
        }
        FriendDataObj = null;

        if (FriendIcons != null)
        {
            for (int i = 0; i < FriendIcons.Length; ++i)
                FriendIcons[i] = null;
        }
        FriendIcons = null;
        RequirableItemBg = null;
        RequirableItemIcon = null;
        RequirableItemCount  = null;
        Lock = null;
        _parent = null;
    }

    public void Init(UIPopupInfiniteTower parent, InfiniteTowerData data, bool cleared, bool locked, bool selected, List<masquerade_netmodule.Infinite_FriendInfo> friendCharInfoList)
    {
        _parent = parent;
        _index = data.Index;
        _floor = data.Floor;
        FloorLabel.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(130001), _floor);
        NGUITools.SetActive(ClearImg.gameObject, cleared);
        NGUITools.SetActive(Lock.gameObject, locked);
        NGUITools.SetActive(SelectedImg.gameObject, selected);

        // Friend slots fill in order up to the number of icons: with 3 icons and 5 friends only
        // the first 3 appear; with 1 friend the second and third slots are hidden. A null list
        // leaves the slots as they were.
        if(friendCharInfoList != null)
        {
            for (int i = 0; i < FriendIcons.Length; ++i)
            {
                if (i < friendCharInfoList.Count)
                {
                    NGUITools.SetActive(FriendDataObj[i].gameObject, true);
                    PCData data2 = Singleton<DataMgr>.Inst.GetPCData(friendCharInfoList[i].mCharID);
                    if (data2 != null) 
                        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref FriendIcons[i], data2.CharacterClass);
                }
                else
                {
                    NGUITools.SetActive(FriendDataObj[i].gameObject, false);
                }
            }
        }

        if(data != null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageStarGrade(ITEMTYPE.NONE, 0, ref RequirableItemBg);
            RequirableItemCount.text = "#X " + data.ClearRewardItem_Count;
        }
    }

    /// <summary>
    /// Makes this row's floor the selected one in the parent.
    /// </summary>
    public void OnClick_FloorInfo()
    {
        if (_parent != null)
            _parent.RefreshFloorInfo(_index);
    }

    public void OnClick_FriendIcons()
    {
        // The floor is passed as the floor key; ShowFriendList returns quietly when no bucket
        // exists for it.
        if (_parent != null)
            _parent.ShowFriendList(_floor);
    }

    /// <summary>
    /// Shows the selected mark only when the broadcast floor equals this row's floor.
    /// </summary>
    public void OnChangedFloor(int selectedFloor)
    {
        NGUITools.SetActive(SelectedImg.gameObject, (_floor == selectedFloor));
    }
}
