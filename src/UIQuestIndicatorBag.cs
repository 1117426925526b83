/*
 * Groups the quest markers that share one spot. A single marker is shown as it is. Several markers
 * are stacked diagonally with falling depth, and the bag's own collider, sized to their combined
 * widget bounds, takes the click. Clicking spreads them into a row with their own colliders on,
 * and a marker click or a field-map drag start folds them back into the stack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIQuestIndicatorBag : MonoBehaviour
{
	[SerializeField]private UISprite _sprArrow;
	
	List<UIQuestIndicator> _listQuestIndicator = null;
	Transform _transform = null;
	BoxCollider _boxCollider = null;
	bool _isSpread = false;

	/// <summary>
	/// The collider starts disabled so that a single marker receives clicks itself; it is turned on
	/// only once a second marker joins.
	/// </summary>
	public void Add(SpotInfo_Client fieldmapspot, QuestInfo_Client questInfoClient, int targetStageID, UISpot uiSpot, UISpotMgr uiSpotMgr)
	{

		// 다른 데이타가 참조할 수 있기 때문에 미리 참조를 준비한다.
		if(_transform == null)
			_transform = transform;
		if (_boxCollider == null)
		{
			_boxCollider = GetComponent<BoxCollider>();
			_boxCollider.enabled = false;
		}
		
		gameObject.SetActive(true);
		_sprArrow.gameObject.SetActive(true);

		// 리스트 사용
		if (_listQuestIndicator == null)
			_listQuestIndicator = new List<UIQuestIndicator>();
		
		// 커넥터는 항상 가운데에
		// 기존연결이 있다면 부채꼴로 표시
		// 처음 연결은 그대로 표시
		UIQuestIndicator ui = ResourceMgr.Inst.LoadQuestIndicatorInFieldMap(transform);
		ui.Init(fieldmapspot, questInfoClient, targetStageID, uiSpot, uiSpotMgr);
        ui.SetReceiver(this.gameObject);
        _listQuestIndicator.Add(ui);

		// Turning the new marker off and on again runs its OnDisable and OnEnable handlers after
		// Init.
		ui.gameObject.SetActive(false);
		ui.gameObject.SetActive(true);

        if(_listQuestIndicator.Count > 1)
        {
			// 콜라이더를 늘린다.
			_boxCollider.enabled = true;
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(_transform);
			_boxCollider.size = b.size;

			refreshPosition();
        }
        else
        {
            // 맵 드래그 이벤트에 등록
            DefaultDelegate onDragStarted = onDragStartedFieldMap;
            // The drag handler is registered when the first marker of the bag is added.
            LobbyMgr.Inst.SendMessageToPage("UIFieldMapMenu", "addDragStartedToEvent", onDragStarted);
        }
    }

    public void Clear()
    {
		_isSpread = false;
		_sprArrow.gameObject.SetActive(false);
		if (_listQuestIndicator == null)
			return;

		for(int i=0; i<_listQuestIndicator.Count; ++i)
			_listQuestIndicator[i].Clear();
		_listQuestIndicator.Clear();
		
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Called by name through SendMessage from a marker's OnClick, and also from
	/// onDragStartedFieldMap.
	/// </summary>
	void refreshUI()
	{
		// 리스트가 빈다면 어둡게 처리, 꺼지는게 아니라 커넥터는 계속 존재함
		if(!refreshPosition())
			return;

        _isSpread = false;

        // 콜라이더를 늘린다.
        _boxCollider.enabled = true;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(_transform);
		_boxCollider.size = b.size;
	}

	// 넓게 펼쳐진 형태를 항상 꼭잘짜리 탑으로 만든다.
	bool refreshPosition()
	{
        // A lone marker keeps its own position and depth.
        if (_listQuestIndicator.Count <= 1)
	        return false;

		// 현재위치에서 왼쪽대각선 u형태로 위치를 변경해준다.
		Vector3 posNext = Vector3.zero;
		for(int i=0; i<_listQuestIndicator.Count; ++i)
		{
			// 우선 콜라이더를 끈다.
			_listQuestIndicator[i].EnableCollider(false);

			_listQuestIndicator[i].SetDefaultDepth();
			// Example: marker 2 is reset to its default depths, lowered by 13 and placed at (-20,
			// 20), so each later marker sits behind the previous one and up to its left.
			_listQuestIndicator[i].SetSubDepth(i * 5 + 3);

			posNext.x = -i * 10;
			posNext.y = i * 10;
			
			_listQuestIndicator[i].transform.localPosition = posNext;
        }

        return true;
	}

	// 자동으로 펼쳐달라고 알림
	public void OnClick()
	{
		// 펼쳐진 상태가 아니라면 펼친다.
		if(!_isSpread)
		{
			// Markers are spaced 100 units apart and centred on the bag: with three, x is 100, 0
			// and -100, and y is reset to 0. Each one is raised by 10 depth and gets its collider
			// back so it can be clicked on its own.
			float blindness = 100.0f;
			float startX = 0.5f * blindness;
			float spreadX = startX * (_listQuestIndicator.Count-1);
			Vector3 pos = Vector3.zero;

			// 대각선 꼭짓점으로 이동
			for(int i=0; i<_listQuestIndicator.Count; ++i)
			{
				if (_listQuestIndicator[i] == null)
					continue;
				
				pos.x = spreadX - blindness * i;

				_listQuestIndicator[i].transform.localPosition = pos;
                _listQuestIndicator[i].SetSubDepth(-10);

                _listQuestIndicator[i].EnableCollider(true);
            }

            _isSpread = true;
		}
	}

	void onDragStartedFieldMap()
	{
        if (_isSpread)
        {
            _isSpread = false;
            refreshUI();
        }	            
    }
}
