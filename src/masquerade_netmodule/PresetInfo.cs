/*
 * Holds one preset's values. The three arrays are created at construction with lengths 8, 2 and 3
 * and filled with zeros, so each new instance has non-null slots, and indexing past those lengths
 * throws IndexOutOfRangeException.
 */
using System.Reflection;

namespace masquerade_netmodule
{
	public class PresetInfo
	{
		public byte mPresetID;		 
		public byte mUsing;		 
		public int mMaskID;		 
		public int mSkinID;
         [Obfuscation(Exclude = true, Feature = "fakeRefember")] public int mAttack;
        [Obfuscation(Exclude = true, Feature = "fakeRefember")] public int mArmor;
        [Obfuscation(Exclude = true, Feature = "fakeRefember")] public int mLife;		 
		 [Obfuscation(Exclude=true, Feature="fakeRefember")]		public long[] mEquipItem = new long[8];		 
		 [Obfuscation(Exclude=true, Feature="fakeRefember")]		public int[] mActiveSkillID = new int[2];		 
		 [Obfuscation(Exclude=true, Feature="fakeRefember")]		public int[] mPassiveSkillID = new int[3];		 
		
		public PresetInfo()
		{
		}
	} 
}
