/*
 * Scrolls a long list with a fixed pool of pooled views, reusing each view for different logical
 * indices as the panel moves. Init builds the pool (one line more than fits in the clip region)
 * and links the views through Prev/Next in mList order. Every drag or move ends in
 * UpdateCurrentPosition, which uses the scroll distance to move one line of views between the head
 * and tail of mList. It then gives the moved views new indices, which triggers the fill callback,
 * and UpdatePosition places each view from its index. Two hidden template views sit at the first
 * and last cell positions and define the scroll bounds for the current item count.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIDraggableRecyclePanel:UIScrollView 
{

	/// <summary>
	/// Vertical lays out LineCount columns with rows growing downward; Horizontal lays out
	/// LineCount rows with columns growing to the right.
	/// </summary>
	public enum EArrangement
	{
		Vertical 		= 0,				// 수직 리스트
		Horizontal 		= 1,				// 수평 리스트.
	}

	public EArrangement Arrangement;		// 정렬 방식 설정 
	public int LineCount = 1;				// 몇 줄인지
	public float CellWidth;					// Template Cell의 폭
	public float CellHeight;				// Template Cell의 높이
	public float ContentWidth;				// UI 콘텐츠의 폭
	public float ContentHeight;				// UI 콘텐츠의 높이
	/// <summary>
	/// Read only in Start, where it sets _direction to -1; that flips the Y of every placed cell
	/// and template.
	/// </summary>
	public bool InverseDirection;			// 역방향 리스트 인지 
	public GameObject TemplatePrefab;		// UI 콘텐츠의 원본 프리팹
	/// <summary>
	/// Logical item count; it can be far larger than mList.Count, which is the number of pooled
	/// views.
	/// </summary>
	private int ItemCount;					// 실제 콘텐츠의 아이템수
	
	public delegate void ChangeIndexDelegate(UIListItem item, int index);
	/// <summary>
	/// Called with a view and its logical index whenever that view must show a new item; Init sets
	/// it, and every refresh path uses it.
	/// </summary>
	ChangeIndexDelegate mCallback;
	
	/// <summary>
	/// Hidden copies of the template, placed on the first and last cell so that the bounds span the
	/// whole list.
	/// </summary>
	Transform mFirstTemplate;				// firstTemplate.. 
	Transform mLastTemplate;				// lastTemplate
	private float _direction = 1f;			// Direction.

    /// <summary>
    /// Panel position at Init; scroll distance is measured from it.
    /// </summary>
    private Vector3 mFirstPosition = Vector3.zero;
    /// <summary>
    /// The previous call's offset; comparing against it gives the scroll direction.
    /// </summary>
    private Vector3 mPrevPosition = Vector3.zero;
    private Vector3 mOriginPosition = Vector3.zero;
	private Vector2	mOriginClipOffset = Vector2.zero;
	/// <summary>
	/// Pool size, which is the visible lines plus one spare line; AddItem and RemoveItem compare
	/// ItemCount against it.
	/// </summary>
	private int mMinShowCount;
	
	// 받아오는 처리..
	private List<UIListItem> mList = new List<UIListItem>();	// 리스트 아이템 저장..
	/// <summary>
	/// The view with the lowest logical index; Tail is the one with the highest.
	/// </summary>
	private UIListItem Head { get { return mList.Count <= 0 ? null : mList[0]; } }
	public UIListItem Tail  { get { return mList.Count <= 0 ? null : mList[mList.Count-1]; } }
	
	// 최대 열,행 갯수
	private int maxCol { get { return Arrangement == EArrangement.Vertical ? LineCount : Mathf.CeilToInt(panel.finalClipRegion.z / CellWidth); } }
	/// <summary>
	/// Visible columns and rows: the scroll axis counts cells that fit the clip region, rounded up
	/// (a 500-wide clip with 120-wide cells gives 5), and the other axis is LineCount.
	/// </summary>
	private int maxRow { get { return Arrangement == EArrangement.Vertical ? Mathf.CeilToInt(panel.finalClipRegion.w / CellHeight) : LineCount; } }
	
	// 부모 처리
	public new Bounds bounds
	{
		// Overrides the base bounds with the box around the two templates, recomputed only when
		// mCalculatedBounds is cleared.
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mBounds = CalculateRelativeWidgetBounds2(mTrans, mFirstTemplate, mLastTemplate);
			}
			return mBounds;
		}
	}
	
	// 초기화..
	public override void Awake()
	{
		base.Awake();
		// Saved so that every Init can restore the panel to where it started.
		mOriginPosition = mTrans.localPosition;
        var pn = gameObject.GetComponent<UIPanel>();
        // Clip offset is saved alongside the position; Init restores both so that index 0 lines up
        // with the top or left of the clip region again.
        if( pn != null ) mOriginClipOffset = pn.clipOffset;
    }

	public override void Start()
	{
		base.Start();
		_direction = InverseDirection ? -1:1;
	}
	
	// 초기화..
	public void Init( int count, ChangeIndexDelegate callback, DefaultDelegate doneInit = null)
	{
        // Rebuilds the list for count items: it resets the scroll, repositions the templates,
        // recycles the old views and creates up to mMinShowCount new ones. Without a template
        // prefab it does nothing and keeps the old callback.
        if (TemplatePrefab == null) return;
		DisableSpring();
		
		// Keeps dragging enabled even when all the items fit in the panel.
		disableDragIfFits = false;
		
		// 초기화..
		transform.localPosition = mOriginPosition;
		mTrans = transform;
		mPanel = GetComponent<UIPanel>();
		if( panel != null ) panel.clipOffset = mOriginClipOffset;
        mFirstPosition = mOriginPosition;
		mPrevPosition = mOriginPosition;

		mCallback = callback;
		ItemCount = count;
		
		// 최초 템플릿 셋업..
		SetTemplate(count);

		// Runs after SetTemplate; the templates are not stored in mList, so they survive and are
		// reused.
		RemoveAll();

		// For example, Vertical with LineCount 2, a clip 400 high and cells 100 high gives maxRow
		// 4 and a pool of 2*5=10; a count of 3 creates only 3 views.
		if (Arrangement == EArrangement.Vertical) mMinShowCount = maxCol * (maxRow + 1);
		else mMinShowCount = (maxCol + 1) * maxRow;
		int countToCreate = Mathf.Min(count, mMinShowCount);
		TemplatePrefab.CreatePool();
		UIListItem prev = null;

		// 콘텐츠를 받아온 갯수만큼 새로 만든다.
		for (int i=0; i<countToCreate; ++i)
		{
			UIListItem item = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadUIListItem(TemplatePrefab);

			// Makes a drag that starts on an item scroll this view.
			if (item.Target.GetComponent<UIDragScrollView>() == null) 
				item.Target.AddComponent<UIDragScrollView>().scrollView = this;
			item.Target.transform.parent = transform;
			item.Target.transform.localScale = Vector3.one;
			item.SetIndex(i);
			mList.Add(item);
			// mList order and the Prev/Next links must stay in step, because TailToHead and
			// HeadToTail rely on both.
			item.Prev = prev;
			item.Next = null;
			if (prev != null) prev.Next = item;
			prev = item;
			
			// 콜백에 아이템 전달..
			mCallback(item, i);
		}
		
		// 재배치..
		UpdatePosition();
		
		if (doneInit != null)
			doneInit();
	}

	public void Refresh(int count)
	{
		// A count smaller than the pool needs fewer views, and a pool not yet full needs more, so
		// the whole list is rebuilt; otherwise the existing views are only re-filled.
		if (mMinShowCount > count || mList.Count < mMinShowCount)
			Init(count, mCallback);
		else
		{
			ItemCount = count;
			Refresh();
		}
	}
	
	/// <summary>
	/// Calls the callback again on each pooled view with consecutive indices starting at
	/// Head.Index, stopping once Tail.Index is passed; it does not change positions.
	/// </summary>
	public void Refresh ()
	{
		if (Head == null || Tail == null) return;
		int index = Head.Index;
		for (int i=0; i<mList.Count; ++i)
		{
			if (index > Tail.Index) return;
			mCallback(mList[i], index++);
		}
	}

	public void ChangePos(int sourindex)
	{
		// Looks up the view whose UIGameSkillSimpleInfo _index matches, and swaps its world
		// position with that of the first pooled view; every pooled view must carry that
		// component.
		UIListItem item = mList.Find(data => data.Target.GetComponent<UIGameSkillSimpleInfo>()._index == sourindex); 
		if (item == null) return;

		UIListItem st = mList.Find(data => data.Target.GetComponent<UIGameSkillSimpleInfo>()._index == sourindex);
		if (st == null) return;

		if (mList == null || mList[0] == null)
			return;

		Vector3 pos = item.Target.transform.position;
		st.Target.transform.position = mList[0].Target.transform.position;
		mList[0].Target.transform.position = pos;
	}
	
	/// <summary>
	/// Move the panel by the specified amount.
	/// </summary>
	
	public override void SetDragAmount (float x, float y, bool updateScrollbars)
	{
		// The base class moves the panel first, so the recycling step reads the new position.
		base.SetDragAmount(x, y, updateScrollbars);
		UpdateCurrentPosition();
	}
	
	/// <summary>
	/// Manually move the scroll view.
	/// </summary>
	
	public override void MoveRelative (Vector3 relative)
	{
		base.MoveRelative(relative);
		
		UpdateCurrentPosition();
	}

	public void TailToHead()
	{
		// Moves up to one line of views from the end of mList to the front and relinks them,
		// stopping if only one view is left; indices are not changed, so the caller must re-index
		// afterward.
		int maxRange = Arrangement == EArrangement.Vertical? maxCol : maxRow;
		for (int i=0; i<maxRange; ++i)
		{
			UIListItem item = Tail;
			if (item == null) return;
			if (item == Head) break;
			if (item.Prev != null) item.Prev.Next = null;
			item.Next = Head;
			item.Prev = null;
			Head.Prev = item;
			mList.RemoveAt(mList.Count - 1);
			mList.Insert(0, item);
		}
	}
	
	public void HeadToTail()
	{
		// Mirror of TailToHead: moves one line of views from the front to the end.
		int maxRange = Arrangement == EArrangement.Vertical? maxCol : maxRow;
		for (int i=0; i<maxRange; ++i)
		{
			UIListItem item = Head;
			if (item == null) return;
			if (item == Tail) break;
			if (item.Next != null) item.Next.Prev = null;
			item.Next = null;
			item.Prev = Tail;
			Tail.Next = item;
			mList.RemoveAt(0);
			mList.Insert(mList.Count, item);
		}
	}

	// 템플릿 설정
	void SetTemplate(int count)
	{
		// Templates are created only once, inactive, and kept across Init calls; only their
		// positions follow count.
		if (mFirstTemplate == null)
		{
			UIListItem firstItem = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadUIListItem(TemplatePrefab);
			if (firstItem.Target.GetComponent<UIDragScrollView>() == null) 
				firstItem.Target.AddComponent<UIDragScrollView>().scrollView = this;
			firstItem.Target.transform.parent = transform;
			firstItem.Target.transform.localScale = Vector3.one;
			firstItem.Target.gameObject.SetActive(false);
			mFirstTemplate = firstItem.Target.transform;
			mFirstTemplate.name = "first rect";
		}
		if (mLastTemplate  == null)
		{
			UIListItem lastItem = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadUIListItem(TemplatePrefab);
			if (lastItem.Target.GetComponent<UIDragScrollView>() == null) 
				lastItem.Target.AddComponent<UIDragScrollView>().scrollView = this;
			lastItem.Target.transform.parent = transform;
			lastItem.Target.transform.localScale = Vector3.one;
			lastItem.Target.gameObject.SetActive(false);
			mLastTemplate = lastItem.Target.transform;
			mLastTemplate.name = "last rect";
		}
		
		// startX is the left edge of the clip plus half a cell, which is the centre of the first
		// column; startY is the top edge minus half a cell, plus half the Y softness.
		float startX = panel.baseClipRegion.x - (panel.baseClipRegion.z - CellWidth) * .5f;
        float startY = panel.baseClipRegion.y + (panel.baseClipRegion.w - CellHeight + panel.clipSoftness.y) * .5f;
		
		if (Arrangement == EArrangement.Vertical)
		{
			mFirstTemplate.localPosition = new Vector3(startX, startY * _direction, 0);
			// Example: LineCount 3, count 10, cells 100x50; the last template goes to startX+200
			// and to startY-50*3, since 9/3 is 3.
			mLastTemplate.localPosition = new Vector3(startX + (LineCount -1) * CellWidth, (startY - CellHeight * ((count-1)/LineCount)) * _direction, 0);
		}
		else
		{
			mFirstTemplate.localPosition = new Vector3(startX, startY * _direction, 0);
			mLastTemplate.localPosition = new Vector3(startX + CellWidth * ((count-1)/LineCount), (startY - (LineCount-1) * CellHeight) * _direction, 0);
		}
		
		mCalculatedBounds = true;
		// Recomputed right away so that the scroll limits match the new count.
		mBounds = CalculateRelativeWidgetBounds2(mTrans, mFirstTemplate, mLastTemplate);
	}

	public void UpdateCurrentPosition()
	{
		// diff is the start position minus the current one, so -diff.y is the distance scrolled
		// down the list; comparing diff with mPrevPosition gives the direction.
		Vector3 diff = mFirstPosition - mTrans.localPosition;
		if (Arrangement == EArrangement.Vertical)
		{
			bool dirDown = diff.y > mPrevPosition.y;
			int colMax = maxCol;
			if (dirDown)
			{
				// First visible item: the number of whole rows scrolled times the columns; for
				// example, 350 scrolled with cells 100 high and 2 columns gives start 6.
				int start = (int)(-diff.y / CellHeight) * colMax;
				start = Mathf.Clamp(start, 0, ItemCount - colMax);
				
				// Rotates only when the head is stale and the whole pool still fits after start,
				// so it never shows indices past ItemCount.
				if (Head != null && Head.Index != start && start <= ItemCount - mList.Count)
				{
					if (start < 0) start = 0;
					TailToHead();
					SetIndexHeadtoTail(start);
					UpdatePosition();
				}
			}
			else
			{
				// Last visible item: the rows covered by the scroll plus the clip height, rounded
				// up, times the columns, minus 1; for example, (350+400)/100 rounds up to 8, so
				// 8*2-1 gives 15.
				int end = Mathf.CeilToInt((-diff.y + panel.finalClipRegion.w) / CellHeight) * colMax - 1;
				end = Mathf.Clamp(end, 0, ItemCount-1);
				
				// end >= mList.Count keeps the pool still while the first pool-worth of items
				// covers the view.
				if (Tail != null && Tail.Index != end && end >= mList.Count)
				{
					HeadToTail();
					SetIndexTailtoHead(end);
					UpdatePosition();
				}
			}
		}
		else
		{
			bool dirRight = diff.x > mPrevPosition.x;
			int rowMax = maxRow;
			if (!dirRight)
			{
				// Same as the vertical branch, but along X, with rows per column used as the line
				// width.
				int start = (int)(diff.x / CellWidth) * rowMax;
				start = Mathf.Clamp(start, 0, ItemCount - rowMax);
				if (Head != null && Head.Index != start && start <= ItemCount - mList.Count)
				{
					if (start < 0) start = 0;
					TailToHead();
					SetIndexHeadtoTail(start);
					UpdatePosition();
				}
			}
			else
			{
				int end = Mathf.CeilToInt((diff.x + panel.baseClipRegion.z) / CellWidth) * rowMax - 1;
				end = Mathf.Clamp(end, 0, ItemCount-1);
				if (Tail != null && Tail.Index != end && end >= mList.Count)
				{
					HeadToTail();
					SetIndexTailtoHead(end);
					UpdatePosition();
				}
			}
		}
		// Stored so that the next call can tell which way the scroll moved.
		mPrevPosition = diff;
	}
	
	public void UpdateItemByIndex(int index)
	{
		// index is a pool position, not a logical item index, and the callback receives that
		// view's logical index.
		if (index < 0 || index >= mList.Count) return;
		// index is a position in the pool, and the callback receives that view's logical index.
		mCallback(mList[index], mList[index].Index);
	}
	
	public void ViewItemByIndex(int index)
	{
		// Scrolls so that the line holding index comes to the start of the view.
		if (index < 0 || index >= ItemCount) return;
		int newIdx = index / LineCount;
		// Number of visible lines along the scroll axis.
		int rangeMax = Arrangement == EArrangement.Horizontal ? maxCol : maxRow;
		int lineTotal = (ItemCount + LineCount - 1) / LineCount;
		// If the items do not fill a whole view, there is nothing to scroll.
		if (ItemCount < rangeMax * LineCount) return;
		bool arrange = false;
		// 아직 뷰상에 나타나지 않는가.
		if (lineTotal - newIdx < rangeMax)
		{
			newIdx -= (rangeMax - (lineTotal - newIdx));
			arrange = true;
		}
		
		// array 인덱스를 뷰 인덱스로 변환.
		Vector3 by = Vector3.zero;
		if (Arrangement == EArrangement.Horizontal)
		{
			by.x = -(newIdx - Head.Index / LineCount) * CellWidth;
			// Removes the part of the last cell that hangs past the clip region, so that the final
			// line sits flush.
			if (arrange) by.x -= rangeMax * CellWidth - panel.finalClipRegion.z;
		}
		else
		{
			by.y = (newIdx - Head.Index / LineCount) * CellHeight;
			if (arrange) by.y += rangeMax * CellHeight - panel.finalClipRegion.w;
		}
		MoveRelative(by);
	}
	
	public void ViewItemByIndexBottom(int index)
	{
		// Scrolls by the number of lines between index's line and the Tail view's line.
		if (index < 0 || index >= ItemCount) return;
		int newIdx = index;
		int rangeMax = Arrangement == EArrangement.Horizontal ? maxCol : maxRow;
		bool arrange = false;
		
		// array 인덱스를 뷰 인덱스로 변환.
		Vector3 by = Vector3.zero;
		if (Arrangement == EArrangement.Horizontal)
		{
			by.x = -(newIdx / LineCount - Tail.Index / LineCount) * CellWidth;
			if (arrange) by.x -= rangeMax * CellWidth - panel.finalClipRegion.z;
		}
		else
		{
			by.y = (newIdx / LineCount - Tail.Index / LineCount) * CellHeight;
			if (arrange) by.y += rangeMax * CellHeight - panel.finalClipRegion.w;
		}
		MoveRelative(by);
	}

	public void SetIndexHeadtoTail(int headIndex)
	{
		// Gives the views consecutive indices from headIndex in list order; the callback runs only
		// for views whose SetIndex returns true.
		UIListItem now = null;
		int nowIndex = -1;
		for (int i = 0; i < mList.Count; ++i)
		{
			nowIndex = i + headIndex;
			now = mList[i];
			if (now.SetIndex(nowIndex))
				mCallback(now, nowIndex);
		}
	}
	
	public void SetIndexTailtoHead(int tailIndex)
	{
		// Assigns indices downward from tailIndex, starting with the last view, so the tail view
		// gets tailIndex.
		UIListItem now = null;
		int nowIndex = -1;
		for (int i=mList.Count, j=0; i>0; --i, ++j)
		{
			nowIndex = tailIndex - j;
			now = mList[i-1];
			if (now.SetIndex(nowIndex))
				mCallback(now, nowIndex);
		}
	}
	
	public override void UpdatePosition()
	{
		// 시작점 설정....
		float startX = panel.baseClipRegion.x - (panel.baseClipRegion.z - CellWidth - panel.clipSoftness.x) * .5f;
        // The start point is the centre of the first cell, like the one in SetTemplate, but with
        // half the X softness taken into account, and then moved by the pivot offsets.
        float startY = panel.baseClipRegion.y + (panel.baseClipRegion.w - CellHeight + panel.clipSoftness.y) * .5f;

		startX += getFirstOffsetWidth();
		startY += getFirstOffsetHeight();
		
		if (Arrangement == EArrangement.Vertical)
		{	// 콘텐츠 UI를 위치시킨다. 
			int cachedMaxCol = maxCol;
			for (int i=0; i<mList.Count; ++i)
			{
				Transform t = mList[i].Target.transform;
				Vector3 pos = Vector3.zero;
				// Converts the index to a grid cell; for example, with maxCol 3, index 7 is row 2,
				// column 1.
				int row = mList[i].Index/cachedMaxCol;
				int col = mList[i].Index - cachedMaxCol * row;
				pos.x += startX + col * CellWidth;
				pos.y -= (-startY + row * CellHeight) * _direction;
				t.localPosition = pos;
				t.name = string.Format("item index:{0}", mList[i].Index);
			}
		}
		else
		{
			int cachedMaxRow = maxRow;
			for (int i=0; i<mList.Count; ++i)
			{
				Transform t = mList[i].Target.transform;
				Vector3 pos = Vector3.zero;
				// Horizontal fills down each column first: column = index / maxRow, and row = the
				// remainder.
				int col = mList[i].Index/cachedMaxRow;
				int row = mList[i].Index - cachedMaxRow * col;
				pos.x += startX + col * CellWidth;
				pos.y -= (-startY + row * CellHeight) * _direction;
				t.localPosition = pos;
				t.name = string.Format("item index:{0}", mList[i].Index);
			}
		}
	}

	private float getFirstOffsetWidth()
	{
		// There is no offset unless the cell is wider than a nonzero content width and the pivot
		// is on the left or right side.
		if (CellWidth - ContentWidth <= 0 || ContentWidth == 0) return 0;
		if (contentPivot == UIWidget.Pivot.Top || contentPivot == UIWidget.Pivot.Center || contentPivot == UIWidget.Pivot.Bottom) return 0;

		float offset = (CellWidth - (ContentWidth + panel.clipSoftness.x));
		// For example, cell 200, content 150, softness 10 and maxCol 2 give 40/2=20; Left pivots
		// return -20, and Right pivots return 20.
		offset = offset / maxCol;

		switch (contentPivot)
		{
		case UIWidget.Pivot.TopLeft:
		case UIWidget.Pivot.Left:
		case UIWidget.Pivot.BottomLeft:
			return -offset;
		case UIWidget.Pivot.TopRight:
		case UIWidget.Pivot.Right:
		case UIWidget.Pivot.BottomRight:
			return offset;
		}
		return 0;
	}
	private float getFirstOffsetHeight()
	{
		// There is no offset unless the cell is taller than a nonzero content height and the pivot
		// is on the top or bottom edge.
		if (CellHeight - ContentHeight <= 0 || ContentHeight == 0) return 0;
		if (contentPivot == UIWidget.Pivot.Left || contentPivot == UIWidget.Pivot.Center || contentPivot == UIWidget.Pivot.Right) return 0;

		float offset =CellHeight - ( ContentHeight + panel.clipSoftness.y );
		// The spare height is divided by maxCol; Top pivots return it as positive and Bottom
		// pivots as negative.
		offset = offset / maxCol;

		switch (contentPivot)
		{
		case UIWidget.Pivot.TopLeft:
		case UIWidget.Pivot.Top:
		case UIWidget.Pivot.TopRight:
			return offset;
		case UIWidget.Pivot.BottomLeft:
		case UIWidget.Pivot.Bottom:
		case UIWidget.Pivot.BottomRight:
			return -offset;
		}
		return 0;
	}
	
	public void AddItem(int index)
	{
		// Views are added only while the count still fits within the pool; beyond that the
		// existing views are just re-indexed and re-filled.
		ItemCount++;
		SetTemplate(ItemCount);
		
		// 보이는 앵글 갯수보다 같거나 작으면 인스턴스 생성.
		if (ItemCount <= mMinShowCount)
		{
			// A pool position past the end is clamped to the end, and the view linked after the
			// new one is the one whose Index matches targetIndex.
			if (index > mList.Count) index = mList.Count;
			int targetIndex = index == mList.Count? index -1 : index;
			UIListItem target = mList.Find(delegate(UIListItem listItem) { return listItem.Index == targetIndex; });
			UIListItem prev = target != null ? target.Prev as UIListItem : null;
			
			UIListItem item = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadUIListItem(TemplatePrefab);
			if (item.Target.GetComponent<UIDragScrollView>() == null) 
				item.Target.AddComponent<UIDragScrollView>().scrollView = this;
			item.Target.transform.parent = transform;
			item.Target.transform.localScale = Vector3.one;
			item.Prev = prev;
			item.Next = target;
			if (prev != null) prev.Next = item;
			if (target != null) target.Prev = item;
			item.Index = index;
			mList.Insert(index, item);
		}
		
		// Uses Head.Index, so the pool must already hold at least one view.
		SetIndexHeadtoTail(Head.Index);
		Refresh();
		
		UpdatePosition();
	}
	
	public void RemoveItem(UIListItem item)
	{
		if (mList.Count <= 0) return;
		// Unlinks the given view from its neighbours before the count drops.
		if (item.Prev != null) item.Prev.Next = item.Next;
		if (item.Next != null) item.Next.Prev = item.Prev;
		ItemCount--;
		SetTemplate(ItemCount);
		// Below the pool size, the tail view is recycled and dropped; otherwise the window of
		// indices shifts back by one.
		if (ItemCount < mMinShowCount)
		{
			if (Tail.Prev != null) Tail.Prev.Next = null;
			Tail.Target.Recycle();
			mList.Remove(Tail);
			// Stops here if the pool is now empty, because the steps below need Head.
			if (mList.Count <= 0) return;
		}
		else if (Head.Index > 0) Head.Index--;
		
		SetIndexHeadtoTail(Head.Index);
		Refresh();
		
		UpdatePosition();
	}
	
	public void RemoveAll()
	{
		// Clears links, sets the index to -1 and recycles each pooled view; the templates are not
		// in mList, so they are kept.
		UIListItem temp = null;
		for (int i = 0; i < mList.Count; ++i)
		{
			temp = mList[i];
			temp.Prev = null;
			temp.Next = null;
			temp.Index = -1;
			temp.Target.Recycle();
		}
		mList.Clear();
	}

	// 양식정렬....
	public static Bounds CalculateRelativeWidgetBounds2 (Transform root, Transform firstTemplate, Transform lastTemplate)
	{
		// Returns the union of the corners of every widget under both templates, in root's local
		// space; if a template is missing or has no widgets, it returns empty bounds.
		if (firstTemplate == null || lastTemplate == null) return new Bounds(Vector3.zero, Vector3.zero);

		// true includes inactive children; this is required because SetTemplate deactivates both
		// templates.
		UIWidget[] firstWidgets	= firstTemplate.GetComponentsInChildren<UIWidget>(true);
		UIWidget[] lastWidgets	= lastTemplate.GetComponentsInChildren<UIWidget>(true);

		if (firstWidgets.Length <= 0 || lastWidgets.Length <= 0)
			return new Bounds(Vector3.zero, Vector3.zero);
		
		Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		Matrix4x4 toLocal = root.worldToLocalMatrix;
		
		bool isSet = false;


		for (int i = firstWidgets.Length, iMax = 0; iMax < i; ++iMax)
		{ 
			UIWidget widget = firstWidgets[iMax];
			Vector3[] corners = widget.worldCorners;
			for (int j = 0; j < 4; ++j)
			{
				Vector3 v = toLocal.MultiplyPoint3x4(corners[j]);
				vMax = Vector3.Max(v, vMax);
				vMin = Vector3.Min(v, vMin);
			}
			isSet = true;
		}

		for (int i = lastWidgets.Length, iMax = 0; iMax < i; ++iMax)
		{
			UIWidget widget = lastWidgets[iMax];
			Vector3[] corners = widget.worldCorners;
			for (int j = 0; j < 4; ++j)
			{
				Vector3 v = toLocal.MultiplyPoint3x4(corners[j]);
				vMax = Vector3.Max(v, vMax);
				vMin = Vector3.Min(v, vMin);
			}
			isSet = true;
		}
		
		if (isSet)
		{
			// Starts with zero size at vMin and then grows to vMax, giving the box that spans both
			// corners.
			Bounds b = new Bounds(vMin, Vector3.zero);
			b.Encapsulate(vMax);
			return b;
		}
		return new Bounds(Vector3.zero, Vector3.zero);
	}

	public int GetItemCount()
	{
		// The number of pooled views, not ItemCount.
		return mList.Count;
	}
}
