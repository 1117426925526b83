/*
 * Manages the eight equipment slots of a character panel and the body silhouette behind them. Init
 * fills slots from a given list and marks them as not the player's own. InitByInven reads each
 * part's equipped item from the player's item manager. Both first set every slot, then call
 * UpdateSetBadge and SetCharBodyImage. UpdateSetBadge groups the slots by set index and gives each
 * qualifying group a colour from _listSetColor.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIEquipmentSlotList : MonoBehaviour
{
	/// <summary>
	/// Matches the eight cases handled by getEquipmentSlotByParts; the loops cast 0..7 to
	/// MINORPARTS.
	/// </summary>
	private const int EQUIP_SLOT_COUNT = 8;

	#region serialize SF
	[SerializeField] private UISprite _sprCharBody = null;
	[SerializeField] private UIEquipmentSlot _slotWeapon = null;
	[SerializeField] private UIEquipmentSlot _slotHead = null;
	[SerializeField] private UIEquipmentSlot _slotChest = null;
	[SerializeField] private UIEquipmentSlot _slotLeg = null;
	[SerializeField] private UIEquipmentSlot _slotFoot = null;
	[SerializeField] private UIEquipmentSlot _slotRing = null;
	[SerializeField] private UIEquipmentSlot _slotEarring = null;
	[SerializeField] private UIEquipmentSlot _slotNecklace = null;
	/// <summary>
	/// Colours handed out per set group in enumeration order; once the groups outnumber the
	/// colours, the last colour is reused.
	/// </summary>
	[SerializeField] private List<Color> _listSetColor = null;
	#endregion
	#region MonoFunction
	void OnDestroy()
	{
		_sprCharBody = null;
		_slotWeapon = null;
		_slotHead = null;
		_slotChest = null;
		_slotLeg = null;
		_slotFoot = null;
		_slotRing = null;
		_slotEarring = null;
		_slotNecklace = null;
		_listSetColor = null;
	}
	#endregion

	#region function
	public void Init(List<EquipItem_Client> equips, CHARACTERCLASS charClass = CHARACTERCLASS.LAMBAST, UIEquipmentSlot.EquipSlotClickDelegate dele = null)
	{
		UIEquipmentSlot slot = null;
		// Every slot is reset to empty first, so parts not covered by equips keep the placeholder.
		for (int i = 0; i < EQUIP_SLOT_COUNT; i++)
		{
			slot = getEquipmentSlotByParts((MINORPARTS)i);
			slot.InitAsEmpty((MINORPARTS)i, dele);
		}

		// Entry i is placed in the slot for part (MINORPARTS)i, so the list must be ordered by
		// part. With isMine false, no star-upgrade hint is shown.
		for (int i = 0; i < equips.Count; i++)
		{
			slot = getEquipmentSlotByParts((MINORPARTS)i);
			slot.Init(equips[i], false, dele);
		}

		UpdateSetBadge();
		SetCharBodyImage(charClass);
	}
	public void InitByInven(CHARACTERCLASS charClass = CHARACTERCLASS.LAMBAST, UIEquipmentSlot.EquipSlotClickDelegate dele = null)
	{
		EquipItem_Client itemClient = null;
		UIEquipmentSlot slot = null;
		// Unlike Init, a missing slot reference here is logged and skipped.
		for (MINORPARTS i = MINORPARTS.WEAPON; (int)i < EQUIP_SLOT_COUNT; i++)
		{
			slot = getEquipmentSlotByParts(i);
			if (slot == null)
			{
				Debug.LogWarning("##[Warning] Not found " + i + " slot");
				continue;
			}
			itemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquippedItemClientBy(i);
			if (itemClient == null)
			{
				slot.InitAsEmpty(i, dele);
				continue;
			}
			slot.Init(itemClient, true, dele);
		}

		UpdateSetBadge();
		SetCharBodyImage(charClass);
	}
	/// <summary>
	/// Returns null for any part outside the eight mapped cases.
	/// </summary>
	private UIEquipmentSlot getEquipmentSlotByParts(MINORPARTS parts)
	{
		switch (parts)
		{
			case MINORPARTS.WEAPON:
				return _slotWeapon;
			case MINORPARTS.HEAD:
				return _slotHead;
			case MINORPARTS.CHEST:
				return _slotChest;
			case MINORPARTS.LEG:
				return _slotLeg;
			case MINORPARTS.FOOT:
				return _slotFoot;
			case MINORPARTS.RING:
				return _slotRing;
			case MINORPARTS.EARRING:
				return _slotEarring;
			case MINORPARTS.NECKLACE:
				return _slotNecklace;
		}
		return null;
	}
	public void SetCharBodyImage(CHARACTERCLASS charClass)
	{
		if (_sprCharBody == null)
			return;

		// Classes not listed keep whatever sprite was set before.
		switch (charClass)
		{
			case CHARACTERCLASS.LAMBAST:
				_sprCharBody.spriteName = "inven_man";
				break;
			case CHARACTERCLASS.PHAEDRA:
			case CHARACTERCLASS.REAPER:
				_sprCharBody.spriteName = "inven_woman";
				break;
		}
	}
	/// <summary>
	/// Does nothing when no colours are configured.
	/// </summary>
	public void UpdateSetBadge()
	{
		if (_listSetColor.Count <= 0)
			return;

		// 세트별로 장비 리스트 추가
		Dictionary<int, List<UIEquipmentSlot>> dicSets = new Dictionary<int, List<UIEquipmentSlot>>();
		UIEquipmentSlot slot = null;
		for (MINORPARTS i = MINORPARTS.WEAPON; (int)i < EQUIP_SLOT_COUNT; i++)
		{
			slot = getEquipmentSlotByParts(i);
			if (slot == null)
				continue;
			// Empty slots all land in the -1 group, next to any real sets.
			if (dicSets.ContainsKey(slot.EquipSetIndex) == false)
				dicSets.Add(slot.EquipSetIndex, new List<UIEquipmentSlot>());
			dicSets[slot.EquipSetIndex].Add(slot);
		}

		// 세트 배지 표시
		int colorIndex = 0;
		Color setColor = Color.white;
		SetData setData = null;
		foreach (KeyValuePair<int, List<UIEquipmentSlot>> kvp in dicSets)
		{
			setData = Singleton<DataMgr>.Inst.GetSetData(kvp.Key);
			for (int j = 0; j < kvp.Value.Count; j++)
			{
				slot = kvp.Value[j];
				// No badge when the set has no data, has no abilities, or the slot's item is 1
				// star or lower.
				if ((setData == null) ||
					(setData.StructSETABILITY.Length <= 0) ||
					(slot.StarGrade <= 1))
				{
					slot.ShowSetItemBadge(false, setColor);
					continue;
				}
				if (dicSets.ContainsKey(setData.Index) == false)
				{
					slot.ShowSetItemBadge(false, setColor);
					continue;
				}
				// The slots of this set must reach the first ability's EquipAmount. For example,
				// if that amount is 2, one piece shows no badge and two pieces both show one.
				if (dicSets[setData.Index].Count < setData.StructSETABILITY[0].EquipAmount)
				{
					slot.ShowSetItemBadge(false, setColor);
					continue;
				}
				// With three colours, groups 0 and 1 get colours 0 and 1, and group 2 and later
				// get colour 2.
				if (colorIndex < _listSetColor.Count - 1)
					setColor = _listSetColor[colorIndex];
				else
					setColor = _listSetColor[_listSetColor.Count - 1];
				slot.ShowSetItemBadge(true, setColor);
			}
			// Advances once per group, even if the group showed no badge, so colours follow group
			// order and not badge count.
			colorIndex++;
		}
	}
	#endregion
}
