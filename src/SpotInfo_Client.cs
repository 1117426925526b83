/*
 * Pairs an integer stage ID with its SpotData entry and SpotInfo record.
 */
using UnityEngine;
using CloudServerBase.Obfuscation;

public class SpotInfo_Client
{
   public int						StageID;			// 스테이지 문자열 ID
   public SpotData				   Data;
   public masquerade_netmodule.SpotInfo Info;
}
