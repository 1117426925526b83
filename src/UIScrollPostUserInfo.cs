/*
 * Shows one user entry in the post popup's list (class face, badge frame, level and nickname) with
 * a check mark for selection. Clicks are passed straight to the owning UIPopupPost, and
 * OnSelectFriend shows or hides the mark.
 */
using UnityEngine;
using masquerade_netmodule;

public class UIScrollPostUserInfo : UIScrollListBase
{
	
	[SerializeField] private UISprite	sprCharClass;
	[SerializeField] private UISprite	_sprCharClassFrame;
	[SerializeField] private UILabel	lblUserInfo;
	[SerializeField] private UISprite	sprCheck;
        
	//--------------------------------------------------------------
	// private ---------------------------------------------	
	private UIPopupPost	_parentUI = null;
    //--------------------------------------------------------------


	void OnDestroy()
	{
		sprCharClass	= null;
		lblUserInfo		= null;				
		sprCheck		= null;	
		_parentUI		= null;
	}
	
	public void Init(UIPopupPost parent, masquerade_netmodule.UserInfo userInfo, CHARACTERCLASS charClass, bool isCheck)
	{
		_parentUI = parent;

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref sprCharClass, charClass);
		GameUIMgr.SetFrameAndFace(userInfo.mBadgeID, ref _sprCharClassFrame);
		// The level follows " Lv.", and the nickname goes on a new line.
		lblUserInfo.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel(" Lv.", userInfo.mLevel.ToString(), Text.Str("\n", userInfo.mNickname));

		OnSelectFriend(isCheck);
	}
    
    //--------------------------------------------------------------
    // 버튼 이벤트 처리.
    public void OnClick()
    {
		if (_parentUI == null)
		{
			return;
		}

		// Passes this row itself so the popup knows which entry was clicked.
		_parentUI.OnClick_FriendSlot( this );
	}
	
	public void OnSelectFriend(bool isCheck)
	{
		// Only the sprite's enabled state changes; the row keeps no selection value of its own.
		sprCheck.enabled = isCheck;
	}
}
