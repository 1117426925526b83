/*
 * Draws one equip slot for the active (SPECIAL) or passive skill type set on the slot. It looks up
 * the skill assigned to that slot in the current preset and shows its icon, or an empty-slot
 * background when the index is 0. A click with a new skill works only when the slot is unlocked
 * and its type matches the type currently being chosen; the slot then tells its parent
 * UIEquipSkill before storing the skill and redrawing.
 */
using UnityEngine;

public class UISkillSlot : MonoBehaviour
{
	[SerializeField]GameObject _arrow = null;
	[SerializeField]UISprite _skillIcon = null;

	[SerializeField]UIEquipSkill _parents = null;

	[SerializeField]GameObject _sprLock = null;
	[SerializeField]int _slotNum = 0;

	[SerializeField]SKILLTYPE _skillType = new SKILLTYPE();
	public SKILLTYPE	_selectSkillType = new SKILLTYPE();
	public int _skillIndex = 0;
	bool _isLock = false;

	// Use this for initialization
	public void Init(SKILLTYPE SelectSkillType, UIEquipSkill parents,int slotnum)
	{
		// The slot locks only when it is SPECIAL, _slotNum is 1 and the character's level is below
		// the OPEN_ACTIVESKILLSLOT2ND formula value.
		_isLock = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.Level < Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.OPEN_ACTIVESKILLSLOT2ND) && _slotNum == 1 && _skillType == SKILLTYPE.SPECIAL ? true : false;

		_parents = parents;
		_selectSkillType = SelectSkillType;
		_slotNum = slotnum;

		// The slot number indexes into the preset's active or passive ID array, chosen by this
		// slot's own type.
		_skillIndex = _skillType == SKILLTYPE.SPECIAL ? ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID[_slotNum] : ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID[_slotNum];

		// The arrow marks slots whose type matches the type the user is currently choosing for. A
		// locked slot hides the arrow.
		_arrow.SetActive(_selectSkillType == _skillType? true : false);

		if(_isLock == true)
		{
			_sprLock.SetActive(true);
			_arrow.SetActive(false);
		}
		else
		{
			if(_sprLock != null)
				_sprLock.SetActive(false);

			_arrow.SetActive(_selectSkillType == _skillType? true : false);
		}

		SetIcon();
	}

	public void OnClickSlot(int skillIndex)
	{
		if(_isLock == true)
			return;

		if(_skillType != _selectSkillType)
			return;

		// The parent is told first, so it can check the other slots before this slot takes the new
		// index.
		_parents.CheckSkillSlot(skillIndex, _skillType);
		_skillIndex = skillIndex;
		SetIcon();
	}

	public void SetIcon()
	{
		if(_skillType == SKILLTYPE.SPECIAL)
		{
			// An index of 0 means an empty slot, drawn with a background sprite; each type uses a
			// different one.
			if(_skillIndex == 0)
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon("icon","icon_bg2", ref _skillIcon);
			else
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(Singleton<DataMgr>.Inst.GetActiveSkillData(_skillIndex).AtlasName, Singleton<DataMgr>.Inst.GetActiveSkillData(_skillIndex).ResourceName, ref _skillIcon);
		}
		else
		{
			if(_skillIndex == 0)
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon("icon","icon_bg3", ref _skillIcon);
			else
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(Singleton<DataMgr>.Inst.GetPassiveSkillData(_skillIndex).AtlasName, Singleton<DataMgr>.Inst.GetPassiveSkillData(_skillIndex).ResourceName, ref _skillIcon);
		}
	}
}
