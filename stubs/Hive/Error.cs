// Stand-in for the Hive SDK's C2SModule.Error: the code and message of a refused request.
namespace C2SModule
{
	public class Error
	{
		public enum Code
		{
			NONE = 0,
			INVALID_PARAMETER = -1,
			NOT_SUPPORTED = -2,
			NOT_PAID = -3,
		}

		public Code code;
		public string message;

		public Error(Code code, string message)
		{
			this.code = code;
			this.message = message;
		}
	}
}
