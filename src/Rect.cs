namespace VELDANIX
{
	/// <summary>
	/// Area type of MonsterMgr.FindTargetInBox; no member of it is read.
	/// </summary>
	public class Rect
	{
	}
}
