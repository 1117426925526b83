/*
 * Holds an int survey id and a byte choice value.
 */
namespace masquerade_netmodule
{
	public class Req_General_SetSurveyInfo
	{
		public int mSurveyID;		 
		public byte mChoiceValue;		 
		
		public Req_General_SetSurveyInfo()
		{
		}
	} 
}
