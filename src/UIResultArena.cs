/*
 * Shows the arena result. Init first shows a provisional title from isWin, reports the battle end
 * to the server, then fills the title and point labels from the reply. It returns true only when
 * the reply succeeds. A null reply shows the disconnection box and destroys the stage, a non-zero
 * result shows a server error box that leads to the field map, and any exception is logged before
 * returning false.
 */
using UnityEngine;

public class UIResultArena : MonoBehaviour
{
	[SerializeField] private UILabel				_lblTitle = null;
	[SerializeField] private GameObject			_goWin = null;
	[SerializeField] private GameObject			_goLose = null;
	[SerializeField] private UILabel				_lblArenaPoint = null;
	[SerializeField] private UILabel				_lblPoint = null;
	[SerializeField] private UILabel				_lblWinBonus = null;
	[SerializeField] private UILabel				_lblEventBonus = null;

	public bool Init(bool isWin)
	{
		try
		{
			NGUITools.SetActive(_lblTitle.gameObject, true);
			_lblTitle.text = isWin ? Singleton<DataMgr>.Inst.GetStringNameData(112429) : Singleton<DataMgr>.Inst.GetStringNameData(112430);

			_goWin.SetActive(isWin);
			_goLose.SetActive(!isWin);

			masquerade_netmodule.Res_PVP_EndBattle res = NetModule.PVP_EndBattle(GameMgr.Inst.BattleSesssionKey,
				isWin ? (byte)1 : (byte)0,
				StageMgr.Inst.GetClearTimeForNetModule());

			if (null == res)
			{
				GameUIMgr.Inst.ShowDisconnectedMsgbox(false);

				StageMgr.Inst.ForceDestroy();

				return false;
			}

			if (res.mResult != 0)
			{
				GameUIMgr.Inst.ShowServerErrorMessageBox(res.mResult,
					InGameUIHandler.Inst.OnMsgBoxResultToFieldMap);

				return false;
			}

			// The title is set again from the server's mWinLose, so the displayed outcome follows
			// the server even where it differs from isWin.
			_lblTitle.text = res.mWinLose == 1 ? Singleton<DataMgr>.Inst.GetStringNameData(112429) : Singleton<DataMgr>.Inst.GetStringNameData(112430);
			_lblArenaPoint.text = res.mTotalPVPpoint.ToString();
			_lblPoint.text = res.mAddPVPPoint.ToString();
			_lblWinBonus.text = res.mAddRowWinPoint.ToString();
			_lblEventBonus.text = res.mAddEventPoint.ToString();

			return true;
		}
		catch (System.Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}

	public void OnButtonToOutgame()
	{
		InGameUIHandler.Inst.OnButtonToFieldMap();
	}

	private void OnDestroy()
	{
		_lblTitle			= null;
		_goWin				= null;
		_goLose				= null;
		_lblArenaPoint		= null;
		_lblPoint			= null;
		_lblWinBonus		= null;
		_lblEventBonus		= null;
	}
}
