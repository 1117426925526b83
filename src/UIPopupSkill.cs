/*
 * Shows the character's active and support skills in a toggleable scrolling list, with a detail
 * pane for the selected skill and actions to upgrade it or remove it from the current preset. Init
 * requests the skill list, repairs preset slots that point at unowned skills, and builds the two
 * client lists with refreshSkills. It then opens the active tab. The detail pane, the list item
 * delegates and the upgrade handler all share _selectSkillIndex and _selectSkillType, so the
 * selection must be set before a Set*SkillInfo call or a list Init. A successful upgrade swaps in
 * the new skill id from the server, rebuilds both lists and redraws the current tab. _Enhanceing
 * blocks tab switches, equipping and further upgrades until the success effect has finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using masquerade_netmodule;

public class UIPopupSkill : BasePopup
{
	[SerializeField]
	private UISprite _sprSkillIcon;
	[SerializeField]
	private UILabel _lblSkillName;
	[SerializeField]
	private UILabel _lblSkillLv;
	[SerializeField]
	private UISprite _sprElementIcon;
	[SerializeField]
	private UILabel _lblElementName;
	[SerializeField]
	private UILabel _lblSkillEx;

	/// <summary>
	/// One row per sub-ability of the shown skill; every row is hidden first and then
	/// re-initialised each time the detail pane is filled.
	/// </summary>
	[SerializeField]
	private UISkillSubAblityInfo[] _subAbillityInfoList;

	[SerializeField]
	private UIDraggableRecyclePanel _dragPanelSkillList;

	[SerializeField]
	private UIToggle _activeSkillToggle;
	[SerializeField]
	private UIToggle _passiveSkillToggle;

	[SerializeField]
	private UILabel _lblMeterialName;
	[SerializeField]
	private UISprite _sprMeterial;
	[SerializeField]
	private UILabel _lblmeterialCount;
	[SerializeField]
	private UILabel _lblEnhancePrice;

	[SerializeField]
	private UIEquipSkill _skillEquipPopup;

	[SerializeField]
	private GameObject _btnSkillEnhance;
	/// <summary>
	/// Overlay over the upgrade button; while it is active, Onclick_SkillEnhance does nothing, so
	/// it is the gate that the detail methods open or close.
	/// </summary>
	[SerializeField]
	private GameObject _goBlockSkillEnhanceButton;

	[SerializeField]
	private GameObject _goEnhanceSuccess;
	[SerializeField]
	private UILabel _lblEnhanceSuccess;
	[SerializeField]
	private GameObject _goMetrialEffect;

	// 소지스킬 리스트
	private List<ActiveSkill_Client> _activeSkillClients;
	private List<PassiveSkill_Client> _passiveSkillClients;

	/// <summary>
	/// Set when an upgrade starts. It is cleared on every early exit, after the one-second success
	/// display, or when the popup closes.
	/// </summary>
	private bool _Enhanceing = false;
	public bool Enhanceing { get { return _Enhanceing; } }

	
	/// <summary>
	/// Table index of the selected skill, not a list position; 0 means nothing is selected, and the
	/// list delegates and detail methods then fall back to the first entry of the current list.
	/// </summary>
	public int _selectSkillIndex = 0;
	public SKILLTYPE _selectSkillType;
		
	/// <summary>
	/// Any exception in these steps is swallowed and Init returns false, including an index error
	/// from an empty active list in OnClickToggle_Active. The skill list is requested before the
	/// preset check and the list build, which both read UserInfo's skill data.
	/// </summary>
	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);

		try
		{

			 _lblEnhanceSuccess.text = Singleton<DataMgr>.Inst.GetStringNameData(112627);

			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RequestSkillList();

			_goMetrialEffect.GetComponent<NSUIEffect>().Stop();

			
			SkillAvailabilityCheck();

			refreshSkills();

			OnClickToggle_Active();

			return true;
		}
		catch (Exception)
		{
		}

		return false;
	}

	/// <summary>
	/// Merges owned skills with the class's skill table. An owned skill matches a table row in the
	/// same family, where the family is Index / 10000 (for example, 123450003 and 123450001 both
	/// give 12345). The matched row is removed so it is not added again as an unowned placeholder.
	/// An owned skill with no matching row is left out of the list.
	/// </summary>
	void refreshSkills()
	{

		int index = -1;
		List<ActiveSkillData> data;

		data = Singleton<DataMgr>.Inst.GetAllActiveSkillData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass, SKILLTYPE.SPECIAL, true);
		// The active list is replaced with a new list on each call, while the passive list below
		// is kept and cleared.
		_activeSkillClients = new List<ActiveSkill_Client>();

		ActiveSkill_Client activeSkillClient = null;
		for (int idx = 0; idx < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetActiveSkillCount(); ++idx)
		{
			activeSkillClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetActiveSkillByIndex(idx);

			index = data.FindIndex(delegate (ActiveSkillData skillData) { return (skillData.Index / 10000 == activeSkillClient.Data.Index / 10000); });

			if (index != -1)
			{
				data.RemoveAt(index);
				_activeSkillClients.Add(activeSkillClient);
			}
		}

		// Table rows with no owned counterpart become clients that carry only Data.
		for (int i = 0; i < data.Count; ++i)
		{
			ActiveSkill_Client client = new ActiveSkill_Client();
			client.Data = data[i];
			_activeSkillClients.Add(client);
		}

		//습득 순으로 자동 정렬
		_activeSkillClients.Sort((client1, client2) => acquiredSkillLevel(client1.Data.Index) < acquiredSkillLevel(client2.Data.Index) ? -1 : 0);
			

		List<PassiveSkillData> data2;
		data2 = Singleton<DataMgr>.Inst.GetAllPassiveSkillData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass, SKILLTYPE.SUPPORT, true);

		if (_passiveSkillClients == null)
		{
			_passiveSkillClients = new List<PassiveSkill_Client>();
		}
		_passiveSkillClients.Clear();

		PassiveSkill_Client passiveSkillClient = null;
		for (int idx = 0; idx < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetSupportSkillCount(); ++idx)
		{
			passiveSkillClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetSupportSkillByIndex(idx);

			index = data2.FindIndex(delegate (PassiveSkillData skillData) { return (skillData.Index / 10000 == passiveSkillClient.Data.Index / 10000); });
			if (index != -1)
			{
				data2.RemoveAt(index);
				_passiveSkillClients.Add(passiveSkillClient);
			}
		}

		for (int i = 0; i < data2.Count; ++i)
		{
			PassiveSkill_Client client = new PassiveSkill_Client();
			client.Data = data2[i];
			_passiveSkillClients.Add(client);
		}

		//습득 순으로 자동 정렬
		_passiveSkillClients.Sort((client1, client2) => acquiredSkillLevel(client1.Data.Index) < acquiredSkillLevel(client2.Data.Index) ? -1 : 0);
	}

	/// <summary>
	/// List item callback for the active tab. The item is hidden first and shown only if
	/// UIGameSkillSimpleInfo exists and its Init succeeds, so a failed row stays invisible.
	/// Exceptions are logged, not thrown.
	/// </summary>
	void delegate_InitActiveSkill(UIListItem item, int index)
	{
		try
		{
			// Falls back to the first skill when nothing is selected, so the info component always
			// gets a real index to compare for highlighting.
			if (_selectSkillIndex == 0)
				_selectSkillIndex = _activeSkillClients[0].Data.Index;

			item.Target.SetActive(false);

			UIGameSkillSimpleInfo _infoByIndex = item.Target.GetComponent<UIGameSkillSimpleInfo>();
			if (_infoByIndex == null) return;

			if (!_infoByIndex.Init(_activeSkillClients[index], this, _selectSkillIndex)) return;

			item.Target.SetActive(true);
		}
		catch (Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}

	}

	/// <summary>
	/// Same as delegate_InitActiveSkill, but reads the passive list.
	/// </summary>
	void delegate_InitPassiveSkill(UIListItem item, int index)
	{
		try
		{
			if (_selectSkillIndex == 0)
				_selectSkillIndex = _passiveSkillClients[0].Data.Index;

			item.Target.SetActive(false);

			UIGameSkillSimpleInfo _infoByIndex = item.Target.GetComponent<UIGameSkillSimpleInfo>();
			if (_infoByIndex == null) return;

			if (!_infoByIndex.Init(_passiveSkillClients[index], this, _selectSkillIndex)) return;

			item.Target.SetActive(true);
		}
		catch (Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	/// <summary>
	/// Fills the detail pane for the selected active skill; all errors are caught and logged, so a
	/// partial fill can remain on screen. If the selected index is not in the list, nothing
	/// changes.
	/// </summary>
	public void SetActiveSkillInfo()
	{
		try
		{
			if (_selectSkillIndex == 0)
				_selectSkillIndex = _activeSkillClients[0].Data.Index;

			ActiveSkill_Client _info = _activeSkillClients.Find(data => data.Data.Index == _selectSkillIndex);
			if (_info == null) return;

			// 아이콘
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(_info.Data.AtlasName, _info.Data.ResourceName, ref _sprSkillIcon);

			// 이름
			_lblSkillName.text = Singleton<DataMgr>.Inst.GetStringNameData(_info.Data.StringIndex);

			List<string> _enhanceValueList = new List<string>();

			// Collects the values of the enhance-info entries in order, stopping at the first
			// entry whose string index is 0. Those values become the {0}, {1}, … arguments of the
			// description format string.
			for (int i = 0; i < _info.Data.StructENHANCEINFO.Length; i++)
			{
				if (_info.Data.StructENHANCEINFO[i].EnhanceInfoStringIndex == 0) break;


				_enhanceValueList.Add(_info.Data.StructENHANCEINFO[i].EnhanceInfoValue);
			}

			string[] temp = new string[_enhanceValueList.Count];

			for (int i = 0; i < temp.Length; ++i)
			{
				temp[i] = _enhanceValueList[i];
			}

			_lblSkillEx.text = string.Format(Singleton<DataMgr>.Inst.GetStringDescData(_info.Data.StringIndex), temp);


			_lblElementName.transform.parent.gameObject.SetActive(true);
			_lblElementName.gameObject.SetActive(true);
			_lblElementName.text = Singleton<DataMgr>.Inst.GetStringNameData((int)_info.Data.Element_Type);

			_lblSkillLv.text = "Lv." + _info.Data.UpgradeLevel;

			_sprElementIcon.gameObject.SetActive(true);
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByElementType(_info.Data.Element_Type, ref _sprElementIcon);

			// Upgrading is offered only for an owned skill that has server info with a nonzero
			// skill id and is below its maximum level. Otherwise the block overlay covers the
			// button.
			if (_info.Info != null && _info.Info.mSkillID != 0 && _info.Data.UpgradeLevel < _info.Data.UpgradeMaxLv && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsObtainActiveSkill(_info.Data.Index))
			{
				_btnSkillEnhance.SetActive(true);
				_goBlockSkillEnhanceButton.SetActive(false);
			}
			else
			{
				_goBlockSkillEnhanceButton.SetActive(true);
			}


			// 강화재료
			_lblMeterialName.text = Singleton<DataMgr>.Inst.GetStringNameData(_info.Data.SpiritIndex);

			// A zero SpiritIndex is written over on _info.Data with a fixed index so the spirit
			// item lookup below has a value. The material name above was already read from the
			// earlier value.
			if(_info.Data.SpiritIndex == 0)
			{
				_info.Data.SpiritIndex = 421030000;
			}



			SpiritItemData _spirit = Singleton<DataMgr>.Inst.GetSpiritItemData(_info.Data.SpiritIndex);

			// Without spirit item data the method stops here, leaving the material icon, price,
			// counts and sub-ability rows from the previously shown skill.
			if (_spirit == null)
			{
				Debug.Log("spirititemdata is null");
				return;
			}



			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(_spirit.AtlasName, _spirit.ResourceName, ref _sprMeterial);

			//  강화비용.
			_lblEnhancePrice.text = "" + _info.Data.GoldForUpgrade;

			// At or above max level the sub-abilities are shown in their max state and the count
			// shows "MAX". Both the button and its block overlay are made active, so upgrading
			// stays disabled.
			if (_info.Data.UpgradeLevel >= _info.Data.UpgradeMaxLv)
			{
				for (int i = 0; i < _subAbillityInfoList.Length; i++)
				{
					_subAbillityInfoList[i].gameObject.SetActive(false);
				}

				for (int i = 0; i < _subAbillityInfoList.Length; i++)
				{
					_subAbillityInfoList[i].InitActiveSkill(_info.Data.Index, i, _info.Data.SkillType, true);
				}

				_lblmeterialCount.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount(ITEMTYPE.SPIRIT, _info.Data.SpiritIndex) + "/" + "MAX";

				_btnSkillEnhance.SetActive(true);
				_goBlockSkillEnhanceButton.SetActive(true);
			}
			else
			{
				for (int i = 0; i < _subAbillityInfoList.Length; i++)
				{
					_subAbillityInfoList[i].gameObject.SetActive(false);
				}

				for (int i = 0; i < _subAbillityInfoList.Length; i++)
				{
					_subAbillityInfoList[i].InitActiveSkill(_info.Data.Index, i, _info.Data.SkillType, false);
				}



				int count = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount(ITEMTYPE.SPIRIT, _info.Data.SpiritIndex);

				// Shortfalls are shown in NGUI red markup; for example, holding 3 with 5 needed
				// gives "[ff0000]3[-]/5", while holding 7 gives "7/5".
				if (_info.Data.AmountSpiritForUpgrade > count)
				{
					_lblmeterialCount.text = "[ff0000]" + count + "[-]/" + _info.Data.AmountSpiritForUpgrade;
				}
				else
				{
					_lblmeterialCount.text = count + "/" + _info.Data.AmountSpiritForUpgrade;
				}
			}
		}
		catch (Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}



	}

	/// <summary>
	/// Fills the detail pane for the selected support skill. Unlike the active version it has no
	/// try/catch, so exceptions reach the caller.
	/// </summary>
	public void SetPassiveSkillInfo()
	{

		if (_selectSkillIndex == 0)
			_selectSkillIndex = _passiveSkillClients[0].Data.Index;

		PassiveSkill_Client _info = _passiveSkillClients.Find(client => client.Data.Index == _selectSkillIndex);
		if (_info == null) return;

		// 아이콘
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(_info.Data.AtlasName, _info.Data.ResourceName, ref _sprSkillIcon);

		// 이름
		_lblSkillName.text = Singleton<DataMgr>.Inst.GetStringNameData(_info.Data.StringIndex);

		// 레벨
		_lblSkillLv.text = "Lv." + _info.Data.UpgradeLevel;


		List<string> data = new List<string>();

		// Each ability group becomes one description argument, and the first group with type NONE
		// ends the scan. If any argument in a group is nonzero, the value passed is that group's
		// first argument; if all are zero it is 0.
		for (int i = 0; i < _info.Data.StructABILITYGROUP.Length; ++i)
		{
			float temp = 0;
			if (_info.Data.StructABILITYGROUP[i].Ability_Type == ABILITY.NONE) break;
			for (int j = 0; j < _info.Data.StructABILITYGROUP[i].Ability_Arg.Length; ++j)
			{
				if (_info.Data.StructABILITYGROUP[i].Ability_Arg[j] != 0)
					temp = _info.Data.StructABILITYGROUP[i].Ability_Arg[0];

			}

			data.Add(GlobalFunction.ChangeAbilityToString(_info.Data.StructABILITYGROUP[i].Ability_Type, temp));
		}

		// With no ability groups the description is formatted with a fixed placeholder text as its
		// only argument.
		if (data.Count != 0)
		{
			string[] temp = new string[data.Count];

			for (int i = 0; i < temp.Length; ++i)
			{
				temp[i] = data[i];
			}

			_lblSkillEx.text = string.Format(Singleton<DataMgr>.Inst.GetStringDescData(_info.Data.StringIndex), temp);
		}
		else
		{
			_lblSkillEx.text = string.Format(Singleton<DataMgr>.Inst.GetStringDescData(_info.Data.StringIndex),"데이터 없음");
		}




		// Support skills have no element, so the whole element row is hidden.
		_lblElementName.transform.parent.gameObject.SetActive(false);
		// 스킬 버튼 처리
		if (_info.Info != null && _info.Info.mSkillID != 0 && _info.Data.UpgradeLevel < _info.Data.UpgradeMaxLv && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsObtainPassiveSkill(_info.Data.Index))
		{
			_btnSkillEnhance.SetActive(true);
			_goBlockSkillEnhanceButton.SetActive(false);
		}
		else
		{
			_btnSkillEnhance.SetActive(true);
			_goBlockSkillEnhanceButton.SetActive(true);
		}

		// 강화재료
		_lblMeterialName.text = Singleton<DataMgr>.Inst.GetStringNameData(_info.Data.SpiritIndex);

		SpiritItemData _spirit = Singleton<DataMgr>.Inst.GetSpiritItemData(_info.Data.SpiritIndex);

		if (_spirit == null)
		{
			Debug.Log("spirititemdata is null");
			return;
		}

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(_spirit.AtlasName, _spirit.ResourceName, ref _sprMeterial);

		//  강화비용.
		_lblmeterialCount.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount(_info.Data.SpiritIndex) + "/" + _info.Data.AmountSpiritForUpgrade;
		_lblEnhancePrice.text = "" + _info.Data.GoldForUpgrade;

		// Only an exact match with the max level takes the max-level branch here, where the active
		// version uses >=.
		if (_info.Data.UpgradeLevel == _info.Data.UpgradeMaxLv)
		{
			for (int i = 0; i < _subAbillityInfoList.Length; i++)
			{
				_subAbillityInfoList[i].gameObject.SetActive(false);
			}

			// Sub-ability rows are set up per ability group of the skill, not per row, so the
			// count of groups decides how many rows are initialised.
			for (int i = 0; i < _info.Data.StructABILITYGROUP.Length; i++)
			{
				_subAbillityInfoList[i].InitPassiveSkill(_info.Data, i, true);
			}

			_lblmeterialCount.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount(ITEMTYPE.SPIRIT, _info.Data.SpiritIndex) + "/" + "max";

			_btnSkillEnhance.SetActive(true);
			_goBlockSkillEnhanceButton.SetActive(true);
		}
		else
		{
			for (int i = 0; i < _subAbillityInfoList.Length; i++)
			{
				_subAbillityInfoList[i].gameObject.SetActive(false);
			}

			for (int i = 0; i < _info.Data.StructABILITYGROUP.Length; i++)
			{
				_subAbillityInfoList[i].InitPassiveSkill(_info.Data, i, false);
			}

			int count = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount(ITEMTYPE.SPIRIT, _info.Data.SpiritIndex);

			if (_info.Data.AmountSpiritForUpgrade > count)
			{
				_lblmeterialCount.text = "[ff0000]" + count + "[-]/" + _info.Data.AmountSpiritForUpgrade;
			}
			else
			{
				_lblmeterialCount.text = count + "/" + _info.Data.AmountSpiritForUpgrade;
			}
		}
	}

	/// <summary>
	/// Type true redraws the pane as an active skill, false as a support skill; the list is
	/// refreshed after the selection changes so rows can show the new highlight.
	/// </summary>
	public void RefreshSkillList(int SelectSkillIndex, bool Type)
	{
		_selectSkillIndex = SelectSkillIndex;

		if (Type == true) SetActiveSkillInfo();
		else SetPassiveSkillInfo();

		_dragPanelSkillList.Refresh();
	}

	/// <summary>
	/// Redraws the list rows without changing the selection or the detail pane.
	/// </summary>
	public void RefreshSkillList()
	{
		_dragPanelSkillList.Refresh();
	}

	/// <summary>
	/// Opens the equip sub-popup, unless an upgrade is in progress. It then scrolls the list back
	/// to the start before moving it to the selected skill.
	/// </summary>
	public void OnClickEquip()
	{
		if (_Enhanceing) return;


		_skillEquipPopup.gameObject.SetActive(true);
		_skillEquipPopup.Init(this);
		_dragPanelSkillList.ViewItemByIndex(0);
		_dragPanelSkillList.ChangePos(_selectSkillIndex);
	}

	/// <summary>
	/// Called after an equip is confirmed; it restores the list position to the selected skill and
	/// redraws the rows.
	/// </summary>
	public void confirmEquipSkill()
	{
		_dragPanelSkillList.ViewItemByIndex(0);
		_dragPanelSkillList.ChangePos(_selectSkillIndex);

		RefreshSkillList();
	}

	/// <summary>
	/// Removes the selected skill from the current preset. The request names the slot that holds
	/// it, with 1 for active or 0 for support as the first argument, and 0 as the new skill. Only
	/// the first matching slot is cleared.
	/// </summary>
	public void OnClickLift(SKILLTYPE type)
	{
		Res_Preset_InstallSkill data = null;

		if (type == SKILLTYPE.SPECIAL)
		{
			int[] activeSkillArray = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetSelectedActiveSkillArray();
			for (int i = 0; i < activeSkillArray.Length; i++)
			{
				if (activeSkillArray[i] == _selectSkillIndex)
				{
					data = null;
					data = NetModule.Preset_InstallSkill(1, (byte)i, 0, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPresetID);

					// A null response is treated as a lost connection; a non-success result code
					// is shown as a server error. In both cases the local preset is left
					// unchanged.
					if (data == null)
					{
						ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
						return;
					}

					if (data.mResult != (byte)ERROR.SUCCESS)
					{
						ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(data.mResult);
						return;
					}

					// The local array is updated only after the server accepts the change.
					activeSkillArray[i] = 0;

					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112622), Singleton<DataMgr>.Inst.GetStringNameData(Singleton<DataMgr>.Inst.GetActiveSkillData(_selectSkillIndex).StringIndex)), MODAL_TYPE.OK, null);

					_dragPanelSkillList.Refresh();
					return;
				}
			}
		}
		else
		{
			int[] passiveSkillArray = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetSelectedSupportSkillArray();
			for (int i = 0; i < passiveSkillArray.Length; i++)
			{
				if (passiveSkillArray[i] == _selectSkillIndex)
				{
					data = null;
					data = NetModule.Preset_InstallSkill(0, (byte)i, 0, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPresetID);

					if (data == null)
					{
						ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
						return;
					}

					if (data.mResult != (byte)ERROR.SUCCESS)
					{
						ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(data.mResult);
						return;
					}

					passiveSkillArray[i] = 0;

					// For support skills the cleared array is also handed back to UserInfo through
					// AddSelectedSupportSkill.
					ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.AddSelectedSupportSkill(passiveSkillArray);

					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112622), Singleton<DataMgr>.Inst.GetStringNameData(Singleton<DataMgr>.Inst.GetPassiveSkillData(_selectSkillIndex).StringIndex)), MODAL_TYPE.OK, null);

					_dragPanelSkillList.Refresh();
					return;
				}
			}
		}

		// Reached when the selected skill is in no preset slot; only the list is redrawn.
		_dragPanelSkillList.Refresh();
	}

	/// <summary>
	/// Switches to the active tab. During an upgrade the tab change is refused, and the toggles are
	/// put back if the support tab is the current one.
	/// </summary>
	public void OnClickToggle_Active()
	{
		if (_Enhanceing)
		{
			if (_selectSkillType != SKILLTYPE.SPECIAL)
			{
				_activeSkillToggle.value = false;
				_passiveSkillToggle.value = true;
			}
			return;
		}

		// Clearing the selection makes SetActiveSkillInfo show the first active skill.
		_selectSkillIndex = 0;
		SetActiveSkillInfo();
		


		_activeSkillToggle.value = true;
		_passiveSkillToggle.value = false;

		_dragPanelSkillList.RemoveAll();

		// The selection and type must be set before the panel Init, because the panel calls
		// delegate_InitActiveSkill, which reads them. This step fails on an empty active list.
		_selectSkillIndex = _activeSkillClients[0].Data.Index;
		_selectSkillType = SKILLTYPE.SPECIAL;

		_dragPanelSkillList.Init(_activeSkillClients.Count, delegate_InitActiveSkill);
	}

	/// <summary>
	/// Mirror of OnClickToggle_Active for the support tab, with the same ordering rule and the same
	/// dependence on a non-empty list.
	/// </summary>
	public void OnClickToggle_Pasive()
	{
		if (_Enhanceing)
		{
			if (_selectSkillType != SKILLTYPE.SUPPORT)
			{
				_activeSkillToggle.value = true;
				_passiveSkillToggle.value = false;
			}
			return;
		}
		_selectSkillIndex = 0;
		SetPassiveSkillInfo();

		_activeSkillToggle.value = false;
		_passiveSkillToggle.value = true;

		_dragPanelSkillList.RemoveAll();

		_selectSkillIndex = _passiveSkillClients[0].Data.Index;
		_selectSkillType = SKILLTYPE.SUPPORT;

		_dragPanelSkillList.Init(_passiveSkillClients.Count , delegate_InitPassiveSkill);
	}

	/// <summary>
	/// Upgrades the selected skill through the server. It runs only when the block overlay is
	/// hidden and no upgrade is running. _Enhanceing is set at once so repeated clicks are ignored,
	/// and it is cleared on every failure path below.
	/// </summary>
	public void Onclick_SkillEnhance()
	{
		if (!_goBlockSkillEnhanceButton.activeSelf && !_Enhanceing)
		{
			_Enhanceing = true;

			if (_selectSkillType == SKILLTYPE.SPECIAL)
			{
				// 강화하려는 스킬
				ActiveSkill_Client skill = _activeSkillClients.Find(data => data.Data.Index == _selectSkillIndex);

				// 강화에 필요한 조건
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount(ITEMTYPE.SPIRIT, skill.Data.SpiritIndex) / skill.Data.AmountSpiritForUpgrade < 1 || ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold < skill.Data.GoldForUpgrade)
				{
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxMaterial
						(
						112612,
						skill.Data.SpiritIndex,
						ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount(ITEMTYPE.SPIRIT, skill.Data.SpiritIndex),
						skill.Data.AmountSpiritForUpgrade,
						ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold,
						skill.Data.GoldForUpgrade,
						MODAL_TYPE.OK,
						null
						);
					_Enhanceing = false;
					return;
				}

				// 강화재료
				SpiritItem_Client spiritItem = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetSpiritItemList().Find(data => data.ItemInfo.mID == skill.Data.SpiritIndex);

				if (spiritItem == null)
				{
					Debug.Log("spititItem is null");
					_Enhanceing = false;
					return;
				}

				Res_Skill_Upgrade result = NetModule.Skill_Upgrade(skill.Info.mSkillID, spiritItem.ItemIdx);

				if (result == null)
				{
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
					_Enhanceing = false;
					return;
				}


				if (result.mResult != (byte)ERROR.SUCCESS)
				{
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(result.mResult);

					_Enhanceing = false;
					return;
				}

				// An upgraded skill comes back under a new id, so an equipped slot in the current
				// preset is pointed at result.mSkillID to stay in step.
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsSelectedActiveSkill(_selectSkillIndex))
				{
					byte activeSkillIndex = (byte)ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetSelectedActiveSkillIndex(_selectSkillIndex);
					PresetInfo temp = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo;
					temp.mActiveSkillID[activeSkillIndex] = result.mSkillID;
				}

				// Delegate_EndEff runs when the material effect ends, and it is what later clears
				// _Enhanceing. On success the flag stays set until then.
				_goMetrialEffect.GetComponent<NSUIEffect>().Play(Delegate_EndEff);

				// Gold and material counts are taken from the server response rather than computed
				// locally.
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = result.mGameMoney;

				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(spiritItem.ItemIdx, result.mMaterialCnt, true);

				// The selection moves to the new id before the lists are rebuilt and redrawn, so
				// the detail pane finds the upgraded skill.
				_selectSkillIndex = result.mSkillID;

				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ResetSkill();

				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RequestSkillList();

				refreshSkills();

				_dragPanelSkillList.Refresh();

				RefreshUI();
			}
			else
			{
				// 강화하려는 스킬
				PassiveSkill_Client skill = _passiveSkillClients.Find(data => data.Data.Index == _selectSkillIndex);

				// 강화에 필요한 조건
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount(ITEMTYPE.SPIRIT, skill.Data.SpiritIndex) / skill.Data.AmountSpiritForUpgrade < 1 || ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold < skill.Data.GoldForUpgrade)
				{
					int cnt = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount(ITEMTYPE.SPIRIT, skill.Data.SpiritIndex);
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxMaterial
						(
						112612,
						skill.Data.SpiritIndex,
						cnt,
						skill.Data.AmountSpiritForUpgrade,
						ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold,
						skill.Data.GoldForUpgrade,
						MODAL_TYPE.OK,
						null
						);
					_Enhanceing = false;
					return;
				}

				// 강화재료
				SpiritItem_Client spiritItem = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetSpiritItemList().Find(data => data.ItemInfo.mID == skill.Data.SpiritIndex);

				if (spiritItem == null)
				{
					Debug.Log("spititItem is null");
					_Enhanceing = false;
					return;
				}

				Res_Skill_Upgrade result = NetModule.Skill_Upgrade(skill.Info.mSkillID, spiritItem.ItemIdx);

				if (result == null)
				{
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
					_Enhanceing = false;
					return;
				}


				if (result.mResult != (byte)ERROR.SUCCESS)
				{
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(result.mResult);

					_Enhanceing = false;
					return;
				}

				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsSelectSupportSkill(_selectSkillIndex))
				{
					byte passiveSkillIndex = (byte)ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetSelectedPassiveSkillIndex(_selectSkillIndex);
					PresetInfo temp = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo;
					temp.mPassiveSkillID[passiveSkillIndex] = result.mSkillID;
				}


				_goMetrialEffect.GetComponent<NSUIEffect>().Play(Delegate_EndEff);

				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = result.mGameMoney;

				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(spiritItem.ItemIdx, result.mMaterialCnt, true);


				_selectSkillIndex = result.mSkillID;

				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ResetSkill();

				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RequestSkillList();

				refreshSkills();

				_dragPanelSkillList.Refresh();
				RefreshUI();
			}

		}

	}


	/// <summary>
	/// Redraws the detail pane and rebuilds the list for the current tab. It keeps
	/// _selectSkillIndex, so the skill selected after an upgrade stays selected.
	/// </summary>
	private void RefreshUI()
	{
		if (_selectSkillType == SKILLTYPE.SPECIAL)
		{
			SetActiveSkillInfo();
			_dragPanelSkillList.RemoveAll();

			_selectSkillType = SKILLTYPE.SPECIAL;

			_dragPanelSkillList.Init(_activeSkillClients.Count, delegate_InitActiveSkill);
		}
		else
		{
			SetPassiveSkillInfo();
			_dragPanelSkillList.RemoveAll();

			_selectSkillType = SKILLTYPE.SUPPORT;

			_dragPanelSkillList.Init(_passiveSkillClients.Count, delegate_InitPassiveSkill);
		}
	}

	private void Delegate_EndEff()
	{
		StartCoroutine(ShowEnhanceSuccess());
	}

	/// <summary>
	/// Shows the success banner for one second, then allows upgrades and tab switches again.
	/// StopAllCoroutines in OnClosePopup cuts this short, so that method also clears the flag
	/// itself.
	/// </summary>
	private IEnumerator ShowEnhanceSuccess()
	{
		_goEnhanceSuccess.SetActive(true);

		yield return new WaitForSeconds(1.0f);

		_goEnhanceSuccess.SetActive(false);
		_Enhanceing = false;
	}

	/// <summary>
	/// 소지중인 스킬 체크
	/// </summary>
	private void SkillAvailabilityCheck()
	{
		for (int i = 0; i < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID.Length; i++)
		{
			ActiveSkill_Client activeSkillInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetActiveSkillList().Find(data => data.Data.Index == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID[i]);

			if (activeSkillInfo == null && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID[i] != 0)
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID[i] = Singleton<DataMgr>.Inst.GetPCData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass).DefaultActiveSkillIndex[i];
		}

		for (int i = 0; i < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID.Length; i++)
		{
			PassiveSkill_Client passiveSkillInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetSupportSkill().Find(data => data.Data.Index == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID[i]);
			if (passiveSkillInfo == null && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID[i] != 0)
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID[i] = Singleton<DataMgr>.Inst.GetPCData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass).DefaultPassiveSkill_Index[i];
		}
	}

	/// <summary>
	/// Scans levels 1 to 98 for the first one whose stat group for this class grants the given
	/// skill, and returns that level or 0. The class is turned into a group index by subtracting
	/// CHARACTERCLASS.LAMBAST.
	/// </summary>
	private byte SetActiveSkillObtainLv(ActiveSkill_Client client)
	{
		byte Lv = 0;

		for (int i = 1; i < 99; ++i)
		{
			// lv up
			if (Singleton<DataMgr>.Inst.GetExpData(i).
				StructCLASSSTATGROUP[ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass - CHARACTERCLASS.LAMBAST].GetSkill ==
				client.Data.Index)
			{
				Lv = (byte)i;
				return Lv;
			}
		}
		return Lv;
	}
	/// <summary>
	/// Same scan as SetActiveSkillObtainLv, for a support skill.
	/// </summary>
	private byte SetPassiveSkillObtainLv(PassiveSkill_Client client)
	{
		byte Lv = 0;

		for (int i = 1; i < 99; ++i)
		{
			// lv up
			if (Singleton<DataMgr>.Inst.GetExpData(i).
				StructCLASSSTATGROUP[ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass - CHARACTERCLASS.LAMBAST].GetSkill ==
				client.Data.Index)
			{
				Lv = (byte)i;
				return Lv;
			}
		}
		return Lv;
	}

	/// <summary>
	/// Returns the Index of the EXP row that grants the skill to the current class, used as the
	/// sort key in refreshSkills; skills with no such row give 1.
	/// </summary>
	private int acquiredSkillLevel(int skillIndex)
	{
		EXPData data;
		data = Singleton<DataMgr>.Inst.GetExpDataByGetSkill(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass, skillIndex);
		if (data == null)
			return 1;

		return data.Index;
	}
	/// <summary>
	/// Hides the success banner and the equip sub-popup, clears the upgrade flag and stops the
	/// banner coroutine. It then clears the new-skill badge and asks the city menu and field map
	/// pages to refresh before detaching this popup from its parent.
	/// </summary>
	public override void OnClosePopup()
	{
		_goEnhanceSuccess.SetActive(false);

		_skillEquipPopup.gameObject.SetActive(false);
		_Enhanceing = false;

		StopAllCoroutines();

		

		Singleton<UIBadgeMgr>.Inst.ClearNewSkilll();

		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityMenu", "onRefreshCharacter", null);
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UIFieldMapMenu", "onRefreshNewBadge", null);

		base.transform.parent = null;
	}
}
