namespace masquerade_netmodule
{
	/// <summary>
	/// Request ids of the mine, PVP and system post calls; each value is the MSG_ID request code, and its reply is that code plus one.
	/// </summary>
	public enum COMMAND
	{
		Mine_DigEnd = MSG_ID.CS_MINE_DIG_END,
		Mine_ViewStatusInfo = MSG_ID.CS_MINE_VIEW_STATUS_INFO,
		Mine_GetPlunderList = MSG_ID.CS_MINE_GET_PLUNDER_LIST,
		Mine_PlunderStart = MSG_ID.CS_MINE_PLUNDER_START,
		Mine_PlunderEnd = MSG_ID.CS_MINE_PLUNDER_END,
		PVP_GetSeasonRanking = MSG_ID.CS_PVP_GET_SEASON_RANKING,
		PVP_GetFriendRanking = MSG_ID.CS_PVP_GET_FRIEND_RANKING,
		PVP_StartBattle = MSG_ID.CS_PVP_START_BATTLE,
		PVP_EndBattle = MSG_ID.CS_PVP_END_BATTLE,
		PVP_ConfirmReward = MSG_ID.CS_PVP_CONFIRM_REWARD,
		PVP_BrowsingUser = MSG_ID.CS_PVP_BROWSING_USER,
		PVP_RebrowsingUser = MSG_ID.CS_PVP_REBROWSING_USER,
		PVP_GetUserInfo = MSG_ID.CS_PVP_GET_USERINFO,
		PVP_ResetTicket = MSG_ID.CS_PVP_RESET_TICKET,
		PVP_ChangeGroup = MSG_ID.CS_PVP_CHANGE_GROUP,
		PVP_JoinReward = MSG_ID.CS_PVP_JOIN_REWARD,
		Post_GetNonreadCount = MSG_ID.CS_POST_GET_NO_READ_INFO,
		Post_GetListSystem = MSG_ID.CS_POST_GET_LIST_SYSTEM,
	}
}
