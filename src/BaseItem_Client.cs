/*
 * Client-side item model whose virtual members return fixed defaults for derived item types to
 * override. The only stored state is ItemID and ItemIdx, and EnhanceLevel and StarLevel are both
 * read from the decimal digits of ItemID.
 */
using UnityEngine;

/////////////////////////
// BaseItem
/////////////////////////
public class BaseItem_Client
{
    public virtual int ItemID
    {
        get;
        set;
    }

    public virtual long ItemIdx
    {
        get;
        set;
    }

    public virtual string Name
    {
        get
        {
            return string.Empty;
        }
    }

    public virtual int EnhanceLevel
    {
        get
        {
            // Keeps the last three digits of ItemID, so an ItemID of 12345 gives an enhance level
            // of 345.
            return ItemID % 1000;
        }
    }

    public virtual int EnhanceMaxLevel
    {
        get
        {
            return 0;
        }
    }

    public virtual int MaxStarGrade
    {
        get
        {
            return 1;
        }
    }

    public virtual int StarLevel
    {
        get
        {
            // Takes the thousands digit through integer division, so 12345 % 10000 = 2345 and 2345
            // / 1000 = 2.
            return ItemID % 10000 / 1000;
        }
    }

    public virtual bool IsLock
    {
        get
        {
            return false;
        }

        // The setter discards its value, so IsLock reads false here unless a derived type
        // overrides both accessors.
        set
        {

        }
    }

    public virtual bool IsSell
    {
        get
        {
            return true;
        }
    }

    public virtual ITEMTYPE ItemType
    {
        get
        {
            return ITEMTYPE.NONE;
        }
    }

    public virtual short ItemCnt
    {
        get
        {
            return 0;
        }
        // Like IsLock, assignments are dropped and the count stays 0 in this base type.
        set
        {

        }
    }

    public virtual int SellingPrice
    {
        get
        {
            return 0;
        }
    }

    public virtual string AtlasName
    {
        get
        {
            return string.Empty;
        }
    }

    public virtual string ResourceName
    {
        get
        {
            return string.Empty;
        }
    }

    public virtual bool IsEquipped
    {
        get
        {
            return false;
        }
    }
}
