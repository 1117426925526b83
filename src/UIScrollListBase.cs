/*
 * Links an item view's GameObject back to the UIListItem that currently owns it.
 */
using UnityEngine;

public class UIScrollListBase : MonoBehaviour
{
    public UIListItem   ListItem;
    public int          SortIndex;
    public float        SortLength;
}
