/*
 * Reads one quest reward record: money, ruby and exp amounts, five general reward items, then
 * three blocks suffixed Lambast, Phaedra and Reaper. Each block holds three items and a trailing
 * skill index. All lengths are fixed, giving 140 bytes per record. Errors are logged and
 * swallowed.
 */
using System.IO;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class QuestRewardData
{
	// Fields...
	public struct REWARDITEM
	{
		public int Reward_ItemIndex;
		public int Reward_Amount_Item;
	};
	public struct REWARDFORLAMBAST
	{
		public int Reward_ItemIndexForLambast;
		public int Reward_Amount_ItemForLambast;
	};
	public struct REWARDFORPHAEDRA
	{
		public int Reward_ItemIndexForPhaedra;
		public int Reward_Amount_ItemForPhaedra;
	};
	public struct REWARDFORREAPER
	{
		public int Reward_ItemIndexForReaper;
		public int Reward_Amount_ItemForReaper;
	};

	public int Index;
	public int Reward_Money;
	public int Reward_Ruby;
	public int Reward_Exp;
	public REWARDITEM[] StructREWARDITEM = null;
	public REWARDFORLAMBAST[] StructREWARDFORLAMBAST = null;
	public int Reward_SkillIndexForLambast;
	public REWARDFORPHAEDRA[] StructREWARDFORPHAEDRA = null;
	public int Reward_SkillIndexForPheadra;
	public REWARDFORREAPER[] StructREWARDFORREAPER = null;
	public int Reward_SkillIndexForReaper;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Reward_Money = reader.ReadInt32();
			Reward_Ruby = reader.ReadInt32();
			Reward_Exp = reader.ReadInt32();
			// The header takes 16 bytes and these items take 5 × 8 = 40. Each of the three blocks
			// takes 3 × 8 + 4 = 28, so the total is 16 + 40 + 84 = 140.
			StructREWARDITEM = new REWARDITEM[5];
			for ( int i = 0; i < 5; i++)
			{
				StructREWARDITEM[i].Reward_ItemIndex = reader.ReadInt32();
				StructREWARDITEM[i].Reward_Amount_Item = reader.ReadInt32();
			}
			StructREWARDFORLAMBAST = new REWARDFORLAMBAST[3];
			for ( int i = 0; i < 3; i++)
			{
				StructREWARDFORLAMBAST[i].Reward_ItemIndexForLambast = reader.ReadInt32();
				StructREWARDFORLAMBAST[i].Reward_Amount_ItemForLambast = reader.ReadInt32();
			}
			// Each block's skill index is read right after its three items and before the next
			// block starts.
			Reward_SkillIndexForLambast = reader.ReadInt32();
			StructREWARDFORPHAEDRA = new REWARDFORPHAEDRA[3];
			for ( int i = 0; i < 3; i++)
			{
				StructREWARDFORPHAEDRA[i].Reward_ItemIndexForPhaedra = reader.ReadInt32();
				StructREWARDFORPHAEDRA[i].Reward_Amount_ItemForPhaedra = reader.ReadInt32();
			}
			Reward_SkillIndexForPheadra = reader.ReadInt32();
			StructREWARDFORREAPER = new REWARDFORREAPER[3];
			for ( int i = 0; i < 3; i++)
			{
				StructREWARDFORREAPER[i].Reward_ItemIndexForReaper = reader.ReadInt32();
				StructREWARDFORREAPER[i].Reward_Amount_ItemForReaper = reader.ReadInt32();
			}
			Reward_SkillIndexForReaper = reader.ReadInt32();
		}
		catch (System.Exception e)
		{
			Debug.LogError(string.Format("QuestRewardData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
