// Stand-in for the Hive SDK's C2SModule.DataInfo (only named by a using alias; no member is used).
namespace C2SModule
{
	public class DataInfo
	{
	}
}
