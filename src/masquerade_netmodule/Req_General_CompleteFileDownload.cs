/*
 * Holds the mDID string and a byte mOSType, neither set initially.
 */
namespace masquerade_netmodule
{
	public class Req_General_CompleteFileDownload
	{
		public string mDID;		 
		public byte mOSType;		 
		
		public Req_General_CompleteFileDownload()
		{
		}
	} 
}
