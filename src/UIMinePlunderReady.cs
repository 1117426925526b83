using UnityEngine;

using masquerade_netmodule;

public class UIMinePlunderReady : BasePopup
{
	////
	public UIMinePlunderTargetInfo TargetInfo;

	////
    PlunderMineInfo _plunderMineInfo;
    long _mineIdx;

	void OnDestroy()
	{
		TargetInfo = null;
		_plunderMineInfo = null;
	}

	public override bool Init (params object[] paramList)
	{
		base.Init (paramList);

		// A bad cast or missing parameter is logged, and false is returned so the popup does not
		// open.
		try
		{
			_plunderMineInfo = (PlunderMineInfo)paramList[0];
			_mineIdx = (long)paramList[1];

			TargetInfo.Init(_plunderMineInfo, _mineIdx);

			return true;
		}
		catch (System.Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);

			return false;
		}
	}

	/// <summary>
	/// 팝업의 reactivate과 같은 역할을 한다.(실제 팝업이 Stack에서 Pop되었을 때 해당 함수를 호출하여 갱신작업을 할수 있도록 해준다.)
	/// </summary>
	public override void OnTop()
	{
		
	}

	public void OnClick_Plunder()
	{
		// Opens the raid start popup with the defender-skip state set to NONE.
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMinePlunderStart", _plunderMineInfo, _mineIdx, (int)MINE_DEFENSER_SKIP_STATE.NONE);
	}
}
