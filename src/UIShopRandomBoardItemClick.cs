/*
 * Holds one slot of the board. It shows a numbered face until Init flips it to reveal an item.
 * While it is still unrevealed and unselected, a click sends its slot index to the target's
 * configured method through SendMessage. The board assigns the index with SetSlotIndex, highlights
 * the slot with Select and starts the reveal animation with PlayEffect.
 */
using UnityEngine;

public class UIShopRandomBoardItemClick : MonoBehaviour 
{
	[SerializeField]
	private GameObject _target;
	[SerializeField]
	private string _functionName;
	[SerializeField]
	private UILabel _lblIndex;
	[SerializeField]
	private GameObject _goFront;
	[SerializeField]
	private GameObject _goBack;
	[SerializeField]
	private UIShopRandomBoardItemIconInfo _itemIconInfo;
	[SerializeField]
	private UISprite _sprSelect;

	/// <summary>
	/// Stays 0 until Init stores the revealed item's type. OnClick treats 0 as a slot that can
	/// still be picked.
	/// </summary>
	private short _itemType;
	private bool _selected;

	private short _slotIndex = -1;

	[SerializeField]
	private NSUIEffect _eff;

	[SerializeField]
	private GameObject _goEffWin;

	void OnDestroy()
	{
		_target = null;
		_lblIndex = null;
		_goFront = null;
		_goBack = null;
		_itemIconInfo = null;
		_sprSelect = null;
	}

	public void SetSlotIndex(short index)
	{
		_slotIndex = index;
		// The label is one-based, so slot 0 shows "1".
		_lblIndex.text = (_slotIndex + 1).ToString();

		_goFront.gameObject.SetActive(true);
		_goBack.gameObject.SetActive(false);
		_sprSelect.gameObject.SetActive(false);
		_selected = false;

		_itemType = 0;
	}

	public void Init(short slotID, byte itemType, int itemID, int itemCount, bool wineffect = false)
	{
		if( _eff != null)
		{
			_eff.Stop();
		}
		// Init stops any playing effect and hides the front, so a revealed slot no longer offers a
		// pick.
		_goFront.gameObject.SetActive(false);
		_goBack.gameObject.SetActive(true);

		_slotIndex = slotID;
		_itemType = itemType;

		Select(false);
		_itemIconInfo.InitData(itemType, itemID, itemCount);

		if( _goEffWin != null )
		{
			_goEffWin.SetActive(wineffect);
		}
	}

	public void PlayEffect()
	{
		if( _eff != null )
		{
			_eff.Play();
		}
	}

	public void Select(bool select)
	{
		_sprSelect.gameObject.SetActive(select);
		_selected = select;
	}

	void OnClick()
	{
		if (_target && _itemType == 0 && !_selected)
			_target.SendMessage(_functionName, _slotIndex, SendMessageOptions.DontRequireReceiver);
	}
}
