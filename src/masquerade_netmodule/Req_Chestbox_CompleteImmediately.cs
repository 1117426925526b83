namespace masquerade_netmodule
{
	public class Req_Chestbox_CompleteImmediately
	{
		/// <summary>
		/// Uses the same byte slot ID type as Req_Chestbox_Assign and Req_Chestbox_Open.
		/// </summary>
		public byte mChestboxSlotID;
	}
}
