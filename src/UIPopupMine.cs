/*
 * Requests the mine list from the server when opened and stores the response on LobbyMgr. It
 * orders that list with infinity mines first and user mines last, then shows one scroll entry per
 * mine through a recycled panel whose slot callback reads the same shared list. Init fails when
 * the request returns null. Closing asks the UIPopupSearch popup to refresh and closes through
 * LobbyMgr.
 */
using UnityEngine;

using masquerade_netmodule;

/// <summary>
/// UIPopupMine 목록 팝업
/// </summary>
public class UIPopupMine : BasePopup
{
	[SerializeField]
	UIDraggableRecyclePanel _dragPanelMineList;

	void OnDestroy()
	{
		_dragPanelMineList = null;
	}

	/// <summary>
	/// 최초 생성 되었을 때 초기 갱신 및 요청
	/// </summary>
	/// <returns></returns>
	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);

		try
		{
			refreshMineList();

			// refreshMineList leaves a null response on LobbyMgr when the request fails, and Init
			// reports that as failure.
			if (MonoBehaviourSingleton<LobbyMgr>.Inst.Res_Mine_GetList == null)
			{
				return false;
			}
				
			return true;
		}
		catch (System.Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);

			return false;
		}
		
	}

	void delegateMineInfo(UIListItem item, int slotIndex)
	{
		item.Target.SetActive(false);

		// Each slot is hidden first, so out-of-range indexes, a missing UIScrollMineInfo or a
		// failed Init all leave it hidden.
		if (slotIndex < 0 || slotIndex >= MonoBehaviourSingleton<LobbyMgr>.Inst.Res_Mine_GetList.mlistMineInfo.Count)
			return;

		UIScrollMineInfo uiScrollMineInfo = item.Target.GetComponent<UIScrollMineInfo>();
		if (uiScrollMineInfo == null)
			return;

		bool result = uiScrollMineInfo.Init(gameObject, MonoBehaviourSingleton<LobbyMgr>.Inst.Res_Mine_GetList.mlistMineInfo[slotIndex]);
		if (result == false)
			return;

		item.Target.SetActive(true);
	}

	/// <summary>
	/// 광산 목록을 처음이나 다시 서버에 요청하여 목록을 갱신한다.
	/// </summary>
	void refreshMineList()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.Res_Mine_GetList = NetModule.Mine_GetList();

		if (MonoBehaviourSingleton<LobbyMgr>.Inst.Res_Mine_GetList == null)
		{
			return;
		}

		// InfinityMine을 가장 위, UserMine을 가장 아래에 표시 해주기 위해 소팅해준다
		MonoBehaviourSingleton<LobbyMgr>.Inst.Res_Mine_GetList.mlistMineInfo.Sort((left, right) =>
		{
			// USER types sort last and INFINITY types first; all other types ascend by value. For
			// example, USER, B, INFINITY, A with A below B ends as INFINITY, A, B, USER.
			if (left.mMineType == (int)MINE_TYPE.USER && right.mMineType != (int)MINE_TYPE.USER)
				return 1;
			if (left.mMineType != (int)MINE_TYPE.USER && right.mMineType == (int)MINE_TYPE.USER)
				return -1;

			if (left.mMineType == (int)MINE_TYPE.INFINITY && right.mMineType != (int)MINE_TYPE.INFINITY)
				return -1;
			if (left.mMineType != (int)MINE_TYPE.INFINITY && right.mMineType == (int)MINE_TYPE.INFINITY)
				return 1;

			return left.mMineType.CompareTo(right.mMineType);
		});

		_dragPanelMineList.Init(MonoBehaviourSingleton<LobbyMgr>.Inst.Res_Mine_GetList.mlistMineInfo.Count, delegateMineInfo);

	}

	/// <summary>
	/// Closes via LobbyMgr.CloseUIPopup instead of the base exit, after asking UIPopupSearch to
	/// refresh.
	/// </summary>
	public override void OnClick_Exit()
	{
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupSearch", "onRefreshUI");

        if (MonoBehaviourSingleton<LobbyMgr>.Inst != null)
        {
            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);
        }
	}
}
