/*
 * Plays tween events set in the inspector on this object, either one by index or all in list
 * order, then calls a completion delegate. Awake adds the tween component for each event type in
 * use, and each event restarts that tween through the NGUI Begin helpers. Timing rests on each
 * event's duration, not on tween callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ForDev;

public class UISequenceTweenEvent : MonoBehaviour
{
	[SerializeField] private List<EventData>	_listEventData = null;		//! 연출 이벤트 데이터 리스트

	private	TweenPosition			_tweenPosition = null;		//! 이동 연출 컴퍼넌트
	private	TweenRotation			_tweenRotation = null;		//! 회전 연출 컴퍼넌트
	private	TweenScale				_tweenScale = null;			//! 확대/축소 연출 컴퍼넌트
	private	TweenAlpha				_tweenAlpha = null;			//! 투명도 연출 컴퍼넌트

	private	DefaultDelegate			_delegateTweenEnd = null;	//! 연출 종료 완료후 전달받은 델리게이트

	[Serializable]
	public class EventData
	{
		public EventDataType		eventType;		//! 이벤트 타입
		public Vector3				value;			//! 연출 속성 값 (Alpha는 x만 사용)
		public float				duration;		//! 연출 시간
		public AnimationCurve		animationCurve;	//! 연출 형태
	}

	public enum EventDataType
	{
		Position	= 0,	//! 위치 이동
		Rotation	= 1,	//! 회전
		Scale		= 2,	//! 확대/축소
		Alpha		= 3,	//! 투명도
	}

	void Awake()
	{
		// At most one component per type is added, even when several events share a type.
		for (int i = 0; i < _listEventData.Count; ++i) {
			switch (_listEventData[i].eventType) {
			case EventDataType.Position :	if (_tweenPosition == null)	_tweenPosition = gameObject.AddComponent<TweenPosition>();	break;
			case EventDataType.Rotation :	if (_tweenRotation == null)	_tweenRotation = gameObject.AddComponent<TweenRotation>();	break;
			case EventDataType.Scale :		if (_tweenScale == null)	_tweenScale = gameObject.AddComponent<TweenScale>();		break;
			case EventDataType.Alpha :		if (_tweenAlpha == null)	_tweenAlpha = gameObject.AddComponent<TweenAlpha>();		break;
			}
		}
	}

	/// <summary>
	/// 특정 인덱스의 이벤트 연출을 시작한다.
	/// </summary>
	public void Begin(int eventIndex, DefaultDelegate delegateTweenEnd = null)
	{
		if (eventIndex < 0 || eventIndex >= _listEventData.Count)
			return;

		runCurrTweenEvent(_listEventData[eventIndex]);
		// Both entry points share this field, so a new start before a pending wait ends replaces
		// the delegate that the wait will call.
		_delegateTweenEnd = delegateTweenEnd;
		StartCoroutine(callDelegateTweenEnd (_listEventData[eventIndex].duration));
	}

	/// <summary>
	/// 설정된 순서대로 연출을 수행한다.
	/// </summary>
	public void SequentiallyBegin(DefaultDelegate delegateTweenEnd = null)
	{
		_delegateTweenEnd = delegateTweenEnd;
		StartCoroutine(runSequentiallyTween());
	}

	IEnumerator runSequentiallyTween()
	{
		var currIndex = 0;

		while (currIndex < _listEventData.Count)
		{
			runCurrTweenEvent(_listEventData[currIndex]);
			// Each event starts after the previous event's duration; for example, durations 0.5
			// and 1 finish at 1.5 s.
			yield return new WaitForSeconds(_listEventData[currIndex].duration);
			++currIndex;
		}

		// A wait of 0, because the loop has already waited out the last event.
		StartCoroutine(callDelegateTweenEnd(0));
	}

	IEnumerator callDelegateTweenEnd(float duration)
	{
		yield return new WaitForSeconds(duration);

		if (_delegateTweenEnd != null)
			_delegateTweenEnd();
	}

	void runCurrTweenEvent(EventData tweenEvent)
	{
		switch (tweenEvent.eventType) {
		case EventDataType.Position :
			TweenPosition.Begin(gameObject, tweenEvent.duration, tweenEvent.value, tweenEvent.animationCurve);
			break;
		case EventDataType.Rotation :
			TweenRotation.Begin(gameObject, tweenEvent.duration, tweenEvent.value, tweenEvent.animationCurve);
			break;
		case EventDataType.Scale :
			TweenScale.Begin(gameObject, tweenEvent.duration, tweenEvent.value, tweenEvent.animationCurve);
			break;
		case EventDataType.Alpha :
			TweenAlpha.Begin(gameObject, tweenEvent.duration, tweenEvent.value.x, tweenEvent.animationCurve);
			break;
		}
	}
}
