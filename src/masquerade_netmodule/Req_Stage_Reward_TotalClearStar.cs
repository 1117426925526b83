/*
 * Has no fields; its parameterless constructor does nothing.
 */
namespace masquerade_netmodule
{
	public class Req_Stage_Reward_TotalClearStar
	{
		
		public Req_Stage_Reward_TotalClearStar()
		{
		}
	} 
}
