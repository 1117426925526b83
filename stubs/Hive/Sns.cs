// Stand-in for the Hive SDK's C2SModule.Sns: sign-in to the local account; no Facebook or friends on this machine.
using System.Collections.Generic;

namespace C2SModule
{
	public static class Sns
	{
		/// <summary>
		/// type "guest" signs in as the local guest; any other request (null, "select") is a platform
		/// sign-in of the same local account, which also gets a uid. Ids are made on first use and
		/// kept; each sign-in gets a new session token. Answers HIVE_SNS_HIVE_LOGIN.
		/// </summary>
		public static bool Login(Parameter arg, out Error error)
		{
			error = null;
			string type = arg != null ? arg["type"] as string : null;
			bool guest = type == "guest";

			GuestAccount account = GuestAccount.Load();
			if (account.VID == null)
				account.VID = GuestAccount.NewId();
			if (!guest && account.UID == null)
				account.UID = GuestAccount.NewId();
			account.LoginType = guest ? "guest" : "platform";
			account.Save();

			Parameter result = new Parameter();
			if (guest)
				result["type"] = "guest";
			else
				result["uid"] = account.UID;
			result["vid"] = account.VID;
			result["sessionToken"] = GuestAccount.NewSessionToken();
			Answers.Send(Api.HIVE_SNS_HIVE_LOGIN, result);
			return true;
		}

		/// <summary>Ends the auto sign-in (the ids stay) and answers HIVE_SNS_HIVE_LOGOUT.</summary>
		public static bool Logout(Parameter arg, out Error error)
		{
			error = null;
			GuestAccount account = GuestAccount.Load();
			account.LoginType = null;
			account.Save();

			Answers.Send(Api.HIVE_SNS_HIVE_LOGOUT, new Parameter());
			return true;
		}

		/// <summary>Web pages open nowhere; answers HIVE_SNS_HIVE_SHOW.</summary>
		public static bool Show(Parameter arg, out Error error)
		{
			error = null;
			Answers.Send(Api.HIVE_SNS_HIVE_SHOW, new Parameter());
			return true;
		}

		public static bool Post(Parameter arg, out Error error)
		{
			error = null;
			return true;
		}

		/// <summary>Answers an empty list under the asked type ("other", "receivedInvite"), with the asked service.</summary>
		public static bool Friends(Parameter arg, out Error error, CompletionHandler handler)
		{
			error = null;
			Parameter result = new Parameter();
			if (arg["service"] != null)
				result["service"] = arg["service"];
			result[(arg["type"] as string) ?? "other"] = new List<object>();
			Answers.Send(handler, result);
			return true;
		}

		/// <summary>Hive messages succeed; a Facebook invite is refused, as no Facebook account is signed in.</summary>
		public static bool Message(Parameter arg, out Error error, CompletionHandler handler = null)
		{
			error = null;
			if (handler != null)
				Answers.Send(handler, null, NoFacebook());
			return true;
		}

		/// <summary>Answers that Facebook is not signed in.</summary>
		public static bool Session(Parameter arg, out Error error, CompletionHandler handler)
		{
			error = null;
			Parameter result = new Parameter();
			result["service"] = arg["service"];
			result["isAuthorized"] = false;
			Answers.Send(handler, result);
			return true;
		}

		/// <summary>A Facebook sign-in is refused: there is no Facebook on this machine.</summary>
		public static bool User(Parameter arg, out Error error, CompletionHandler handler)
		{
			error = null;
			Answers.Send(handler, null, NoFacebook());
			return true;
		}

		static Error NoFacebook()
		{
			return new Error(Error.Code.NOT_SUPPORTED, "Facebook is not available on this machine.");
		}
	}
}
