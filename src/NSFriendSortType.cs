/*
 * Sort-order popup for the friend list. Init fills it with eight localized entries, each carrying
 * a SORT_TYPE as its data, and GetCurSortType turns the selected entry back into that SORT_TYPE.
 */
using UnityEngine;

// 친구 목록 출력용 정렬 설정 컴포넌트
public class NSFriendSortType : NSSortPopupList
{
	public SORT_TYPE DefaultSortType = SORT_TYPE.MetaInfo_Ascending;

	public void Init(int startIndex, SORT_TYPE defaultSortType)
    {
        Clear();

        AddItem(Singleton<DataMgr>.Inst.GetStringNameData(120004), (object)SORT_TYPE.Attack_Ascending);
        AddItem(Singleton<DataMgr>.Inst.GetStringNameData(120005), (object)SORT_TYPE.Attack_Descending);
        AddItem(Singleton<DataMgr>.Inst.GetStringNameData(120006), (object)SORT_TYPE.Armor_Ascending);
        AddItem(Singleton<DataMgr>.Inst.GetStringNameData(120007), (object)SORT_TYPE.Armor_Descending);
        AddItem(Singleton<DataMgr>.Inst.GetStringNameData(120008), (object)SORT_TYPE.Level_Ascending);
        AddItem(Singleton<DataMgr>.Inst.GetStringNameData(120009), (object)SORT_TYPE.Level_Descending);
		AddItem(Singleton<DataMgr>.Inst.GetStringNameData(120010), (object)SORT_TYPE.Connection_Ascending);
		AddItem(Singleton<DataMgr>.Inst.GetStringNameData(120011), (object)SORT_TYPE.Connection_Descending);

		// startIndex counts entries in the order added; for example, 2 selects Armor_Ascending. It
		// is not checked against the eight entries.
		CurIndex = startIndex;
		DefaultSortType = defaultSortType;
    }

	public SORT_TYPE GetCurSortType()
	{
		// With no items, DefaultSortType is returned instead of indexing itemData. The field
		// starts as MetaInfo_Ascending, which is not one of the listed entries, and Init
		// overwrites it.
		if(itemData.Count <= 0)
			return DefaultSortType;
		
		return (SORT_TYPE)((int)itemData[CurIndex]);
	}
}
