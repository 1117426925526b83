/*
 * Reads the first touch each frame and routes it to a lobby character. A touch that begins on a
 * layer-8 physics object selects it, unless the UI camera reports a widget under the finger that
 * is not a UICity. Horizontal movement of 10 pixels or more from the start turns the touch into a
 * drag, which sends onRotate with the negated per-frame x delta. Releasing without dragging sends
 * onSelect. Ending or cancelling the touch clears the selection.
 */
using UnityEngine;

public class LobbyCharRotController : MonoBehaviour
{
	private Transform _curSelectedObj;

	private bool _dragMode;

	private Vector3 _touchPos3d = Vector3.zero;

	private Vector2 _touchPos = Vector2.zero;

	private Vector2 _firstPos = Vector2.zero;

	private Vector2 _prevPos = Vector2.zero;

	private void Update()
	{
		if (Input.touches.Length <= 0)
		{
			return;
		}
		Touch touch = Input.touches[0];
		switch (touch.phase)
		{
		case TouchPhase.Began:
			touchBegan(touch.position);
			break;
		case TouchPhase.Stationary:
			touchStationary(touch.position);
			break;
		case TouchPhase.Moved:
			touchMove(touch.position);
			break;
		case TouchPhase.Ended:
			touchEnded(touch.position);
			break;
		case TouchPhase.Canceled:
			touchCanceled(touch.position);
			break;
		}
	}

	private void touchBegan(Vector2 touchPos)
	{
		_dragMode = false;
		_touchPos3d.x = touchPos.x;
		_touchPos3d.y = touchPos.y;
		// A UI hit blocks the touch unless the hovered object has a UICity, and a hit with no
		// hovered object blocks it too.
		if (UICamera.Raycast(_touchPos3d))
		{
			UICity city = ((!(UICamera.hoveredObject != null)) ? null : UICamera.hoveredObject.GetComponent<UICity>());
			if (city == null)
			{
				return;
			}
		}
		_firstPos = touchPos;
		_prevPos = touchPos;
		Ray ray = Camera.main.ScreenPointToRay(touchPos);
		RaycastHit hitInfo;
		// The ray reaches 100 units; only a complete miss clears the previous selection.
		if (Physics.Raycast(ray, out hitInfo, 100f))
		{
			Debug.Log("##[Info] LobbyCharController - touch object is founded !!!");
			if (hitInfo.transform.gameObject.layer == 8)
			{
				_curSelectedObj = hitInfo.transform;
			}
		}
		else
		{
			Debug.Log("##[Info] LobbyCharController - touch object is null !!!");
			_curSelectedObj = null;
		}
	}

	private void touchStationary(Vector2 touchPos)
	{
	}

	private void touchMove(Vector2 touchPos)
	{
		if (!(_curSelectedObj == null))
		{
			if (!_dragMode)
			{
				// Example: a touch starting at x 200 that moves to 205 is ignored; moving to 212
				// starts the drag and sends -12.
				if (Mathf.Abs(_firstPos.x - touchPos.x) < 10f)
				{
					return;
				}
				_dragMode = true;
			}
			float deltaX = touchPos.x - _prevPos.x;
			// DontRequireReceiver keeps an object with no onRotate handler from raising an error.
			_curSelectedObj.SendMessage("onRotate", 0f - deltaX, SendMessageOptions.DontRequireReceiver);
			_prevPos = touchPos;
		}
	}

	private void touchEnded(Vector2 touchPos)
	{
		if (!(_curSelectedObj == null))
		{
			if (!_dragMode)
			{
				_curSelectedObj.SendMessage("onSelect", SendMessageOptions.DontRequireReceiver);
			}
			_curSelectedObj = null;
			_dragMode = false;
		}
	}

	private void touchCanceled(Vector2 touchPos)
	{
		_curSelectedObj = null;
		_dragMode = false;
	}
}
