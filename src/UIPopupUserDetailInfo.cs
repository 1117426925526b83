/*
 * Shows a character sheet: name and level, a mannequin preview, the mask icon, attack, armor, life
 * and the equipment slots. When Init receives an OtherUserPresetInfo the sheet is built from that
 * preset. With no parameter it shows the local player's active character. The same
 * _otherUserPresetInfo null check decides, in every click handler, whether item and mask details
 * come from the preset or from the local ItemMgr. Compare opens UIPopupUserCompare with the stored
 * preset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// Reference

public class UIPopupUserDetailInfo : BasePopup
{
	[SerializeField]	GameObject _renderTextureCharDisplay;
	[SerializeField]	ManneguinChar _skinPreviewChar;
	[SerializeField]	UIGameMaskItemIconInfo _maskIconInfo;
	[SerializeField]	UILabel _labelNameAndLevel;
	[SerializeField]	UILabel _labelAP;
	[SerializeField]	UILabel _labelDP;
	[SerializeField]	UILabel _labelHP;
	[SerializeField]	UIEquipmentSlotList _equipSlotList;
	[SerializeField]	UIButton _btnCompare;

	masquerade_netmodule.OtherUserPresetInfo	_otherUserPresetInfo;
	/// <summary>
	/// Built only by initAsOtherChar. onClick_ItemIcon searches it by ItemIdx.
	/// </summary>
	List<EquipItem_Client>						_otherUserEquipItemClientList;

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);


        try
        {
            // An empty paramList leaves the preset null, which selects the local-player view.
            _otherUserPresetInfo = paramList.Length >= 1 ? (masquerade_netmodule.OtherUserPresetInfo)paramList[0] : null;

            _isFakePage = false;

            _renderTextureCharDisplay.SetActive(true);

            if (_otherUserPresetInfo != null)
            {
                initAsOtherChar();
            }
            else
            {
                initAsMyChar();
            }
            return true;
        }
        catch (Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
	}

	void OnDestroy()
	{
		_renderTextureCharDisplay = null;
		_skinPreviewChar = null;
		_maskIconInfo = null;
		_labelNameAndLevel = null;
		_labelAP = null;
		_labelDP = null;
		_labelHP = null;
		_equipSlotList = null;
		_btnCompare = null;

		_otherUserPresetInfo = null;
		_otherUserEquipItemClientList = null;
	}

	void initAsMyChar()
	{
		_labelNameAndLevel.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel(
			"Lv.", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel().ToString(), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetName());

		CharacterSlot charSlot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot;
		refreshMannequinChar(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass, charSlot.Info.mUseMaskID, charSlot.Data.AssetBundleName, charSlot.Data.DefaultSkinName);

		_maskIconInfo.InitByMaskID(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mMaskID);

		_labelAP.text = GlobalFunction.ChangeAbilityToString(ABILITY.INC_ATTACK, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAttackPower(false));
		_labelDP.text = GlobalFunction.ChangeAbilityToString(ABILITY.INC_ARMOR, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetBaseArmorPower(false));
		_labelHP.text = GlobalFunction.ChangeAbilityToString(ABILITY.INC_LIFE, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetLife());

		_equipSlotList.InitByInven(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass, new UIEquipmentSlot.EquipSlotClickDelegate(onClick_ItemIcon));
		// In the local-player view the compare button's state is set to false. The other-user view
		// activates the button's GameObject instead.
		_btnCompare.SetState(false);
	}

	/// <summary>
	/// Shows another user's sheet from _otherUserPresetInfo. It returns at once if no preset is
	/// stored.
	/// </summary>
	void initAsOtherChar()
	{
		if (_otherUserPresetInfo == null)
		{
			return;
		}

		_labelNameAndLevel.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel("Lv. ", _otherUserPresetInfo.mLevel.ToString(), _otherUserPresetInfo.mUserName);

		PCData pcData = Singleton<DataMgr>.Inst.GetPCData(_otherUserPresetInfo.mCharID);
		refreshMannequinChar(pcData.CharacterClass, _otherUserPresetInfo.mMaskID, pcData.AssetBundleName, pcData.DefaultSkinName);

		// Mask
		_maskIconInfo.InitByMaskID(_otherUserPresetInfo.mMaskID);

		// Equip
		_otherUserEquipItemClientList = new List<EquipItem_Client>();
		// Preset items whose ID has no EquipItemData are skipped, so they get no slot and add
		// nothing to the stats.
		for (int i = 0; i < _otherUserPresetInfo.mListEquip.Count; ++i)
		{
			EquipItemData equipItemData = Singleton<DataMgr>.Inst.GetEquipItemData(_otherUserPresetInfo.mListEquip[i].mID);
			if (equipItemData != null)
			{
				_otherUserEquipItemClientList.Add(new EquipItem_Client { ItemInfo = _otherUserPresetInfo.mListEquip[i], ItemData = equipItemData });
			}
		}

		// Stat
		CharacterProperty otherUserCharProp = new CharacterProperty(pcData, (int)_otherUserPresetInfo.mLevel);
		// Stats are applied to a fresh CharacterProperty built from the class data and preset
		// level, not to the local player's property.
		ItemMgr.ApplyEquippedItemsToCharProp(otherUserCharProp, _otherUserPresetInfo.mMaskID, _otherUserEquipItemClientList, _otherUserPresetInfo.mListSkill);

		_labelAP.text = GlobalFunction.ChangeAbilityToString(ABILITY.INC_ATTACK, otherUserCharProp.GetAttackPower(false));
		_labelDP.text = GlobalFunction.ChangeAbilityToString(ABILITY.INC_ARMOR, otherUserCharProp.GetBaseArmorPower(false));
		_labelHP.text = GlobalFunction.ChangeAbilityToString(ABILITY.INC_LIFE, otherUserCharProp.GetLife());

		_equipSlotList.Init(_otherUserEquipItemClientList, pcData.CharacterClass, new UIEquipmentSlot.EquipSlotClickDelegate(onClick_ItemIcon));
		_btnCompare.gameObject.SetActive(true);
	}

	/// <summary>
	/// Sets up the preview character from class, mask and default skin, then shows it and plays its
	/// idle animation.
	/// </summary>
	void refreshMannequinChar(CHARACTERCLASS charClass, int maskID, string assetBundleName = "", string defaultSkinName = "")
	{
		_skinPreviewChar.InitDataByMask(charClass, maskID, defaultSkinName);
		_skinPreviewChar.Show(true);
		_skinPreviewChar.PlayIdleAnim();
	}

	/// <summary>
	/// For another user the item is found in _otherUserEquipItemClientList by ItemIdx, and
	/// List.Find yields null when nothing matches. For the local player it comes from ItemMgr.
	/// </summary>
	void onClick_ItemIcon(long itemIdx, int itemID)
	{
		// 다른 유저
		if (_otherUserPresetInfo != null)
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopupAsChild(this, "UIPopupEquipItemSimpleInfo", 1, 5, 0, new object[] { _otherUserEquipItemClientList.Find((item) => { return item.ItemIdx == itemIdx; }) });
		}
		else
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopupAsChild(this, "UIPopupEquipItemSimpleInfo", 1, 5, 0, new object[] { ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemByItemIdx(itemIdx) });
		}
	}

	/// <summary>
	/// For another user it builds a MaskItem_Client with MaskPieceCount -1 and opens the info popup
	/// with both flags false. It returns without opening anything if the mask ID has no data. For
	/// the local player it opens the owned mask matching the preset's mask ID, with both flags
	/// true.
	/// </summary>
	public void OnClick_Mask()
	{
		if (_otherUserPresetInfo != null)
		{
			MaskItemData maskItemData = Singleton<DataMgr>.Inst.GetMaskItemData(_otherUserPresetInfo.mMaskID);
			if (maskItemData == null)
			{
				return;
			}
			MaskItem_Client maskItemCli = new MaskItem_Client();
			maskItemCli.ItemData = maskItemData;
			maskItemCli.MaskID = _otherUserPresetInfo.mMaskID;
			maskItemCli.MaskPieceCount = -1;
			LobbyMgr.Inst.OpenUIPopupAsChild(this, "UIPopupMaskItemInfo", -1, 0, 0, new object[] { maskItemCli, false, false });
			return;
		}
		LobbyMgr.Inst.OpenUIPopupAsChild(
			this, 
			"UIPopupMaskItemInfo", 
			-1, 
			0, 
			0, 
			new object[] { ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr()
			.GetMaskItemList().Find((data)=>{return data.MaskID == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mMaskID;}), true, true });
	}

	/// <summary>
	/// Opens the compare popup with whatever preset this popup was opened with.
	/// </summary>
	public void OnClick_Compare()
	{
		LobbyMgr.Inst.OpenUIPopup("UIPopupUserCompare", _otherUserPresetInfo);
	}
}
