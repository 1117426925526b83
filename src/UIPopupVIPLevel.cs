/*
 * Lists every VIP level. Init takes the VIP data list from DataMgr and gives its count to a
 * recycling panel. delegateVIPLevelInfo then fills whichever row the panel asks for with the entry
 * at that index.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupVIPLevel : BasePopup
{
	[SerializeField]			UIDraggableRecyclePanel _vipLevelPanel;

	List<VIPData> _vipLevelList;

	void OnDestroy()
	{
		_vipLevelPanel = null;
		_vipLevelList = null;
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);


        try
        {
            _isFakePage = false;

            _vipLevelList = Singleton<DataMgr>.Inst.GetVIPDataList();
            if (_vipLevelList == null)
                return false;

            _vipLevelPanel.Init(_vipLevelList.Count, delegateVIPLevelInfo);

            return true;
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
	}

	/// <summary>
	/// Rows with no target object or no UIVIPLevelSimpleInfo component are left unchanged.
	/// </summary>
	void delegateVIPLevelInfo(UIListItem item, int index)
	{
		if (item == null || item.Target == null)
		{
			return;
		}

		UIVIPLevelSimpleInfo infoUI = item.Target.GetComponent<UIVIPLevelSimpleInfo>();
		if (infoUI == null)
		{
			return;
		}
		item.Target.SetActive(true);
		infoUI.Init(_vipLevelList[index]);
	}
}
