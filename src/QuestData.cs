/*
 * Reads one quest record with fixed lists: three previous quests, three open spots and five
 * objectives. Offerer and rewarder indices, grade, type and region enums, two one-byte Boolean
 * flags and a reward index are read between and after them. Every length is fixed in code, so one
 * record is always 114 bytes. Read errors are logged and swallowed.
 */
using System.IO;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class QuestData
{
	// Fields...
	public struct PREVQUEST
	{
		public int PrevQuestIndex;
	};
	public struct OPENSPOT
	{
		public int AcceptOpenSpot;
	};
	public struct OBJECTIVE
	{
		public int ObjectiveSpotIndex;
		public int ObjectiveStageIndex;
	};

	public int Index;
	public int StringIndex;
	public int LevelLimit;
	public PREVQUEST[] StructPREVQUEST = null;
	public bool IsAutoAccept;
	public OPENSPOT[] StructOPENSPOT = null;
	public int WhoisNPCOfferer;
	public int WhereisSpotIndex;
	public int NpcOfferer_StringIndex;
	public int WhoisNPCRewarder;
	public int NPCRewarder_StringIndex;
	public QUESTGRADE QuestGrade;
	public QUESTTYPE QuestType;
	public THEME Region;
	public bool Repeatable;
	public OBJECTIVE[] StructOBJECTIVE = null;
	public int QuestRewardIndex;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			LevelLimit = reader.ReadInt32();
			// Three previous-quest slots are always read, whether or not all are used.
			StructPREVQUEST = new PREVQUEST[3];
			for ( int i = 0; i < 3; i++)
			{
				StructPREVQUEST[i].PrevQuestIndex = reader.ReadInt32();
			}
			IsAutoAccept = reader.ReadBoolean();
			StructOPENSPOT = new OPENSPOT[3];
			for ( int i = 0; i < 3; i++)
			{
				StructOPENSPOT[i].AcceptOpenSpot = reader.ReadInt32();
			}
			WhoisNPCOfferer = reader.ReadInt32();
			WhereisSpotIndex = reader.ReadInt32();
			NpcOfferer_StringIndex = reader.ReadInt32();
			WhoisNPCRewarder = reader.ReadInt32();
			NPCRewarder_StringIndex = reader.ReadInt32();
			QuestGrade = (QUESTGRADE)reader.ReadInt32();
			QuestType = (QUESTTYPE)reader.ReadInt32();
			Region = (THEME)reader.ReadInt32();
			Repeatable = reader.ReadBoolean();
			// Each objective's spot index is read before its stage index, and the five pairs are
			// interleaved, 40 bytes in all.
			StructOBJECTIVE = new OBJECTIVE[5];
			for ( int i = 0; i < 5; i++)
			{
				StructOBJECTIVE[i].ObjectiveSpotIndex = reader.ReadInt32();
				StructOBJECTIVE[i].ObjectiveStageIndex = reader.ReadInt32();
			}
			QuestRewardIndex = reader.ReadInt32();
		}
		catch (System.Exception e)
		{
			Debug.LogError(string.Format("QuestData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
