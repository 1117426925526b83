// Stand-in for the Hive SDK's C2SModule.Tracker: events are accepted and sent nowhere.
namespace C2SModule
{
	public static class Tracker
	{
		public static bool SendEvent(Parameter arg, out Error error)
		{
			error = null;
			Answers.Send(Api.HIVE_TRACKER_SEND_EVENT, new Parameter());
			return true;
		}
	}
}
