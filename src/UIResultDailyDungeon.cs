/*
 * Finishes a daily dungeon clear. Init sends clear time, max combo and kill count to the server,
 * applies the returned currencies and items to the local user, shows one reward icon and sets the
 * grade label. It returns true only on a successful reply. A null reply shows the disconnection
 * box and destroys the stage, a non-zero result shows a server error box, and any exception is
 * logged before returning false.
 */
using UnityEngine;
using System.Collections.Generic;
using masquerade_netmodule;

public class UIResultDailyDungeon : MonoBehaviour {
    [SerializeField] private UIGameItemSimpleIconInfo _rewardItem = null;
    [SerializeField] private UILabel _lblDailyDungeonGrade = null;

    public bool Init() {
        try {
            Req_WeekDungeon_EndStage req = new Req_WeekDungeon_EndStage();
            req.mPlaySessionKey = GameMgr.Inst.BattleSesssionKey;
            // The stage is always reported as cleared.
            req.mClear = 1;
            req.mClearTime = StageMgr.Inst.GetClearTimeForNetModule();
            req.mComboCount = StageMgr.Inst.MaxComboCount;
            req.mKillNPCCount = StageMgr.Inst.TotalMonsterKillCount;

            Res_WeekDungeon_EndStage res = NetModule.WeekDungeon_EndStage(req);
            if (null == res) {
                GameUIMgr.Inst.ShowDisconnectedMsgbox(false);
                StageMgr.Inst.ForceDestroy();
                return false;
            }

            if (res.mResult != 0) {
                GameUIMgr.Inst.ShowServerErrorMessageBox(res.mResult, InGameUIHandler.Inst.OnMsgBoxResultToFieldMap);
                return false;
            }

            // The ticket is used up locally only after the server accepts the result.
            GameMgr.Inst.UserInfo.DailyDungeonTicketCount--;

            // Gains are the server balance minus the local balance, so they must be taken before
            // the assignments below; for example, 1500 returned against 1200 held gives 300 gold.
            int addGold = res.mRemainGold - GameMgr.Inst.UserInfo.Gold;
            int addRuby = res.mRemainRuby - GameMgr.Inst.UserInfo.Ruby;

            GameMgr.Inst.UserInfo.Gold = res.mRemainGold;
            GameMgr.Inst.UserInfo.Ruby = res.mRemainRuby;

            //아이템 이펙트를 위해 적용 전에 얻는다.
            List<ItemInfo> addedItemList = GameMgr.Inst.UserInfo.GetItemMgr().GetItemInfoListByDeductMyInven(res.mListAddItem);

            GameMgr.Inst.UserInfo.GetItemMgr().AddListItem(res.mItemVersion
            , res.mListAddItem_Equip, res.mListAddItem, res.mNewMask);

            showRewardItemList(res.mListAddItem_Equip, addedItemList, res.mNewMask, addGold, addRuby);

            HiveMgr.Inst.Tracker_SendEvent(HiveMgr.TRACKER_EVENT.DailyDungeonComplete);

            // Picks the grade text from the start level: 2 gives 130109, 3 gives 130110, and any
            // other level gives 130108.
            int resultIndex = 130108;
            if (GameMgr.Inst.DailyDungeonGameStartLevel == 2) {
                resultIndex = 130109;
            }
            else if (GameMgr.Inst.DailyDungeonGameStartLevel == 3) {
                resultIndex = 130110;
            }

            _lblDailyDungeonGrade.text = Singleton<DataMgr>.Inst.GetStringNameData(resultIndex);

            return true;
        }
        catch (System.Exception e) {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
    }

    /// <summary>
    /// Shows just one reward, taken in this priority: gold, ruby, other items, mask, equipment.
    /// Zero or negative currency gains count as none, and the icon is hidden when nothing is left.
    /// </summary>
    private void showRewardItemList(List<ItemInfo_Equip> equipList, List<ItemInfo> etcList, List<int> listMask, int gold = 0, int ruby = 0) {
        if (gold > 0) {
            _rewardItem.InitByRewardType(REWARDTYPE.GOLD, gold, 0, 0, false, true);
        }
        else if (ruby > 0) {
            _rewardItem.InitByRewardType(REWARDTYPE.RUBY, ruby, 0, 0, false, true);
        }
        else if (etcList.Count > 0) {
            _rewardItem.InitByRewardType(REWARDTYPE.ITEM, (int)etcList[0].mCnt, etcList[0].mIdx, etcList[0].mID, false, true);
        }
        else if(listMask.Count > 0) {
            // A mask entry is shown as a count of 1 with index 0 and the list value as its ID.
            _rewardItem.InitByRewardType(REWARDTYPE.ITEM, 1, 0, listMask[0], false, true);
        }
        else if(equipList.Count > 0) {
            _rewardItem.InitByRewardType(REWARDTYPE.ITEM, (int)equipList[0].mCnt, equipList[0].mIdx, equipList[0].mID, false, true);
        } 
        else {
            _rewardItem.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The next lobby page, popup and popup parameter are set before the load, so the lobby opens
    /// the city with the daily dungeon popup; the stage is destroyed last.
    /// </summary>
    public void OnClick_Exit() {
        LobbyInfo.NextLobbyPage = "UICity";
        LobbyInfo.NextLobbyPopup = "UIPopupDailyDungeon";
        LobbyInfo.NextLobbyPopupParamList = new object[] { 0 };
        Loading.Inst.LoadLobby(MYSPACE.Lobby, GameMgr.Inst.UserInfo.MyCity);
        StageMgr.Inst.ForceDestroy();
    }

    private void OnDestroy() {
        _rewardItem = null;
        _lblDailyDungeonGrade = null;
    }
}
