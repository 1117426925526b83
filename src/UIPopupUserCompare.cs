/*
 * Shows another user's character stats side by side with the local player's active character. Init
 * rebuilds the other user's CharacterProperty from their preset: class data, level, mask,
 * equipment that exists in DataMgr, and skills. It then passes both properties to the base class's
 * SetInfo. The left label shows the other user's name and the right label shows the local player's
 * name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIPopupUserCompare : UICharacterDetailInfo
{
	[SerializeField] UILabel _leftUserLabel;
	[SerializeField] UILabel _rightUserLabel;

	/// <summary>
	/// paramList[0] must be an OtherUserPresetInfo. Null makes Init return false, and a wrong type
	/// throws and returns false after logging.
	/// </summary>
	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);


        try
        {
            _isFakePage = false;

            masquerade_netmodule.OtherUserPresetInfo otherUserPresetInfo = (masquerade_netmodule.OtherUserPresetInfo)paramList[0];
            if (otherUserPresetInfo == null)
                return false;

            PCData otherUserCharData = Singleton<DataMgr>.Inst.GetPCData(otherUserPresetInfo.mCharID);
            CharacterProperty otherUserCharacterProperty = new CharacterProperty(otherUserCharData, (int)otherUserPresetInfo.mLevel);
            if (otherUserCharacterProperty == null)
                return false;

            List<EquipItem_Client> otherUserEquipItemClientList = new List<EquipItem_Client>();
            // Equipment whose ID has no EquipItemData is skipped, so only known items affect the
            // computed stats.
            for (int i = 0; i < otherUserPresetInfo.mListEquip.Count; ++i)
            {
                EquipItemData equipItemData = Singleton<DataMgr>.Inst.GetEquipItemData(otherUserPresetInfo.mListEquip[i].mID);
                if (equipItemData != null)
                {
                    otherUserEquipItemClientList.Add(new EquipItem_Client { ItemInfo = otherUserPresetInfo.mListEquip[i], ItemData = equipItemData });
                }
            }

            ItemMgr.ApplyEquippedItemsToCharProp(otherUserCharacterProperty, otherUserPresetInfo.mMaskID, otherUserEquipItemClientList, otherUserPresetInfo.mListSkill);
            // This null call follows the other user's calculation, before the local character's
            // property is read for SetInfo.
            ItemMgr.ApplyEquippedItemsToCharProp(null);

            SetInfo(otherUserCharacterProperty, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp);

            _leftUserLabel.text = otherUserPresetInfo.mUserName;
            _rightUserLabel.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName;

            return true;
        }
        catch (Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
	}

	/// <summary>
	/// Runs the base class's destroy before releasing the two name labels.
	/// </summary>
	void OnDestroy()
	{
		destroy();
		_leftUserLabel = null;
		_rightUserLabel = null;
	}
}
