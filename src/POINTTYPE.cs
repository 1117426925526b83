/*
 * Names point kinds, with NONE at 0, then topaz and guild point.
 */
using UnityEngine;

public enum POINTTYPE
{
	NONE,
    TOPAZ,
	GUILDPOINT,
	/// <summary>
	/// Max is 3, one past GUILDPOINT.
	/// </summary>
	Max
}
