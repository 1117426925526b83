/*
 * Runs after a tutorial step completes. When the step ends its chain (Next_Tutorial_Index is -1),
 * it sends the tutorial-complete tracker event, shows the lobby banner and tells the UICityMenu
 * page to highlight its field. Once the forced tutorial is cleared, it asks GameUIMgr to check the
 * auto-equip popup if any reward is an equip item.
 */
using System;

public class UITutorialCompleteCallback
{
    public static void Func(TutorialData tutorialData)
    {
        if(tutorialData.Next_Tutorial_Index == -1)
        {
            ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Tracker_SendEvent(HiveMgr.TRACKER_EVENT.TutorialComplete);
            MonoBehaviourSingleton<LobbyMgr>.Inst.ShowBanner();
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityMenu", "onField_HighLightEffect", null);
        }

        if(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsClearForceTutorial)
        {
            // Non-positive indices and items without equip data are skipped. The popup check runs
            // at most once, on the first reward that qualifies.
            for(int i=0; i<tutorialData.Reward_Item_Index.Length; i++)
            {
                if(tutorialData.Reward_Item_Index[i] <= 0)
                    continue;

                if(Singleton<DataMgr>.Inst.GetEquipItemData(tutorialData.Reward_Item_Index[i]) == null)
                    continue;

                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckAutoEquipPopup();
                break;
            }
        }
    }
}
