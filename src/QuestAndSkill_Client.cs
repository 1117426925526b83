/*
 * Holds client-side records that each pair a masquerade_netmodule info object with a data table
 * entry, for quests, active skills and passive skills.
 */
using UnityEngine;
using CloudServerBase.Obfuscation;

public class QuestInfo_Client
{
   public bool		IsNew;
   public float		CloseTime;
   public float		SaveRealTime;

   public masquerade_netmodule.QuestInfo Info;
   public QuestData				Data;
}

public class ActiveSkill_Client
{
   public masquerade_netmodule.SkillInfo	Info;
   public ActiveSkillData				Data;

   /// <summary>
   /// Info starts as an empty SkillInfo; Data stays null until assigned.
   /// </summary>
   public ActiveSkill_Client()
   {
      Info = new masquerade_netmodule.SkillInfo();
      Data = null;
   }
}

public class PassiveSkill_Client
{
   public masquerade_netmodule.SkillInfo	Info;
   public PassiveSkillData				Data;

   public PassiveSkill_Client()
   {
      Info = new masquerade_netmodule.SkillInfo();
      Data = null;
   }
}
