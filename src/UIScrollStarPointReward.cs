/*
 * Shows one stage star reward row: the reward icon, the required star count text and a lock
 * marker. Init picks the reward item through SetSprite. It returns false, leaving the row unset,
 * when no item is found or when any step throws.
 */
using UnityEngine;

public class UIScrollStarPointReward : UIScrollListBase
{
    [SerializeField]
    private UISprite _starRewardItemSprite;
    [SerializeField]
    private UILabel _stageStarCount;
    [SerializeField]
    private GameObject _lock;

    #region simple methods
    public bool Init(StageStarRewardData data)
    {
        try
        {
            GoodsItemData goodsItemData = SetSprite(data);

            if (null == goodsItemData)
                return false;

            // The lock is shown once mRewardClearStar has reached this row's star count, for
            // example a count of 20 against 20, but not 25 against 20.
            if (LobbyInfo.General_CityInfo.mRewardClearStar >= data.StageStarCount)
                _lock.SetActive(true);
            else
                _lock.SetActive(false);

            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(goodsItemData.AtlasName, goodsItemData.ResourceName, ref _starRewardItemSprite);
            // The star count is passed as the only format argument to the text from string table
            // entry 102402.
            _stageStarCount.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102402), data.StageStarCount);

            return true;

        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
        }

        return false;
    }

    public GoodsItemData SetSprite(StageStarRewardData data)
    {
        // A non-zero first index is one reward for every class. A zero picks index 1, 2 or 3 by
        // the active character's class, so PHAEDRA reads index 2. Any other class gives null,
        // which makes Init fail.
        if (0 != data.RewardIndex[0])
        {
            return Singleton<DataMgr>.Inst.GetGoodsItemData(data.RewardIndex[0]);
        }
        else
        {
            switch (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass)
            {
                case CHARACTERCLASS.LAMBAST:
                    return Singleton<DataMgr>.Inst.GetGoodsItemData(data.RewardIndex[1]);
                case CHARACTERCLASS.PHAEDRA:
                    return Singleton<DataMgr>.Inst.GetGoodsItemData(data.RewardIndex[2]);
                case CHARACTERCLASS.REAPER:
                    return Singleton<DataMgr>.Inst.GetGoodsItemData(data.RewardIndex[3]);
                default:
                    return null;
            }
        }
    }
    #endregion

}
