/*
 * Holds an int mask id and a long equip item index.
 */
namespace masquerade_netmodule
{
	public class ReqInstallEquipTOMask
	{
		public int mMaskID;		 
		public long mEquipItemIdx;		 
		
		public ReqInstallEquipTOMask()
		{
		}
	} 
}
