/*
 * Prewarms a pool of four labels at start, creating each new label and moving it straight to the
 * unused list.
 */
using UnityEngine;

/// Damage of Critical Hit
[AddComponentMenu("SMUtil/NGUI/Damage Text/Critical Damage Text")]
public class CriticalDamageText : NormalDamageText
{
	#region mono
	private void Start()
	{
		MaxTextCount = 4;
		TextInfo ent = null;
		for (int i = 0; i < MaxTextCount; ++i)
		{
			ent = createTextInfo(true);
			deleteTextInfo(ent);
		}
	}
	//End Function
	#endregion mono
}
