using UnityEngine;
using CloudServerBase.Obfuscation;

/// <summary>
/// Pairs a friend entry with local invite state.
/// </summary>
public class HiveFriendDetailInfo
{
   public HiveFriendInfo Info;
   /// <summary>
   /// 해당 유저에게 초대를 보냈으면 true
   /// </summary>
   public bool IsRequestInvite;
}   
