/*
 * Pairs a masquerade_netmodule.Mission_Info with MissionData for missions or AchievementData for
 * achievements.
 */
using UnityEngine;
using CloudServerBase.Obfuscation;

public class MissionInfo_Client
{
   public masquerade_netmodule.Mission_Info Info;
   public MissionData				Data;
}

public class AchievementInfo_Client
{
   public masquerade_netmodule.Mission_Info	Info;
   public AchievementData			Data;
}
