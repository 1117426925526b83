/*
 * Reads one passive skill record: Int32 and one-byte Boolean settings, two ability groups of one
 * Int32 type and four Single arguments each, then four length-prefixed strings. Failures are
 * logged and swallowed.
 */
using System.IO;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PassiveSkillData
{
	// Fields...
	public struct ABILITYGROUP
	{
		/// <summary>
		/// Each ability group occupies 20 bytes on the stream: 4 for the type and 16 for its four
		/// float arguments.
		/// </summary>
		public ABILITY Ability_Type;
		public float[] Ability_Arg;
	};

	public int Index;
	public int StringIndex;
	public int OnHeadTagIndex;
	public bool DisplayUI;
	public SKILLTYPE SkillType;
	public int SkillGroup;
	public bool IsGuildSkill;
	public CHARACTERCLASS CharacterClass;
	public int UpgradeLevel;
	public int UpgradeMaxLv;
	public int SpiritIndex;
	public int AmountSpiritForUpgrade;
	public int GoldForUpgrade;
	public int GuildPointForUpgrade;
	public ABILITYGROUP[] StructABILITYGROUP = null;
	public string AtlasName;
	public string ResourceName;
	public string AssetBundleName;
	public string CodeName;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			OnHeadTagIndex = reader.ReadInt32();
			DisplayUI = reader.ReadBoolean();
			SkillType = (SKILLTYPE)reader.ReadInt32();
			SkillGroup = reader.ReadInt32();
			IsGuildSkill = reader.ReadBoolean();
			CharacterClass = (CHARACTERCLASS)reader.ReadInt32();
			UpgradeLevel = reader.ReadInt32();
			UpgradeMaxLv = reader.ReadInt32();
			SpiritIndex = reader.ReadInt32();
			AmountSpiritForUpgrade = reader.ReadInt32();
			GoldForUpgrade = reader.ReadInt32();
			GuildPointForUpgrade = reader.ReadInt32();
			// Exactly two groups are read, 40 bytes in all; group 0's type and arguments come
			// entirely before group 1.
			StructABILITYGROUP = new ABILITYGROUP[2];
			for ( int i = 0; i < 2; i++)
			{
				StructABILITYGROUP[i].Ability_Type = (ABILITY)reader.ReadInt32();
				// A new four-element array is allocated per group, so the two groups never share
				// argument storage.
				StructABILITYGROUP[i].Ability_Arg = new float[4];
				for ( int j = 0; j < 4; j++)
				{
					StructABILITYGROUP[i].Ability_Arg[j] = reader.ReadSingle();
				}
			}
			AtlasName = reader.ReadString();
			ResourceName = reader.ReadString();
			AssetBundleName = reader.ReadString();
			CodeName = reader.ReadString();
		}
		catch (System.Exception e)
		{
			Debug.LogError(string.Format("PassiveSkillData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
