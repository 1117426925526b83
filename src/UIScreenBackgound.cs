/*
 * Button that calls the callback set through ExitButtonDelegate with its stored argument when
 * clicked, and does nothing while unset.
 */
using UnityEngine;

public class UIScreenBackgound : UIButton 
{
	DelegateObject _onButtonDel = null;
	object _obj = null;

	public void ExitButtonDelegate(DelegateObject onBtnDel, object obj)
	{
		_onButtonDel = onBtnDel;
		_obj = obj;
	}

	protected override void OnClick()
	{
		if(_onButtonDel != null)
		{
			_onButtonDel(_obj);
		}
	}
}
