/*
 * Shows one skill slot in a scrolling list: the icon, level and name of a skill looked up by ID,
 * plus its element for active skills, or an emptied slot when the lookup fails. Each init call
 * stores the parent UI object. The skill calls also record whether the slot holds an active or a
 * passive skill, and OnClick_Select uses both to send a selection message to that parent.
 * InitSkill tries the active table before the passive one, and a failed lookup on either path ends
 * in InitEmpty.
 */
using System;
using UnityEngine;

public class UIGameSkillIconInfo : UIScrollListBase
{
	[SerializeField]
	UISprite _icon;

	[SerializeField]
	UILabel _level;

	//添加技能名称
	[SerializeField]
	private UILabel _lblSkillName;

	//添加显示属性
	[SerializeField]
	private GameObject _goElement;
	[SerializeField]
	private UILabel _lblElementName;

	[SerializeField]
	private UILabel		_equipText;
	[SerializeField]
	private GameObject _otherEquipSkillObj; //装备其他Skill按钮

	[SerializeField]
	private UISprite _sprSelect;  //绿色是否被选择

    /// <summary>
    /// Receiver of the click messages. Every init call overwrites it, and while it is null a click
    /// does nothing.
    /// </summary>
    GameObject _parentUI;
	ActiveSkillData _activeSkillData;
	PassiveSkillData	_passiveSkillData;

	/// <summary>
	/// Set by InitActiveSkill and InitPassiveSkill and left alone by InitEmpty. It decides which
	/// data GetStringIndex reads and which message name a click sends.
	/// </summary>
	bool _isActiveSkill = true;
	
	[SerializeField]
	GameObject _goBadge;

	/// <summary>
	/// Reads the StringIndex from the data stored by the last active or passive init, whichever
	/// _isActiveSkill names.
	/// </summary>
	public int GetStringIndex()
	{
		return _isActiveSkill ? _activeSkillData.StringIndex : _passiveSkillData.StringIndex;
	}
	
	/// <summary>
	/// Every optional widget is null-checked except _icon, which must be assigned. The selection
	/// sprite is left in its earlier state.
	/// </summary>
	public void InitEmpty(GameObject parentUI = null, bool isBadge = false, bool shouldEquipOther = false)
	{
		_parentUI = parentUI;
		_icon.spriteName = string.Empty;

		if( _level != null)
			_level.gameObject.SetActive(false);
		if(_equipText != null)
			_equipText.gameObject.SetActive(false);
		if(_goBadge != null)
			_goBadge.SetActive(isBadge);
		if(_otherEquipSkillObj != null)
			_otherEquipSkillObj.gameObject.SetActive(shouldEquipOther);

		if (_lblSkillName != null)
			_lblSkillName.gameObject.SetActive(false);
		if (_goElement != null)
			_goElement.SetActive(false);
		if (_lblElementName != null)
			_lblElementName.gameObject.SetActive(false);
	}	

	/// <summary>
	/// The ID is tried as an active skill first and then as a passive one; the passive call ends
	/// with _isActiveSkill false even on failure. shouldEquipOther is passed on, so a failed
	/// lookup here shows the equip-other button when it is set.
	/// </summary>
	public bool InitSkill(GameObject parentUI, int skillID, bool selected = false, bool shouldEquipOther = false)
	{
		bool	ret = InitActiveSkill(parentUI, skillID, selected, shouldEquipOther);

		if( ret == false )
			ret = InitPassiveSkill(parentUI, skillID, selected, shouldEquipOther);

		return ret;
	}
	
	public bool InitActiveSkill(GameObject parentUI, int skillID, bool selected = false, bool shouldEquipOther = false)
	{
		_parentUI = parentUI;
		_isActiveSkill = true;

		// The equip-other button is hidden before the lookup, so a successful init never shows it.
		// On failure, InitEmpty sets it from shouldEquipOther.
		if(_otherEquipSkillObj)
		{
			_otherEquipSkillObj.SetActive(false);
		}
		
		_activeSkillData = Singleton<DataMgr>.Inst.GetActiveSkillData(skillID);

		if(_activeSkillData == null)
		{
			InitEmpty(parentUI, false, shouldEquipOther);
			return	false;
		}
		
		_icon.spriteName = _activeSkillData.ResourceName;

		// The level comes from the skill ID through GlobalFunction, not from the data row.
		int skillLevel = GlobalFunction.GetSkillLevel(skillID);

		if(_level != null)
		{
			_level.gameObject.SetActive(true);
			_level.text = Text.Str("Lv.", skillLevel);
		}

		if (_lblSkillName != null)
		{
			_lblSkillName.gameObject.SetActive(true);

			//显示 名称
			_lblSkillName.text = Singleton<DataMgr>.Inst.GetStringNameData(_activeSkillData.StringIndex);
		}


		// The element row appears only when both of its objects are assigned. Its text is the enum
		// name produced by ToString.
		if (_goElement != null && _lblElementName != null)
		{
			_goElement.SetActive(true);
			_lblElementName.gameObject.SetActive(true);

			_lblElementName.text = _activeSkillData.Element_Type.ToString() ;
		}


		if(_equipText != null)
		{
			_equipText.gameObject.SetActive(false);
		}

		if (_sprSelect != null)
		{
			_sprSelect.gameObject.SetActive(selected);
		}

		if(_goBadge != null)
			_goBadge.SetActive(false);

		return	true;
	}

	
	/// <summary>
	/// Mirrors InitActiveSkill, but the element objects are not touched. They keep the state an
	/// earlier call left them in.
	/// </summary>
	public bool InitPassiveSkill(GameObject parentUI, int skillID, bool selected = false, bool shouldEquipOther = false)
	{
		_parentUI = parentUI;
		_isActiveSkill = false;

		if(_otherEquipSkillObj)
		{
			_otherEquipSkillObj.SetActive(false);
		}
		
		_passiveSkillData = Singleton<DataMgr>.Inst.GetPassiveSkillData(skillID);

		if(_passiveSkillData == null)
		{
			InitEmpty(parentUI, false, shouldEquipOther);
			return	false;
		}

		if (_lblSkillName != null)
		{
			_lblSkillName.gameObject.SetActive(true);

			//显示 名称
			_lblSkillName.text = Singleton<DataMgr>.Inst.GetStringNameData(_passiveSkillData.StringIndex);
		}

		_icon.spriteName = _passiveSkillData.ResourceName;

		int skillLevel = GlobalFunction.GetSkillLevel(skillID);

		if(_level != null)
		{
			_level.gameObject.SetActive(true);
			_level.text = Text.Str("Lv.", skillLevel);
		}

		if(_equipText != null)
		{
			_equipText.gameObject.SetActive(false);
		}

		if(_sprSelect != null)
		{
			_sprSelect.gameObject.SetActive(selected);
		}

		if(_goBadge != null)
			_goBadge.SetActive(false);

		return	true;
	}

	public void OnClick_Select()
	{
		if(_parentUI != null)
		{
			// ListItem comes from UIScrollListBase. A row inside a list reports its index under
			// the message for its skill kind. Otherwise the click counts only while the
			// equip-other button is active in the hierarchy, and DontRequireReceiver keeps Unity
			// from raising an error when the parent has no matching method.
			if (ListItem != null)
				_parentUI.SendMessage(_isActiveSkill ? "selectActiveSkillItem" : "selectPassiveSkillItem", ListItem.Index, SendMessageOptions.DontRequireReceiver);
			else if (_otherEquipSkillObj != null && _otherEquipSkillObj.gameObject.activeInHierarchy)
				_parentUI.SendMessage("selectEquipOtherSkill", SendMessageOptions.DontRequireReceiver);
		}
	}
}
