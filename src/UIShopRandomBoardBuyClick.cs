/*
 * Shows a slot number and, once SetSlot gives it a slot, forwards its fixed inspector index to a
 * target object's method through SendMessage; until then it shows "?" and ignores clicks.
 */
using UnityEngine;

public class UIShopRandomBoardBuyClick : MonoBehaviour 
{
	[SerializeField]
	private GameObject _target;
	[SerializeField]
	private string _functionName;
	[SerializeField]
	private short _index;
	[SerializeField]
	private UILabel _lblSlotNum;

	private int _slotIndex = -1;

	public short Index { get { return _index; } }

	void OnDestroy()
	{
		_target = null;
		_lblSlotNum = null;
	}

	void Start()
	{
		_lblSlotNum.text = "?";
	}

	public void SetSlot(int slotIndex)
	{
		_slotIndex = slotIndex;
		_lblSlotNum.text = (slotIndex != -1) ? (slotIndex + 1).ToString() : "?";
	}

	void OnClick()
	{
		if (_target && _slotIndex != -1)
			_target.SendMessage(_functionName, _index, SendMessageOptions.DontRequireReceiver);
	}
}
