/*
 * Keeps a pool of popup instances for each popup class name, so several copies of the same popup
 * can exist at once under one parent. GetBasePopup returns a pooled instance whose IsClosed is
 * true. Otherwise it loads the prefab, instantiates it under the parent and adds it to the pool.
 * Init must set the parent before GetBasePopup is called. Finalize deactivates and detaches every
 * pooled instance but leaves the table filled.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBaseChildPopupList
{
	private Transform _parent = null;
	/// <summary>
	/// Pool keyed by popup class name; each list only grows, because instances are added on
	/// creation and never removed.
	/// </summary>
	private Dictionary<string, List<BasePopup>> _popupTable = new Dictionary<string, List<BasePopup>>();

	// -- 초기화 ------------------------
	// Init
	public void Init(Transform parent)
	{
		this._parent = parent;
	}

	// Finalize
	public void Finalize()
	{
		foreach (KeyValuePair<string, List<BasePopup>> pair in this._popupTable)
		{
			if (null == pair.Value)
				continue;

			for (int i = 0; i < pair.Value.Count; ++i)
			{
				pair.Value[i].gameObject.SetActive(false);
				// Detaching takes the instances out of the parent's hierarchy, while the table
				// still holds them for reuse.
				pair.Value[i].transform.parent = null;
			}
		}
	}

	public BasePopup GetBasePopup(string popupClassName)
	{
		if (this._popupTable.ContainsKey(popupClassName) == true)
		{
			// 닫혀 있는 창을 리턴
			for (int i = 0; i < this._popupTable[popupClassName].Count;++i)
			{
				if (this._popupTable[popupClassName][i].IsClosed == true)
				{
					BasePopup basePopup = this._popupTable[popupClassName][i];
					// Reparenting through transform.parent keeps world scale, so local scale is
					// reset to one to fit the parent.
					basePopup.transform.parent = this._parent;
					basePopup.transform.localScale = Vector3.one;
					return basePopup;
				}
			}
			
		}

		// 로드
		Debug.LogFormat("##[info] BasePopup[{0}] is new Object !!!", popupClassName);
		string resourcePath = Text.Str("UI/Lobby/Popup/", popupClassName);
		UnityEngine.GameObject loadGameObject = AssetBundleMgr.LoadAssetUI<GameObject>(resourcePath, ".prefab");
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
		clone.transform.localScale = Vector3.one;
		clone.SetActive(false);

		// 팝업 리턴
		BasePopup basePopup2 = clone.GetComponent<BasePopup>();
		if (!_popupTable.ContainsKey(popupClassName))
		{
			_popupTable.Add(popupClassName, new List<BasePopup>());
		}
		_popupTable[popupClassName].Add(basePopup2);
		return basePopup2;
	}
}
