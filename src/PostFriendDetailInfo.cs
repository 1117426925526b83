/// <summary>
/// Pairs a user record with a friend type (Friend_GAME by default), a character class and a
/// selection flag.
/// </summary>
internal class PostFriendDetailInfo {

	public masquerade_netmodule.UserInfo UserInfo;

	public UIPopupPost.FriendType FriendType;

	public CHARACTERCLASS CharClass;

	public bool IsSelect;

	public PostFriendDetailInfo() {
		FriendType = UIPopupPost.FriendType.Friend_GAME;
	}
}
