/*
 * Holds login values. mUID and mDID start as String.Empty, while the other strings start as null.
 */
namespace masquerade_netmodule
{
	public class Req_General_Login_Hive
	{
		public string mVID;		 
		public string mVIDSessionKey;		 
		public byte mOSType;		 
		public string mDeviceName;		 
		public byte mLoginType;		 
		public string mUID = string.Empty;		 
		public string mDID = string.Empty;		 
		
		public Req_General_Login_Hive()
		{
		}
	} 
}
