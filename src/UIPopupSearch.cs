/*
 * Popup with three entry buttons (search, chestbox, mine) whose badges and light effect reflect
 * lobby state. Init runs the base setup, then refreshes everything once. Search and mine badges
 * come from local state; the chestbox badge may need a server request. Each click opens the
 * matching popup through LobbyMgr, and exit refreshes the adventure popup before closing this one.
 */
using UnityEngine;
using System;

public class UIPopupSearch : BasePopup
{
	[SerializeField] private NSUIBadgeButton _btnSearch;
	[SerializeField] private NSUIBadgeButton _btnChestbox;
	[SerializeField] private NSUIBadgeButton _btnMine;
	[SerializeField] private GameObject _goLightEffect;
	
	private void OnDestroy()
	{
	}
	
	#region 유저 액션

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		
		// Refreshes only on Init, so badges stay as they are until the popup is opened again.
		onRefreshUI();
		return true;
	}
	
	private void onRefreshUI()
	{
		checkBadgeSearchMain();
				
		onRefreshSearchMapInfo();
		onRefreshChestboxInfo();
		
		_btnMine.ShowBadegeNew(MonoBehaviourSingleton<LobbyMgr>.Inst.IsBadgeSearch_Mine());
	}
	
	private void checkBadgeSearchMain()
	{
		_goLightEffect.SetActive(Singleton<UIBadgeMgr>.Inst.CheckNewOpenContentID(FORMULA.OPEN_SEARCH));
	}
	
	#endregion
	
	#region 체스트 박스 관련

	/// <summary>
	/// 체스트 상자 갯수 보여주기
	/// 내부적으로 통신을 하기때문에 제한을 두도록 한다
	/// </summary>
	private void onRefreshChestboxInfo()
	{
		Debug.Log("##[info] UICityMenu - onRefreshChestboxInfo");
		
		try
		{
			// Sends the request only when at least one chest is complete. At zero, the chestbox
			// badge keeps its previous state.
			if (LobbyInfo.General_CityInfo.mOpenChestCompleteCnt > 0)
			{
				masquerade_netmodule.Res_Chestbox_ViewStatusInfo objProtocol = NetModule.Chestbox_ViewStatusInfo();
				if (objProtocol != null && objProtocol.mResult == 0)
				{
					for(int i = 0; i < objProtocol.mAssignChestboxList.Count; i++)
					{
						// A chest counts as ready once mRemainTime is zero or below. For example,
						// remaining times of 30 and 0 turn the badge on at the second entry.
						if (0 < objProtocol.mAssignChestboxList[i].mRemainTime)
							continue;
						
						_btnChestbox.ShowBadegeNew(true);
					}
				}
				else
				{
					// A null reply or a nonzero mResult clears the badge.
					_btnChestbox.ShowBadegeNew(false);
				}
			}
			
			checkBadgeSearchMain();
		}
		catch (System.Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
	}
	
	#endregion
	
	#region 팔콘 탐색 관련

	private void onRefreshSearchMapInfo()
	{
		Debug.Log("##[info] UICityMenu - onRefreshMineInfo");
		
		try
		{
			if (_btnSearch == null)
				return;
			
			// Status 1 and 2 each get their own label with the badge on. Any other value gets the
			// default label with the badge off.
			if (LobbyInfo.General_CityInfo.mSearchMapStatus == 1)
			{
				_btnSearch.Str = Singleton<DataMgr>.Inst.GetStringNameData(111012);
				_btnSearch.ShowBadegeNew(true);
			}
			else if (LobbyInfo.General_CityInfo.mSearchMapStatus == 2)
			{
				_btnSearch.Str = Singleton<DataMgr>.Inst.GetStringNameData(111004);
				_btnSearch.ShowBadegeNew(true);
			}
			else
			{
				_btnSearch.Str = Singleton<DataMgr>.Inst.GetStringNameData(111011);
				_btnSearch.ShowBadegeNew(false);
			}
		}
		catch (System.Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
	}
	
	#endregion
	
	#region 이벤트

	public void OnClick_Search()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UISearchMap");
		
		// Clearing the open-content mark makes checkBadgeSearchMain hide the light effect on later
		// refreshes.
		Singleton<UIBadgeMgr>.Inst.RemoveOpenContent(FORMULA.OPEN_SEARCH);
	}
	
	public void OnClick_Chestbox()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIChestbox", 0);
	}
	
	public void OnClick_Mine()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMine");
	}

	/// <summary>
	/// 버튼 클릭 처리
	/// </summary>
	public override void OnClick_Exit()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupAdventure", "onRefreshUI", null);
		
		// 팝업 닫기
		if (MonoBehaviourSingleton<LobbyMgr>.Inst != null)
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
		}
	}
	
	#endregion
}
