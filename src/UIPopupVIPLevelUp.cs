/*
 * Steps through VIP level-ups one at a time. Each OK shows the next level until the target level
 * is reached.
 */
using UnityEngine;

public class UIPopupVIPLevelUp : BasePopup
{
	[SerializeField]	UISprite _sprEmblem;
	[SerializeField]	UISprite _sprEmblemNum;
	[SerializeField]	UILabel _lblVIPName;
	[SerializeField]	UILabel _lblVIPDesc;

	int _curLevel;
	int _upLevel;
	
	void OnDestroy()
	{
		_sprEmblem = null;
		_sprEmblemNum = null;
		_lblVIPName = null;
		_lblVIPDesc = null;
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);


        try
        {
            _isFakePage = false;

            _curLevel = (int)paramList[0];
            _upLevel = (int)paramList[1];

            // The level shown first is one above the value passed in.
            return refreshVIPLevel(++_curLevel); // 레벨업팝업에서 몇번 팝업인지 알기위해서 0으로 호출하는 경우가 있음.
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
	}

	/// <summary>
	/// Returns false when vipLevel is past _upLevel or has no VIPData, and leaves the display
	/// unchanged.
	/// </summary>
	bool refreshVIPLevel(int vipLevel)
	{
		if (vipLevel > _upLevel)
		{
			return false;
		}

		VIPData vipData = Singleton<DataMgr>.Inst.GetVIPData(vipLevel);
		if (vipData == null)
		{
			return false;
		}

		_sprEmblem.spriteName = vipData.ResourceName1;
		_sprEmblemNum.spriteName = vipData.ResourceName2;

		_lblVIPName.text = Singleton<DataMgr>.Inst.GetStringNameData(vipData.StringIndex);
		_lblVIPDesc.text = Singleton<DataMgr>.Inst.GetStringDescData(vipData.StringIndex);

		return true;
	}

	/// <summary>
	/// From 2 to 4: Init shows 3, OK shows 4, and the next OK exits. The reward call runs only when
	/// refreshVIPLevel fails.
	/// </summary>
	public void OnClick_OK()
	{
		if (_curLevel < _upLevel)
		{
			if (!refreshVIPLevel(++_curLevel))
			{
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ApplyVIPRewardByVIPLevel();
				base.OnClick_Exit();
			}
		}
		else
		{
			base.OnClick_Exit();
		}
	}
}
