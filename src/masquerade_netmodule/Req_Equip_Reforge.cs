namespace masquerade_netmodule
{
	public class Req_Equip_Reforge
	{
		public long mItemIdx;
		public long mMaterialItemIdx;
		/// <summary>
		/// Material count is a short, which caps it at 32767 per request.
		/// </summary>
		public short mMaterialCnt;
		public int mUseGameMoney;
	}
}
