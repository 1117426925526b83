/*
 * Scroll-list row for a reward. Three Init variants fill the name and count from an item data id,
 * an item instance index or a currency type, and may toggle a selection sprite. Each stores the
 * parent object that OnClick notifies with the row's list index.
 */
using UnityEngine;

public class UIGameRewardItemSimpleInfo : UIScrollListBase 
{
	[SerializeField]
	private UIBaseItemIconInfo _itemIconInfo;
	[SerializeField]
	private UILabel _itemName;
	[SerializeField]
	private UILabel _itemCount;
	[SerializeField]
	private UISprite _select;

	private GameObject _parentUI;
	
	public bool InitByDataID(GameObject parentUI, int itemID, int count, bool select = false)
	{
		_parentUI = parentUI;	

		_itemIconInfo.InitByDataID(itemID);
		_itemName.text = _itemIconInfo.GetItemName();
		// Count text appears only for counts above 1, so a single reward shows no count.
		_itemCount.text = (count > 1 ? Text.Str("x",count) : string.Empty);
        
		if(_select != null)
			_select.gameObject.SetActive(select);

		return true;
	}

	public bool InitByIID(GameObject parentUI, long itemIdx, int count, bool select = false, bool isCheckOn = false, bool isRare = false)
    { 
		_parentUI = parentUI;
		
        _itemIconInfo.InitByIID(itemIdx);
        _itemName.text = _itemIconInfo.GetItemName();
        _itemCount.text = count > 1 ? Text.Str("x", count) : string.Empty;
        
		if(_select != null)
			_select.gameObject.SetActive(select);

        return true;    
    }
    

    /// <summary>
    /// For currency, only the name and count are set and the icon is not touched. An ITEMTYPE other
    /// than GOLD, RUBY or ACTIONPOINT leaves the earlier name in place.
    /// </summary>
    public bool InitByMoney(GameObject parentUI, ITEMTYPE itemType, int count, bool select = false)
    {
		_parentUI = parentUI;
		switch(itemType)
		{
		case ITEMTYPE.GOLD:
			_itemName.text = Singleton<DataMgr>.Inst.GetStringNameData(102252);	
			break;
		case ITEMTYPE.RUBY:
			_itemName.text = Singleton<DataMgr>.Inst.GetStringNameData(102251);	
			break;
		case ITEMTYPE.ACTIONPOINT:
			_itemName.text = Singleton<DataMgr>.Inst.GetStringNameData(120002);	
			break;
		}
		
        _itemCount.text = (count > 1 ? Text.Str("x",count) : string.Empty);
        
		if(_select != null)
			_select.gameObject.SetActive(select);
        
        return true;
    }

	public void OnClick()
	{
		if(_parentUI == null)
			return;

		// The message goes to the parent GameObject itself, and a missing handler is ignored.
		_parentUI.SendMessage("onClickRewardItemSimpleInfo", ListItem.Index, SendMessageOptions.DontRequireReceiver);
	}
}
