// Stand-in for the Hive SDK's C2SModule.Push: notices are accepted and never shown.
namespace C2SModule
{
	public static class Push
	{
		public static bool Register(Parameter arg, out Error error)
		{
			error = null;
			Answers.Send(Api.HIVE_PUSH_REGISTER, new Parameter());
			return true;
		}

		public static bool Unregister(Parameter arg, out Error error)
		{
			error = null;
			Answers.Send(Api.HIVE_PUSH_UNREGISTER, new Parameter());
			return true;
		}

		static readonly string[] DescriptionKeys = { "usePush", "sound", "vibrate", "operationGCM", "operationLocal", "useNotice", "useNight" };

		/// <summary>Answers the settings as they were asked.</summary>
		public static bool Description(Parameter arg, out Error error, CompletionHandler handler)
		{
			error = null;
			Parameter result = new Parameter();
			foreach (string key in DescriptionKeys)
			{
				if (arg.ContainsKey(key))
					result[key] = arg[key];
			}
			Answers.Send(handler, result);
			return true;
		}
	}
}
