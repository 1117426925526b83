/*
 * Shows the monthly ruby reward and claims it on exit. Init reads the amount from a
 * Res_Shop_GetMonthlyItemInfo passed as the first parameter. OnClick_Exit calls the server, stores
 * the returned ruby total, and closes the popup unless the server reports a zero next-receive
 * time.
 */
using UnityEngine;
using System;
using Global;
using ClientCommon;

public class UIPopupShopMonthlyPackage : BasePopup 
{
	#region inspector

	[SerializeField] UILabel _lblReceiveRuby;
	#endregion

	#region variables

	bool _isOnClick_Exit = false;
	#endregion

	#region base

    void OnDestroy()
    {
        _lblReceiveRuby = null;
    }

	public override bool Init (params object[] paramList)
	{
		base.Init(paramList);

        try
        {
            // A missing first parameter or one of another type throws; the catch logs it, and Init
            // returns false.
            masquerade_netmodule.Res_Shop_GetMonthlyItemInfo res = (masquerade_netmodule.Res_Shop_GetMonthlyItemInfo)paramList[0];

            _lblReceiveRuby.text = Text.Str("x", res.mAddRuby.ToString("#,0"));
        }
        catch(Exception exception)
        {
            CrashReportToolWrapper.LogHandledException(exception);
            return false;
        }
       
		return true;
	}

	public override void OnClick_Exit ()
	{
		// Blocks re-entry while the server call runs; each later return path lowers the flag
		// again.
		if (_isOnClick_Exit)
		{
			return;
		}

		_isOnClick_Exit = true;

		masquerade_netmodule.Res_Shop_RecvMonthlyItem res = NetModule.Shop_RecvMonthlyItem();
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            _isOnClick_Exit = false;
            return;
        }

        if (res.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
            _isOnClick_Exit = false;
            return;
        }

        _isOnClick_Exit = false;

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res.mRemainRuby;

        // A zero next-receive time keeps the popup open and shows the newly returned amount; any
        // other value closes it.
        if (res.mRemainNextRecvTime == 0)
        {
            _lblReceiveRuby.text = Text.Str("x", res.mAddRuby.ToString("#,0"));
            return;
        }
		base.OnClick_Exit();
	}

    
    #endregion
}
