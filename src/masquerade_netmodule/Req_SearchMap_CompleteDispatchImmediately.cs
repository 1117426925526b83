/*
 * Data holder for one long mSearchMapIdx, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class Req_SearchMap_CompleteDispatchImmediately
	{
		public long mSearchMapIdx;		 
		
		public Req_SearchMap_CompleteDispatchImmediately()
		{
		}
	} 
}
