/*
 * Singleton holding three lists of UI pages, popups and child popups, looked up by class name.
 * Initialize gives all three the same parent transform and Finalize tears them down. Each lookup
 * returns null, or false for IsShowPopup, if its list is missing.
 */
using UnityEngine;

public class UIWndMgr : MonoBehaviourSingleton<UIWndMgr>
{	
	private Transform _rootPage		= null;
	private Transform _rootPopup	= null;

	private UIBasePageList _pageHashTable = new UIBasePageList();
	private UIBasePopupList _popupHashTable = new UIBasePopupList();
	private UIBaseChildPopupList _childPopupHashTable = new UIBaseChildPopupList();

	//================================================================================//
	//	생성 / 파괴
	//================================================================================//
	
	public void Finalize()
	{
		// Each list is finalized on its own; the fields are not nulled here.
		if (_pageHashTable != null)
		{
			_pageHashTable.Finalize();
		}
		
		if (_popupHashTable != null)
		{
			_popupHashTable.Finalize();
		}
		
		if (_childPopupHashTable != null)
		{
			_childPopupHashTable.Finalize();
		}
	}

	public void Initialize( Transform parent )
	{
		_pageHashTable.Init(parent);
		_popupHashTable.Init(parent);
		_childPopupHashTable.Init(parent);		
	}

	//================================================================================//
	//	Page - 외부 호출 함수
	//================================================================================//
	
	public BasePage GetBasePage(string pageClassName)
	{
		if( _pageHashTable == null )
		{
			return null;
		}
		
		return _pageHashTable.GetBasePage(pageClassName);
	}

	//================================================================================//
	//	Popup - 외부 호출 함수
	//================================================================================//
	
	public BasePopup GetBasePopup(string popupClassName)
	{
		if( _popupHashTable == null )
		{
			return null;
		}
		
		return _popupHashTable.GetBasePopup(popupClassName);
	}
	
	//================================================================================//
	//	ChildPopup - 외부 호출 함수
	//================================================================================//
	
	public BasePopup GetBaseChildPopup(string popupClassName)
	{
		if( _childPopupHashTable == null )
		{
			return null;
		}
		
		// Child popups share the BasePopup type, so the same GetBasePopup lookup serves their
		// list.
		return _childPopupHashTable.GetBasePopup(popupClassName);
	}

	//================================================================================//
	//	UIWndMgr - 외부 호출 함수
	//================================================================================//
	
	// 열린 팝업 목록에 특정 팝업이 열려 있는지 확인하는 함수
	public bool IsShowPopup(string popupClassName)
	{
		if( _popupHashTable == null )
		{
			return false;
		}
		
		// Checks only the popup list; child popups are not consulted.
		return _popupHashTable.IsShow(popupClassName);
	}
}
