/*
 * Lazily spawns a throbber from a resource prefab on the first ShowThrobber call, then only
 * toggles it and sets its label text. If the prefab fails to load, showing does nothing and
 * loading is retried on the next call.
 */
using UnityEngine;

public class UIThrobber : Singleton< UIThrobber > {

	GameObject	_uIThrobber		= null;
	UILabel		_lblMessage		= null;

	//================================================================================//
	//	생성 / 파괴
	//================================================================================//
	
	private void initThrobber()
	{
		GameObject gameObj = Resources.Load<GameObject>("UI_inAPK/UIThrobber");
		
		if(gameObj == null )
		{
			Debug.LogError("##[Error][Resources.Load]Fail UI/UIThrobber");
			return;
		}
		
		// The prefab is pooled and one instance spawned; later calls reuse that instance.
		ObjectPoolExtensions.CreatePool(gameObj);
		_uIThrobber = gameObj.Spawn(true);
		_lblMessage = _uIThrobber.GetComponentInChildren<UILabel>();
	}

	//================================================================================//
	//	외부 호출
	//================================================================================//
	
	public void ShowThrobber(string msg = "")
	{
		// 쓰로버 생성
		if (_uIThrobber == null)
		{
			initThrobber();	
		}
		
		if (_uIThrobber == null)
		{
			return;	
		}

		// 쓰로버 메시지
		_uIThrobber.SetActive(true);
		
		if (_lblMessage != null)
		{
			_lblMessage.text = msg;
		}
	}
	
	public void HideThrobber()
	{
		if (_uIThrobber == null)
		{
			return;	
		}

		// 쓰로버 off
		_uIThrobber.SetActive(false);
	}
	
	//================================================================================//
}
