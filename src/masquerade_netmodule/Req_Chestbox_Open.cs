namespace masquerade_netmodule
{
	public class Req_Chestbox_Open
	{
		/// <summary>
		/// As a byte, the slot ID is limited to values 0 through 255.
		/// </summary>
		public byte mChestboxSlotID;
	}
}
