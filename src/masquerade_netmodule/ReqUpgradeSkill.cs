/*
 * Holds an int skill id and a long material index.
 */
namespace masquerade_netmodule
{
	public class ReqUpgradeSkill
	{
		public int mSkillID;		 
		public long mMaterialIdx;		 
		
		public ReqUpgradeSkill()
		{
		}
	} 
}
