/*
 * Holds one participant's marker on the corps battle track: a frame sprite chosen from the badge
 * ID, a face sprite chosen from the character class, and the user index, nickname and kill count
 * that the owner reads and sorts by. Clicks go to the callback given in Init, but a click on the
 * local player's own mark is ignored.
 */
using System;
using UnityEngine;

public class UICorpsBattleUserMark : MonoBehaviour
{
	[SerializeField] private UISprite _sprFrame = null;
	[SerializeField] private UISprite _sprFace = null;

	public delegate void DelegateClickMark(UICorpsBattleUserMark clickedMark);

	public long UserIdx { get { return _userIdx; } }
	public string Nickname { get { return _nickname; } }
	public long Value { get { return _value; } set { _value = value; } }

	private DelegateClickMark _delegateClickMark = null;

	private long	_userIdx = 0;
	private string _nickname = string.Empty;
	private long _value = 0;

	public void Init(int badgeID, int charID, long userIdx, string nickname, long value, DelegateClickMark delegateClickMark = null)
	{
		_delegateClickMark = delegateClickMark;
		_userIdx = userIdx;
		_nickname = nickname;
		_value = value;

		if (null != _sprFrame)
		{
			setFrameAndFace(badgeID, ref _sprFrame);
		}

		PCData pcData = Singleton<DataMgr>.Inst.GetPCData(charID);
		if (null != pcData && null != _sprFace) setImageByCharacterClass(ref _sprFace, pcData.CharacterClass);
	}

	private void setFrameAndFace(int badgeID, ref UISprite img)
	{
		// Rounds the badge ID down to a multiple of 1000 for the face data lookup; for example,
		// 3042 gives 3000. An unknown ID leaves the sprite name empty.
		int characterClass = badgeID % 1000;
		int Index = badgeID - characterClass;
        FaceData data = Singleton<DataMgr>.Inst.GetFaceData(Index);
        img.spriteName = data != null ? data.ResourceName : string.Empty;
	}

	private void setImageByCharacterClass(ref UISprite sprImg, CHARACTERCLASS charClass)
	{
		switch (charClass)
		{
			case CHARACTERCLASS.LAMBAST:
			// Any class not listed below also falls back to this face.
			default:
				sprImg.spriteName = "face_lambast";
				break;
			case CHARACTERCLASS.PHAEDRA:
				sprImg.spriteName = "face_phaedra";
				break;
			case CHARACTERCLASS.REAPER:
				sprImg.spriteName = "face_reaper";
				break;
		}
	}

	public void UpdateDepth(int rank)
	{
		// The frame sits one depth above the face so it draws over it, and a step of 10 per rank
		// keeps the layers of different marks from interleaving.
		_sprFrame.depth = rank * 10 + 1;
		_sprFace.depth = rank * 10;
	}

	public void OnClick_Mark()
	{
		if (UserIdx == GameMgr.Inst.UserInfo.UserIdx)
			return;

		if (null != _delegateClickMark)
			_delegateClickMark(this);
	}

	private void OnDestroy()
	{
		_sprFrame = null;
		_sprFace = null;
	}
}
