/*
 * Holds two byte fields, mOSType and mStep, both zero initially.
 */
namespace masquerade_netmodule
{
	public class Req_General_SetStarWatch
	{
		public byte mOSType;		 
		public byte mStep;		 
		
		public Req_General_SetStarWatch()
		{
		}
	} 
}
