/*
 * Shows one of five guild detail panels at a time, chosen by a ShowInfoType value. Init picks the
 * first panel, and each toggle click handler passes its own type to refreshContents.
 * refreshContents turns on the matching panel's GameObject, hides the other four, and then calls
 * that panel's Init, so a panel is redrawn every time it is shown. If Init throws, the exception
 * goes to the crash tool and Init returns false.
 */
using System;
using hive.crash;
using Hive.Logger;
using UnityEngine;

public class UIGuild : BasePopup
{
	public enum ShowInfoType
	{
		Recommand,
		Create,
		Info,
		Mission,
		Battle
	}

	public enum UserType
	{
		None,
		Guild
	}

	[SerializeField]
	private GameObject _noneUserObj;

	[SerializeField]
	private GameObject _guildUserObj;

	[SerializeField]
	private UIGuildRecommandDetailInfo _noneUserGuildRecommand;

	[SerializeField]
	private UIGuildCreateDetailInfo _noneUserGuildCreate;

	[SerializeField]
	private UIGuildInfoDetailInfo _guildUserGuildInfo;

	[SerializeField]
	private UIGuildMissionDetailInfo _guildUserGuildMisson;

	[SerializeField]
	private UIGuildBattleDetailInfo _guildUserGuildBattle;

	/// <summary>
	/// Init resets this to None before choosing the first panel, so the Recommand panel is the one
	/// shown after Init.
	/// </summary>
	private UserType _userType = UserType.None;

	private void OnDestroy()
	{
		_noneUserObj = null;
		_guildUserObj = null;
		_noneUserGuildRecommand = null;
		_noneUserGuildCreate = null;
		_guildUserGuildInfo = null;
		_guildUserGuildMisson = null;
		_guildUserGuildBattle = null;
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		try
		{
			_userType = UserType.None;
			if (_userType == UserType.None)
			{
				refreshContents(ShowInfoType.Recommand);
				return true;
			}
			if (_userType == UserType.Guild)
			{
				refreshContents(ShowInfoType.Info);
			}
			return true;
		}
		catch (Exception ex)
		{
			// The exception is logged and not rethrown, and false is returned to the caller.
			CrashReportToolWrapper.LogHandledException(ex);
			return false;
		}
	}

	public void OnClick_Toggle_None_Recommand()
	{
		refreshContents(ShowInfoType.Recommand);
	}

	public void OnClick_Toggle_None_Create()
	{
		refreshContents(ShowInfoType.Create);
	}

	public void OnClick_Toggle_Guild_Info()
	{
		refreshContents(ShowInfoType.Info);
	}

	public void OnClick_Toggle_Guild_Mission()
	{
		refreshContents(ShowInfoType.Mission);
	}

	public void OnClick_Toggle_Guild_Battle()
	{
		refreshContents(ShowInfoType.Battle);
	}

	private void refreshContents(ShowInfoType type)
	{
		// Each panel is active only when its type matches, so after these five lines just one
		// panel is visible. For Mission, only _guildUserGuildMisson is switched on.
		_noneUserGuildRecommand.gameObject.SetActive(type == ShowInfoType.Recommand);
		_noneUserGuildCreate.gameObject.SetActive(type == ShowInfoType.Create);
		_guildUserGuildInfo.gameObject.SetActive(type == ShowInfoType.Info);
		_guildUserGuildMisson.gameObject.SetActive(type == ShowInfoType.Mission);
		_guildUserGuildBattle.gameObject.SetActive(type == ShowInfoType.Battle);
		switch (type)
		{
		case ShowInfoType.Recommand:
			_noneUserGuildRecommand.Init();
			break;
		case ShowInfoType.Create:
			_noneUserGuildCreate.Init();
			break;
		case ShowInfoType.Info:
			_guildUserGuildInfo.Init();
			break;
		case ShowInfoType.Mission:
			_guildUserGuildMisson.Init();
			break;
		case ShowInfoType.Battle:
			_guildUserGuildBattle.Init();
			break;
		// Reached only by a value outside the five named members, such as (ShowInfoType)7. All
		// five panels were then set inactive above, and the Recommand panel's Init still runs.
		default:
			_noneUserGuildRecommand.Init();
			break;
		}
	}
}
