/*
 * Holds one friend's user info, character class, badge flag and gift flag.
 */
using UnityEngine;

public class FriendDetailInfo
{
    public masquerade_netmodule.UserInfo Info;

    public CHARACTERCLASS CharClass;

    public bool IsBadge;

    public bool IsSendGift = true;
}
