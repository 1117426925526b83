/*
 * Holds preset-saving values. mActiveSkillID and mPassiveSkillID start as zero-filled arrays of
 * two and three ints, so both are non-null after construction.
 */
using System.Reflection;

namespace masquerade_netmodule
{
	public class ReqSaveLastUseSkillMask
	{
		public short mSaveType;		 
		public string mPresetName;		 
		public byte mPresentPreset;		 
		public int mMaskID;		 
		 [Obfuscation(Exclude=true, Feature="fakeRefember")]		public int[] mActiveSkillID = new int[2];		 
		 [Obfuscation(Exclude=true, Feature="fakeRefember")]		public int[] mPassiveSkillID = new int[3];		 
		
		public ReqSaveLastUseSkillMask()
		{
		}
	} 
}
