/*
 * Album popup listing set equipment by character class and star grade. Init hooks the global
 * UICamera press and drag events, splits the album set list into three per-class lists, takes the
 * active character's class and builds the list for the current grade. Grade and class toggles
 * change those two filters and call InitSetListByCharClass. It gathers the matching sets in
 * reverse order and hands their count to the recycle panel, which calls delegate_InitSet for each
 * row index. A press reaches the panel only when the pressed object lies under it, while every
 * drag does.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIPopupAlbum : BasePopup
{
	public enum PAGE_INDEX
	{
		ANIMATION,
	}

#pragma warning disable 649
	[SerializeField] UIDraggableRecyclePanel _dragPanelSetEquipList;
	[SerializeField] UIToggle[] _charToggle;
#pragma warning restore 649
	/// <summary>
	/// Rebuilt on each Init with exactly the keys LAMBAST, PHAEDRA and REAPER.
	/// </summary>
	Dictionary<CHARACTERCLASS, List<SetData>> _setEquipPerClassDic;

	/// <summary>
	/// Rows the panel asks for by index; its Count is what the panel was given, so the two must
	/// stay in step.
	/// </summary>
	List<SetData> _selectSetEquipList;
	
	/// <summary>
	/// Default only; Init overwrites it with the active character's class.
	/// </summary>
	CHARACTERCLASS _selectedCharClass = CHARACTERCLASS.LAMBAST;
	
	/// <summary>
	/// Star grade filter compared with SetData.StarGrade; the list opens at 7.
	/// </summary>
	byte _setlectGrade = 7;
	
	void OnDestroy()
	{
		UICamera.onPress -= onPressEvent;
		UICamera.onDrag -= onDragEvent;
	}
	
	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		
		try
		{
			// These are global NGUI camera events and must be removed. OnClick_Exit, OnDestroy and
			// a failed Init remove them.
			UICamera.onPress -= onPressEvent;
			UICamera.onDrag -= onDragEvent;
			UICamera.onPress += onPressEvent;
			UICamera.onDrag += onDragEvent;
		
			// paramList[0] must be a boxed int, or the cast throws and Init fails.
			int mountID = (int)paramList[0];
		
			List<SetData> setEqpList = Singleton<DataMgr>.Inst.GetAlbumSetDataList();
		
			// Clearing before the three Adds keeps Dictionary.Add from throwing on duplicate keys
			// when Init runs again.
			if(_setEquipPerClassDic == null)
				_setEquipPerClassDic = new Dictionary<CHARACTERCLASS, List<SetData>>();
			else
				_setEquipPerClassDic.Clear();
		
			_setEquipPerClassDic.Add(CHARACTERCLASS.LAMBAST, new List<SetData>());
			_setEquipPerClassDic.Add(CHARACTERCLASS.PHAEDRA, new List<SetData>());
			_setEquipPerClassDic.Add(CHARACTERCLASS.REAPER, new List<SetData>());
		
			///< 데이터를 클래스별로 구분
			for(int i = 0; i < setEqpList.Count; ++i)
			{
				// Sets of any other class are not kept.
				switch(setEqpList[i].CharacterClass)
				{
				case CHARACTERCLASS.LAMBAST :
					_setEquipPerClassDic[CHARACTERCLASS.LAMBAST].Add(setEqpList[i]);
					break;
				case CHARACTERCLASS.PHAEDRA :
					_setEquipPerClassDic[CHARACTERCLASS.PHAEDRA].Add(setEqpList[i]);
					break;
				case CHARACTERCLASS.REAPER :
					_setEquipPerClassDic[CHARACTERCLASS.REAPER].Add(setEqpList[i]);
					break;
				}
			}
		
			_selectedCharClass = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass;
		
			InitSetListByCharClass(_setlectGrade);

			return true;
		}
		catch(Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
			UICamera.onPress -= onPressEvent;
			UICamera.onDrag -= onDragEvent;
			return false;
		}
	}
	
	public override void OnClick_Exit()
	{
		// Unhooks the global events before closing and tells the UICityMenu page to refresh its
		// character.
		UICamera.onPress -= onPressEvent;
		UICamera.onDrag -= onDragEvent;
		
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityMenu", "onRefreshCharacter", null);
		base.OnClick_Exit();
	}
	
	void onPressEvent(GameObject go, bool state)
	{
		try
		{
			if(go == null) return;
			
			bool isProcess = false;
			// Walks ancestors from the parent up. An icon inside a row matches when it reaches the
			// panel, but pressing the panel object itself does not.
			for(Transform tm = go.transform.parent; tm != null; tm = tm.parent)
			{
				if(tm.gameObject.GetInstanceID() == _dragPanelSetEquipList.gameObject.GetInstanceID())
				{
					isProcess = true;
					break;
				}
			}
			
			if(isProcess)
				_dragPanelSetEquipList.Press(state);
		}
		catch(Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
	}
	
	void onDragEvent(GameObject go, Vector2 delta)
	{
		// Drags go to the panel whatever object is dragged.
		_dragPanelSetEquipList.Drag();
	}
	
	public void InitSetListByCharClass(byte grade)
	{
		try
		{
			_dragPanelSetEquipList.RemoveAll();
		
			// A class with no entry leaves the panel empty, since RemoveAll already ran.
			if(!_setEquipPerClassDic.ContainsKey(_selectedCharClass)) return;
		
			if(_selectSetEquipList != null)
				_selectSetEquipList.Clear();
			else
				_selectSetEquipList = new List<SetData>(); 
		
			///< 선택한 클래스에 해당하는 정보를 세트한다.
			for(int i = 0 ; i < _setEquipPerClassDic[_selectedCharClass].Count; ++i)
			{
				// Filtering reads _setlectGrade, e.g. at grade 5 only sets with StarGrade 5 are
				// kept.
				if(_setEquipPerClassDic[_selectedCharClass][i].StarGrade == _setlectGrade)
					_selectSetEquipList.Add(_setEquipPerClassDic[_selectedCharClass][i]);
			}
		
			// Rows show the sets in reverse data order.
			_selectSetEquipList.Reverse();
		
			_dragPanelSetEquipList.Init(_selectSetEquipList.Count, delegate_InitSet);
		
			///< 선택한 캐릭터에 맞는 토글을 활성화
			switch(_selectedCharClass)
			{
			case CHARACTERCLASS.LAMBAST:
				_charToggle[0].value = true;
				_charToggle[1].value = false;
				_charToggle[2].value = false;
				break;
			case CHARACTERCLASS.PHAEDRA:
				_charToggle[0].value = false;
				_charToggle[1].value = true;
				_charToggle[2].value = false;
				break;
			case CHARACTERCLASS.REAPER:
				_charToggle[0].value = false;
				_charToggle[1].value = false;
				_charToggle[2].value = true;
				break;
			}
		}
		catch(Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
	}
	
	/// <summary>
	/// 장비 초기화
	/// </summary>
	void delegate_InitSet(UIListItem item, int index)
	{
		try
		{
			// Hidden first, so a row without the component or with a failed Init stays hidden.
			item.Target.SetActive(false);
		
			UIScrollAlbumEquipList ctrl = item.Target.GetComponent<UIScrollAlbumEquipList>();
			if(ctrl == null) return;
		
			if(!ctrl.Init(_selectSetEquipList[index])) return;
		
			item.Target.SetActive(true);
		}
		catch(Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	///
	///	세트 리스트 토글들
	///
	public void OnClick_Toggle_2Star()
	{
		// Each grade toggle stores its grade and rebuilds the list, even when the grade is
		// unchanged.
		_setlectGrade = 2;
		InitSetListByCharClass(_setlectGrade);
	}
	
	public void OnClick_Toggle_3Star()
	{
		_setlectGrade = 3;
		InitSetListByCharClass(_setlectGrade);
	}
	
	public void OnClick_Toggle_4Star()
	{
		_setlectGrade = 4;
		InitSetListByCharClass(_setlectGrade);
	}
	
	public void OnClick_Toggle_5Star()
	{
		_setlectGrade = 5;
		InitSetListByCharClass(_setlectGrade);
	}
	
	public void OnClick_Toggle_6Star()
	{
		_setlectGrade = 6;
		InitSetListByCharClass(_setlectGrade);
	}
	
	public void OnClick_Toggle_7Star()
	{
		_setlectGrade = 7;
		InitSetListByCharClass(_setlectGrade);
	}
	
	///
	///	캐릭터 클래스 필터 토글 
	///
	public void OnClick_ToggleLambast()
	{
		// Unlike the grade toggles, class toggles skip the rebuild when the class is already
		// selected.
		if(_selectedCharClass == CHARACTERCLASS.LAMBAST) return;
		
		_selectedCharClass = CHARACTERCLASS.LAMBAST;
		InitSetListByCharClass(_setlectGrade);
	}
	
	public void OnClick_TogglePhaedra()
	{
		if(_selectedCharClass == CHARACTERCLASS.PHAEDRA) return;
		
		_selectedCharClass = CHARACTERCLASS.PHAEDRA;
		InitSetListByCharClass(_setlectGrade);
	}
	
	public void OnClick_ToggleReaper()
	{
		if(_selectedCharClass == CHARACTERCLASS.REAPER) return;
		
		_selectedCharClass = CHARACTERCLASS.REAPER;
		InitSetListByCharClass(_setlectGrade);
	}
}
