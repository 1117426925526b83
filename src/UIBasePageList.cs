/*
 * Loads UI page prefabs by class name and keeps one instance per name. Init must set the parent
 * transform before GetBasePage is called. GetBasePage loads the prefab from the lobby page path
 * through AssetBundleMgr, instantiates it inactive under that parent and caches its BasePage.
 * Later calls return the cached page, reparented. Finalize deactivates and detaches every cached
 * page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIBasePageList
{
    private Transform _parent;
    /// <summary>
    /// Keyed by page class name. A failed load or instantiate returns before anything is stored, so
    /// the next call for that name tries again.
    /// </summary>
    private Dictionary<string, BasePage> _pageTable = new Dictionary<string, BasePage>();

    /// <summary>
    /// Init the specified parent.
    /// </summary>
    /// <param name="parent">Parent.</param>
    public void Init(Transform parent)
    {
        _parent = parent;
    }

    /// <summary>
    /// Finalize this instance.
    /// </summary>
    public void Finalize()
    {
        foreach (var item in _pageTable)
        {
            if (item.Value != null)
            {
                item.Value.gameObject.SetActive(false);
                // The table is not cleared, so a later GetBasePage for the same name returns this
                // detached page and reparents it.
                item.Value.transform.parent = null;
            }

        }
    }

    /// <summary>
    /// 정적 게임 오브젝트
    /// </summary>
    /// <returns>The base page.</returns>
    /// <param name="pageClassName">Page class name.</param>
    public BasePage GetBasePage(string pageClassName)
    {
        if (!_pageTable.ContainsKey(pageClassName))
        {     
            // 로드를 한번만 한다..
            string PageAssetName = "UI/Lobby/Page/" + pageClassName;
            GameObject anObj = AssetBundleMgr.LoadAssetUI<GameObject>(PageAssetName, ".prefab");
            if (anObj == null)
            {
                Debug.LogFormat("##[error] failed to load ui prefab : {0}", pageClassName);
                return null;
            }

            GameObject anInstance = UnityEngine.Object.Instantiate(anObj) as GameObject;
            if (anInstance == null)
            {
                Debug.LogFormat("##[error] failed to instantiate from ui prefab : {0}", pageClassName.ToString());
                return null;
            }


            // New instances start inactive, with unit scale and zero local position under the
            // parent; nothing in this method activates them.
            anInstance.transform.parent = _parent;
            anInstance.transform.localScale = Vector3.one;
            anInstance.transform.localPosition = Vector3.zero;
            anInstance.SetActive(false);

            BasePage basePage = anInstance.GetComponent<BasePage>();
            _pageTable[pageClassName] = basePage;
            
            return basePage;
        }

        // 생성되어 있으면 그 것을 리턴합니다.
        BasePage aPage = _pageTable[pageClassName];
        // Cached pages are reparented on every call, which reattaches them after Finalize has
        // detached them.
        aPage.transform.parent = _parent;
        aPage.transform.localScale = Vector3.one;
        
        return aPage;
    }
}
