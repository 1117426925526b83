/*
 * Has no fields; its parameterless constructor does nothing.
 */
namespace masquerade_netmodule
{
	public class Req_Mask_GetMaskPieceList
	{
		
		public Req_Mask_GetMaskPieceList()
		{
		}
	} 
}
