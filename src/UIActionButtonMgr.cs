/*
 * Turns raw finger touches into messages (OnTouch, OnHold, OnRelease, OnHoldRelease, OnSwipeUp,
 * OnSwipeDown) sent to the UI object under each finger, but only while the in-game player can act.
 * Update checks game and player state, then updateTouch hands each touch to a handler chosen by
 * its phase. Per-finger state lives in a fixed array of TouchInfo records indexed by fingerId,
 * created once in Start. Began resets a record, Stationary and Moved promote it to Hold or a
 * swipe, and Ended or Canceled sends the matching release and clears it.
 */
using UnityEngine;

public class UIActionButtonMgr : MonoBehaviour 
{
	public UIActionButton ButtonStrongAttack;
	public UIActionButton ButtonSpecialSkill1;
	public UIActionButton ButtonSpecialSkill2;
	public UIActionButton ButtonSwipeUp;
	public UIActionButton ButtonSwipeDown;
	public UIActionButton ButtonDashSkill;

	private bool _strongButtonHold = false;
	private float _pushTime = 0.0f;
	/// <summary>
	/// Seconds a finger must stay stationary over a UI hit before OnHold is sent.
	/// </summary>
	public float  HoldTime = 0.1f;
	/// <summary>
	/// Touches whose fingerId is 10 or higher are skipped in updateTouch, so every handled id is a
	/// valid index into _touchInfos.
	/// </summary>
	private const int FINGERCOUNT = 10;
	
	/// <summary>
	/// One record per finger id, kept across frames; every handler reads and writes only the slot
	/// for its touch's fingerId.
	/// </summary>
	private TouchInfo [] _touchInfos = new TouchInfo[FINGERCOUNT];
	
	private Vector3 _touchPos = Vector3.zero;
	/// <summary>
	/// Swipe thresholds are 5% of screen height and width; for example, on a 1080-pixel-high screen
	/// a vertical swipe needs more than 54 pixels of travel.
	/// </summary>
	private float	_vertSwipeTerm = Screen.height * 0.05f;
	private float	_horiSwipeTerm = Screen.width * 0.05f;
	
	//================================================================================//
	//	내부 호출 함수
	//================================================================================//
	
	// Use this for initialization
	private void Start () 
	{
		// Slots must exist before updateTouch runs, because the handlers use them without null
		// checks.
		initTouch();
	}
	
	// 터치 처리
	private void Update () 
	{
		//현재 게임이 플레이 중이지 않거나 퍼즈중이거나 쉴때
		if( !InGameMain.Inst.IsGameStart || InGameMain.Inst.IsPaused || InGameMain.Inst.IsLull )
			return;
		
		// 플레이어가 DIE Status면 동작 안함
		if(InGameMain.Inst.GamePlayer.IsDead())
		{
			return;
		}
		
		// 부활 상태 이면 처리 하지 않기
		if (GlobalFunction.IsStatus(InGameMain.Inst.GamePlayer.CurStatus, STATUS.SPAWN))
		{
			return;
		}
		
		// 러쉬 하는중 일때는 무시한다.(무장 해제, 셀프 슬라인트)
		if (GlobalFunction.IsStatus(InGameMain.Inst.GamePlayer.CurStatus, STATUS.RUSH))
		{
			return;
		}
		
		// Character face vanish, meet smoke, stun medusa, stun face, stun electric, spawn effect check
		if (GlobalFunction.IsInCCStatus(InGameMain.Inst.GamePlayer.CurStatus))
		{
			return;
		}
		
		// Reached only when the game is started, unpaused and not in a lull, and the player is
		// alive, not spawning, not rushing and not under crowd control; otherwise that frame's
		// touch phases are never handled.
		updateTouch();
	}
		
	private void initTouch()
	{
		for(int i = 0; i < _touchInfos.Length; ++i)
		{
			_touchInfos[i] = new TouchInfo();
		}
	}

	private void updateTouch()
	{
		// Unity reports one phase per touch per frame, so a single press passes through several
		// handlers across frames.
		for(int i = 0; i < Input.touches.Length; ++i)
		{
			Touch touch = Input.touches[i];
			if(touch.fingerId >= _touchInfos.Length)
			{
				continue;
			}
			
			switch(touch.phase)
			{
			case TouchPhase.Began:
				touchBegan(touch);
				break;
			case TouchPhase.Stationary:
				touchStationary(touch);
				break;
			case TouchPhase.Moved:
				touchMove(touch);
				break;
			case TouchPhase.Ended:
				touchEnded(touch);
				break;
			case TouchPhase.Canceled:
				touchCanceled(touch);
				break;
			default:
				break;
			}
		}
	}
	
	/// <summary>
	/// Resets the slot, then raycasts the UI at the touch point; on a hit the hovered object
	/// becomes the pressed object and gets OnTouch with the tap count. With no hit the slot stays
	/// None, so the swipe checks in touchMove ignore this finger.
	/// </summary>
	private void touchBegan(Touch touch)
	{
		//Touch 초기화
		_touchInfos[touch.fingerId].FingerStartTime = Time.time;
		_touchInfos[touch.fingerId].FingerStartPos = touch.position;
		_touchInfos[touch.fingerId].FingerEvent = TouchInfo.FINGER_EVENT.None;
		_touchInfos[touch.fingerId].UIPressedObject = null;
		
		// _touchPos is shared by all handlers as the raycast input; only x and y are written, so z
		// stays 0.
		_touchPos.x = touch.position.x;
		_touchPos.y = touch.position.y;
		
		//UIRaycast 발동 했는데 무언가 맞았을때.
		if( UICamera.Raycast( _touchPos ) == true)
		{
			_touchInfos[touch.fingerId].FingerEvent = TouchInfo.FINGER_EVENT.Touch;
			_touchInfos[touch.fingerId].UIPressedObject = UICamera.hoveredObject;
			
			_touchInfos[touch.fingerId].UIPressedObject.SendMessage("OnTouch", touch.tapCount, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Each stationary frame over a UI hit, once HoldTime has passed since the start time, marks
	/// the slot Hold, points it at the object now under the finger and sends OnHold again. Example:
	/// HoldTime 0.1 and a press at 2.00 s, a frame at 2.05 s sends nothing and frames from 2.10 s
	/// on send OnHold.
	/// </summary>
	private void touchStationary(Touch touch)
	{
		//Stationary  인데 Stationary 가 아닐수 있다.  -_-+++++;
		_touchPos.x = touch.position.x;
		_touchPos.y = touch.position.y;
		
		if( UICamera.Raycast( _touchPos ) == true )
		{
			if(Time.time - _touchInfos[touch.fingerId].FingerStartTime >= HoldTime)
			{
				_touchInfos[touch.fingerId].FingerEvent = TouchInfo.FINGER_EVENT.Hold;
				_touchInfos[touch.fingerId].UIPressedObject = UICamera.hoveredObject;
				
				_touchInfos[touch.fingerId].UIPressedObject.SendMessage("OnHold", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	/// <summary>
	/// If the finger slides onto a different UI object, the old one gets OnHoldRelease or OnRelease
	/// and the slot restarts as a fresh Touch on the new object, with new start time and position.
	/// Otherwise the move is tested as a swipe.
	/// </summary>
	private void touchMove(Touch touch)
	{
		_touchPos.x = touch.position.x;
		_touchPos.y = touch.position.y;

		if( UICamera.Raycast( _touchPos ) == true &&
		    _touchInfos[touch.fingerId].UIPressedObject != null && 
		    _touchInfos[touch.fingerId].UIPressedObject != UICamera.hoveredObject)
		{
			//드래그 중인 객체 떼기
			if(_touchInfos[touch.fingerId].FingerEvent == TouchInfo.FINGER_EVENT.Hold)
			{
				//Hold도 계산해줘야 한다.
				_touchInfos[touch.fingerId].UIPressedObject.SendMessage("OnHoldRelease", SendMessageOptions.DontRequireReceiver);
			}
			else 
			{
				_touchInfos[touch.fingerId].UIPressedObject.SendMessage("OnRelease", SendMessageOptions.DontRequireReceiver);
			}
		
			_touchInfos[touch.fingerId].FingerStartTime = Time.time;
			_touchInfos[touch.fingerId].FingerStartPos = touch.position;
			_touchInfos[touch.fingerId].FingerEvent = TouchInfo.FINGER_EVENT.Touch;
			_touchInfos[touch.fingerId].UIPressedObject = UICamera.hoveredObject;
			
			if(_touchInfos[touch.fingerId].UIPressedObject != null)
			{
				_touchInfos[touch.fingerId].UIPressedObject.SendMessage("OnTouch", 0, SendMessageOptions.DontRequireReceiver);
				
			}
		}
		else 
		{
			//Swipe 감지 (1초 안에)
			if(_touchInfos[touch.fingerId].FingerEvent == TouchInfo.FINGER_EVENT.Touch &&
			   Time.time - _touchInfos[touch.fingerId].FingerStartTime <= 1.0f )
			{
				// 위나 아래로의 이동이다.
				if(Mathf.Abs(touch.position.x - _touchInfos[touch.fingerId].FingerStartPos.x)  < _horiSwipeTerm)
				{
					// Horizontal drift under _horiSwipeTerm makes this a vertical candidate;
					// screen y grows upward, so positive swipeY is up. Because the event leaves
					// Touch once set, a swipe fires only once until the slot is reset.
					float swipeY = touch.position.y - _touchInfos[touch.fingerId].FingerStartPos.y;
					
					if(swipeY > _vertSwipeTerm )
					{
						_touchInfos[touch.fingerId].FingerEvent  = TouchInfo.FINGER_EVENT.SwipeUp;
						if(_touchInfos[touch.fingerId].UIPressedObject != null)
						{
							_touchInfos[touch.fingerId].UIPressedObject.SendMessage("OnSwipeUp", SendMessageOptions.DontRequireReceiver);
						}
					}
					else if(swipeY < -_vertSwipeTerm )
					{
						_touchInfos[touch.fingerId].FingerEvent  = TouchInfo.FINGER_EVENT.SwipeDown;
						if(_touchInfos[touch.fingerId].UIPressedObject != null)
						{
							_touchInfos[touch.fingerId].UIPressedObject.SendMessage("OnSwipeDown", SendMessageOptions.DontRequireReceiver);
						}
					}
				}
				else if(Mathf.Abs(touch.position.y - _touchInfos[touch.fingerId].FingerStartPos.y)  < _vertSwipeTerm)
				{
					// Left and right swipes only change the slot's event; no message is sent for
					// them.
					float horiSwipeX = touch.position.x - _touchInfos[touch.fingerId].FingerStartPos.x;
					
					if(horiSwipeX < -_horiSwipeTerm )
					{
						_touchInfos[touch.fingerId].FingerEvent  = TouchInfo.FINGER_EVENT.SwipeLeft;
					}
					else if(horiSwipeX > _horiSwipeTerm )
					{
						_touchInfos[touch.fingerId].FingerEvent  = TouchInfo.FINGER_EVENT.SwipeRight;
					}
				}
				
			}

		}
	}
	
	/// <summary>
	/// A held object gets OnHoldRelease and a touched one OnRelease; after a swipe neither is sent.
	/// The event is reset to None even when no object was pressed, so the next press starts clean.
	/// </summary>
	private void touchEnded(Touch touch)
	{
		if( _touchInfos[touch.fingerId].UIPressedObject != null)
		{
			//드래그 중인 객체 떼기
			if(_touchInfos[touch.fingerId].FingerEvent == TouchInfo.FINGER_EVENT.Hold)
			{
				_touchInfos[touch.fingerId].UIPressedObject.SendMessage("OnHoldRelease", SendMessageOptions.DontRequireReceiver);
			}
			else if(_touchInfos[touch.fingerId].FingerEvent == TouchInfo.FINGER_EVENT.Touch)
			{
				_touchInfos[touch.fingerId].UIPressedObject.SendMessage("OnRelease", SendMessageOptions.DontRequireReceiver);
			}
			
			_touchInfos[touch.fingerId].FingerEvent = TouchInfo.FINGER_EVENT.None;
			_touchInfos[touch.fingerId].UIPressedObject = null;
		}
		
		//Swipe 인식 초기화.
		_touchInfos[touch.fingerId].FingerEvent = TouchInfo.FINGER_EVENT.None;
	}
	
	/// <summary>
	/// Same release handling as touchEnded, for touches the system aborts.
	/// </summary>
	private void touchCanceled(Touch touch)
	{
		if( _touchInfos[touch.fingerId].UIPressedObject != null)
		{
			//드래그 중인 객체 떼기
			if(_touchInfos[touch.fingerId].FingerEvent == TouchInfo.FINGER_EVENT.Hold)
			{
				_touchInfos[touch.fingerId].UIPressedObject.SendMessage("OnHoldRelease", SendMessageOptions.DontRequireReceiver);
			}
			else if(_touchInfos[touch.fingerId].FingerEvent == TouchInfo.FINGER_EVENT.Touch)
			{
				_touchInfos[touch.fingerId].UIPressedObject.SendMessage("OnRelease", SendMessageOptions.DontRequireReceiver);
			}
			
			_touchInfos[touch.fingerId].FingerEvent = TouchInfo.FINGER_EVENT.None;
			_touchInfos[touch.fingerId].UIPressedObject = null;
		}

		//Swipe 인식 초기화.
		_touchInfos[touch.fingerId].FingerEvent = TouchInfo.FINGER_EVENT.None;
	}
}

/// <summary>
/// Per-finger record; FingerStartTime and FingerStartPos anchor the hold and swipe measurements,
/// and UIPressedObject is the target of every message.
/// </summary>
public class TouchInfo
{
	public enum FINGER_EVENT
	{
		None,		// 아무 상태 아님
		Touch,		// 누림
		Hold,		// 계속 누르고 있는 중
		SwipeUp,	// 위로 밀어 넘김
		SwipeDown,	// 아래로 밀어 넘김
		SwipeLeft,	// 왼쪽으로 밀어 넘김
		SwipeRight,	// 오른쪽으로 밀어 넘김
		Jump,		// 뛰어야해
		Max,
	};

	public float FingerStartTime = 0.0f;
	public Vector2 FingerStartPos = Vector2.zero;
	public FINGER_EVENT FingerEvent = FINGER_EVENT.None;
	public GameObject	UIPressedObject = null;
}
