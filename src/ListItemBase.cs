/*
 * Provides the doubly linked node and the pooled view record that the recycling scroll panel
 * keeps. SetIndex rebinds a view to a new entry index, and also points the target's
 * UIScrollListBase back at this item.
 */
using UnityEngine;

public class ListItemBase
{
    public ListItemBase Prev;
    public ListItemBase Next;

    //===========================================================================
    public ListItemBase()
    {
        Prev = Next = null;
    }
}

public class UIListItem : ListItemBase
{
    public int      Index;
    public GameObject   Target;

    [HideInInspector]
    public UIScrollView UIDragScrollViewByTarget;

    //===========================================================================
    public UIListItem() : base()
    {
		Index = -1;
        Target = null;
		UIDragScrollViewByTarget = null;
    }

    /// <summary>
    /// Returns true only when the index actually changes. The back-reference on Target is refreshed
    /// only in that case.
    /// </summary>
    public bool SetIndex( int index )
    {
        if( Index != index )
        {
            Index = index;

            if (Target != null)
            {
                UIScrollListBase itemInfo = Target.GetComponent<UIScrollListBase>();
                itemInfo.ListItem = this;
            }

            return true;
        }

        return false;
    }
}
