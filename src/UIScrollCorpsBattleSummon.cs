/*
 * Shows one summonable corps battle rank in a list, with its name, image, reward text, and minimum
 * recommended attack and armor. A lock covers the rank when the active character's level is below
 * the rank's level. Summoning asks for confirmation and then hands the row's list index to the
 * parent UI by SendMessage.
 */
using UnityEngine;
using Protocol;

public class UIScrollCorpsBattleSummon : UIScrollListBase
{
	#region SerializeField
	[SerializeField] private UILabel _lblRankName;
	[SerializeField] private UISprite _sprRankImage;
	[SerializeField] private UILabel _lblFixReward;
	[SerializeField] private UILabel _lblRecommendAttack;
	[SerializeField] private UILabel _lblRecommendAmor;
	[SerializeField] private GameObject _goLock;
	[SerializeField] private UILabel _lblLockReleaseLevel;
	[SerializeField] private GameObject _newBadge;
	#endregion

	private GameObject _parentUI = null;
	private CorpsBattleRankData _corpsBattleRankData = null;

	void OnDestroy()
	{
		_corpsBattleRankData = null;
	}

	public bool Init(GameObject parentUI, CorpsBattleRankData corpsBattleRankData)
	{
		try
		{
			if (corpsBattleRankData == null)
			{
				Debug.LogWarning("##[Warning] UIScrollCorpsBattleSummon. corpsBattleRankData == null");
				return false;
			}
			
			_parentUI = parentUI;
			_corpsBattleRankData = corpsBattleRankData;
			
			_lblRankName.text = Singleton<DataMgr>.Inst.GetStringNameData(corpsBattleRankData.StringIndex);
			_sprRankImage.spriteName = corpsBattleRankData.ResourceName;
			_lblFixReward.text = Singleton<DataMgr>.Inst.GetStringDescData(corpsBattleRankData.StringIndex);
			// The "#,0" format adds group separators and drops decimals, e.g. 12345 shows as
			// 12,345.
			_lblRecommendAttack.text = corpsBattleRankData.Attack_min.ToString("#,0");
			_lblRecommendAmor.text = corpsBattleRankData.Armor_min.ToString("#,0");

			_lblLockReleaseLevel.text = "Lv. " + corpsBattleRankData.Level.ToString("#,0");
			// Locked while below the required level, e.g. character level 20 against a rank level
			// of 30.
			_goLock.SetActive(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mLevel < corpsBattleRankData.Level);
			_newBadge.SetActive(Singleton<UIBadgeMgr>.Inst.IsCorpsBattleRank(corpsBattleRankData.Rank));
			
			return true;
		}
		catch (System.Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
            return false;
		}		
	}
	
	/// <summary>
	/// Refuses with a message when the user has no tickets or already owns an entry in
	/// LobbyInfo.ListCorpsBattle, matched by owner user index. Only then is the yes/no prompt
	/// shown.
	/// </summary>
	public void OnClick_Summon()
	{
		if (_parentUI == null)
			return;

		if (_corpsBattleRankData == null)
				return;

		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.TicketCropsBattle <= 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(112145), MODAL_TYPE.OK, null, false);
			return;
		}

		masquerade_netmodule.CorpBattleInfo myCorp = LobbyInfo.ListCorpsBattle.Find(data => data.mOwnerUserIdx == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx);
		if (myCorp != null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(112146), MODAL_TYPE.OK, null, false);
			return;
		}

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112148), Singleton<DataMgr>.Inst.GetStringNameData(_corpsBattleRankData.StringIndex)), MODAL_TYPE.YESNO, onSummonCorpsBattle, false);
	}

	void onSummonCorpsBattle(MSGBOX_RESULT result)
	{
		// Any result other than NO goes ahead with the summon.
		if (result == MSGBOX_RESULT.NO)	return;

		_parentUI.SendMessage("onSummonCorpsBattle", ListItem.Index, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Tells the player which level unlocks this rank, formatted with group separators.
	/// </summary>
	public void OnClick_Lock()
	{
		//특정 레벨 이상만 시전 가능
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(
			string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112147), _corpsBattleRankData.Level.ToString("#,0")),
			MODAL_TYPE.OK, null, false);
	}
}
