using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared item fields. Subclasses read them from their own tables in each table's order.
/// </summary>
public class ItemBaseData
{
	public int					Index;																			// 인덱스
	public int					StringIndex;																	// 스트링
	public ITEMTYPE				ItemType;																		// 아이템 타입
	public string				AtlasName;																		// 리소스 네임
	public string				ResourceName;																	// 외부 리소스
	
	public int					StarLevel																		// 별 레벨		
	{
		// Takes the thousands digit of Index. For example, 1234567 % 10000 is 4567, and dividing
		// by 1000 gives 4.
		get { return Index % 10000 / 1000;}
	}

    public ItemBaseData ()
	{
	}
}
