/*
 * Lists plunder targets for one mine next to the player's own mannequin, attack and armor. Init
 * takes a MineInfo and fetches the plunder list for its mine index. It fails with an error box
 * when the request fails or returns no targets. Targets fill the fixed PlunderTargetInfos slots in
 * order, each getting the mine index. OnClick_Exit and OnBackFromTop hide the mannequin, and OnTop
 * builds it again and shows it.
 */
using System;
using UnityEngine;

//-------------------------------------------------------------------------------
// 채굴소 : 탈취전 타겟 선택
//-------------------------------------------------------------------------------
public class UIPopupMinePlunderTarget : BasePopup
{

    [SerializeField]
    public ManneguinChar MyChar = null;
    [SerializeField]
    public UILabel TextMyAttack = null;
    [SerializeField]
    public UILabel TextMyArmor = null;
	[SerializeField]
	public UIMinePlunderTargetInfo[] PlunderTargetInfos = null;

    private masquerade_netmodule.MineInfo _mineInfo;

    //-------------------------------------------------------------------------------
    // Life Cycle
    //-------------------------------------------------------------------------------
    private void OnDestroy()    //! OnDestroy
    {
        MyChar = null;
        TextMyAttack = null;
        TextMyArmor = null;

		if (PlunderTargetInfos != null) {
			for (int i = 0, count = PlunderTargetInfos.Length; i < count; ++i) {
				PlunderTargetInfos[i] = null;
			}

			PlunderTargetInfos = null;
		}

        _mineInfo = null;
    }

    //-------------------------------------------------------------------------------
    // Init
    //-------------------------------------------------------------------------------
    public override bool Init(params object[] paramList)    //! Init
    {
        base.Init(paramList);

        try
        {
            _mineInfo = (masquerade_netmodule.MineInfo)paramList[0];  //! 채굴정보

            masquerade_netmodule.Res_Mine_GetPlunderList res = NetModule.Mine_GetPlunderList(_mineInfo.mMineIdx);

            if (null == res)
            {
                GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
                return false;
            }
            else if (0 != res.mResult)
            {
                GameUIMgr.Inst.ShowServerErrorMessageBox(res.mResult);
                return false;
            }

			// An empty list counts as a failure: an error box is shown and the popup is not set
			// up.
			if (res.mlistPlunderMineInfo.Count <= 0)
            {
                GameUIMgr.Inst.ShowServerErrorMessageBox(112438);
                return false;
            }


            MyChar.InitDataByMask(GameMgr.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass, GameMgr.Inst.UserInfo.UsingPresetInfo.mMaskID, GameMgr.Inst.UserInfo.ActiveCharacterSlot.Data.DefaultSkinName);
            MyChar.Show(true);

            TextMyAttack.text = GameMgr.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAttackPower().ToString("#,0");
            TextMyArmor.text = GameMgr.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetBaseArmorPower().ToString("#,0");

			// Slots are filled in list order and unused slots are hidden; with 3 slots and 2
			// targets, slot 2 is hidden, and with 3 slots and 4 targets, the fourth target is not
			// shown.
			for (int i = 0, count = PlunderTargetInfos.Length; i < count; ++i) {
				if (i < res.mlistPlunderMineInfo.Count) {
					PlunderTargetInfos[i].gameObject.SetActive(true);
					PlunderTargetInfos[i].Init(res.mlistPlunderMineInfo[i], _mineInfo.mMineIdx);
				} else {
					PlunderTargetInfos[i].gameObject.SetActive(false);
				}
			}

            return true;
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        } //! try ∼ catch
    }

    /// <summary>
    /// The mannequin is hidden before the base exit logic runs.
    /// </summary>
    public override void OnClick_Exit()
    {
        //선택 팝업 닫기 시 컨텐츠 상황에 따라 선택한 팝업이 있어서 별도로 구현한다.
        MyChar.Show(false);

        base.OnClick_Exit();
    }

    public override void OnBackFromTop()
    {
        MyChar.Show(false);
    }

    public override void OnTop()
    {
        // Builds the mannequin again and shows it, calling InitDataByMask without the skin name
        // that Init passes.
        MyChar.InitDataByMask(GameMgr.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass, GameMgr.Inst.UserInfo.UsingPresetInfo.mMaskID);
        MyChar.Show(true);
    }
}
