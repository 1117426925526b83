/*
 * Data holder for one long mSearchMapIdx, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class ReqCompleteSearchMapImmediately
	{
		public long mSearchMapIdx;		 
		
		public ReqCompleteSearchMapImmediately()
		{
		}
	} 
}
