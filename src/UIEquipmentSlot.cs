/*
 * Draws one equipment slot: the item icon, a star-grade background, enhance and reforge level
 * badges, a star-upgrade hint, and a set badge that the owning list turns on or off. A slot is
 * filled either by InitAsEmpty, which shows a placeholder icon for the body part, or by Init with
 * an owned item. Both store the click delegate, and OnClick_Icon forwards the item's index and ID
 * only when an item is present. StarGrade, EquipItemID and EquipSetIndex return 1, -1 and -1 for
 * an empty slot, which the list's set-badge logic relies on.
 */
using UnityEngine;

// EquipItem_Client를 얻지 못하는 상황의 예는 해당 부위 장착한게 없음
public class UIEquipmentSlot : MonoBehaviour
{
	#region EquipSlotClickDelegate
	/// <summary>
	/// Receives the clicked item's instance index and its data ID.
	/// </summary>
	public delegate void EquipSlotClickDelegate(long itemIdx, int itemID);
	#endregion
	#region serialize SF
	[SerializeField] private UISprite _sprIcon = null;
	[SerializeField] private UISprite _sprIconBg = null;
	[SerializeField] private GameObject _goEnhance = null;
	[SerializeField] private UILabel _lblEnhance = null;
	[SerializeField] private GameObject _goReforge = null;
	[SerializeField] private UILabel _lblReforge = null;
	[SerializeField] private UISprite _sprEnableUpgrade = null; //Star Upgrade
	[SerializeField] private GameObject _goSetItemBadge = null;
	[SerializeField] private UILabel _lblSetItemBadge = null;
	#endregion
	#region private SF
	/// <summary>
	/// False for empty slots and for items shown as someone else's; the star-upgrade hint only
	/// appears when this is true.
	/// </summary>
	private bool _isMine = true;
	private EquipItem_Client _equipItemClient = null;
	private EquipItemData _equipItemData = null;
	private EquipSlotClickDelegate _onClickEquipSlot = null;
	#endregion

	#region property
	/// <summary>
	/// An empty slot reports 1, so the set-badge check (StarGrade &lt;= 1) never badges it.
	/// </summary>
	public int StarGrade
	{
		get
		{
			if (_equipItemClient != null)
				return _equipItemClient.StarLevel;
			return 1;
		}
	}
	public int EquipItemID
	{
		get
		{
			if (_equipItemData != null)
				return _equipItemData.Index;
			return -1;
		}
	}
	/// <summary>
	/// Empty slots report -1, so the list groups all empty slots under key -1.
	/// </summary>
	public int EquipSetIndex
	{
		get
		{
			if (_equipItemData != null)
				return _equipItemData.SetIndex;
			return -1;
		}
	}
	#endregion

	#region MonoFunction
	void OnDestroy()
	{
		_sprIcon = null;
		_sprIconBg = null;
		_goEnhance = null;
		_lblEnhance = null;
		_goReforge = null;
		_lblReforge = null;
		_sprEnableUpgrade = null;

		_goSetItemBadge = null;
		_lblSetItemBadge = null;
		_equipItemClient = null;
		_equipItemData = null;
	}
	#endregion

	#region function
	/// <summary>
	/// Clears both item references first, so StarGrade, EquipItemID and EquipSetIndex fall back to
	/// their empty values and OnClick_Icon does nothing.
	/// </summary>
	public void InitAsEmpty(MINORPARTS parts, EquipSlotClickDelegate dele = null)
	{
		_onClickEquipSlot = dele;
		_equipItemClient = null;
		_equipItemData = null;
		_isMine = false;

		NGUITools.SetActive(_goEnhance, false);
		NGUITools.SetActive(_goReforge, false);
		NGUITools.SetActive(_sprEnableUpgrade.gameObject, false);
		// The placeholder sprite name is built with Text.Str from the prefix and the part's enum
		// value plus one, giving one placeholder per body part.
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(
			"main", Text.Str("icon_item_0", (int)(parts + 1)), ref _sprIcon);
		// Star level 0 selects the background used for an empty equipment slot.
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageStarGrade(ITEMTYPE.EQUIPMENT, 0, ref _sprIconBg);
		ShowSetItemBadge(false, Color.white);
	}
	public void Init(EquipItem_Client equipItemClient, bool isMine = true, EquipSlotClickDelegate dele = null)
	{
		// A null item is shown as an empty weapon slot, and the delegate passed here is not
		// stored.
		if (equipItemClient == null)
		{
			InitAsEmpty(MINORPARTS.WEAPON);
			return;
		}
		
		_equipItemClient = equipItemClient;
		_equipItemData = _equipItemClient.ItemData;
		_onClickEquipSlot = dele;
		_isMine = isMine;
		ShowSetItemBadge(false, Color.white);
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(
			_equipItemData.AtlasName, _equipItemData.ResourceName, ref _sprIcon);
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageStarGrade(
			_equipItemData.ItemType, _equipItemData.StarLevel, ref _sprIconBg);

		// The enhance badge shows only from level 1 up, and its label is written only in that
		// case.
		_goEnhance.SetActive(_equipItemClient.EnhanceLevel > 0);
		if (_equipItemClient.EnhanceLevel > 0)
			_lblEnhance.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextEnhanceLevel(_equipItemClient.EnhanceLevel);

		// A null reforge entry hides the badge. An entry whose Level is 0 also hides it, because
		// the second SetActive overrides the first.
		ReforgeData reforgeData = Singleton<DataMgr>.Inst.GetReforgeData(_equipItemClient.ItemInfo.mReforgeID);
		_goReforge.SetActive(reforgeData != null);
		if (reforgeData != null)
		{
			_goReforge.SetActive(reforgeData.Level > 0);
			if (reforgeData.Level > 0)
				_lblReforge.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextReforgeLevel(reforgeData.Level);
		}


		// STAR
		if (_sprEnableUpgrade != null)
		{
			if (_equipItemClient == null || _isMine == false)
			{
				_sprEnableUpgrade.gameObject.SetActive(false);
			}
			else
			{
				// All four conditions must hold: the item can be enhanced, it is at or above the
				// formula's minimum enhance level, it is above 1 star, and it is below its max
				// star grade. For example, a 3-star item with max grade 5 qualifies once its
				// enhance level reaches that minimum.
				if (equipItemClient.EnhanceMaxLevel != 0 &&
					equipItemClient.EnhanceLevel >= Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENABLESTARUP_ENHANCELVMIN) &&	// 강화레벨 최소치 이상
					equipItemClient.StarLevel > 1 &&               // 1성 초과
					equipItemClient.StarLevel < equipItemClient.MaxStarGrade)			// 최대 성급 미만
				{
					// The hint shows only when the player holds at least NeedMeteorPowder of this
					// item's powder type, and a tweener is added so it animates.
					int meteorPowder = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount(
						ITEMTYPE.METEORPOWDER, _equipItemData.MeteorPowderIndex);
					_sprEnableUpgrade.gameObject.SetActive(meteorPowder >= _equipItemData.NeedMeteorPowder);

					if (meteorPowder >= _equipItemData.NeedMeteorPowder)
						ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.AddTweener(_sprEnableUpgrade.gameObject);
				}
				else
				{
					_sprEnableUpgrade.gameObject.SetActive(false);
				}
			}
		}
	}
	/// <summary>
	/// Each half is guarded on its own, so a slot missing the badge object or the label still
	/// accepts the call.
	/// </summary>
	public void ShowSetItemBadge(bool show, Color color)
	{
		if(_goSetItemBadge != null)
			NGUITools.SetActive(_goSetItemBadge, show);
		if(_lblSetItemBadge != null)
			_lblSetItemBadge.color = color;
	}
	#endregion
	#region  event
	public void OnClick_Icon()
	{
		if (_equipItemClient != null && _onClickEquipSlot != null)
			_onClickEquipSlot(_equipItemClient.ItemIdx, _equipItemClient.ItemID);
	}
	#endregion
}
