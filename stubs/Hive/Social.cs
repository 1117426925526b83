// Stand-in for the Hive SDK's C2SModule.Social: initialization answering with the local account's state.
using System.Collections.Generic;

namespace C2SModule
{
	public static class Social
	{
		public static void SetCommonResultDelegate(ResultDelegate resultDelegate)
		{
			Answers.Common = resultDelegate;
		}

		/// <summary>
		/// Answers HIVE_SOCIAL_INAPP_GET_PRODUCTS_LIST with an empty list, then HIVE_COMMON_INIT with
		/// the device id and, while the local account is signed in, autoLoginType "guest" or
		/// "platform" (else isAuthorized false, so the game shows its login buttons).
		/// </summary>
		public static bool Initialize(Parameter arg, out Error error)
		{
			error = null;
			GuestAccount account = GuestAccount.Load();

			Parameter products = new Parameter();
			products["list"] = new List<object>();
			Answers.Send(Api.HIVE_SOCIAL_INAPP_GET_PRODUCTS_LIST, products);

			Parameter init = new Parameter();
			init["did"] = account.DID;
			if (account.LoginType != null && account.VID != null)
				init["autoLoginType"] = account.LoginType;
			else
				init["isAuthorized"] = false;
			Answers.Send(Api.HIVE_COMMON_INIT, init);
			return true;
		}

		/// <summary>Web pages (terms) open nowhere; the request succeeds.</summary>
		public static bool Show(Parameter arg, out Error error)
		{
			error = null;
			return true;
		}
	}
}
