using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Res_General_GetStringTable : ResBase
	{
		/// <summary>
		/// The string table list starts empty rather than null.
		/// </summary>
		public List<StringTableData> mlistString = new List<StringTableData>();
	}
}
