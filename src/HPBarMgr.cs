/*
 * Pools HP progress bars in a fixed-size array of slots. AddBar claims a slot for a character and
 * returns its index, UpdateBar and ShowBar act on that index, and DelBar frees it for reuse
 * without destroying the bar. A slot's bar is loaded only the first time the scan finds that slot
 * empty; a later reuse just resets its type sprite, parent and follow target. Callers keep the
 * returned index as the handle, and -1 means no bar was given.
 */
using UnityEngine;
using ForDev;

public class HPBarMgr : MonoBehaviourSingleton<HPBarMgr>
{
	protected class BarInfo
	{
		public bool IsUsed = false;
		public UIProgressBar SprBar;
		public CommonChar Target;
	}
	/// <summary>
	/// Capacity of the slot array; once every slot is in use, AddBar returns -1.
	/// </summary>
	[SerializeField] int _bufferSize = 30;


	BarInfo[] _usedBarInfoList;
	CommonChar _target;

	public override void InitInAwake()
	{
		_usedBarInfoList = new BarInfo[_bufferSize];
	}

	public int AddBar(float value, CommonChar target = null)
	{
		// A missing, inactive or dead target gets -1; UpdateBar and DelBar ignore -1.
		if (target == null || !target.gameObject.activeInHierarchy || target.IsDead())
			return - 1;

		// Only the last target is kept here; each bar keeps its own target for UpdateBar.
		_target = target;

		// Covers a call that arrives before InitInAwake has built the array.
		if (_usedBarInfoList == null) {
			_usedBarInfoList = new BarInfo[_bufferSize];
		}

		// The target must carry a BoxCollider; its height is handed to UIFollowTarget.Init on both
		// paths below.
		var tempTargetColl = target.GetComponent<BoxCollider>();
		float boxColliderScaleY = tempTargetColl.size.y;

		int resultIndex = -1;

		// Slots are created in order, so the scan hits an empty slot only after every created one
		// is in use; freed low indices are taken first.
		for (int i = 0; i < _bufferSize; i++)
		{
			if (_usedBarInfoList[i] == null)
			{
				_usedBarInfoList[i] = new BarInfo();
				_usedBarInfoList[i].SprBar = ResourceMgr.Inst.LoadHPBar();
				_usedBarInfoList[i].SprBar.transform.parent = transform;
				_usedBarInfoList[i].SprBar.transform.localScale = Vector3.one;
				_usedBarInfoList[i].IsUsed = true;
				InGameUIHandler.Inst.SetParentDefaultIngameUI(_usedBarInfoList[i].SprBar.transform, Vector3.one, Vector3.zero, Quaternion.identity);
				var followTarget = _usedBarInfoList[i].SprBar.gameObject.GetComponent<UIFollowTarget>();
				
				if (followTarget != null)
				{
					followTarget.Init(target.transform, boxColliderScaleY);
				}

				// 몬스터 일경우 타입확인 해서 스프라이트 바꾸기.
				if (target != null && target.CharProp.CharClass == CHARACTERCLASS.NPC)
				{
					// Only children whose name contains "Type" are changed. Unlike SetTypeSprite,
					// this search skips inactive children, and a non-NPC bar keeps these sprites
					// as loaded.
					var type_sprites = _usedBarInfoList[i].SprBar.gameObject.GetComponentsInChildren<UISprite>();
					for (int j = 0; j < type_sprites.Length; j++)
					{
						if (type_sprites[j].gameObject.name.Contains("Type"))
						{
							type_sprites[j].enabled = true;
							if (target.CharProp.GetNPCData().MonsterType == MONSTERTYPE.GIANT)
							{
								type_sprites[j].spriteName = "m_g";
							}
							else if (target.CharProp.GetNPCData().MonsterType == MONSTERTYPE.HUMAN)
							{
								type_sprites[j].spriteName = "m_h";
							}
							else			// 타입 몬스터가 아니면
							{
								type_sprites[j].enabled = false;
							}
						}
					}
				}

				resultIndex = i;
				break;
			}
			else if (!_usedBarInfoList[i].IsUsed)
			{
				_usedBarInfoList[i].IsUsed = true;
				// A reused bar may still show the last target's type sprite, so it is reset first.
				SetTypeSprite(_usedBarInfoList[i].SprBar, target);
				InGameUIHandler.Inst.SetParentDefaultIngameUI(_usedBarInfoList[i].SprBar.transform, Vector3.one, Vector3.zero, Quaternion.identity);
				var followTarget = _usedBarInfoList[i].SprBar.gameObject.GetComponent<UIFollowTarget>();
				
				if (followTarget != null)
				{
					followTarget.Init(target.transform, boxColliderScaleY);
				}
				
				resultIndex = i;
				break;
			}
		}

		if (resultIndex == -1)
			return -1;

		// New and reused bars start hidden; UpdateBar shows one once its value is strictly between
		// 0 and 1.
		NGUITools.SetActive(_usedBarInfoList[resultIndex].SprBar.gameObject, false);
		
		_usedBarInfoList[resultIndex].SprBar.value = value;
		// Stored so UpdateBar can check the HIDE status of this bar's own character.
		_usedBarInfoList[resultIndex].Target = target;
		
		return resultIndex;
	}

    public void UpdateBar(int index, float value)
	{
		// Out-of-range indices, including -1 from a failed AddBar, are ignored.
		if (index < 0 || index >= _usedBarInfoList.Length)
			return;

		_usedBarInfoList[index].SprBar.value = value;

	    // A hidden character's bar still gets its value but is not turned on.
	    if (GlobalFunction.IsStatus(_usedBarInfoList[index].Target.CurStatus, STATUS.HIDE))
	        return;

        // Example: a hidden bar stays hidden at 1 or 0 but appears at 0.4; once shown, it is never
        // hidden here, even at 0 or 1.
        if (!NGUITools.GetActive(_usedBarInfoList[index].SprBar.gameObject) && 0f < value && value < 1f)
		{
			NGUITools.SetActive(_usedBarInfoList[index].SprBar.gameObject, true);
		}
	}

    public void DelBar(int index)
    {
		if (_usedBarInfoList == null)
            return;

        if (index < 0 || index >= _usedBarInfoList.Length)
            return;
       
		NGUITools.SetActive(_usedBarInfoList[index].SprBar.gameObject, false);
		// Only the flag is cleared; the bar object and its Target stay in the slot for the next
		// AddBar.
		_usedBarInfoList[index].IsUsed = false;
    }

	public void ShowBar(int index, bool isShow)
	{
		// No bounds or null check, so the index must come from a successful AddBar.
		NGUITools.SetActive(_usedBarInfoList[index].SprBar.gameObject, isShow);
	}

	private void SetTypeSprite(UIProgressBar bar, CommonChar target)
	{
		// True includes inactive children. Every Type sprite is turned off, then turned on again
		// only for a giant or human NPC.
		var type_sprites = bar.gameObject.GetComponentsInChildren<UISprite>(true);
		for (int j = 0; j < type_sprites.Length; j++)
		{
			if (!type_sprites[j].gameObject.name.Contains("Type"))
				continue;
			type_sprites[j].enabled = false;
			if (target.CharProp.CharClass != CHARACTERCLASS.NPC)
				continue;
			if (target.CharProp.GetNPCData().MonsterType == MONSTERTYPE.GIANT)
			{
				type_sprites[j].enabled = true;
				type_sprites[j].spriteName = "m_g";
			}
			else if (target.CharProp.GetNPCData().MonsterType == MONSTERTYPE.HUMAN)
			{
				type_sprites[j].enabled = true;
				type_sprites[j].spriteName = "m_h";
			}
		}
	}
}
