namespace masquerade_netmodule
{
	/// <summary>
	/// The result codes the client itself names, taken from ERR_ID: 0 is success, and
	/// INVALID_SESSION is both the local answer when no session key is held and the server's reply
	/// to a key that is no longer valid (the account logged in elsewhere).
	/// </summary>
	public class ERROR
	{
		public const int SUCCESS = ERR_ID.ERR_OK;
		public const int INVALID_SESSION = ERR_ID.ERR_INVALID_SESSIONKEY;
		public const int XIGNCODEGETSEED_ERROR = ERR_ID.ERR_GENERAL_XIGNCODE_GET_SEED_EXCEPTION;
	}
}
