/*
 * Sort-order popup for item lists. Init stores a change callback and adds six localized entries
 * tagged with SORT_TYPE values. When the popup reports a change, OnChangeSortType records the
 * chosen type in the inherited _curSortType, which CurSortType exposes, and passes it to the
 * callback.
 */
using UnityEngine;

public class NSItemSortType : NSSortPopupList
{
	private DelegatePopupListChange _fnChange = null;

    public override void Init(int startIndex, DelegatePopupListChange fnChange)
    {
		_fnChange = fnChange;
        Clear();

		AddItem(Singleton<DataMgr>.Inst.GetStringNameData(120004),   (object)SORT_TYPE.StarGrade_Ascending);
		AddItem(Singleton<DataMgr>.Inst.GetStringNameData(120005),   (object)SORT_TYPE.StarGrade_Descending);
		AddItem(Singleton<DataMgr>.Inst.GetStringNameData(120006),            (object)SORT_TYPE.Level_Ascending);
		AddItem(Singleton<DataMgr>.Inst.GetStringNameData(120007),            (object)SORT_TYPE.Level_Descending);
		AddItem(Singleton<DataMgr>.Inst.GetStringNameData(120008),       (object)SORT_TYPE.MetaInfo_Ascending);
		AddItem(Singleton<DataMgr>.Inst.GetStringNameData(120009),      (object)SORT_TYPE.MetaInfo_Descending);

		CurIndex = startIndex;
    }

    /// <summary>
    /// Acts only when Init was given a callback and UIPopupList.current is set. The popup's data is
    /// the boxed SORT_TYPE stored by AddItem, unboxed through int.
    /// </summary>
    public void OnChangeSortType()
    {
		if(_fnChange != null)
        if((bool)UIPopupList.current)
        {
			_curSortType = (SORT_TYPE)((int)UIPopupList.current.data);

			_fnChange((SORT_TYPE)((int)UIPopupList.current.data));
        }
    }
}
