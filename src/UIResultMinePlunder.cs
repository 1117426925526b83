/*
 * Shows the mine plunder result. Init sets the gold, ruby, win and lose widgets and the texts from
 * isSuccess, reports the outcome with mine index, session key, plunder index and clear time, and
 * then syncs the local balances with the reply. The gain labels are filled only on success. A null
 * reply shows the disconnection box and destroys the stage, a non-zero result shows a server error
 * box, and any exception is logged; each of these returns false.
 */
using UnityEngine;

public class UIResultMinePlunder : MonoBehaviour
{
	[SerializeField] private UILabel			_lblTitle = null;
	[SerializeField] private UISprite			_sprGoldIcon = null;
	[SerializeField] private UILabel			_lblGoldCount = null;
	[SerializeField] private UISprite			_sprRubyIcon = null;
	[SerializeField] private UILabel			_lblRubyCount = null;
	[SerializeField] private UILabel			_lblResult = null;
	[SerializeField] private UISprite			_sprWin = null;
	[SerializeField] private UISprite			_sprLose = null;

	public bool Init(bool isSuccess)
	{
		try
		{
			NGUITools.SetActive(_sprGoldIcon.gameObject, isSuccess);
			NGUITools.SetActive(_lblGoldCount.gameObject, isSuccess);
			NGUITools.SetActive(_sprRubyIcon.gameObject, isSuccess);
			NGUITools.SetActive(_lblRubyCount.gameObject, isSuccess);
			NGUITools.SetActive(_sprWin.gameObject, isSuccess);
			NGUITools.SetActive(_sprLose.gameObject, !isSuccess);

			_lblTitle.text = isSuccess ? Singleton<DataMgr>.Inst.GetStringNameData(112429) : Singleton<DataMgr>.Inst.GetStringNameData(112430);

			_lblResult.text = isSuccess ? Singleton<DataMgr>.Inst.GetStringNameData(112426) : Singleton<DataMgr>.Inst.GetStringNameData(112431);

			masquerade_netmodule.Res_Mine_PlunderEnd res
				= NetModule.Mine_PlunderEnd(GameMgr.Inst.MineIdx,
				GameMgr.Inst.BattleSesssionKey, 
				isSuccess ? (byte)1 : (byte)0,
				GameMgr.Inst.PlunderIdx,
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

			// Gains are derived before the local balances are overwritten; for example, 800
			// returned against 500 held shows 300.
			int addGold = res.mRemainGold - GameMgr.Inst.UserInfo.Gold;
			int addRuby = res.mRemainRuby - GameMgr.Inst.UserInfo.Ruby;

			// On failure the gain labels keep their old text but are hidden, while the balances
			// are still synced below.
			if (isSuccess)
			{
				_lblGoldCount.text = addGold.ToString();
				_lblRubyCount.text = addRuby.ToString();
			}

			GameMgr.Inst.UserInfo.Gold = res.mRemainGold;
			GameMgr.Inst.UserInfo.Ruby = res.mRemainRuby;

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
		_lblTitle		= null;
		_sprGoldIcon	= null;
		_lblGoldCount	= null;
		_sprRubyIcon	= null;
		_lblRubyCount	= null;
		_lblResult		= null;
	}
}
