/// <summary>
/// Holds one received post's server record, its message text (empty by default), gift fields,
/// character class and a saved real-time value.
/// </summary>
public class PostDetailInfo {

	public masquerade_netmodule.Post_Info PostInfo;

	public string Message;

	public byte mGiftType;

	public int mItemIndex;

	public int mAmount;

	public byte mTakeItem;

	public CHARACTERCLASS CharClass;

	public float SaveRemainRealTime;

	public PostDetailInfo() {
		Message = string.Empty;
	}
}
