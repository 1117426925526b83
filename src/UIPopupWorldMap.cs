/*
 * Sets the world-map popup's title label to string ID 102022 on Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupWorldMap : BasePopup
{
	[SerializeField]	List<UIAreaButton> _areaList;
	[SerializeField]	NSLabel _name;

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);


        try
        {
            _name.StringID = 102022;

            return true;
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
	}
}
