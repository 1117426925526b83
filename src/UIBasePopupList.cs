/*
 * Holds at most one popup instance for each popup class name under a shared parent. GetBasePopup
 * creates the instance from its prefab on the first request. Every later request returns that same
 * instance, whether or not it is closed. IsShow reports whether the instance is open. Init must
 * set the parent first, and Finalize deactivates and detaches the stored instances without
 * emptying the table.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBasePopupList
{
	private Transform _parent = null;
	private Dictionary<string, BasePopup> _popupTable = new Dictionary<string, BasePopup>();

	// -- 초기화 ------------------------
	// Init
	public void Init(Transform parent)
	{
		this._parent = parent;
	}

	// Finalize
	public void Finalize()
	{
		foreach(KeyValuePair<string, BasePopup> pair in this._popupTable)
		{
			if (null == pair.Value)
				continue;

			pair.Value.gameObject.SetActive(false);
			pair.Value.transform.parent = null;
		}
	}

	public bool IsShow(string popupClassName)
	{
		if (!this._popupTable.ContainsKey(popupClassName))
		{
			return false;
		}

		// A name that was never requested reports false; otherwise the popup counts as shown when
		// its IsClosed is false.
		return !this._popupTable[popupClassName].IsClosed;
	}

	// -- 팝업 ------------------------
	// GetBasePopup
	public BasePopup GetBasePopup(string popupClassName)
	{
		if (!this._popupTable.ContainsKey(popupClassName))
		{
			// 로드
			Debug.LogFormat("##[info] BasePopup[{0}] is new Object !!!", popupClassName);
			string resourcePath = Text.Str("UI/Lobby/Popup/", popupClassName);
			UnityEngine.GameObject loadGameObject = AssetBundleMgr.LoadAssetUI<GameObject>(resourcePath, ".prefab");
			// The casts use Unity's object equality, which also treats a destroyed object as null.
			if ((UnityEngine.Object)loadGameObject == (UnityEngine.Object)null)
			{
				Debug.LogFormat("##[error] failed to load ui prefab : {0}", popupClassName);
				return null;
			}

			// 인스턴스 생성
			UnityEngine.GameObject clone = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(loadGameObject);
			if ((UnityEngine.Object)clone == (UnityEngine.Object)null)
			{
				Debug.LogFormat("##[error] failed to instantiate from ui prefab : {0}", popupClassName);
				return null;
			}

			clone.transform.parent = this._parent;
			clone.transform.localScale = UnityEngine.Vector3.one;
			// The new instance is returned inactive, both here and on later requests unless
			// something else activates it.
			clone.SetActive(false);
			// 리턴
			BasePopup popupScript = clone.GetComponent<BasePopup>();
			this._popupTable[popupClassName] = popupScript;
			return popupScript;
		}
		else
		{
			// 이미 만들어진 팝업을 다시 부모에 붙여 리턴
			BasePopup popupScript = this._popupTable[popupClassName];
			popupScript.transform.parent = this._parent;
			popupScript.transform.localScale = Vector3.one;
			return popupScript;
		}
	}
}
