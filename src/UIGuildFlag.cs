/*
 * A popup with no content of its own: Init runs the base setup and returns true, and closing does
 * nothing.
 */
using System;
using hive.crash;
using Hive.Logger;
using UnityEngine;

public class UIGuildFlag : BasePopup
{
	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		try
		{
			return true;
		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
			return false;
		}
	}

	public override void OnClosePopup()
	{
	}
}
