using System.Collections.Generic;

namespace masquerade_netmodule
{
	public class Req_Equip_ResetSubability
	{
		public long mItemIdx;
		public long mMaterialItemIdx;
		public int mUseRuby;
		/// <summary>
		/// Lock slots are bytes; like mListMaterial, this list has no initializer and starts null.
		/// </summary>
		public List<byte> mLockSlot;
	}
}
