/*
 * Shows one skill entry in the skill popup's list, for either an active skill (SKILLTYPE.SPECIAL)
 * or a passive one (SKILLTYPE.SUPPORT). An Init overload copies the skill's name, icon, level and
 * new-badge state into the widgets, then stores two flags: selected (the skill's Index equals the
 * index passed in) and equipped (as reported by the user info). The matching state method then
 * shows or hides the entry's widgets from those two flags plus whether the character has obtained
 * the skill. Clicks are passed on to the owning UIPopupSkill, and all of them are ignored while
 * its Enhanceing flag is true.
 */
using UnityEngine;

public class UIGameSkillSimpleInfo : UIScrollListBase
{	
	[SerializeField]GameObject _selectSkill = null;
	[SerializeField]GameObject _lockSkill = null;
	[SerializeField]UILabel _openLevel = null;
	[SerializeField]GameObject _newSkill = null;

	[SerializeField]UILabel				_skillName = null;
	[SerializeField]UILabel				_skillElementLabel = null;
	[SerializeField]UISprite			_skillElementSprite = null;
	[SerializeField]UISprite			_skillIcon = null;
	[SerializeField]UILabel				_skillLevel = null;

	[SerializeField]GameObject _skillEquip = null;
	[SerializeField]GameObject _skillLift = null;
	[SerializeField]GameObject _skillequipped = null;

	/// <summary>
	/// At most one of these two clients is set at a time, because each Init clears both first;
	/// later code checks which one is non-null to tell an active entry from a passive one.
	/// </summary>
	ActiveSkill_Client		_activeSkillClient	= null;
	PassiveSkill_Client 	_passiveSkillClient	= null;

	UIPopupSkill 	_parent 	= null;

	SKILLTYPE		_type		= new SKILLTYPE();
	bool			_isSelect 	= false;
	bool			_isEquip	= false;
	/// <summary>
	/// Mirrors the skill data's Index. It is set at the end of Init, after the widgets are drawn.
	/// </summary>
	public int		_index		= 0;

	// Use this for initialization
	// 스킬을 장착, 해재할떄 사용.
	public bool Init( ActiveSkill_Client client, UIPopupSkill parent, int selectskillindex = 0)
	{
		_type			= SKILLTYPE.SPECIAL;

		_activeSkillClient	= null;
		_passiveSkillClient	= null;

		_parent	= parent;

		_activeSkillClient = client;
		// selectskillindex defaults to 0, so when the caller omits it, no entry is highlighted
		// unless a skill's Index is itself 0.
		_isSelect = _activeSkillClient.Data.Index == selectskillindex ? true : false;
		_skillName.text = Singleton<DataMgr>.Inst.GetStringNameData(_activeSkillClient.Data.StringIndex);

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(_activeSkillClient.Data.AtlasName, _activeSkillClient.Data.ResourceName, ref _skillIcon);

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByElementType(_activeSkillClient.Data.Element_Type,ref _skillElementSprite);

		_skillElementLabel.text = Singleton<DataMgr>.Inst.GetStringNameData((int)_activeSkillClient.Data.Element_Type);

		_skillLevel.text = "LV." + _activeSkillClient.Data.UpgradeLevel;

		// Both flags must be set before SetActiveSkillState runs, because that method reads them
		// and nothing else.
		_isEquip = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsSelectedActiveSkill(client.Data.Index);
		_newSkill.SetActive(Singleton<UIBadgeMgr>.Inst.CheckNewSkillId(client.Data.Index));	
		SetActiveSkillState();

		_index = client.Data.Index;

		return true;
	}

	// 패시브 스킬
	public bool Init(PassiveSkill_Client client, UIPopupSkill parent, int selectskillindex = 0)
	{
		// The passive path reads its equipped flag from the user info's support-skill selection,
		// not from the active-skill check.
		_isEquip = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsSelectSupportSkill(client.Data.Index);
		_type			= SKILLTYPE.SUPPORT;
		_activeSkillClient	= null;
		_passiveSkillClient	= null;

		_parent	= parent;
		_passiveSkillClient = client;

		_isSelect = _passiveSkillClient.Data.Index == selectskillindex ? true : false;
		// Each passive Init registers the current preset's mPassiveSkillID with the user info's
		// selected support skills.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.AddSelectedSupportSkill(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID);
		_skillName.text = Singleton<DataMgr>.Inst.GetStringNameData(_passiveSkillClient.Data.StringIndex);

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(_passiveSkillClient.Data.AtlasName, _passiveSkillClient.Data.ResourceName, ref _skillIcon);

		// Passive entries get no element text or sprite; SetPassiveSkillState hides the element
		// group instead.
		_skillLevel.text = "LV." + _passiveSkillClient.Data.UpgradeLevel;
		
		_newSkill.SetActive(Singleton<UIBadgeMgr>.Inst.CheckNewSkillId(client.Data.Index));

		_index = client.Data.Index;
		SetPassiveSkillState();
		return true;
	}

	// 특수 스킬 상태 설정.
	void SetActiveSkillState()
	{
		// Eight branches (selected × equipped × obtained). The same rules hold in every branch:
		// the lock sprite and the "LV.n" unlock label show only when the skill is not obtained;
		// the equip button shows only when the skill is selected, obtained and not equipped; the
		// lift button shows only when it is selected, obtained and equipped. The equipped marker
		// follows _isEquip and the highlight follows _isSelect.
		if(_isSelect == true)
		{
			if(_isEquip == true)
			{
				if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsObtainActiveSkill(_activeSkillClient.Data.Index) == true)
				{
					_openLevel.gameObject.SetActive(false);
					_selectSkill.SetActive(_isSelect);
					_skillEquip.SetActive(false);
					_skillLift.SetActive(true);
					_lockSkill.SetActive(false);
					_skillequipped.SetActive(true);
					_skillElementLabel.transform.parent.gameObject.SetActive(true);
				}
				else
				{
					// Example: if the skill is first granted at level 15 in the experience table,
					// the label reads "LV.15".
					_openLevel.text = "LV." + SetActiveSkillObtainLv();
					_openLevel.gameObject.SetActive(true);
					_selectSkill.SetActive(_isSelect);
					_skillEquip.SetActive(false);
					_skillLift.SetActive(false);
					_lockSkill.SetActive(true);
					_skillequipped.SetActive(true);
					_skillElementLabel.transform.parent.gameObject.SetActive(true);
				}
			}
			else
			{
				if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsObtainActiveSkill(_activeSkillClient.Data.Index) == true)
				{
					_openLevel.gameObject.SetActive(false);
					_selectSkill.SetActive(_isSelect);
					_skillEquip.SetActive(true);
					_skillLift.SetActive(false);
					_lockSkill.SetActive(false);
					_skillequipped.SetActive(false);
					_skillElementLabel.transform.parent.gameObject.SetActive(true);
				}
				else
				{
					_openLevel.text = "LV." + SetActiveSkillObtainLv();
					_openLevel.gameObject.SetActive(true);
					_selectSkill.SetActive(_isSelect);
					_skillEquip.SetActive(false);
					_skillLift.SetActive(false);
					_lockSkill.SetActive(true);
					_skillequipped.SetActive(false);
					_skillElementLabel.transform.parent.gameObject.SetActive(true);
				}
			}
		}
		else
		{
			if(_isEquip == true)
			{
				if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsObtainActiveSkill(_activeSkillClient.Data.Index) == true)
				{
					_openLevel.gameObject.SetActive(false);
					_selectSkill.SetActive(_isSelect);
					_skillEquip.SetActive(false);
					_skillLift.SetActive(false);
					_lockSkill.SetActive(false);
					_skillequipped.SetActive(true);
					_skillElementLabel.transform.parent.gameObject.SetActive(true);
				}
				else
				{
					_openLevel.text = "LV." + SetActiveSkillObtainLv();
					_openLevel.gameObject.SetActive(true);
					_selectSkill.SetActive(_isSelect);
					_skillEquip.SetActive(false);
					_skillLift.SetActive(false);
					_lockSkill.SetActive(true);
					_skillequipped.SetActive(true);
					_skillElementLabel.transform.parent.gameObject.SetActive(true);
				}
			}
			else
			{
				if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsObtainActiveSkill(_activeSkillClient.Data.Index) == true)
				{
					_openLevel.gameObject.SetActive(false);
					_selectSkill.SetActive(_isSelect);
					_skillEquip.SetActive(false);
					_skillLift.SetActive(false);
					_lockSkill.SetActive(false);
					_skillequipped.SetActive(false);
					_skillElementLabel.transform.parent.gameObject.SetActive(true);
				}
				else
				{
					_openLevel.text = "LV." + SetActiveSkillObtainLv();
					_openLevel.gameObject.SetActive(true);
					_selectSkill.SetActive(_isSelect);
					_skillEquip.SetActive(false);
					_skillLift.SetActive(false);
					_lockSkill.SetActive(true);
					_skillequipped.SetActive(false);
					_skillElementLabel.transform.parent.gameObject.SetActive(true);
				}
			}
		}
	}

	// 패시브 스킬 상태 설정.
	void SetPassiveSkillState()
	{
		// The early return means that calling this on an active entry changes nothing.
		if(_passiveSkillClient == null)
			return;

		// The element widget group is hidden up front for every passive state, since passive
		// skills show no element.
		_skillElementLabel.transform.parent.gameObject.SetActive(false);

		if(_isSelect == true)
		{
			if(_isEquip == true)
			{
				if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsObtainPassiveSkill(_passiveSkillClient.Data.Index) == true)
				{
					_openLevel.gameObject.SetActive(false);
					_selectSkill.SetActive(_isSelect);
					_skillEquip.SetActive(false);
					_skillLift.SetActive(true);
					_lockSkill.SetActive(false);
					_skillequipped.SetActive(true);
				}
				else
				{
					_openLevel.text = "LV." + SetPassiveSkillObtainLv();
					_openLevel.gameObject.SetActive(true);
					_selectSkill.SetActive(_isSelect);
					_skillEquip.SetActive(false);
					_skillLift.SetActive(false);
					_lockSkill.SetActive(true);
					_skillequipped.SetActive(true);
				}
			}
			else
			{
				if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsObtainPassiveSkill(_passiveSkillClient.Data.Index) == true)
				{
					_openLevel.gameObject.SetActive(false);
					_selectSkill.SetActive(_isSelect);
					_skillEquip.SetActive(true);
					_skillLift.SetActive(false);
					_lockSkill.SetActive(false);
					_skillequipped.SetActive(false);
				}
				else
				{
					_openLevel.text = "LV." + SetPassiveSkillObtainLv();
					_openLevel.gameObject.SetActive(true);
					_selectSkill.SetActive(_isSelect);
					_skillEquip.SetActive(false);
					_skillLift.SetActive(false);
					_lockSkill.SetActive(true);
					_skillequipped.SetActive(false);
				}
			}
		}
		else
		{
			if(_isEquip == true)
			{
				if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsObtainPassiveSkill(_passiveSkillClient.Data.Index) == true)
				{
					_openLevel.gameObject.SetActive(false);
					_selectSkill.SetActive(_isSelect);
					_skillEquip.SetActive(false);
					_skillLift.SetActive(false);
					_lockSkill.SetActive(false);
					_skillequipped.SetActive(true);
				}
				else
				{
					_openLevel.text = "LV." + SetPassiveSkillObtainLv();
					_openLevel.gameObject.SetActive(true);
					_selectSkill.SetActive(_isSelect);
					_skillEquip.SetActive(false);
					_skillLift.SetActive(false);
					_lockSkill.SetActive(true);
					_skillequipped.SetActive(true);
				}
			}
			else
			{
				if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsObtainPassiveSkill(_passiveSkillClient.Data.Index) == true)
				{
					_openLevel.gameObject.SetActive(false);
					_selectSkill.SetActive(_isSelect);
					_skillEquip.SetActive(false);
					_skillLift.SetActive(false);
					_lockSkill.SetActive(false);
					_skillequipped.SetActive(false);
				}
				else
				{
					_openLevel.text = "LV." + SetPassiveSkillObtainLv();
					_openLevel.gameObject.SetActive(true);
					_selectSkill.SetActive(_isSelect);
					_skillEquip.SetActive(false);
					_skillLift.SetActive(false);
					_lockSkill.SetActive(true);
					_skillequipped.SetActive(false);
				}
			}
		}
	}

	// 디비와 비교해서 현재 해당 스킬이 슬롯에 장착되어있는지 확인
	bool IsEquipActiveSkill(int skillIndex)
	{
		// Scans the current preset's active slot array for the index. An empty array, or no
		// matching slot, gives false.
		int userSkillCount = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID.Length;

		for(int i = 0; i < userSkillCount; i++)
		{
			if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID[i] == skillIndex)
				return true;
		}

		return false;
	}

	// 디비와 비교해서 현재 해당 스킬이 슬롯에 장착되어있는지 확인
	bool IsEquipPassiveSkill(int skillIndex)
	{
		// Works like IsEquipActiveSkill, but over the preset's passive slot array.
		int userSkillCount = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID.Length;
		
		for(int i = 0; i < userSkillCount; i++)
		{
			if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID[i] == skillIndex)
				return true;
		}

		return false;
	}

	// 특수 스킬을 언락 시킬수있는 레벨이 무엇인지 리턴
	byte SetActiveSkillObtainLv()
	{
		// Walks levels 1 to 98 in ascending order and returns the first level whose
		// experience-table row, looked up at the character's CharClass value minus 2, grants this
		// skill. If no level matches it returns 0, so the label shows "LV.0".
		byte lv = 0;
		for(int i = 1; i < 99; i++)
		{
			if(Singleton<DataMgr>.Inst.GetExpData(i).StructCLASSSTATGROUP[(int)ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass - 2].GetSkill == _activeSkillClient.Data.Index)
			{
				lv = (byte)i;
				return lv;
			}
		}
		return lv;
	}

	// 현재 패시브 스킬을 획득할수 있는 레벨을 리턴
	byte SetPassiveSkillObtainLv()
	{
		// Same level search as SetActiveSkillObtainLv, but compared against the passive skill's
		// Index.
		byte lv = 0;
		for(int i = 1; i < 99; i++)
		{
			if(Singleton<DataMgr>.Inst.GetExpData(i).StructCLASSSTATGROUP[(int)ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass - 2].GetSkill == _passiveSkillClient.Data.Index)
			{
				lv = (byte)i;
				return lv;
			}
		}
		return lv;
	}

	/// <summary>
	/// Turns on the highlight at once, then asks the parent to rebuild the list around this skill.
	/// The flag passed is true for active and false for passive. The passive client is checked
	/// first; if neither client is set, the click does nothing.
	/// </summary>
	public void Onclick()
	{
		if(_parent == null)
			return;

		if(_parent.Enhanceing == true)
			return;

		if(_passiveSkillClient != null)
		{
			_selectSkill.SetActive(true);
			_parent.RefreshSkillList(_passiveSkillClient.Data.Index, false);
			return;
		}
		else if(_activeSkillClient != null)
		{
			_selectSkill.SetActive(true);
			_parent.RefreshSkillList(_activeSkillClient.Data.Index, true);
			return;
		}
	}

	/// <summary>
	/// Passes no skill to the parent, so the parent works out which skill to equip from its own
	/// state.
	/// </summary>
	public void OnClickEquip()
	{
		if(_parent == null)
			return;

		if(_parent.Enhanceing == true)
			return;

		if(_parent != null)
			_parent.OnClickEquip();
	}

	/// <summary>
	/// Asks the parent to unequip by type, then redraws this entry. The redraw reuses the _isSelect
	/// and _isEquip values stored by Init.
	/// </summary>
	public void OnClickLift()
	{
		if(_parent == null)
			return;

		if(_parent.Enhanceing == true)
			return;
		
		_parent.OnClickLift(_type);

		if(_type == SKILLTYPE.SPECIAL)
			SetActiveSkillState();
		else
			SetPassiveSkillState();
	}
}
