using UnityEngine;

using masquerade_netmodule;

/// <summary>
/// Plain data record for one searcher; holds no logic, so callers own every field's consistency.
/// </summary>
public class HunterDetailInfo
{
	public masquerade_netmodule.UserInfo	Info;						// 유저 정보
	public CHARACTERCLASS	CharClass;				// 클래스 종류
	public int				CostHunting;			// 수색비용 
	public bool				IsSelect;				// 수색 선택
	public byte				UserStatus;				// 상태
	public byte				BattleResult;
	public int				PastTime;				// 지나간 시간
	public float			mRemainRestTime;		// 남은 휴식시간
}
