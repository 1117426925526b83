/*
 * One row in an achievement category list, showing a title, completion rate, reward badge count
 * and selection mark, and forwarding clicks to a parent object.
 */
using UnityEngine;
using System;

public class UIScrollAchievementCategory : UIScrollListBase
{
	[SerializeField]
	private UILabel _lblTitle; // 업적 Cetegory 제목
	[SerializeField]
	private UISlider _sliderReteGoal; // 업적 달성률 Slider;
	[SerializeField]
	private UILabel _lblReteGoal; // 업적 달성률 text
	[SerializeField]
	private GameObject _goBadge; // 보상수령 가능 유무
	[SerializeField]
	private UILabel _lblBadge; // 보상수령 가능 유무 Badge 갯수
    [SerializeField]
    private UISprite _sprSelect; // 업적 Cetegory 선택 유무

    // 부모 UI
	private GameObject _parentUI;
	public CATEGORY Category = CATEGORY.NORMAL;
	
	public bool Init(GameObject parentUI, CATEGORY category, float rate, int badgeCnt, bool isSelect = false)
	{
		try
		{
			_parentUI = parentUI;
			Category = category;
			// The category enum value doubles as the string-table ID of its title.
			_lblTitle.text = Singleton<DataMgr>.Inst.GetStringNameData((int)category);

			_sliderReteGoal.value = rate;
			// rate is a 0–1 fraction and the percent is truncated, so 0.456 shows as "45%".
			_lblReteGoal.text = Text.Str(((int)(rate * 100)).ToString("#,0"), "%");

			_goBadge.SetActive(0 < badgeCnt);
			_lblBadge.text = badgeCnt.ToString();

            _sprSelect.gameObject.SetActive(isSelect);
			return true;
		}
		catch (Exception e)
		{
			// Any failure is logged and reported as false, and fields set before the failure keep
			// their new values.
			CrashReportToolWrapper.LogHandledException(e);
		}
		return false;
	}

	public void OnClick()
	{
		if (null == _parentUI)
		{
			return;
		}
        // DontRequireReceiver lets the click pass silently when the parent has no matching
        // handler.
        _parentUI.SendMessage("onClickAchievementSimpleInfo", ListItem.Index, SendMessageOptions.DontRequireReceiver);
	}
	
	private void OnDestroy()
	{
	}
}
