using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Req_Equip_Reinforce
	{
		public long mItemIdx;
		public int mUseGameMoney;
		/// <summary>
		/// This list has no initializer, so it is null until the caller assigns one.
		/// </summary>
		public List<long> mListMaterial;
	}
}
