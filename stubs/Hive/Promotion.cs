// Stand-in for the Hive SDK's C2SModule.Promotion: banners and offerwall show nothing.
namespace C2SModule
{
	public static class Promotion
	{
		/// <summary>The state answered when no offerwall is offered.</summary>
		public const int OfferwallNotOffered = -15;

		public static bool Show(Parameter arg, out Error error)
		{
			error = null;
			return true;
		}

		public static int GetOfferwallState()
		{
			return OfferwallNotOffered;
		}
	}
}
