/*
 * Popup that asks whether to search again. Init reads a ruby count and a DelegateBool from
 * paramList, and each button closes the popup through LobbyMgr before it passes the choice to the
 * callback: true to search again, false to cancel. Exit is ignored, so only these two buttons end
 * it.
 */
using UnityEngine;
using System;

public class UIArenaRebrowsing : BasePopup 
{
	///< RubyCount
	public UILabel RubyCountLabel;

	DelegateBool _delegateRebrowsing;
	
	void OnDestroy()
	{
		RubyCountLabel = null;

		_delegateRebrowsing = null;
	}
	/// <summary>
	/// 초기화.
	/// </summary>
	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		
		try
		{
			_isFakePage = false;

			// paramList[0] must be a boxed int and paramList[1] a DelegateBool; otherwise the cast
			// throws and Init returns false.
			RubyCountLabel.text = ((int)paramList[0]).ToString();
			_delegateRebrowsing = (DelegateBool)paramList[1];
						
			return true;
		}
		catch(Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}
	
	/// <summary>
	/// 리플레이 다시 검색 
	/// </summary>
	public void OnClick_Rebrowsing()
	{
		if(MonoBehaviourSingleton<LobbyMgr>.Inst != null)
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
		
		if(_delegateRebrowsing != null)
			_delegateRebrowsing(true);
	}
	
	/// <summary>
	/// 리플레이 다시 검색 취소 
	/// </summary>
	public void OnClick_Cancel()
	{
		if(MonoBehaviourSingleton<LobbyMgr>.Inst != null)
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
		
		if(_delegateRebrowsing != null)
			_delegateRebrowsing(false);
	}

	public override void OnClick_Exit()
	{
		return;
	}
}
