using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Res_General_GetVIDInfoList : ResBase
	{
		/// <summary>
		/// The VID_INFO list starts empty rather than null.
		/// </summary>
		public List<VID_INFO> mVIDIfnoList = new List<VID_INFO>();
	}
}
