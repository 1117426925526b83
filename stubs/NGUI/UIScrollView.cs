// NGUI stand-in: UIScrollView, moves its content against its panel's clip region and keeps it within bounds; no input drags it.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	public Movement movement = Movement.Vertical;

	/// <summary>
	/// Where content smaller than the view sits.
	/// </summary>
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

	public bool disableDragIfFits = false;

	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected Bounds mBounds;
	protected bool mCalculatedBounds = false;
	protected bool mShouldMove = false;

	/// <summary>
	/// -10 while nothing presses the view.
	/// </summary>
	protected int mDragID = -10;

	public UIPanel panel { get { return mPanel; } }

	/// <summary>
	/// Bounds of the content's widgets in the view's space, measured once until invalidated.
	/// </summary>
	public virtual Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans != null ? mTrans : transform);
			}
			return mBounds;
		}
	}

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted; }
	}

	/// <summary>
	/// Whether dragging may move the content: always, unless disableDragIfFits is set and the
	/// content fits the view.
	/// </summary>
	public virtual bool shouldMove
	{
		get
		{
			if (!disableDragIfFits)
				return true;
			if (mPanel == null)
				mPanel = GetComponent<UIPanel>();
			if (mPanel == null)
				return true;

			Vector4 clip = mPanel.finalClipRegion;
			Bounds b = bounds;
			float viewWidth = clip.z;
			float viewHeight = clip.w;
			if (mPanel.clipping == UIDrawCall.Clipping.SoftClip)
			{
				viewWidth -= mPanel.clipSoftness.x * 2f;
				viewHeight -= mPanel.clipSoftness.y * 2f;
			}
			if (canMoveHorizontally && b.size.x > viewWidth)
				return true;
			if (canMoveVertically && b.size.y > viewHeight)
				return true;
			return false;
		}
	}

	public virtual void Awake()
	{
		mTrans = transform;
		mPanel = GetComponent<UIPanel>();
	}

	public virtual void Start()
	{
		UpdateScrollbars(true);
	}

	public void InvalidateBounds()
	{
		mCalculatedBounds = false;
	}

	/// <summary>
	/// The stand-in moves content at once and never springs, so there is nothing to stop.
	/// </summary>
	public void DisableSpring()
	{
	}

	/// <summary>
	/// Moves the content back inside the view where it has left it; true when it moved.
	/// </summary>
	public bool RestrictWithinBounds(bool instant)
	{
		if (mPanel == null)
			return false;

		Bounds b = bounds;
		Vector4 clip = mPanel.finalClipRegion;
		float sx = clip.z * 0.5f;
		float sy = clip.w * 0.5f;
		if (mPanel.clipping == UIDrawCall.Clipping.SoftClip)
		{
			sx -= mPanel.clipSoftness.x;
			sy -= mPanel.clipSoftness.y;
		}

		int p = (int)contentPivot;
		float px = (p % 3) * 0.5f;
		float py = 1f - (p / 3) * 0.5f;

		Vector3 offset = Vector3.zero;
		if (canMoveHorizontally)
			offset.x = constrain(b.min.x, b.max.x, clip.x - sx, clip.x + sx, px);
		if (canMoveVertically)
			offset.y = constrain(b.min.y, b.max.y, clip.y - sy, clip.y + sy, py);

		if (offset.sqrMagnitude > 0.1f)
		{
			MoveRelative(offset);
			return true;
		}
		return false;
	}

	/// <summary>
	/// How far content must move on one axis to stay in the view: content smaller than the view
	/// lines up with it at the pivot, larger content may not leave a gap at either edge.
	/// </summary>
	static float constrain(float contentMin, float contentMax, float viewMin, float viewMax, float pivot)
	{
		float contentSize = contentMax - contentMin;
		float viewSize = viewMax - viewMin;
		if (contentSize <= viewSize)
			return (viewMin + viewSize * pivot) - (contentMin + contentSize * pivot);
		if (contentMin > viewMin)
			return viewMin - contentMin;
		if (contentMax < viewMax)
			return viewMax - contentMax;
		return 0f;
	}

	/// <summary>
	/// Scrolls to a fraction of the content: (0,0) shows its top-left, (1,1) its bottom-right.
	/// </summary>
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		if (mPanel == null)
			mPanel = GetComponent<UIPanel>();
		if (mPanel == null)
			return;

		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y)
			return;

		Vector4 clip = mPanel.finalClipRegion;
		float hw = clip.z * 0.5f;
		float hh = clip.w * 0.5f;
		float left = b.min.x + hw;
		float right = b.max.x - hw;
		float bottom = b.min.y + hh;
		float top = b.max.y - hh;
		if (mPanel.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= mPanel.clipSoftness.x;
			right += mPanel.clipSoftness.x;
			bottom -= mPanel.clipSoftness.y;
			top += mPanel.clipSoftness.y;
		}

		Vector3 delta = Vector3.zero;
		if (canMoveHorizontally)
			delta.x = clip.x - Mathf.Lerp(left, right, x);
		if (canMoveVertically)
			delta.y = clip.y - Mathf.Lerp(top, bottom, y);
		move(delta);

		if (updateScrollbars)
			UpdateScrollbars(mDragID == -10);
	}

	/// <summary>
	/// Moves the content by the amount while the clip region stays where it is on screen.
	/// </summary>
	public virtual void MoveRelative(Vector3 relative)
	{
		move(relative);
		UpdateScrollbars(false);
	}

	void move(Vector3 relative)
	{
		if (mTrans == null)
			mTrans = transform;
		mTrans.localPosition += relative;
		if (mPanel != null)
		{
			Vector2 co = mPanel.clipOffset;
			co.x -= relative.x;
			co.y -= relative.y;
			mPanel.clipOffset = co;
		}
	}

	/// <summary>
	/// Scrolls to the positions the scroll bars show.
	/// </summary>
	public virtual void UpdatePosition()
	{
		float x = horizontalScrollBar != null ? horizontalScrollBar.value : 0f;
		float y = verticalScrollBar != null ? verticalScrollBar.value : 0f;
		SetDragAmount(x, y, false);
	}

	/// <summary>
	/// Sets the scroll bars to the part of the content in view.
	/// </summary>
	public virtual void UpdateScrollbars(bool recalculateBounds)
	{
		if (mPanel == null)
			return;

		if (recalculateBounds)
		{
			mCalculatedBounds = false;
			mShouldMove = shouldMove;
		}

		if (horizontalScrollBar == null && verticalScrollBar == null)
			return;

		Bounds b = bounds;
		Vector4 clip = mPanel.finalClipRegion;

		if (horizontalScrollBar != null && b.max.x > b.min.x)
		{
			float half = clip.z * 0.5f;
			if (mPanel.clipping == UIDrawCall.Clipping.SoftClip)
				half -= mPanel.clipSoftness.x;
			UpdateScrollbars(horizontalScrollBar, (clip.x - half) - b.min.x, b.max.x - (clip.x + half), b.max.x - b.min.x, half * 2f, false);
		}

		if (verticalScrollBar != null && b.max.y > b.min.y)
		{
			float half = clip.w * 0.5f;
			if (mPanel.clipping == UIDrawCall.Clipping.SoftClip)
				half -= mPanel.clipSoftness.y;
			UpdateScrollbars(verticalScrollBar, (clip.y - half) - b.min.y, b.max.y - (clip.y + half), b.max.y - b.min.y, half * 2f, true);
		}
	}

	/// <summary>
	/// Sets one scroll bar: contentMin and contentMax are how far the content reaches past the
	/// view's low and high edges; an inverted bar counts from the high edge (the top).
	/// </summary>
	protected virtual void UpdateScrollbars(UIProgressBar slider, float contentMin, float contentMax, float contentSize, float viewSize, bool inverted)
	{
		if (slider == null)
			return;

		float hidden = contentMin + contentMax;
		if (contentSize <= viewSize || hidden <= 0f)
		{
			slider.value = 0f;
			return;
		}
		slider.value = (inverted ? contentMax : contentMin) / hidden;
	}

	/// <summary>
	/// Called when a pointer goes down on (true) or leaves (false) the view; on release the content
	/// is moved back within bounds.
	/// </summary>
	public void Press(bool pressed)
	{
		if (pressed)
		{
			mDragID = 0;
			mShouldMove = shouldMove;
			return;
		}
		mDragID = -10;
		if (enabled && mShouldMove)
			RestrictWithinBounds(false);
	}

	/// <summary>
	/// Called while a pointer drags the view; the stand-in has no pointer, so nothing moves.
	/// </summary>
	public void Drag()
	{
	}
}
