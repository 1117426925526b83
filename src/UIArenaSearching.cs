using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 아레나 서치 팝업.
/// </summary>
public class UIArenaSearching : BasePopup 
{
	///< 검색중
	public UILabel SearchingLabel;
	
	/// <summary>
	/// Set from paramList[0]. PERSONAL and GUILD start a search, and any other value closes the
	/// popup.
	/// </summary>
	PVPTYPE _pvpType;
	
	///< 서치를 시작하고 얼마 있다가 서치가 끝나는 것처럼 보이게 할 것인가
	public float WaitSearchingTime = 3.0f;
	public float WaitSearchingEndTime = 1.0f;
	
	void OnDestroy()
	{
		SearchingLabel = null;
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
			_pvpType = (PVPTYPE)((int)paramList[0]);

			SearchingLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(102145);	///< 상대방 검색중
			switch(_pvpType)
			{
				case PVPTYPE.PERSONAL:
					///< 개인전
					StartCoroutine(processBrowsingSingle());
					break;
				case PVPTYPE.GUILD:
					///< 길드전
					StartCoroutine(processBrowsingGuild());
					break;
				default:
					///< 알 수 없는 에러, 닫는다 
					if(MonoBehaviourSingleton<LobbyMgr>.Inst != null)
						MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
					break;
			}

			return true;
		}
		catch(Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}
	
	/// <summary>
	/// 개인전 파이트 검색 
	/// </summary>
	System.Collections.IEnumerator processBrowsingSingle()
	{
		yield return new WaitForSeconds(WaitSearchingTime);
		
		masquerade_netmodule.Res_PVP_BrowsingUser res = NetModule.PVP_BrowsingUser();
				
		if(res == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			yield break;
		}
		else if(res.mResult != 0)
		{
			ShowServerErrorMessageBox(res.mResult);
			yield break;
		}
		
		SearchingLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(102146);	///< 매칭되었습니다.
		
		yield return new WaitForSeconds(WaitSearchingEndTime);
		
		if(MonoBehaviourSingleton<LobbyMgr>.Inst != null)
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
		
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIArenaSingle", "onBrowsingDone", res);
	}

	/// <summary>
	/// 길드전 파이트 검색
	/// </summary>
	System.Collections.IEnumerator processBrowsingGuild()
	{
		yield return new WaitForSeconds(WaitSearchingTime);
	}
	
	public override void OnClick_Exit()
	{
		/// 검색 중에는 닫지 못한다. 
		return;
	}
}
