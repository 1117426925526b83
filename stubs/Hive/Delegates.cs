// Stand-in for the Hive SDK's C2SModule answer delegates: per-call CompletionHandler and the common ResultDelegate.
namespace C2SModule
{
	public delegate void CompletionHandler(Parameter arg, Error error);

	public delegate void ResultDelegate(Api api, Parameter arg, Error error);
}
