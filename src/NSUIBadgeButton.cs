/*
 * Button whose badge group is shown whenever the stored count is positive. The badge label is
 * always "N", not the number; counts above 99 are clamped to 99.
 */
using UnityEngine;

/// <summary>
/// 배지 버튼
/// </summary>
[DisallowMultipleComponent]
[AddComponentMenu("NGUI/UI/NSUIBadgeButton")]
public class NSUIBadgeButton : UIButton {

	public GameObject	GrpBadge;
	public UILabel		LabelNew;
	public UILabel		ButtonText;
	
	private int	_count;
	
	public string Str {
		get { 
			if (ButtonText == null)
				return string.Empty;
			return ButtonText.text; 
		}
		set {
			if (ButtonText != null)
				ButtonText.text = value;
		}
	}
	
	// Use this for initialization
	void Start () {
		CheckBadge();
	}
	
	public void CheckBadge() {
		if (GrpBadge == null)
			return;
		
		// A positive count set before Start is replaced by 100 here.
		ShowBadegeNew(_count > 0);
	}
	
	public bool IsShowBadge() {
		return (_count > 0);
	}
	
	public void SetBadgeCount(int count) {
		
		if (GrpBadge == null)
			return;
		
		if (LabelNew == null)
			return;
		
		if (count > 99)
			count = 99;
		
		_count = count;
		GrpBadge.SetActive(count > 0);
		if (count > 0)
			LabelNew.text = "N";
	}
	
	public void ShowBadegeNew(bool isShow) {
		
		if (GrpBadge == null)
			return;
		
		if (LabelNew == null)
			return;
		
		if (isShow) {
			// 100 only marks the badge as shown. It is above the 99 cap of SetBadgeCount, and any
			// positive value makes IsShowBadge true.
			_count = 100;
			LabelNew.text = "N";
		} else {
			_count = 0;
		}
			
		GrpBadge.SetActive(isShow);
	}
}
