/*
 * Popup that shows a quest offered by an NPC and, on accept, registers the quest with the server
 * and sends the player to it. Init takes the quest and a spot index from paramList and fills the
 * NPC picture, name, title and text. OnClickAccept first runs openSpotByQuest, which sends the
 * accept request and updates the local quest and spot state. Only when that succeeds does it pick
 * the current spot, close the popup, refresh the field map menu and open the start-stage popup for
 * the first objective.
 */
using System;
using UnityEngine;

public class UIPopupQuestAccept : BasePopup {

	[SerializeField]
	private UITexture _texNPC;

	[SerializeField]
	private UILabel _lblNPCName;

	[SerializeField]
	private UILabel _lblQuestTitle;

	[SerializeField]
	private UILabel _lblQuestContent;

	/// <summary>
	/// Set from paramList[0] in Init; openSpotByQuest gives it a fresh Info and hands it to the
	/// user info.
	/// </summary>
	private QuestInfo_Client _questInfoClient;

	/// <summary>
	/// Set from paramList[1]; used as the current spot only when the accept happens outside the
	/// "UICity" page.
	/// </summary>
	private int _curSpotIndex;

	private void OnDestroy() {
		_texNPC = null;
		_lblNPCName = null;
		_lblQuestTitle = null;
		_lblQuestContent = null;
		_questInfoClient = null;
	}

	public void OnClickAccept() {
		if(!openSpotByQuest()) {
			return;
		}
		// In the city, the spot comes from the first objective and the field map is opened;
		// elsewhere the spot passed to Init is kept.
		if(LobbyInfo.CurrLobbyPage == "UICity") {
			if(_questInfoClient.Data.StructOBJECTIVE.Length > 0) {
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetCurrSpot(_questInfoClient.Data.StructOBJECTIVE[0].ObjectiveSpotIndex);
			}
			MonoBehaviourSingleton<LobbyMgr>.Inst.ShowFieldMap();
		} else {
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetCurrSpot(_curSpotIndex);
		}
		OnClick_Exit();
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UIFieldMapMenu", "onRefreshUI", null);
		// This reads StructOBJECTIVE[0], so the start-stage popup opens only when the quest
		// has objectives.
		if(_questInfoClient.Data.StructOBJECTIVE.Length > 0) {
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupStartStage", new object[] {
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot(), _questInfoClient, _questInfoClient.Data.StructOBJECTIVE[0].ObjectiveStageIndex
			});
		}
	}

	public override bool Init(params object[] paramList) {
		base.Init(paramList);
		try {
			_isFakePage = false;
			// A missing or wrongly typed parameter throws here; the catch logs it and Init returns
			// false.
			_questInfoClient = (QuestInfo_Client)paramList[0];
			_curSpotIndex = (int)paramList[1];
			CityNPCData cityNPCData = Singleton<DataMgr>.Inst.GetCityNPCData(_questInfoClient.Data.WhoisNPCOfferer);
			if(cityNPCData != null) {
				string path = Text.Str("UI/texture/npc/", "npc_", cityNPCData.ImageIndex);
				Texture2D texture2D = AssetBundleMgr.LoadAssetUI<Texture2D>(path, ".png");
				// If the texture fails to load, the previous texture stays but the name label is
				// still filled.
				if(texture2D != null) {
					_texNPC.mainTexture = texture2D;
				}
				_lblNPCName.text = Singleton<DataMgr>.Inst.GetStringNameData(cityNPCData.StringIndex);
			}
			_lblQuestTitle.text = Singleton<DataMgr>.Inst.GetStringNameData(_questInfoClient.Data.StringIndex);
			// The offerer text is a format string whose {0} gets the player's name.
			_lblQuestContent.text = string.Format(Singleton<DataMgr>.Inst.GetStringDescData(_questInfoClient.Data.NpcOfferer_StringIndex), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName);
			return true;
		} catch(Exception ex) {
			CrashReportToolWrapper.LogHandledException(ex);
		}
		return false;
	}

	private bool openSpotByQuest() {
		// A null response is treated as a lost connection and a nonzero mResult as a server error;
		// either way the accept flow stops.
		masquerade_netmodule.Res_Quest_Accept res_Quest_Accept = NetModule.Quest_Accept(_questInfoClient.Data.Index);
		if(res_Quest_Accept == null) {
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return false;
		}
		if(res_Quest_Accept.mResult != 0) {
			ShowServerErrorMessageBox(res_Quest_Accept.mResult);
			return false;
		}
		// Builds a new local Info in status 1, replacing any earlier one.
		_questInfoClient.Info = new masquerade_netmodule.QuestInfo();
		_questInfoClient.Info.mQuestID = _questInfoClient.Data.Index;
		_questInfoClient.Info.mStatus = 1;
		// Remaining time is truncated to whole seconds, e.g. CloseTime 500.7 and RealTime.time
		// 100.2 give 400.
		_questInfoClient.Info.mRemainOpenTime = (int)(_questInfoClient.CloseTime - RealTime.time);
		_questInfoClient.IsNew = true;
		// Each spot ID listed in the response is given clear level 0 before the quest is added.
		for(int i = 0; i < res_Quest_Accept.mListOpenSpotID.Count; i = checked(i + 1)) {
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetSpotClearLevel(res_Quest_Accept.mListOpenSpotID[i], 0, 0);
		}
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.AddQuest(_questInfoClient);
		return true;
	}
}
