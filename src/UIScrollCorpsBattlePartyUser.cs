/*
 * Fills one row of a ranking list with a rank badge, the player's frame, class image and nickname,
 * and a result line. Init serves corps battle members, showing a kill count and kill rate.
 * InitAsWorldBoss serves damage rankings and marks the current user's row as selected. Both
 * methods share setGrade and setCharInfo and return false after logging any exception.
 */
using GameDB;
using System;
using UnityEngine;

public class UIScrollCorpsBattlePartyUser : UIScrollListBase
{
	public UISprite GradeImg;

	public UILabel GradeText;

	[SerializeField]
	private UISprite _sprCharFrame;

	[SerializeField]
	private UISprite _sprCharImg;

	public UILabel CharNickName;

	public UILabel BattleInfo;

	public UISprite Selected;

	private void OnDestroy()
	{
		this.GradeImg = null;
		this.GradeText = null;
		this._sprCharFrame = null;
		this._sprCharImg = null;
		this.CharNickName = null;
		this.BattleInfo = null;
		this.Selected = null;
	}

	public bool Init(int grade, masquerade_netmodule.CorpBattleUser coprUser, float killRate)
	{
		bool result;
		try
		{
			this.setGrade(grade);
			this.setCharInfo(coprUser.mBadgeID, coprUser.mUsingCharID, coprUser.mNickname);
			// killRate is a fraction multiplied by 100 for string 112112, so 0.25 is passed as 25.
			this.BattleInfo.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112112), coprUser.mKillCount, killRate * 100f);
			this.Selected.gameObject.SetActive(false);
			result = true;
		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
			result = false;
		}
		return result;
	}

	public bool InitAsWorldBoss(int grade, long damage, int badgeID, int charID, long userIdx, string nickname)
	{
		bool result;
		try
		{
			this.setGrade(grade);
			this.setCharInfo(badgeID, charID, nickname);
			// The "##,#" pattern turns zero into an empty string, so zero or negative damage is
			// written as "0". 1234567 becomes 1,234,567 in a culture that uses commas.
			this.BattleInfo.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(160004), (damage <= 0L) ? "0" : damage.ToString("##,#"));
			this.Selected.gameObject.SetActive(userIdx == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx);
			result = true;
		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Rank 0 shows "-". Ranks up to 3 use the sprite icon_grade_N, and higher ranks show the
	/// number as text.
	/// </summary>
	private void setGrade(int grade)
	{
		if (grade == 0)
		{
			this.GradeImg.gameObject.SetActive(false);
			this.GradeText.gameObject.SetActive(true);
			this.GradeText.text = "-";
		}
		else if (grade <= 3)
		{
			this.GradeImg.gameObject.SetActive(true);
			this.GradeText.gameObject.SetActive(false);
			this.GradeImg.spriteName = "icon_grade_" + grade;
		}
		else
		{
			this.GradeImg.gameObject.SetActive(false);
			this.GradeText.gameObject.SetActive(true);
			this.GradeText.text = grade.ToString();
		}
	}

	private void setCharInfo(int badgeID, int charID, string nickname)
	{
		GameUIMgr.SetFrameAndFace(badgeID, ref this._sprCharFrame);
		PCData pCData = Singleton<DataMgr>.Inst.GetPCData(charID);
		// The class image stays unchanged when no character row exists.
		if (pCData != null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref this._sprCharImg, pCData.CharacterClass);
		}
		this.CharNickName.text = nickname;
	}
}
