/*
 * Base popup list for sort selectors: it holds the current SORT_TYPE for subclasses to set and has
 * an empty virtual Init for them to override.
 */
using UnityEngine;

public class NSSortPopupList : UIPopupList
{
    protected SORT_TYPE _curSortType;

	public virtual void Init(int startIndex, DelegatePopupListChange fnChange) {}

    public SORT_TYPE CurSortType { get{ return _curSortType; } }
}
