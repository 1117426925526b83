// Stand-in for the Hive SDK's answer channel: hands results to the common delegate and to per-call handlers.
namespace C2SModule
{
	/// <summary>
	/// Answers are delivered synchronously, inside the call that asked for them, before it returns.
	/// </summary>
	internal static class Answers
	{
		internal static ResultDelegate Common;

		internal static void Send(Api api, Parameter arg, Error error = null)
		{
			if (Common != null)
				Common(api, arg, error);
		}

		internal static void Send(CompletionHandler handler, Parameter arg, Error error = null)
		{
			if (handler != null)
				handler(arg, error);
		}
	}
}
