/*
 * Maps skill object types to prefab components in a ScriptableObject asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkillObjectCollection : ScriptableObject
{
	[Serializable]
	public struct SkillObjectCollectionData
	{
		public SKILLOBJECTTYPE Type;

		public BaseSkillObject SkillObj;
	}

	public List<SkillObjectCollectionData> SkillObjectList;

	public BaseSkillObject GetSkillObject(SKILLOBJECTTYPE type)
	{
		// List.Find returns a default struct when no entry matches, so a missing type yields a
		// null SkillObj rather than an exception.
		return SkillObjectList.Find((SkillObjectCollectionData item) => item.Type == type).SkillObj;
	}
}
