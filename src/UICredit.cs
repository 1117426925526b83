/*
 * Scrolls a credits label upward through a clipped panel at a constant speed and restarts from the
 * top once the panel has risen past the label's end; OnPress and OnRelease pause and resume the
 * scrolling.
 */
using UnityEngine;

public class UICredit : MonoBehaviour
{
	[SerializeField] private int		_stringID = 0;
	[SerializeField] private UIPanel	_pnlDrag = null;
	[SerializeField] private UILabel	_lblCredit = null;

	[SerializeField] private float		_speed = 0.1f;

	private float						_maxScrollHeight;
	private Transform					_pnlDragTransform = null;
	private float						_originPanelPosY;
	private Vector2						_tmpClipOffset = Vector2.zero;
	private Vector3						_tmpDragPanelPosition = Vector3.zero;
	private bool						_isOnPress = false;

	private void OnDestroy()
	{
		_pnlDrag					= null;
		_lblCredit					= null;
		_pnlDragTransform			= null;
	}

	private void Start()
	{
		_pnlDragTransform			= _pnlDrag.transform;
		_originPanelPosY			= _pnlDragTransform.localPosition.y;

		_lblCredit.text				= Singleton<DataMgr>.Inst.GetStringNameData(_stringID);
		_lblCredit.MakePixelPerfect();
		_lblCredit.ResizeCollider();

		_maxScrollHeight =  _pnlDrag.GetViewSize().y * 0.5f + _lblCredit.printedSize.y - _lblCredit.transform.localPosition.y;	// Panel Height / 2 + Lable Height - Lable LocalPos
		_maxScrollHeight += 300f;																							// 약간의 여유
	}

	private void Update()
	{
		if (_isOnPress)
			return;

		// This check reads the position written on the previous frame; zeroing the clip offset
		// makes this frame's position the start position plus one step, so the text starts over
		// from the top.
		if (_tmpDragPanelPosition.y > _maxScrollHeight)
		{
			_pnlDrag.clipOffset = Vector2.zero;
		}

		_tmpClipOffset = _pnlDrag.clipOffset;
		// With the default _speed of 0.1 the offset falls by 10 units per second, whatever the
		// frame rate.
		_tmpClipOffset.y -= Time.deltaTime * _speed * 100f;
		_pnlDrag.clipOffset = _tmpClipOffset;

		_tmpDragPanelPosition = _pnlDragTransform.localPosition;
		// The panel rises by the same amount the clip offset falls, so the clip window stays put
		// while the content moves through it.
		_tmpDragPanelPosition.y = -_tmpClipOffset.y + _originPanelPosY;
		_pnlDragTransform.localPosition = _tmpDragPanelPosition;
	}

	/// <summary>
	/// While pressed, Update returns at once and leaves the panel where a drag puts it.
	/// </summary>
	public void OnPress()
	{
		_isOnPress = true;
	}

	public void OnRelease()
	{
		_isOnPress = false;
	}
}
