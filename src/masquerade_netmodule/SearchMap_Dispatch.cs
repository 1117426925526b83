/*
 * Holds an int map id and a long user index.
 */
namespace masquerade_netmodule
{
	public class SearchMap_Dispatch
	{
		public int mSearchMapID;		 
		public long mSearchMapUserIdx;		 
		
		public SearchMap_Dispatch()
		{
		}
	} 
}
