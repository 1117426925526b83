/*
 * Data holder for one int survey id, zero until assigned.
 */
namespace masquerade_netmodule
{
	public class Req_General_GetSurveyInfo
	{
		public int mSurveyID;		 
		
		public Req_General_GetSurveyInfo()
		{
		}
	} 
}
