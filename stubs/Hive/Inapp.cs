// Stand-in for the Hive SDK's C2SModule.Inapp: billing that answers unpaid unless a test sets TestOnlyPaid.
using System.Collections.Generic;

namespace C2SModule
{
	public static class Inapp
	{
		/// <summary>
		/// TEST ONLY. False (the default): every purchase answers unpaid (Error.Code.NOT_PAID, no
		/// receipt). A test may set it true in its own code to have purchases answer paid with a
		/// receipt marked as a test receipt. Nothing in the game or the start sets it.
		/// </summary>
		public static bool TestOnlyPaid = false;

		static int _testReceiptCount;

		/// <summary>Nothing was bought before: answers an empty result.</summary>
		public static bool Restore(Parameter arg, out Error error, CompletionHandler handler)
		{
			error = null;
			Answers.Send(handler, new Parameter());
			return true;
		}

		public static bool Purchase(Parameter arg, out Error error, CompletionHandler handler)
		{
			error = null;
			string pid = arg["pid"] as string;
			if (!TestOnlyPaid)
			{
				Answers.Send(handler, null, new Error(Error.Code.NOT_PAID, "Purchase of " + pid + " was not paid."));
				return true;
			}

			_testReceiptCount++;
			Dictionary<string, object> receipt = new Dictionary<string, object>();
			receipt["GOOGLEPLAY_RECEIPT"] = "test-receipt:" + pid + ":" + _testReceiptCount;
			receipt["GOOGLEPLAY_SIGNATURE"] = "test-signature";
			Parameter result = new Parameter();
			result["pid"] = pid;
			result["receipt"] = receipt;
			Answers.Send(handler, result);
			return true;
		}

		public static bool Finish(Parameter arg, out Error error)
		{
			error = null;
			return true;
		}
	}
}
