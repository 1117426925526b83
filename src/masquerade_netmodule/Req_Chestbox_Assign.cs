namespace masquerade_netmodule
{
	public class Req_Chestbox_Assign
	{
		/// <summary>
		/// The slot ID is a byte, so only slots 0 through 255 fit.
		/// </summary>
		public byte mChestboxSlotID;
		public int mChestboxItemID;
	}
}
