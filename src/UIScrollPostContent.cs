/*
 * Fills one row of the post list from a PostDetailInfo: sender face and frame, name, title, and up
 * to three buttons (read, delete, reward). Each shown button is placed right to left using
 * collider widths, and the remaining-time label is placed to the left of the last one. A countdown
 * ticking every second updates the remaining time and, once it reaches zero, asks the parent to
 * delete the post. Button clicks go to the parent object by SendMessage with the row's list index.
 */
using UnityEngine;
using Masquerade.Define;
using masquerade_netmodule;

public class UIScrollPostContent : UIScrollListBase
{
	[SerializeField] private UISprite		_sprCharClassFrame;
	[SerializeField] private UISprite		_sprCharClass;
	[SerializeField] private UILabel		_lblNickName;
	[SerializeField] private UILabel		_lblTitle;
	[SerializeField] private GameObject		_goRemainTime;
	[SerializeField] private UILabel		_lblRemainTime;
	[SerializeField] private UIButton		_btnRead;
	[SerializeField] private BoxCollider	_colliderRead;
	[SerializeField] private UILabel		_lblRead;
	[SerializeField] private UIButton		_btnDelete;
	[SerializeField] private BoxCollider	_colliderDelete;
	[SerializeField] private UIButton		_btnReward;
	[SerializeField] private BoxCollider	_colliderReward;
	[SerializeField] private UIGameItemSimpleIconInfo _uiRewardItem;
	[SerializeField] private UISprite		_sprRewardIcon;
	[SerializeField] private UISprite		_sprRewardIconBG;
	[SerializeField] private UISprite		_sprRewardCheck;

	//--------------------------------------------------------------
	private GameObject	_parentUI = null;
	private PostDetailInfo	_postDetailInfo = null;
	private Vector3			_posRewardItemIcon = Vector3.zero;

	//--------------------------------------------------------------
	void OnDestroy()
	{
		_sprCharClass		= null;
		_lblNickName		= null;
		_lblTitle			= null;
		_goRemainTime		= null;
		_lblRemainTime		= null;
		_btnRead			= null;
		_colliderRead		= null;
		_lblRead			= null;
		_btnDelete			= null;
		_colliderDelete		= null;
		_btnReward			= null;
		_colliderReward		= null;
		_uiRewardItem		= null;
		_sprRewardIcon		= null;
		_sprRewardIconBG	= null;
		_sprRewardCheck		= null;
		_parentUI			= null;
	}

	/// <summary>
	/// Null info returns before anything is stored, so the row keeps its earlier state. Each button
	/// and its collider are switched together, so a hidden button cannot take clicks.
	/// </summary>
	public void Init(GameObject parent, PostDetailInfo detailInfo)
	{
		if (detailInfo == null)
		{
			return;
		}
        
		_parentUI		= parent;
		_postDetailInfo	= detailInfo;
		
		if (detailInfo.CharClass == CHARACTERCLASS.CLASS_NONE)
		{
			_sprCharClass.spriteName = "face_gm";
		}
		else
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref _sprCharClass, detailInfo.CharClass);
		}

		GameUIMgr.SetFrameAndFace(detailInfo.PostInfo.mBadgeID, ref _sprCharClassFrame);
		
		_lblNickName.text	= detailInfo.PostInfo.mUserName;
		_lblTitle.text		= detailInfo.PostInfo.mTitle;
		
		// The read button shows when mIsMessage is nonzero, delete only for mType 4 or 5, and
		// reward when mGiftType is nonzero.
		bool isReadPost	= (detailInfo.PostInfo.mIsMessage != 0);
		bool canDelete	= (detailInfo.PostInfo.mType == 4 ||
						   detailInfo.PostInfo.mType == 5);
		bool isReward	= (detailInfo.mGiftType != 0);
		
		_btnRead.gameObject.SetActive(isReadPost);
		_btnDelete.gameObject.SetActive(canDelete);
		_btnReward.gameObject.SetActive(isReward);
		_colliderRead.enabled		= isReadPost;
		_colliderDelete.enabled		= canDelete;
		_colliderReward.enabled		= isReward;
		
		// Without a read button the layout starts at the read button's right edge; with one it
		// starts at its left edge. For example, read at x 200 with width 60 gives 230, or 170 when
		// the button is shown.
		float nextRightPos = _btnRead.transform.localPosition.x + (_colliderRead.size.x * 0.5f);

		if (isReadPost)
		{
			// The label string depends on whether mReadPost is 0.
			_lblRead.text = Singleton<DataMgr>.Inst.GetStringNameData(
								(detailInfo.PostInfo.mReadPost == 0) ? 111221 : 111237 );
			nextRightPos = _btnRead.transform.localPosition.x - (_colliderRead.size.x * 0.5f);
		}

		if (canDelete)
		{
			_btnDelete.transform.localPosition = getPosition(nextRightPos, _btnDelete.transform.localPosition, _colliderDelete);
			nextRightPos = _btnDelete.transform.localPosition.x - (_colliderDelete.size.x * 0.5f);
		}
		
		// Icon size and offset are reset on each Init because gift type 12 resizes the icon with
		// MakePixelPerfect and moves it.
		_sprRewardIcon.width = 75;
		_sprRewardIcon.height = 75;
		_posRewardItemIcon.y = 30f;
		
		bool isEnableRewardIconBG = true;
		if (isReward)
		{
			// Gift types 5 and 6 both show topaz, and 11 and 12 both show an item. Type 12 also
			// hides the background and lowers the icon to y 23. Any other nonzero type shows the
			// button without setting up the icon.
			switch (detailInfo.mGiftType)
			{
			case 1:
				_uiRewardItem.InitByRewardType(REWARDTYPE.GOLD, detailInfo.mAmount, 0, detailInfo.mItemIndex, false, true);
				break;
			case 2:
				_uiRewardItem.InitByRewardType(REWARDTYPE.RUBY, detailInfo.mAmount, 0, detailInfo.mItemIndex, false, true);
				break;
			case 3:
				_uiRewardItem.InitByRewardType(REWARDTYPE.FRIENDSHIPPOINT, detailInfo.mAmount, 0, detailInfo.mItemIndex, false, true);
				break;
			case 4:
				_uiRewardItem.InitByRewardType(REWARDTYPE.ACTIONPOINT, detailInfo.mAmount, 0, detailInfo.mItemIndex, false, true);
				break;
			case 5:
				_uiRewardItem.InitByRewardType(REWARDTYPE.TOPAZ, detailInfo.mAmount, 0, detailInfo.mItemIndex, false, true);
				break;
			case 6:
				_uiRewardItem.InitByRewardType(REWARDTYPE.TOPAZ, detailInfo.mAmount, 0, detailInfo.mItemIndex, false, true);
				break;
			case 11:
				_uiRewardItem.InitByRewardType(REWARDTYPE.ITEM, detailInfo.mAmount, 0, detailInfo.mItemIndex, false, true);
				break;
			case 12:
				_uiRewardItem.InitByRewardType(REWARDTYPE.ITEM, detailInfo.mAmount, 0, detailInfo.mItemIndex, false, true);
				_posRewardItemIcon.y = 23f;
				isEnableRewardIconBG = false;
				_sprRewardIcon.MakePixelPerfect();
				break;
			}
			
			_sprRewardIconBG.enabled = isEnableRewardIconBG;
			_sprRewardIcon.gameObject.transform.localPosition = _posRewardItemIcon;
			
			// The check mark shows once mTakeItem is nonzero.
			_sprRewardCheck.gameObject.SetActive(detailInfo.mTakeItem != 0);
			
			_btnReward.transform.localPosition = getPosition(nextRightPos, _btnReward.transform.localPosition, _colliderReward);
			// Leaves an extra 10 units of gap before the time label.
			nextRightPos = _btnReward.transform.localPosition.x - (_colliderReward .size.x * 0.5f) - 10f;
		}
		
		_goRemainTime.transform.localPosition = new Vector3(nextRightPos, _goRemainTime.transform.localPosition.y, _goRemainTime.transform.localPosition.z);
		
		// Cancelled first so repeated Init calls keep a single countdown; the first tick runs at
		// once.
		if (IsInvoking("invokeTimeCountDown"))
			CancelInvoke("invokeTimeCountDown");
		InvokeRepeating("invokeTimeCountDown", 0f, 1.0f);
	}
	
	/// <summary>
	/// Places a button so its right edge sits 3 units left of rightPos, keeping y and z; rightPos
	/// 170 with width 60 gives x = 170 - 30 - 3 = 137.
	/// </summary>
	private Vector3 getPosition(float rightPos, Vector3 myPos, BoxCollider myCollider)
	{
		myPos.x = rightPos - (myCollider.size.x * 0.5f) - 3f;
		
		return myPos;
	}

	private void OnDisable()
	{
		if (IsInvoking("invokeTimeCountDown"))
		{
			CancelInvoke("invokeTimeCountDown");
		}
	}
	
	void invokeTimeCountDown()
	{
		// Expiry comes from the detail info's own saved time, not from when this row was set up.
		float remainTime = Util.GetRemainTimeByRealTime(_postDetailInfo.PostInfo.mRemainExpireTime, _postDetailInfo.SaveRemainRealTime);

		if (remainTime > 0f)
		{
			_lblRemainTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(remainTime);
		}
		else
		{
			// On expiry, the parent is asked to delete the post at this row's list index.
			_parentUI.SendMessage("onClickDeletePostByTimeEnd", ListItem.Index, SendMessageOptions.DontRequireReceiver);
		}
	}
    //--------------------------------------------------------------
    // 버튼 이벤트 처리.
    public void OnClick()
    {
		if (_parentUI == null)
		{
			return;
		}
    }

	public void OnClick_Read()
	{
		if (_parentUI == null)
		{
			return;
		}

		// Each click handler checks for a parent, then forwards the row's list index to a parent
		// method by name.
		_parentUI.SendMessage("onClickPostRead", ListItem.Index, SendMessageOptions.DontRequireReceiver);
	}

	public void OnClick_Reward()
	{
		if (_parentUI == null)
		{
			return;
		}

		_parentUI.SendMessage("onClickPostReward", ListItem.Index, SendMessageOptions.DontRequireReceiver);
	}

	public void OnClick_Delete()
	{
		if (_parentUI == null)
		{
			return;
		}

		_parentUI.SendMessage("onClickBtnDelete", ListItem.Index, SendMessageOptions.DontRequireReceiver);
	}
}
