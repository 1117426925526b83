/*
 * A base icon cell for scroll lists that wraps an optional icon sprite, name label and selection
 * frame. Its virtual Init hooks are empty here and are meant to load an item by data ID, instance
 * ID, mask ID or reward type. Each widget helper returns quietly when its widget is not assigned.
 * Click handling is exposed as two delegates that take an instance index and a data ID.
 */
using UnityEngine;

public class UIBaseItemIconInfo : UIScrollListBase {
    public delegate void ItemIconClickDelegate(long itemIdx, int itemID);

    [SerializeField] protected UISprite		_sprIcon;		// 圖檔
	[SerializeField] private UILabel        _lblName;       // 顯示道具名稱
    [SerializeField] private UISprite       _sprSelect;     // 選取框

    protected bool		 _empty		= false;
    protected string    _itemName	= string.Empty;

    public ItemIconClickDelegate	OnClickItemIcon;
    public ItemIconClickDelegate	OnClickSubItem;

    public bool	IsEmpty		{ get { return _empty; } }

    //===========================================================================
    public virtual void InitEmpty() { }

    public virtual void InitByDataID(int itemID, bool showBadge = false, bool showDetailInfo = true) { }

    public virtual void InitByIID(long itemIdx, bool showBadge = false, bool showDetailInfo = true) { }

    public virtual void InitByMaskID( int maskID ) { }

    public virtual void InitByRewardType(REWARDTYPE rewardType, int count, long itemIdx = 0, int itemID = 0, bool showBadge = false, bool showDetailInfo = true) {}

    //===================================================
    public void SetIconAsEmpty()
    {
        if( _sprIcon != null )
        {
            _sprIcon.spriteName = string.Empty;
        }

        if( _lblName != null )
        {
            _lblName.text = string.Empty;
        }
    }

    /// <summary>
    /// The sprite is passed by ref to GameUIMgr.SetItemIcon, and its scale is reset to one
    /// afterwards.
    /// </summary>
    public void SetIconAsItem(string atlasName, string iconName)
    {
        if (_sprIcon == null)
            return;

        GameUIMgr.Inst.SetItemIcon(atlasName, iconName, ref _sprIcon);
        _sprIcon.transform.localScale = Vector3.one;
    }

    public void SetItemName(string name)
    {
        // The name is cached before the label check, so GetItemName returns it even when no label
        // is wired.
        _itemName = name;
        if (_lblName == null)
            return;

        // Encoding is switched on so that inline markup in the name is interpreted by the label.
        _lblName.supportEncoding = true;
        _lblName.text = name;
    }

    public string GetItemName()
    {
        return _itemName;
    }

    public void SetItemSelected(bool select)
    {
        if( _sprSelect == null)
            return;

        NGUITools.SetActive(_sprSelect.gameObject, select);
    }

    public bool IsSelectedItem()
    {
        if( _sprSelect != null)
        {
            // Selection is read from activeInHierarchy, so a selected frame under an inactive
            // parent reports false.
            return _sprSelect.gameObject.activeInHierarchy;
        }

        return false;
    }

    // 子類去實做
    public virtual void SetActivateSubButton( bool show ) { }
}
