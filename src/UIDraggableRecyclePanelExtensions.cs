/*
 * A recycling NGUI scroll view that shows a long list through a small pool of item views laid out
 * in a grid. Init places two hidden template views at the first and last cell so the scroll bounds
 * span every entry. It then fills the pool with enough views to cover the clip area plus one line,
 * and hands each view to the caller's callback for binding. As the panel moves,
 * UpdateCurrentPosition works out which entry index belongs at the head or tail. It then rotates
 * one line of views to the other end of the pool, rebinds them all and repositions them. The pool
 * is kept both as a list in display order and as Prev/Next links, and both are updated together.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIDraggableRecyclePanelExtensions : UIScrollView
{
    public delegate void ChangeIndexDelegate(UIListItem item, int index);

    public enum EArrangement
    {
        Vertical,
        Horizontal,
    }

    public EArrangement	Arrangement;
    /// <summary>
    /// The number of cells across each line: columns in Vertical mode, rows in Horizontal mode.
    /// </summary>
    public int			LineCount = 1;

    public float		CellWidth;
    public float		CellHeight;

    /// <summary>
    /// When set, Awake sets _direction to -1, which mirrors the vertical cell offsets and the drag
    /// targets.
    /// </summary>
    [SerializeField]
    private bool		InverseDirection = false;

    public GameObject	TemplatePrefab;
    public Transform	ParentTemplatePrefab;
    /// <summary>
    /// The total number of entries in the list, not the number of pooled views.
    /// </summary>
    private int			ItemCount;

    /// <summary>
    /// Hidden views at the first and last cell; bounds are computed from their widgets rather than
    /// from the live pool.
    /// </summary>
    private Transform	mFirstTemplate;
    private Transform	mLastTemplate;
    private int			mUpdateStartIndex;
    /// <summary>
    /// The pool size: the cells visible in the clip area plus one extra line.
    /// </summary>
    private int			mMinShowCount;
    /// <summary>
    /// The panel position at Init. Scroll offsets are measured from it, and the previous offset is
    /// kept to tell the scroll direction.
    /// </summary>
    private Vector3		mFirstPosition = Vector3.zero;
    private Vector3		mPrevPosition = Vector3.zero;

    private Vector2		mOriginClipOffset = Vector2.zero;	// 原始的 clip origin
	private Vector3		mOriginPosition = Vector3.zero;		// drag scroll view origin

    /// <summary>
    /// Pooled views in display order. Head (slot 0) holds the lowest entry index.
    /// </summary>
    private List<UIListItem> _listView = new List<UIListItem>();

	ChangeIndexDelegate	mCallback;

    public List<UIListItem>	ListView	{ get { return _listView; } }
    private UIListItem	Head		{ get { return _listView.Count <= 0 ? null : _listView[0]; } }
    public UIListItem	Tail		{ get { return _listView.Count <= 0 ? null : _listView[_listView.Count - 1]; } }

    private float		_direction = 1f;
	private Vector3		_tempPos = Vector3.zero;

    /// <summary>
    /// LineCount when vertical; otherwise the clip width over the cell width, rounded up. For
    /// example, 500 / 120 gives 5.
    /// </summary>
    private int maxCol
    {
        get
        {
            if( Arrangement == EArrangement.Vertical )
                return LineCount;

            return Mathf.CeilToInt( panel.finalClipRegion.z / CellWidth );
        }
    }

    /// <summary>
    /// LineCount when horizontal; otherwise the clip height over the cell height, rounded up.
    /// </summary>
    private int maxRow
    {
        get
        {
            if( Arrangement == EArrangement.Vertical )
                return Mathf.CeilToInt( panel.finalClipRegion.w / CellHeight );

            return LineCount;
        }
    }

    /// <summary>
    /// The value is cached until mCalculatedBounds is cleared, and is built only from the two
    /// templates.
    /// </summary>
    public override Bounds bounds
    {
        get
        {
            if( !mCalculatedBounds )
            {
                mCalculatedBounds = true;
                mBounds = CalculateRelativeWidgetBounds2( mTrans, mFirstTemplate, mLastTemplate );
            }

            return mBounds;
        }
    }

    //===========================================================================
    public override void Awake()
    {
        base.Awake();
		// The position and clip offset captured here are what Init restores on every rebuild, so a
		// rebuilt list starts back at the origin.
		mOriginPosition = mTrans.localPosition;

        UIPanel panel = base.gameObject.GetComponent<UIPanel>();
        if( panel != null )
        {
            mOriginClipOffset = panel.clipOffset;
        }

        _direction = InverseDirection ? -1 : 1;
    }

    //===========================================================================
    public void Init( int count, ChangeIndexDelegate callback, DefaultDelegate doneInit = null )
    {
        if( TemplatePrefab == null )
        {
            Debug.LogWarning("##[Warning] if (TemplatePrefab == null) : " + gameObject.name);
            return;
        }

		// Stops spring motion and restores the origin before the views are rebuilt, so the first
		// views land at the start of the list.
		DisableSpring();
		panel.clipOffset = mOriginClipOffset;
		mTrans.localPosition = mOriginPosition;
		mFirstPosition = mOriginPosition;
		mPrevPosition = mOriginPosition;
		mUpdateStartIndex = 0;
        mCallback = callback;
        this.ItemCount = count;

        // Bounds are set for the new count before any view exists.
        SetTemplate( count );

        // Returns the previous views to the pool so the pool is rebuilt from empty.
        RemoveAll();

        ObjectPoolExtensions.CreatePool( TemplatePrefab );

        // Example: vertical, LineCount 3, clip height 400, cell height 100. maxRow is 4, so 3 * (4
        // + 1) = 15 views are pooled.
        if( Arrangement == EArrangement.Vertical )
        {
            mMinShowCount = maxCol * (maxRow + 1);
        }
        else
        {
            mMinShowCount = (maxCol + 1) * maxRow;
        }

        // A list shorter than the pool size gets only as many views as it has entries.
        int showLength			= Mathf.Min( count, mMinShowCount );
        UIListItem prevItem		= null;

        for( int i = 0; i < showLength; i++ )
        {
            UIListItem item = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadUIListItem( TemplatePrefab );
			if (item.UIDragScrollViewByTarget == null)
			{
				item.UIDragScrollViewByTarget = item.Target.AddComponent<UIDragScrollView>().scrollView;
				item.UIDragScrollViewByTarget = this;
			}

            // Views go under ParentTemplatePrefab when one is set, otherwise under this scroll
            // view.
            item.Target.transform.parent       = ParentTemplatePrefab == null ? transform : ParentTemplatePrefab;
            item.Target.transform.localScale   = Vector3.one;
            item.SetIndex( i );

            _listView.Add( item );

            // Init Linked List
            item.Prev = prevItem;
            item.Next = null;

            if( prevItem != null )
                prevItem.Next = item;

            prevItem = item;

            // The caller fills in each view's content for its entry index.
            mCallback( item, i );
        }

        UpdatePosition();

        if( doneInit != null ) doneInit();
    }

    /// <summary>
    /// When count is smaller than the view pool, or the pool is not yet full, Init rebuilds the
    /// pool; otherwise the existing views are only rebound.
    /// </summary>
    public void Refresh( int count )
    {
        if( mMinShowCount > count || _listView.Count < mMinShowCount )
        {
            Init( count, mCallback );
        }
        else
        {
            // Only ItemCount changes on this path; SetTemplate is not called, so the bounds stay
            // as they were.
            ItemCount = count;
            Refresh();
        }
    }

    /// <summary>
    /// Rebinds each pooled view to consecutive indices from Head.Index and stops once past
    /// Tail.Index. SetIndex is not called, so the stored indices stay as they are.
    /// </summary>
    public void Refresh()
    {
        if(Head == null || Tail == null)
            return;

        int index = Head.Index;
        for( int i = 0; i < _listView.Count; ++i )
        {
            if( index > Tail.Index )	// 如果當前的 index 已經大於物件要處理的最大 index
                return;

			mCallback( _listView[i], index++ );
        }
    }

    //===========================================================================
    public override void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        // x and y are 0..1 fractions mapped between the template bounds, inset by half the clip
        // size, and the result is scaled by _direction.
        if( mPanel == null ) mPanel = GetComponent<UIPanel>();

        DisableSpring();

        var b = bounds;

        // A flat bound leaves nothing to scroll.
        if( b.min.x == b.max.x || b.min.y == b.max.y ) return;

        var clip = mPanel.finalClipRegion;
        float hw = clip.z * 0.5f;
        float hh = clip.w * 0.5f;
        float left = b.min.x + hw;
        float right = b.max.x - hw;
        float bottom = b.min.y + hh;
        float top = b.max.y - hh;

        if( mPanel.clipping == UIDrawCall.Clipping.SoftClip )
        {
            var soft = mPanel.clipSoftness;
            left -= soft.x;
            right += soft.x;
            bottom -= soft.y;
            top += soft.y;
        }

        // Example: left 0, right 1000 and x 0.5 give 500, or -500 when _direction is -1.
        float newX = Mathf.Lerp(left, right, x) * _direction;
        float newY = Mathf.Lerp(top, bottom, y) * _direction;

        // Without scrollbar updates, the transform shifts against the clip change so the content
        // moves on screen.
        if (!updateScrollbars)
        {
            var co = mTrans.localPosition;
            if (canMoveHorizontally) co.x += clip.x - newX;
            if (canMoveVertically) co.y += clip.y - newY;
			mTrans.localPosition = co;
        }

        if (canMoveHorizontally) clip.x = newX;
        if (canMoveVertically) clip.y = newY;

        var bcr = mPanel.baseClipRegion;
        mPanel.clipOffset = new Vector2(clip.x - bcr.x, clip.y - bcr.y);

        if (updateScrollbars) UpdateScrollbars(mDragID == -10);
        // Every programmatic drag is followed by a check that recycles lines if needed.
        UpdateCurrentPosition();
    }


    public override void MoveRelative( Vector3 relative )
    {
        // Drags and ViewItemByIndex both end here, so each move triggers the recycle check.
        base.MoveRelative( relative );
        UpdateCurrentPosition();
    }

    public override void UpdateScrollbars( bool recalculateBounds )
    {
        if( mPanel == null )
            return;

        if( horizontalScrollBar != null || verticalScrollBar != null )
        {
            if( recalculateBounds )
            {
                // Clears the bounds cache and re-reads shouldMove so both reflect the current
                // templates.
                mCalculatedBounds = false;
                mShouldMove = shouldMove;
            }

            Bounds b = bounds;
            Vector2 boundMin = b.min;
            Vector2 boundMax = b.max;

            // 改變拉捲橫向長度(v 原本沒有橫向的條)
            if( horizontalScrollBar != null   &&   boundMax.x > boundMin.x )
            {
                Vector4 clip = mPanel.finalClipRegion;
                // The view size is rounded and made even so half of it is whole. For example,
                // 400.6 rounds to 401 and drops to 400.
                int intViewSize = Mathf.RoundToInt(clip.z);
                if( (intViewSize & 1) != 0 ) intViewSize -= 1;

                float halfViewSize = intViewSize * 0.5f;
                halfViewSize = Mathf.Round(halfViewSize);
                if( mPanel.clipping == UIDrawCall.Clipping.SoftClip ) halfViewSize -= mPanel.clipSoftness.x;

                float contentSize = boundMax.x - boundMin.x;
                float viewSize = halfViewSize * 2f;

                float contentMin = boundMin.x;
                float contentMax = boundMax.x;
                float viewMin = clip.x - halfViewSize;
                float viewMax = clip.x + halfViewSize;

                // 注意這三行,算符順序不同結果不同,而之前說會錯亂,其實是偏差值被 round scale 回來了,造成偏移.
                contentMin = viewMin - contentMin;
                contentMax -= viewMax;

                // Passes false here and true for the vertical bar as the last argument to NGUI's
                // scrollbar update.
                UpdateScrollbars(horizontalScrollBar, contentMin, contentMax, contentSize, viewSize, false);
            }

            // 改變拉捲直向長度 (原本沒有直向的條 -> 新增直向拉條)
            if( verticalScrollBar != null   &&   boundMax.y > boundMin.y )
            {
                Vector4 clip = mPanel.finalClipRegion;
                int intViewSize = Mathf.RoundToInt(clip.w);
                if( (intViewSize & 1) != 0 ) intViewSize -= 1;

                float halfViewSize = intViewSize * 0.5f;
                halfViewSize = Mathf.Round(halfViewSize);
                if( mPanel.clipping == UIDrawCall.Clipping.SoftClip ) halfViewSize -= mPanel.clipSoftness.y;

                float contentSize = boundMax.y - boundMin.y;
                float viewSize = halfViewSize * 2f;

                float contentMin = boundMin.y;
                float contentMax = boundMax.y;
                float viewMin = clip.y - halfViewSize;
                float viewMax = clip.y + halfViewSize;

                // 注意這三行,算符順序不同結果不同,而之前說會錯亂,其實是偏差值被 round scale 回來了,造成偏移.
                contentMin = viewMin - contentMin;
                contentMax -= viewMax;

				UpdateScrollbars(verticalScrollBar, contentMin, contentMax, contentSize, viewSize, true);
            }
        }
        else if( recalculateBounds )
        {
            // Without scrollbars, only the bounds cache is cleared, so bounds is recomputed on its
            // next read.
            mCalculatedBounds = false;
        }
    }

    //===========================================================================
    private void tailToHead()
    {
        int maxLength = Arrangement == EArrangement.Vertical ? maxCol : maxRow;
        for( int i = 0; i < maxLength; ++i )
        {
            UIListItem tail = Tail;
            if( tail == null )
                return;
            if(System.Object.ReferenceEquals(tail, Head))
                return;

            if( tail.Prev != null )
                tail.Prev.Next = null;

            tail.Next = Head;
            tail.Prev = null;

            Head.Prev = tail;

            _listView.RemoveAt(_listView.Count - 1);
            _listView.Insert(0, tail);
        }
    }

    /// <summary>
    /// The mirror of tailToHead: moves one line of views from the front of the pool to the end and
    /// relinks them.
    /// </summary>
    private void headToTail()
    {
        int maxLength = Arrangement == EArrangement.Vertical ? maxCol : maxRow;
        for( int i = 0; i < maxLength; ++i )
        {
            UIListItem head = Head;
            if( head == null )
                return;
            if( ReferenceEquals( head, Tail ) )
                return;

            if( head.Next != null )
                head.Next.Prev = null;

            head.Next = null;
            head.Prev = Tail;

            Tail.Next = head;

            _listView.RemoveAt(0);
            _listView.Insert(_listView.Count, head);
        }
	}

	/// <summary>
	/// Creates the two hidden templates once, places them at the first and last cell for count
	/// entries, and recomputes the bounds at once.
	/// </summary>
	void SetTemplate(int count)
	{
		if (mFirstTemplate == null)
		{
            UIListItem item = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadUIListItem(TemplatePrefab);
			if (item.Target.GetComponent<UIDragScrollView>() == null) item.Target.AddComponent<UIDragScrollView>().scrollView = this;
			item.Target.transform.parent = transform;
			item.Target.transform.localScale = Vector3.one;
			item.Target.gameObject.SetActive(false);

			mFirstTemplate	  = item.Target.transform;
			mFirstTemplate.name = "first rect";
		}
		if (mLastTemplate == null)
		{
            UIListItem item = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadUIListItem(TemplatePrefab);
			if (item.Target.GetComponent<UIDragScrollView>() == null) item.Target.AddComponent<UIDragScrollView>().scrollView = this;
			item.Target.transform.parent = transform;
			item.Target.transform.localScale = Vector3.one;
			item.Target.gameObject.SetActive(false);

			mLastTemplate	 = item.Target.transform;
			mLastTemplate.name = "last rect";
		}

		float x, y;
		// (x, y) is the centre of the top-left cell: the clip's left edge plus half a cell, and
		// its top edge minus half a cell plus half the vertical softness.
		x = panel.baseClipRegion.x - ((panel.baseClipRegion.z - CellWidth) * 0.5f);
		y = panel.baseClipRegion.y + ((panel.baseClipRegion.w - CellHeight + panel.clipSoftness.y) * 0.5f);

        if (Arrangement == EArrangement.Vertical)
        {
			if( !InverseDirection )
			{
				mFirstTemplate.localPosition = new Vector3(x, y, 0);
				// Example: LineCount 3, count 10. (10 - 1) / 3 = 3, so the last template sits
				// three rows down and two columns right.
				mLastTemplate.localPosition  = new Vector3(x + ((LineCount - 1) * CellWidth), y - CellHeight * ((count - 1) / LineCount), 0);
			}
			else
			{
				// With InverseDirection, the templates swap vertically so the bounds extend the
				// other way.
				mFirstTemplate.localPosition = new Vector3(x, y - CellHeight * ((count - 1) / LineCount), 0);
				mLastTemplate.localPosition  = new Vector3(x + ((LineCount - 1) * CellWidth), y, 0);
			}
        }
        else
        {
			mFirstTemplate.localPosition = new Vector3(x, y, 0);
			mLastTemplate.localPosition  = new Vector3(x + CellWidth * ((count - 1) / LineCount), y - ((LineCount - 1) * CellHeight), 0);
        }

        // Marks the bounds as computed so the getter does not redo the work.
        mCalculatedBounds   = true;
        mBounds = CalculateRelativeWidgetBounds2( mTrans, mFirstTemplate, mLastTemplate );
    }

    /// <summary>
    /// Compares the scroll offset with the previous call to pick a direction and computes the entry
    /// index that belongs at the head or tail. Only when it differs from the current one does the
    /// method rotate a line, rebind and reposition.
    /// </summary>
    public void UpdateCurrentPosition()
    {
        Vector3 offset = mFirstPosition - mTrans.localPosition;

        if( Arrangement == EArrangement.Vertical )
        {
            offset.y *= _direction;

            bool isMovingUp	    = offset.y > mPrevPosition.y;
            int maxLength		= maxCol;

            // Moving Up
            if( isMovingUp )
            {
                int movingHeadIndex = 0;
                // Example: offset.y of -250, cell height 100 and maxCol 3. (int)2.5 gives 2 lines,
                // so the head index is 6.
                movingHeadIndex = (int)(-offset.y / CellHeight) * maxLength;
                movingHeadIndex = Mathf.Clamp(movingHeadIndex, 0, ItemCount - maxLength);
                // The upper limit keeps the pool from being bound past the last entry.
                if( Head != null && Head.Index != movingHeadIndex && movingHeadIndex <= (ItemCount - _listView.Count) )
                {
                    if( movingHeadIndex < 0 )
                        movingHeadIndex = 0;

                    tailToHead();
                    SetIndexHeadtoTail( movingHeadIndex );
                    UpdatePosition();
                }
            }
            // Moving Down
            else
            {
				// Example: offset.y of -250, clip height 400, cell height 100 and maxCol 3.
				// ceil(6.5) = 7, so the tail index is 7 * 3 - 1 = 20.
				int movingTailIndex = Mathf.CeilToInt((-offset.y + panel.finalClipRegion.w) / CellHeight) * maxLength - 1;
                movingTailIndex = Mathf.Clamp(movingTailIndex, 0, ItemCount - 1);
                // The tail must be at least the pool size, so counting back from it never goes
                // below entry 1.
                if( Tail != null && Tail.Index != movingTailIndex && movingTailIndex >= _listView.Count )
                {
                    if( movingTailIndex < 0 )
                        movingTailIndex = 0;

                    headToTail();
                    SetIndexTailtoHead( movingTailIndex );
                    UpdatePosition();
                }
            }
        }
        else
        {
            offset.x *= _direction;
            bool isMovingLeft	= offset.x > mPrevPosition.x;
            int maxLength       = maxRow;
            // moving left
            if (!isMovingLeft)
            {
                int movingHeadIndex = 0;
                // Like the vertical case, but the head is counted in columns of maxRow views.
                movingHeadIndex = (int)(offset.x / CellWidth) * maxLength;
                movingHeadIndex = Mathf.Clamp(movingHeadIndex, 0, ItemCount - maxLength);
                if (Head != null && Head.Index != movingHeadIndex && movingHeadIndex <= (ItemCount - _listView.Count))
                {
                    if (movingHeadIndex < 0)
                        movingHeadIndex = 0;

                    tailToHead();
                    SetIndexHeadtoTail(movingHeadIndex);
                    UpdatePosition();
                }
            }
            // Moving Right
            else
            {
				int movingTailIndex = Mathf.CeilToInt((offset.x + panel.baseClipRegion.z) / CellWidth) * maxLength - 1;
                movingTailIndex = Mathf.Clamp(movingTailIndex, 0, ItemCount - 1);
                if (Tail != null && Tail.Index != movingTailIndex && movingTailIndex >= _listView.Count)
                {
                    headToTail();
                    SetIndexTailtoHead(movingTailIndex);
                    UpdatePosition();
                }
            }
        }

        // The offset is stored for the next direction comparison.
        mPrevPosition = offset;
    }

    /// <summary>
    /// The index here is a position in the pool; the view is rebound to the entry index it holds.
    /// </summary>
    public void UpdateItemByIndex(int index)
    {
        if( index < 0 || index >= _listView.Count )
            return;
        mCallback(_listView[index], _listView[index].Index);
    }

    /// <summary>
    /// Scrolls so the line holding index becomes the first visible line. A target within the last
    /// screenful instead aligns the last line with the view's far edge.
    /// </summary>
    public void ViewItemByIndex(int index)
    {
		if (index < 0 || index >= ItemCount) return;

        // showIndex is the line holding the entry, and itemNum is the number of lines visible.
        int showIndex = index / LineCount;
		int itemNum     = Arrangement == EArrangement.Horizontal ? maxCol : maxRow;
		int lineTotal   = (ItemCount + LineCount - 1) / LineCount;

        // Lists shorter than one screenful of lines are not scrolled.
        if( ItemCount < (itemNum * LineCount) )
        {
            return;
        }

        bool bIsTailCase = false;
        if( lineTotal - showIndex < itemNum )
        {
            showIndex -= (itemNum - (lineTotal - showIndex));
            bIsTailCase = true;
        }

        Vector3 moveRelative = Vector3.zero;
        if( Arrangement == EArrangement.Horizontal )
        {
            // The distance is measured from the line that Head currently shows.
            moveRelative.x = -(showIndex - Head.Index / LineCount) * CellWidth;
            if( bIsTailCase )
                moveRelative.x -= (itemNum * CellWidth) - panel.finalClipRegion.z;
        }
        else
        {
            moveRelative.y = (showIndex - Head.Index / LineCount) * CellHeight;
            if( bIsTailCase )
                moveRelative.y += (itemNum * CellHeight) - panel.finalClipRegion.w;
        }

        MoveRelative( moveRelative );
    }

    /// <summary>
    /// Rebinds the pool in order to headIndex, headIndex + 1 and so on. For example, head 6 with 15
    /// views gives 6..20.
    /// </summary>
    public void SetIndexHeadtoTail( int headIndex )
    {
        mUpdateStartIndex		= headIndex;
        UIListItem itemInfo     = null;
        int length				= -1;

        for( int i = 0; i < _listView.Count; ++i )
        {
            length = i + headIndex;
            itemInfo = _listView[i];
            itemInfo.SetIndex( length );
            mCallback( itemInfo, length );
        }
    }

    /// <summary>
    /// Walks back from the last view. For example, tail 20 with 15 views gives 20 down to 6.
    /// </summary>
    public void SetIndexTailtoHead( int tailIndex )
    {
        mUpdateStartIndex = tailIndex;

        UIListItem itemInfo = null;
        int length = -1;

        for( int i = _listView.Count, j = 0; j < i; ++j )
        {
            length = tailIndex - j;
            itemInfo = _listView[i - j - 1];
            itemInfo.SetIndex( length );
            mCallback( itemInfo, length );
        }
    }

    /// <summary>
    /// Places each view from its entry index, not its pool slot, so the pool order does not affect
    /// layout.
    /// </summary>
    public override void UpdatePosition()
    {
        float x, y;
        x = panel.baseClipRegion.x - ((panel.baseClipRegion.z - CellWidth) * 0.5f);
        y = panel.baseClipRegion.y + ((panel.baseClipRegion.w - CellHeight + panel.clipSoftness.y) * 0.5f);

        if (Arrangement == EArrangement.Vertical)
        {
            int maxLength   = maxCol;

            for( int i = 0; i < _listView.Count; ++i )
            {
                _tempPos    = Vector3.zero;
                // Example with 3 columns: index 7 gives row 2, column 1.
                int n		= _listView[i].Index / maxLength;
                int m		= _listView[i].Index - maxLength * n;

                _tempPos.x  = x + m * CellWidth;
                _tempPos.y	= -(-y + n * CellHeight) * _direction;

				_listView[i].Target.transform.localPosition = _tempPos;
				_listView[i].Target.transform.name			= string.Format("item index:{0}", _listView[i].Index);
            }
        }
        else
        {
            int maxLength   = maxRow;

			for( int i = 0; i < _listView.Count; ++i )
			{
                Transform	t = _listView[i].Target.transform;
                Vector3		v = Vector3.zero;
                // In horizontal mode, n is the column and m the row within it.
                int         n = _listView[i].Index / maxLength;
                int         m = _listView[i].Index - maxLength * n;
                v.x += (x + n * CellWidth);
				v.y -= (-y + m * CellHeight);
				t.localPosition = v;
				t.name		    = string.Format("item index:{0}", _listView[i].Index);
            }
        }
    }

    /// <summary>
    /// ItemCount and the bounds grow first. A new view is created only while the list still fits
    /// the pool; otherwise the existing views are only rebound from Head.Index.
    /// </summary>
    public void AddItem( int index )
    {
        ItemCount++;
        SetTemplate( ItemCount );

        if( ItemCount <= mMinShowCount )
        {
            // An index past the pool end is clamped so the view is appended.
            if( index > _listView.Count )
                index = _listView.Count;

            int targetIndex = ( index == _listView.Count ) ? index - 1 : index;

            // Find matches on entry Index, not on pool position.
            UIListItem afterInfo    = _listView.Find( delegate(UIListItem target) { return target.Index == targetIndex; } );
            UIListItem prevInfo     = afterInfo != null ? afterInfo.Prev as UIListItem : null;

            UIListItem newItemInfo = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadUIListItem(TemplatePrefab);
            if (newItemInfo.Target.GetComponent<UIDragScrollView>() == null) newItemInfo.Target.AddComponent<UIDragScrollView>().scrollView = this;
            newItemInfo.Target.transform.parent     = transform;
            newItemInfo.Target.transform.localScale = Vector3.one;

            // Linked List
            newItemInfo.Prev    = prevInfo;
            newItemInfo.Next    = afterInfo;

            if( prevInfo != null )
                prevInfo.Next   = newItemInfo;
            if( afterInfo != null )
                afterInfo.Prev  = newItemInfo;

            newItemInfo.Index   = index;
            _listView.Insert(index, newItemInfo);
        }

        // Rebinds every view so the indices after the insertion shift up.
        SetIndexHeadtoTail( Head.Index );

        UpdatePosition();
    }

    /// <summary>
    /// Unlinks the given view from its neighbours and shrinks ItemCount and the bounds. Then it
    /// either recycles the tail view, when the list no longer fills the pool, or steps Head.Index
    /// back by one, and finally rebinds from Head.
    /// </summary>
    public void RemoveItem( UIListItem item )
    {
        if( _listView.Count <= 0 )
            return;

        // prev and next
        if( item.Prev != null )
            item.Prev.Next = item.Next;

        if( item.Next != null )
            item.Next.Prev = item.Prev;

        ItemCount--;
        SetTemplate( ItemCount );

        if( ItemCount < mMinShowCount )
        {
            if (Tail.Prev != null)
                Tail.Prev.Next = null;

			ObjectPoolExtensions.Recycle(Tail.Target);
            _listView.Remove( Tail );

            // Once the last view has been recycled, the method returns before the
            // rebind.
            if( _listView.Count <= 0 )
                return;
        }
        else
        {
            // Moving the head back keeps a full window after the list shrinks; a head already at 0
            // stays.
            if (Head.Index > 0)
                Head.Index--;
        }

        SetIndexHeadtoTail( Head.Index );

        UpdatePosition();
    }

    /// <summary>
    /// Resets each view's links and sets its index to -1 before returning it to the pool, then
    /// empties the list.
    /// </summary>
    public void RemoveAll()
    {
        UIListItem itemInfo = null;

        for( int i = 0; i < _listView.Count; ++i )
        {
            itemInfo = _listView[i];
            itemInfo.Prev = null;
            itemInfo.Next = null;

            itemInfo.Index = -1;

            // Recycle component
            ObjectPoolExtensions.Recycle( itemInfo.Target );
        }

        _listView.Clear();
    }

    //=====================================
    public static Bounds CalculateRelativeWidgetBounds2( Transform root, Transform firstTemplate, Transform lastTemplate )
    {
        if( firstTemplate == null || lastTemplate == null )
            return new Bounds(Vector3.zero, Vector3.zero);

        UIWidget[] firstWidgets	= firstTemplate.GetComponentsInChildren<UIWidget>(true);
        UIWidget[] lastWidgets	= lastTemplate.GetComponentsInChildren<UIWidget>(true);

        if( firstWidgets.Length == 0 || lastWidgets.Length == 0)
            return new Bounds(Vector3.zero, Vector3.zero);

        // Starts at the opposite extremes so the first corner sets both min and max.
        Vector3 vMin			= new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 vMax			= new Vector3(float.MinValue, float.MinValue, float.MinValue);
        Matrix4x4 toLocal		= root.worldToLocalMatrix;
        bool hasBounds			= false;
        Vector3 v;

        for( int j = firstWidgets.Length, i = 0; i < j; ++i )
        {
            UIWidget current	= firstWidgets[i];
			Vector3[] paths		= current.worldCorners;

            // Each widget's four world corners are brought into root's local space.
            for( int k = 0; k < 4; ++k )
            {
                v		= toLocal.MultiplyPoint3x4(paths[k]);
                vMax	= Vector3.Max(v, vMax);
                vMin	= Vector3.Min(v, vMin);
            }
            hasBounds = true;
        }

        for( int j = lastWidgets.Length, i = 0; i < j; ++i )
        {
            UIWidget current	= lastWidgets[i];
			Vector3[] paths		= current.worldCorners;

            for( int k = 0; k < 4; ++k )
            {
                v		= toLocal.MultiplyPoint3x4(paths[k]);
                vMax	= Vector3.Max(v, vMax);
                vMin	= Vector3.Min(v, vMin);
            }
            hasBounds = true;
        }

        if( hasBounds )
        {
            // Builds a zero-size box at vMin and then grows it to vMax.
            Bounds bound = new Bounds(vMin, Vector3.zero);
            bound.Encapsulate(vMax);
            return bound;
        }

        return new Bounds(Vector3.zero, Vector3.zero);
    }
}
