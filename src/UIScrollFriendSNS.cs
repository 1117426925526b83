/*
 * One row in the platform friend list of UIPopupFriends. Init shows a shortened nickname, the
 * platform mark and the invite state. It then either sets the profile image from the texture cache
 * at once, or polls the cache every half second until a texture loads or the row is disabled.
 * Clicking an invitable row opens an OK/Cancel box, and OK forwards the row index to the parent.
 */
using UnityEngine;

public class UIScrollFriendSNS : UIScrollListBase
{
	[SerializeField]
	private UITexture _texture_ProfileImage;

	[SerializeField]
	private UILabel _lblNickName;

	[SerializeField]
	private UISprite _sprPlatformMark;

	[SerializeField]
	private GameObject _goInviteOn;

	[SerializeField]
	private GameObject _goInviteOff;

	private UIPopupFriends _parentUI;

	private bool _isBlockInvite;

	private HiveFriendDetailInfo _hiveFriendInfo;

	private int _platformType;

	private void OnDestroy()
	{
		_texture_ProfileImage = null;
		_lblNickName = null;
		_sprPlatformMark = null;
		_goInviteOn = null;
		_goInviteOff = null;
	}

	public void Init(UIPopupFriends parent, HiveFriendDetailInfo hiveFriendInfo, int platformType)
	{
		_parentUI = parent;
		if (hiveFriendInfo != null)
		{
			_hiveFriendInfo = hiveFriendInfo;
			_texture_ProfileImage.mainTexture = null;
			string text = hiveFriendInfo.Info.NickName;
			// Names longer than 8 characters become their first 6 characters plus "...", so
			// "abcdefghij" shows as "abcdef...". An 8-character name is shown whole.
			if (hiveFriendInfo.Info.NickName.Length > 8)
			{
				text = text.Substring(0, 6);
				text = text.Insert(6, "...");
			}
			_lblNickName.text = text;
			_sprPlatformMark.spriteName = "invite_hive";
			if (platformType == 1)
			{
				_sprPlatformMark.spriteName = "invite_facebook";
			}
			// Invites are blocked when MessageBlocked or IsRequestInvite is true, and this flag
			// also gates OnClick.
			_isBlockInvite = hiveFriendInfo.Info.MessageBlocked || hiveFriendInfo.IsRequestInvite;
			_goInviteOn.SetActive(!_isBlockInvite);
			_goInviteOff.SetActive(_isBlockInvite);
			if (Singleton<UIFriendHiveSaveTexture>.Inst.IsTryDownLoad(hiveFriendInfo.Info.ProfileImageURL))
			{
				_texture_ProfileImage.mainTexture = Singleton<UIFriendHiveSaveTexture>.Inst.Load(hiveFriendInfo.Info.ProfileImageURL);
				return;
			}
			// Any earlier poll is cancelled before a new one starts, so a reused row never runs
			// two polls at once.
			if (IsInvoking("refreshProfileImage"))
			{
				CancelInvoke("refreshProfileImage");
			}
			InvokeRepeating("refreshProfileImage", 0.5f, 0.5f);
		}
	}

	private void refreshProfileImage()
	{
		if (_hiveFriendInfo != null)
		{
			Texture2D texture2D = Singleton<UIFriendHiveSaveTexture>.Inst.Load(_hiveFriendInfo.Info.ProfileImageURL);
			if (texture2D != null)
			{
				_texture_ProfileImage.mainTexture = texture2D;
				if (IsInvoking("refreshProfileImage"))
				{
					CancelInvoke("refreshProfileImage");
				}
			}
		}
	}

	/// <summary>
	/// The poll stops when the row is disabled and does not restart until Init runs again.
	/// </summary>
	private void OnDisable()
	{
		if (IsInvoking("refreshProfileImage"))
		{
			CancelInvoke("refreshProfileImage");
		}
	}

	public void OnClick()
	{
		if (!(_parentUI == null) && !_isBlockInvite)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(111145), _hiveFriendInfo.Info.NickName), MODAL_TYPE.OKCANCEL, onFriendInvite, false);
		}
	}

	private void onFriendInvite(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.OK && _platformType == 0)
		{
			// With DontRequireReceiver, SendMessage raises no error if the parent has no method of
			// that name.
			_parentUI.SendMessage("onClickHiveInviteMessage", ListItem.Index, SendMessageOptions.DontRequireReceiver);
		}
	}
}
