/*
 * Shows progress toward the next star-count reward and lets the player claim it. Init loads the
 * reward table, sorts it by StageStarCount ascending and calls SetStarReward. SetStarReward picks
 * the next unclaimed tier from the city info's last claimed star count and total star points, then
 * sets the icon, slider and label and chooses between the claim and list buttons. OnClickGetReward
 * asks the server for the reward, shows the result in the gacha-open popup and rebuilds the
 * display through RefreshStarReward. GetCurrRewardDataIndex and RewardData both rely on the sorted
 * order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using UnityEngine;

using masquerade_netmodule;
using Debug = UnityEngine.Debug;

public class UIStarPointReward : MonoBehaviour
{
#region PRIVATE_ATTRIBUTE

    [SerializeField]
    private UISprite _rewardItemIcon;
    [SerializeField]
    private GameObject _rewardButton;
    [SerializeField]
    private GameObject _rewardListButton;
    [SerializeField]
    private UISlider _rewardProgressBar;
    [SerializeField]
    private UILabel _rewardLabel;
    [SerializeField]
    private UILabel _mainLabel;
    /// <summary>
    /// Kept between calls; SetStarReward and RewardData reload it only when it is null.
    /// </summary>
    private List<StageStarRewardData> _stageStarRewardDataList;

    /// <summary>
    /// Last claim response, read by onResultBuyGachaItem. It is null until the first claim attempt
    /// and is set back to null when a request returns nothing.
    /// </summary>
    private Res_Stage_Reward_TotalClearStar _res_Stage_Reward_TotalClearStar;

    #endregion

#region PUBLIC_METHOD

    public void Init()
    {
        try
        {
            _mainLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(102400);
            _stageStarRewardDataList = Singleton<DataMgr>.Inst.GetStageStarRewardDataList();
            _stageStarRewardDataList.Sort((a, b) => a.StageStarCount.CompareTo(b.StageStarCount));
            SetStarReward();
        }
        catch (Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    /// <summary>
    /// Reloads the table if Init did not set it, and returns after a log entry if it is still null.
    /// </summary>
    private void SetStarReward()
    {
        if (_stageStarRewardDataList == null)
        {
            _stageStarRewardDataList = Singleton<DataMgr>.Inst.GetStageStarRewardDataList();
        }

        if (_stageStarRewardDataList == null)
        {
            Debug.Log("##[Error]: _stageStarRewardDataList is Null");
            return;
        }

        int currStarRewardDataIndex = GetCurrRewardDataIndex();
        int finalgravestoneindex = _stageStarRewardDataList.Count - 1;

        // Once the last claimed count equals the highest tier, the slider shows the total against
        // that tier and only the list button is offered.
        if (LobbyInfo.General_CityInfo.mRewardClearStar == RewardData(finalgravestoneindex).StageStarCount)
        {
            setRewardSlider(RewardData(finalgravestoneindex).StageStarCount, LobbyInfo.General_CityInfo.mTotalClearStarPoint);
            changeRewardItemImage(RewardData(finalgravestoneindex));
            _rewardButton.SetActive(false);
            _rewardListButton.SetActive(true);
            return;
        }

        changeRewardItemImage(RewardData(currStarRewardDataIndex));
        setRewardSlider(RewardData(currStarRewardDataIndex).StageStarCount, LobbyInfo.General_CityInfo.mTotalClearStarPoint);

        // The claim button appears only when total points reach the next tier's count; otherwise
        // the list button is shown.
        if (LobbyInfo.General_CityInfo.mTotalClearStarPoint >= RewardData(currStarRewardDataIndex).StageStarCount)
        {
            _rewardButton.SetActive(true);
            _rewardListButton.SetActive(false);
        }
        else
        {
            _rewardButton.SetActive(false);
            _rewardListButton.SetActive(true);
        }
    }

    public void OnClickGetReward()
    {
        // Server checks come first. A null response shows the disconnect alert and a nonzero
        // mResult shows the server error box; in both cases no popup opens and nothing is
        // refreshed.
        _res_Stage_Reward_TotalClearStar = NetModule.General_Stage_Reward_TotalClearStar();
        if (_res_Stage_Reward_TotalClearStar == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }

        if (_res_Stage_Reward_TotalClearStar.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Stage_Reward_TotalClearStar.mResult, null, false, false);
            return;
        }

        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShopGachaItemOpen",
            new object[] {
                this.gameObject,
                true,
                null,
                0, createRes_Shop_BuyGachaItem(_res_Stage_Reward_TotalClearStar),
                true
            });

        // Reached only after a successful claim, so the display is rebuilt from there.
        RefreshStarReward();
    }

    private Res_Shop_BuyGachaItem createRes_Shop_BuyGachaItem(Res_Stage_Reward_TotalClearStar ret)
    {
        // Currency fields come from local user info; item fields come from the reward response.
        Res_Shop_BuyGachaItem res_Shop_BuyGachaItem = new Res_Shop_BuyGachaItem()
        {
            mRemainRuby = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby,
            mRemainGold = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold,
            mRemainTopaz = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz,
            mRemainStamina = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina,
            mItemVersion = ret.mItemVersion,
            mListAddItem = ret.mListAddItem,
            mListAddItem_Jewel = ret.mListAddItem_Jewel,
            mListAddItem_Equip = ret.mListAddItem_Equip,
            mListGacha_Result = ret.mListGacha_Result,
            mNewMask = ret.mNewMask
        };
        return res_Shop_BuyGachaItem;
    }

    private void onResultBuyGachaItem()
    {
        if (_res_Stage_Reward_TotalClearStar == null)
        {
            return;
        }
        // Adds the stored response's equipment and item lists to the item manager, with its item
        // version and new-item mask.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo
            .GetItemMgr().AddListItem(_res_Stage_Reward_TotalClearStar.mItemVersion, 
            _res_Stage_Reward_TotalClearStar.mListAddItem_Equip, 
            _res_Stage_Reward_TotalClearStar.mListAddItem, 
            _res_Stage_Reward_TotalClearStar.mNewMask);
    }

    public void OnClickRewardList()
    {
        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupStarPointReward", new object[0]);
    }

    public void RefreshStarReward()
    {
        // The city info refresh is requested before SetStarReward, which reads
        // LobbyInfo.General_CityInfo.
        MonoBehaviourSingleton<LobbyMgr>.Inst.RefreshCityInfo(false);
        SetStarReward();
    }
    #endregion

#region PRIVATE_METHOD

    private void changeRewardItemImage(StageStarRewardData currdata)
    {
        // A nonzero RewardIndex[0] is a reward shared by all classes. Otherwise slots 1 to 3 are
        // picked by the active character's class, and a zero slot or any other class leaves the
        // current icon unchanged.
        if (currdata.RewardIndex[0] != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(Singleton<DataMgr>.Inst.GetGoodsItemData(currdata.RewardIndex[0]).AtlasName, 
                Singleton<DataMgr>.Inst.GetGoodsItemData(currdata.RewardIndex[0]).ResourceName, ref _rewardItemIcon);
            return;
        }

        switch (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass)
        {
            case CHARACTERCLASS.LAMBAST:
                if (currdata.RewardIndex[1] == 0)
                    return;

                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(Singleton<DataMgr>.Inst.GetGoodsItemData(currdata.RewardIndex[1]).AtlasName, 
                    Singleton<DataMgr>.Inst.GetGoodsItemData(currdata.RewardIndex[1]).ResourceName, ref _rewardItemIcon);
                break;
            case CHARACTERCLASS.PHAEDRA:
                if (currdata.RewardIndex[2] == 0)
                    return;

                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(Singleton<DataMgr>.Inst.GetGoodsItemData(currdata.RewardIndex[2]).AtlasName,
                    Singleton<DataMgr>.Inst.GetGoodsItemData(currdata.RewardIndex[2]).ResourceName, ref _rewardItemIcon);
                break;
            case CHARACTERCLASS.REAPER:
                if (currdata.RewardIndex[3] == 0)
                    return;

                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(Singleton<DataMgr>.Inst.GetGoodsItemData(currdata.RewardIndex[3]).AtlasName,
                    Singleton<DataMgr>.Inst.GetGoodsItemData(currdata.RewardIndex[3]).ResourceName, ref _rewardItemIcon);
                break;
        }
    }

    private void setRewardSlider(float nextrewardstar, float obtainstar)
    {
        // For example, 15 points toward a 20-star tier gives value 0.75 and label 15/20.
        _rewardProgressBar.value = obtainstar / nextrewardstar;
        _rewardLabel.text = obtainstar.ToString() + '/' + nextrewardstar.ToString();
    }

    private StageStarRewardData RewardData(int index)
    {
        // While nothing has been claimed (mRewardClearStar is 0), the first entry is returned
        // whatever index is asked for.
        if (LobbyInfo.General_CityInfo.mRewardClearStar == 0)
        {
            if (_stageStarRewardDataList == null)
            {
                _stageStarRewardDataList = Singleton<DataMgr>.Inst.GetStageStarRewardDataList();
            }
            return _stageStarRewardDataList[0];
        }

        return _stageStarRewardDataList[index];
    }

    private int GetCurrRewardDataIndex()
    {
        int finalgravestoneindex = _stageStarRewardDataList.Count - 1;
        // Finds the tier matching the last claimed count and returns the one after it. With tiers
        // 10, 20 and 30, a claimed 20 gives index 2, a claimed 30 stays at the final index 2, and
        // an unmatched count gives 0.
        int currindex = _stageStarRewardDataList.FindIndex(ssrdl => ssrdl.StageStarCount == LobbyInfo.General_CityInfo.mRewardClearStar);
        if (currindex == -1)
        {
            return 0;
        }
        currindex += 1;
        if (currindex > finalgravestoneindex)
        {
            return finalgravestoneindex;
        }

        return currindex;
    }

#endregion
}
