using UnityEngine;

/// <summary>
/// One box of a gacha result. It starts closed; opening it (a tap, "open all", or the single-draw
/// animation's "onResultOpen") shows the item and tells the popup through "onOpenGachaItem". In
/// an event gacha an opened item can be turned into a ticket scrap and back, which the popup
/// hears as "onChangeToTicketScrap" / "onChangeToItem"; scrapped slots are not received.
/// </summary>
public class UIShopGachaItem : MonoBehaviour
{
	[SerializeField] private GameObject _goClose = null;
	[SerializeField] private GameObject _goOpen = null;
	[SerializeField] private UIGameItemSimpleIconInfo _itemIcon = null;
	[SerializeField] private UILabel _lblCount = null;
	[SerializeField] private GameObject _goTicket = null;

	private GameObject _parent = null;
	private byte _slotIndex = 0;
	private ITEMTYPE _itemType;
	private int _itemID = 0;
	private int _itemCount = 0;
	private CURRENCY _currency = CURRENCY.NONE;
	private bool _isEventGacha = false;
	private bool _isOpen = false;
	private bool _isTicket = false;
	private bool _ignoreInput = true;

	public bool IsOpen { get { return _isOpen; } }
	public bool IsTicket { get { return _isTicket; } }
	public byte SlotIndex { get { return _slotIndex; } }

	/// <summary>
	/// Sets the slot closed, with input blocked until the popup's opening animation allows it.
	/// </summary>
	public void Init(GameObject parent, byte slotIndex, byte itemType, int itemID, int itemCount, CURRENCY currency, bool isEventGacha = false)
	{
		_parent = parent;
		_slotIndex = slotIndex;
		_itemType = (ITEMTYPE)itemType;
		_itemID = itemID;
		_itemCount = itemCount;
		_currency = currency;
		_isEventGacha = isEventGacha;
		_isOpen = false;
		_isTicket = false;
		_ignoreInput = true;

		gameObject.SetActive(true);
		if (_goClose != null) _goClose.SetActive(true);
		if (_goOpen != null) _goOpen.SetActive(false);
		if (_goTicket != null) _goTicket.SetActive(false);
	}

	/// <summary>
	/// Shows the item face up.
	/// </summary>
	public void OpenState()
	{
		if (_goClose != null) _goClose.SetActive(false);
		if (_goOpen != null) _goOpen.SetActive(true);
		if (_itemIcon != null) _itemIcon.InitByItemType(_itemType, _itemID, _itemCount);
		if (_lblCount != null) _lblCount.text = Text.Str("x", _itemCount);
	}

	/// <summary>
	/// Opens the box once and reports it to the popup.
	/// </summary>
	public void Open(CURRENCY currency)
	{
		if (_isOpen)
		{
			return;
		}

		_currency = currency;
		_isOpen = true;
		OpenState();

		if (_parent != null)
		{
			_parent.SendMessage("onOpenGachaItem", 1, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void IgnoreInput(bool ignore)
	{
		_ignoreInput = ignore;
	}

	// Sent by the popup when the single-draw animation ends; the popup unblocks input itself only
	// for many boxes, so its one box takes taps from here on.
	private void onResultOpen()
	{
		_ignoreInput = false;
		Open(_currency);
	}

	public void OnClick_Open()
	{
		if (_ignoreInput || _isOpen)
		{
			return;
		}
		Open(_currency);
	}

	/// <summary>
	/// Event gacha only: switches an opened item between kept and scrapped for a ticket.
	/// </summary>
	public void OnClick_Ticket()
	{
		if (_ignoreInput || _isOpen == false || _isEventGacha == false)
		{
			return;
		}

		_isTicket = !_isTicket;
		if (_goTicket != null) _goTicket.SetActive(_isTicket);
		if (_parent != null)
		{
			_parent.SendMessage(_isTicket ? "onChangeToTicketScrap" : "onChangeToItem", SendMessageOptions.DontRequireReceiver);
		}
	}
}
