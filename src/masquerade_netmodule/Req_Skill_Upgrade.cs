/*
 * Holds an int skill id and a long material index.
 */
namespace masquerade_netmodule
{
	public class Req_Skill_Upgrade
	{
		public int mSkillID;		 
		public long mMaterialIdx;		 
		
		public Req_Skill_Upgrade()
		{
		}
	} 
}
