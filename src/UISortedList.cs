/*
 * Lays items out in one column or row, ordered by SortIndex, each item taking up its SortLength
 * along the axis. Go starts from the first item's current position and moves half a length before
 * and half a length after placing each active item. Neighbouring centres are therefore half their
 * combined lengths apart, and inactive items take no space.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISortedList : MonoBehaviour
{
    public List< UIScrollListBase > ItemList;
    public bool Vertical = true;

    public void Sort()
    {
        if ( ItemList == null || ItemList.Count <= 0 ) {
            return;
        }

        ItemList.Sort( delegate( UIScrollListBase obj1, UIScrollListBase obj2 ) {
            return obj1.SortIndex.CompareTo( obj2.SortIndex );
        } );

        Go();
    }

    /// <summary>
    /// Expects at least one item, because the first item's position is read even when it is
    /// inactive.
    /// </summary>
    public void Go()
    {
        float pos = 0.0f;

        if ( Vertical ) {
            pos = ItemList[ 0 ].transform.localPosition.y;
        } else {
            pos = ItemList[ 0 ].transform.localPosition.x;
        }

        // The start position is shifted half the first item's length against the layout direction, so the first
        // item's centre stays at its current position.
        pos = Vertical ? pos + ItemList[ 0 ].SortLength * 0.5f : pos + ( ItemList[ 0 ].SortLength * -0.5f );

        float adder = 0.0f;

        for ( int i = 0; i < ItemList.Count; ++i ) {
            if ( ItemList[ i ].gameObject.activeSelf == false ) {
                continue;
            }

            // Vertical layout runs downward and horizontal layout runs rightward. Example:
            // vertical, first item at y = 0 with length 100, second item with length 50. The start
            // is 50, the first item lands at 0, the second at -75.
            adder = Vertical ? ItemList[ i ].SortLength * -0.5f : ItemList[ i ].SortLength * 0.5f;

            pos += adder;

            Vector3 originPos = ItemList[ i ].gameObject.transform.localPosition;

            ItemList[ i ].gameObject.transform.localPosition = Vertical ? new Vector3( originPos.x, pos, originPos.z ) :
                                                                            new Vector3( pos, originPos.y, originPos.z );

            pos += adder;
        }
    }
}
