/*
 * One row of a scroll list that picks an item and a quantity from it. Init colours the item's name
 * by type and star level, then works out how many remain after usedCount. Equipment and jewels
 * count as one each; other items count their stack. The select and disabled overlays and the new
 * badge are set from that result. Selecting a row with stock left sends the parent a reused
 * argument object through SendMessage.
 */
using UnityEngine;
using System;

public class UIGameItemCountSimpleInfo : UIScrollListBase
{
	#region serialize SF
	[SerializeField] private UIBaseItemIconInfo _itemIcon = null;
	[SerializeField] private UILabel _itemName = null;
	[SerializeField] private GameObject _goEquipJewel = null;
	[SerializeField] private UILabel _lblEnhanceLv = null;
	[SerializeField] private UILabel _lblMeta = null;
	[SerializeField] private UISprite _sprElement = null;		// 속성 - 보석일때만
	[SerializeField] private GameObject _goEtc = null;
	[SerializeField] private UILabel _etcItemCount = null;
	[SerializeField] private GameObject _goBadge = null;
	[SerializeField] private UISprite _sprSelect = null;
	[SerializeField] private UISprite _sprDisable = null;
	#endregion
	#region private SF
	/// <summary>
	/// Created once and refilled on each selection, so the receiver gets the same instance every
	/// time.
	/// </summary>
	private GameItemCountSimpleInfoArg _arg = new GameItemCountSimpleInfoArg();
	private BaseItem_Client _itemBaseClient = null;
	private int _count = 0;
	private GameObject _parentUI = null;
	#endregion
	#region function
	/// <summary>
	/// Returns false instead of throwing if any step fails, after reporting the exception.
	/// </summary>
	public bool Init(GameObject parentUI, BaseItem_Client itemClient, int usedCount)
	{
		try
		{
			_parentUI = parentUI;
			_itemBaseClient = itemClient;

			string itemNameHexColor = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorHexBy(_itemBaseClient.ItemType, _itemBaseClient.StarLevel);
			// The name is wrapped in the colour code and NGUI's "[-]" closing tag, so the colour
			// covers only the name.
			_itemName.text = Text.Str(itemNameHexColor, _itemBaseClient.Name, "[-]");

			// 장비 또는 보석
			if (_itemBaseClient.ItemType == ITEMTYPE.EQUIPMENT ||
				_itemBaseClient.ItemType == ITEMTYPE.JEWEL)
			{
				if (_goEtc != null)
					_goEtc.SetActive(false);
				if (_goEquipJewel != null)
					_goEquipJewel.SetActive(true);

				if (_itemBaseClient.ItemType == ITEMTYPE.EQUIPMENT)
				{
					_lblEnhanceLv.text = _itemBaseClient.EnhanceLevel > 0 ? Text.Str("+", _itemBaseClient.EnhanceLevel) : string.Empty;
				}
				else
				{
					_lblEnhanceLv.text = string.Empty;
				}

				if (_sprElement != null)
				{
					if (_itemBaseClient.ItemType == ITEMTYPE.JEWEL)
						_sprElement.gameObject.SetActive(true);
					else
						_sprElement.gameObject.SetActive(false);
				}

				// Equipment and jewels are single items, so for example usedCount 1 gives 0 and
				// the row shows as disabled.
				_count = 1;
				_count -= usedCount;
				if (_count < 0) _count = 0;
			}
			// 그 외 아이템
			else
			{
				if (_goEquipJewel != null)
					_goEquipJewel.SetActive(false);
				_goEtc.SetActive(true);
				// For example, a stack of 1234 with 4 used gives 1230, shown as "x 1,230" through
				// the "#,0" grouping format.
				_count = _itemBaseClient.ItemCnt;
				_count -= usedCount;
				if (_count < 0) _count = 0;
				_etcItemCount.text = Text.Str("x ", _count.ToString("#,0"));
			}

			if (_sprSelect != null)
				_sprSelect.gameObject.SetActive(usedCount > 0);
			if (_sprDisable != null)
				_sprDisable.gameObject.SetActive(_count <= 0);
			if(_goBadge != null)
				_goBadge.SetActive(Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(itemClient.ItemIdx));

			return true;
		}
		catch (Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}
	#endregion
	#region event
	public void OnClick_Select()
	{
		// Rows with nothing left ignore clicks.
		if (_count <= 0)
			return;

		onConfirmUseItem(MSGBOX_RESULT.YES);
	}
	#endregion
	/// <summary>
	/// Count is filled from the item's full stack count, not from the remaining _count.
	/// DontRequireReceiver keeps SendMessage from raising an error when the parent has no handler.
	/// </summary>
	private void onConfirmUseItem(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.YES && _parentUI != null)
		{
			_arg.Index = ListItem.Index;
			_arg.ItemDataID = _itemBaseClient.ItemID;
			_arg.ItemIdx = _itemBaseClient.ItemIdx;
			_arg.Count = _itemBaseClient.ItemCnt;

			_parentUI.SendMessage("onSelectItemCountSimpleInfo", _arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
