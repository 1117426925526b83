/*
 * Lets the player assign skills to the active or passive slot row of the preset in use and save
 * them to the server. Init takes the row type from the skill selected in the parent popup and
 * hands it to every slot; slots call back into CheckSkillSlot. OK sends one install request per
 * slot of the parent's chosen type, copies each accepted reply into the local preset list, then
 * hides the panel and rewinds its slide tween.
 */
using masquerade_netmodule;
using UnityEngine;

public class UIEquipSkill : MonoBehaviour
{
	[SerializeField]
	private UISkillSlot[] _activeSkillSlot;

	[SerializeField]
	private UISkillSlot[] _passiveSkillSlot;

	[SerializeField]
	private GameObject _selectOk;

	[SerializeField]
	private GameObject _selectCancel;

	[SerializeField]
	private UIPopupSkill _parent;

	private int[] _selectActiveSkillIndex;

	private int[] _selectPassiveSkillIndex;

	public void Init(UIPopupSkill Main)
	{
		_parent = Main;
		_selectActiveSkillIndex = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mActiveSkillID;
		_selectPassiveSkillIndex = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPassiveSkillID;
		// A selected skill found in the active skill data opens the SPECIAL row; anything else
		// falls back to SUPPORT.
		RefreshSlot((!Singleton<DataMgr>.Inst.IsActiveSkillData(_parent._selectSkillIndex)) ? SKILLTYPE.SUPPORT : SKILLTYPE.SPECIAL);
	}

	public void OnClick_Ok()
	{
		// The panel closes only when every slot request succeeded; on failure it stays open with
		// the error box shown.
		if (SaveToServer(_parent._selectSkillType))
		{
			_parent.confirmEquipSkill();
			base.gameObject.SetActive(false);
			base.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
			base.gameObject.GetComponent<TweenPosition>().enabled = true;
		}
	}

	public void OnClick_Cancel()
	{
		// The parent is notified right away, before the player answers; only a YES reply closes
		// the panel, through MessageBoxDelegate.
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(112625, MODAL_TYPE.YESNO, MessageBoxDelegate);
		_parent.confirmEquipSkill();
	}

	/// <summary>
	/// Requests go one slot at a time, with the slot position as the byte slot id, 1 for active or
	/// 0 for passive, and skill 0 for an empty slot. The first null reply or nonzero result stops
	/// the loop and returns false, so earlier slots are already sent and written locally. Other
	/// types send nothing and return true.
	/// </summary>
	private bool SaveToServer(SKILLTYPE skillType)
	{
		switch (skillType)
		{
		case SKILLTYPE.SPECIAL:
		{
			for (int j = 0; j < _activeSkillSlot.Length; j++)
			{
				Res_Preset_InstallSkill res_Preset_InstallSkill = null;
				res_Preset_InstallSkill = ((_activeSkillSlot[j]._skillIndex != 0) ? NetModule.Preset_InstallSkill(1, (byte)j, _activeSkillSlot[j]._skillIndex, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPresetID) : NetModule.Preset_InstallSkill(1, (byte)j, 0, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPresetID));
				if (res_Preset_InstallSkill == null)
				{
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
					return false;
				}
				if (res_Preset_InstallSkill.mResult != 0)
				{
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_Preset_InstallSkill.mResult);
					return false;
				}
				SaveToPerset(res_Preset_InstallSkill);
			}
			break;
		}
		case SKILLTYPE.SUPPORT:
		{
			for (int i = 0; i < _passiveSkillSlot.Length; i++)
			{
				Res_Preset_InstallSkill res_Preset_InstallSkill = null;
				res_Preset_InstallSkill = ((_passiveSkillSlot[i]._skillIndex != 0) ? NetModule.Preset_InstallSkill(0, (byte)i, _passiveSkillSlot[i]._skillIndex, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPresetID) : NetModule.Preset_InstallSkill(0, (byte)i, 0, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mPresetID));
				if (res_Preset_InstallSkill == null)
				{
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
					return false;
				}
				if (res_Preset_InstallSkill.mResult != 0)
				{
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_Preset_InstallSkill.mResult);
					return false;
				}
				SaveToPerset(res_Preset_InstallSkill);
			}
			break;
		}
		}
		return true;
	}

	/// <summary>
	/// Mirrors an accepted reply into the preset with the same id: skill type 1 writes the active
	/// array, 0 the passive one, at the reply's slot id. A missing preset is only logged.
	/// </summary>
	private void SaveToPerset(Res_Preset_InstallSkill req)
	{
		PresetInfo presetInfo = null;
		switch (req.mSkillType)
		{
		case 1:
			presetInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.PresetInfo.mPresetList.Find((PresetInfo data) => data.mPresetID == req.mPresetID);
			if (presetInfo == null)
			{
				Debug.Log("preset is null");
			}
			else
			{
				presetInfo.mActiveSkillID[req.mSlotID] = (int)req.mSkillID;
			}
			break;
		case 0:
			presetInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.PresetInfo.mPresetList.Find((PresetInfo data) => data.mPresetID == req.mPresetID);
			if (presetInfo == null)
			{
				Debug.Log("preset is null");
			}
			else
			{
				presetInfo.mPassiveSkillID[req.mSlotID] = (int)req.mSkillID;
			}
			break;
		}
	}

	private void MessageBoxDelegate(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.YES)
		{
			base.gameObject.SetActive(false);
			base.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
			base.gameObject.GetComponent<TweenPosition>().enabled = true;
		}
	}

	/// <summary>
	/// Clears the first slot of the given row holding this skill index and returns false; returns
	/// true when none does. Example: active slots 5, 0, 7 with index 7 set the third slot to 0,
	/// redraw its icon and return false.
	/// </summary>
	public bool CheckSkillSlot(int index, SKILLTYPE type)
	{
		switch (type)
		{
		case SKILLTYPE.SPECIAL:
		{
			for (int j = 0; j < _activeSkillSlot.Length; j++)
			{
				if (_activeSkillSlot[j]._skillIndex == index)
				{
					_activeSkillSlot[j]._skillIndex = 0;
					_activeSkillSlot[j].SetIcon();
					return false;
				}
			}
			break;
		}
		case SKILLTYPE.SUPPORT:
		{
			for (int i = 0; i < _passiveSkillSlot.Length; i++)
			{
				if (_passiveSkillSlot[i]._skillIndex == index)
				{
					_passiveSkillSlot[i]._skillIndex = 0;
					_passiveSkillSlot[i].SetIcon();
					return false;
				}
			}
			break;
		}
		}
		return true;
	}

	/// <summary>
	/// Both rows get the same selected type, each slot receiving this panel and its position in its
	/// row.
	/// </summary>
	public void RefreshSlot(SKILLTYPE selectskilltype)
	{
		for (int i = 0; i < _activeSkillSlot.Length; i++)
		{
			_activeSkillSlot[i].Init(selectskilltype, this, i);
		}
		for (int j = 0; j < _passiveSkillSlot.Length; j++)
		{
			_passiveSkillSlot[j].Init(selectskilltype, this, j);
		}
	}
}
