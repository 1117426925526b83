using UnityEngine;

/// <summary>
/// NGUI UIButton 을 대체 할 수 있음 - 이 컴포넌트를 사용 할 경우 label 을 반드시 체워줘야 한다. 
/// NGUI 버전이 올라갈 경우 혹시 충돌 날 수 있으니 점검하자.
/// </summary>
[DisallowMultipleComponent]
[AddComponentMenu("NGUI/UI/NSUILabelButton")]
public class NSUILabelButton : UIButton {

	public UILabel	ButtonText;
	
	public string Str {
		get { return ButtonText.text; }
		set { ButtonText.text = value; }
	}
	
	public bool Enabled {
		get { return isEnabled; }
		set { 
			// ButtonText must be assigned; the getter, setter and this color change all
			// dereference it.
			ButtonText.color = value == true ? Color.white : disabledColor;
			isEnabled = value;
		}
	}
}
