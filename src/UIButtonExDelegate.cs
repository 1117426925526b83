using UnityEngine;

// 인스펙터에 사용자 함수 넣을수 있고
// obj를 셋팅할수 있는 버튼
public class UIButtonExDelegate : UIButton {
	
	public object Obj;
	
	DelegateObject _onButtonDel;
	
	BoxCollider _box = null;
	
	public BoxCollider Box
	{
		// Adds a BoxCollider on first access if missing, so reading Box can change the object.
		get 
		{
			_box = gameObject.GetComponent<BoxCollider>();
			if(_box == null)
				_box = gameObject.AddComponent<BoxCollider>();
			
			return _box;
		}
	}
	
	public void ConnectDelegate( DelegateObject onBtnDel, object obj )
	{
		_onButtonDel	= onBtnDel;
		Obj 			= obj;
	}
	
	protected override void OnClick()
	{
		// UI매니저를 통해서 버튼마다 다른 기능을 수행
		if(_onButtonDel == null)
			return;

		_onButtonDel(Obj);
	}
}
