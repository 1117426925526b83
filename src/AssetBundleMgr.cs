/*
 * Loads Unity AssetBundles from the persistent data folder and caches them, with ListABInfo as the
 * catalog of known bundle paths and their dependencies. LoadAssetBundle checks the catalog, the
 * file and the in-progress list, and loads dependencies first. LoadAssetBundleInternal then
 * returns a cached bundle or loads the file into one of four caches, chosen by name and group:
 * fonts, out-game atlases, in-game atlases, or ListLoadedABInfo. The static LoadAsset helpers pull
 * one asset out of a bundle and fall back to Resources.Load. Unloading works on ListLoadedABInfo,
 * on in-game atlases and on Stage-group bundles, and no method here releases font or out-game
 * atlas bundles.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

/// <summary>
/// Catalog entry for one bundle. Dependencies may be null, and every caller checks for that before
/// iterating.
/// </summary>
public class AssetBundleInfo {
    public string Path = string.Empty;
    public string Hash;
    public long SizeData;
    public List<string> Dependencies;
    public AssetBundleInfo(string path, string hash, long sizedata, List<string> dependencies) {
        this.Path = path;
        this.Hash = hash;
        this.SizeData = sizedata;
        this.Dependencies = dependencies;
    }
}
public class AssetBundleMgr : Singleton<AssetBundleMgr>{
    /// <summary>
    /// Searched linearly with an exact, case-sensitive Path match. A name missing here cannot be
    /// loaded or unloaded by name.
    /// </summary>
    public List<AssetBundleInfo> ListABInfo = new List<AssetBundleInfo>();
    /// <summary>
    /// Holds only bundles loaded through the general branch. Fonts and atlases are kept in their
    /// own dictionaries.
    /// </summary>
    public Dictionary<string, AssetBundle> ListLoadedABInfo = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Names whose load is in progress. If A depends on B and B depends on A, the nested request
    /// for A finds A here and returns null instead of recursing forever.
    /// </summary>
    List<string> _listLoadingABInfo = new List<string>();

    /// <summary>
    /// Names loaded in the general branch with the Stage group, kept so UnloadAllInStage can
    /// release them together.
    /// </summary>
    List<string> _listABInStage = new List<string>();
    Dictionary<string,AssetBundle> _listFontAB = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// Atlas bundles loaded with the Normal group go here, and atlases loaded with any other group
    /// go into the in-game dictionary below.
    /// </summary>
    Dictionary<string, AssetBundle> _atlasAssetBundleFormOutgame = new Dictionary<string, AssetBundle>();
    Dictionary<string, AssetBundle> _atlasAssetBundleFormIngame = new Dictionary<string, AssetBundle>();


    public AssetBundle LoadAssetBundleInStage(string assetBundleName) {
        return LoadAssetBundle(assetBundleName, AssetBundleGroup.Stage);
    }

    public AssetBundle LoadAssetBundle(string assetBundleName, AssetBundleGroup abGroup = AssetBundleGroup.Normal, bool loadAB = false) {
        // Three guards each return null: the name is not in the catalog, the file is not on disk,
        // or the same name is already mid-load.
        int findIdx = ListABInfo.FindIndex(ab => ab.Path.Equals(assetBundleName));
        if (findIdx == -1) { return null; }
        if (!File.Exists(GlobalConst.PersistentDataPath + "/assetbundles/" + assetBundleName)){ return null; }
        int loadingFindIdx = _listLoadingABInfo.FindIndex(abName => abName.Equals(assetBundleName));
        if (loadingFindIdx != -1) { return null; }
        _listLoadingABInfo.Add(assetBundleName);

        // Dependencies load before the bundle itself and their results are ignored, so a missing
        // dependency does not stop this load.
        if (ListABInfo[findIdx].Dependencies != null) {
            LoadDependencies(ListABInfo[findIdx].Dependencies, abGroup, loadAB);
        }

        AssetBundle ab = LoadAssetBundleInternal(assetBundleName, ListABInfo[findIdx].Hash, abGroup, loadAB);
        // Clearing the in-progress mark lets later calls load or fetch this name again.
        _listLoadingABInfo.Remove(assetBundleName);
        return ab;
    }

    /// <summary>
    /// Returns true whatever each load returned.
    /// </summary>
    public bool LoadDependencies(List<string> dependencies, AssetBundleGroup abGroup = AssetBundleGroup.Normal, bool loadAB=false) {
        for (int i = 0; i < dependencies.Count; i++) {
            LoadAssetBundle(dependencies[i], abGroup, loadAB);
        }
        return true;
    }

    public AssetBundle LoadAssetBundleInternal(string assetBundleName, string hash, AssetBundleGroup abGroup = AssetBundleGroup.Normal, bool loadAB=false) {
        AssetBundle ab = null;
        ListLoadedABInfo.TryGetValue(assetBundleName, out ab);  // 로딩 된 ab에 있는지 확인
        if (ab != null) { return ab; }

        // Reaching here means any stored entry compares equal to null, for example a destroyed
        // bundle. Removing it lets the bundle reload into a clean slot.
        ListLoadedABInfo.Remove(assetBundleName);

        _atlasAssetBundleFormOutgame.TryGetValue(assetBundleName, out ab);
        if (ab != null) { return ab; }
        _atlasAssetBundleFormOutgame.Remove(assetBundleName);


        _atlasAssetBundleFormIngame.TryGetValue(assetBundleName, out ab);
        if (ab != null) { return ab; }
        _atlasAssetBundleFormIngame.Remove(assetBundleName);

        _listFontAB.TryGetValue(assetBundleName, out ab);
        if (ab != null) {
            return ab;
        }
        _listFontAB.Remove(assetBundleName);

        // Matches the substring anywhere and is checked before the atlas test, so
        // "ui/atlas/font_icons" is cached as a font. abGroup and loadAB are ignored in this
        // branch.
        if (assetBundleName.Contains("font")){
            ab = AssetBundle.LoadFromFile(GlobalConst.PersistentDataPath + "/assetbundles/" + assetBundleName);
            if( ab == null)
            {
                Debug.LogFormat("##[error] failed to Load Font AssetBundle : {0}", assetBundleName);
                return null;
            }
            _listFontAB.Add(assetBundleName, ab);
            return ab;
        }
        
        // 액틀라스일 경우 따로 처리 한다.
        if (assetBundleName.Contains("ui/atlas/")) {
			
			// The group picks the cache, so the same atlas name can end up in only one of the two
			// atlas dictionaries at a time.
			if (abGroup == AssetBundleGroup.Normal) {
                ab = AssetBundle.LoadFromFile(GlobalConst.PersistentDataPath + "/assetbundles/" + assetBundleName);
                if (ab == null)
                {
                    Debug.LogFormat("##[error] failed to load Atlas AssetBundle : {0}", assetBundleName);
                }
                else
                {
                    _atlasAssetBundleFormOutgame.Add(assetBundleName, ab);
                }
                return ab;
            }
            else {
                ab = AssetBundle.LoadFromFile(GlobalConst.PersistentDataPath + "/assetbundles/" + assetBundleName);
                if (ab == null) {
                    Debug.LogFormat("##[error] failed to load Atlas AssetBundle(in stage) : {0}", assetBundleName);
                }
                else {
                    _atlasAssetBundleFormIngame.Add(assetBundleName, ab);
                }
                return ab;
            }
        }
        else {
            AssetBundle loadAssetBundle = AssetBundle.LoadFromFile(GlobalConst.PersistentDataPath + "/assetbundles/" + assetBundleName);
            if( loadAssetBundle == null)
            {
                Debug.LogFormat("##[error] failed to load AssetBundle : {0}", assetBundleName);
                return null;
            }
			
            // loadAB is honoured only in this general branch.
            if (loadAB == true) {
                loadAssetBundle.LoadAllAssets();
            }
            ListLoadedABInfo[assetBundleName] = loadAssetBundle;

			// Recorded only after a fresh load, because a cache hit returns earlier.
			if (abGroup == AssetBundleGroup.Stage) {
                _listABInStage.Add(assetBundleName);
            }
            
            return loadAssetBundle;
        }
    }

    /// <summary>
    /// For example, resourceName "ui/popup" reads bundle "assets/resources/ui/popup" and asset
    /// "Assets/Resources/ui/popup.prefab", and that bundle is unloaded if the asset is not found
    /// there.
    /// </summary>
    public static T LoadAssetUI<T>(string resourceName, string extension = ".prefab") where T : UnityEngine.Object {
        return LoadAsset<T>("assets/resources/" + resourceName, resourceName, extension, true);
    }

    public static T LoadAssetInStage<T>(string assetbundleName, string resourceName, string extension = ".prefab") where T : UnityEngine.Object {
        return LoadAsset<T>(assetbundleName, resourceName, extension, false, AssetBundleGroup.Stage);
    }

    public static T LoadAsset<T>(string assetbundleName, string resourceName, string extension = ".prefab", bool unloadAB =false,  AssetBundleGroup abGroup = AssetBundleGroup.Normal) where T : UnityEngine.Object {
        try {
            // Catalog matching is exact, so catalog paths must be lowercase to be found.
            assetbundleName = assetbundleName.ToLower();
            AssetBundle ab = Singleton<AssetBundleMgr>.Inst.LoadAssetBundle(assetbundleName, abGroup);
            if (ab != null) {
                string path = "Assets/Resources/" + resourceName + extension;
                UnityEngine.Object obj = ab.LoadAsset(path);
                if (obj != null) {
                    T t = obj as T;
                    if( t != null) {
                        return t;
                    }

                    // Handles requests for a component type when the bundle stores a prefab, by
                    // reading the component off the GameObject.
                    if (typeof(T).IsSubclassOf(typeof(Component)) && (obj).GetType() == typeof(GameObject)) {
                        GameObject go = obj as GameObject;
                        // If the GameObject lacks the component, null is returned directly and
                        // Resources.Load is not tried.
                        return go.GetComponent(typeof(T)) as T;
                    }
                }
                // Reached only when the bundle gave no usable asset.
                if(unloadAB == true) {
                    Singleton<AssetBundleMgr>.Inst.UnloadAssetBundle(assetbundleName);
                }
            }

            // Also reached when the bundle could not be loaded at all.
            return Resources.Load<T>(resourceName);
        }
        catch (Exception e) {
            CrashReportToolWrapper.LogHandledException(e);
            return null;
        }
    }

    /// <summary>
    /// Releases the bundle and its direct dependencies only. The dependencies' own dependencies
    /// stay loaded.
    /// </summary>
    public void UnloadAssetBundle(string assetBundleName, bool unloadAllLoadedObjects = false) {
        int findIdx = ListABInfo.FindIndex(ab => ab.Path.Equals(assetBundleName));
        if (findIdx == -1) { return; }
        UnloadAssetBundleInternal(assetBundleName, unloadAllLoadedObjects);
        if (ListABInfo[findIdx].Dependencies != null) {
            UnloadDependencies(ListABInfo[findIdx].Dependencies, unloadAllLoadedObjects);
        }
    }

    public void UnloadDependencies(List<string> dependencies, bool unloadAllLoadedObjects) {
        for (int i = 0; i < dependencies.Count; i++) {
            UnloadAssetBundleInternal(dependencies[i], unloadAllLoadedObjects);
        }
    }

    public void UnloadAssetBundleInternal(string assetBundleName, bool unloadAllLoadedObjects) {
        AssetBundle ab = null;
        ListLoadedABInfo.TryGetValue(assetBundleName, out ab);
        if (ab == null) {
            return;
        }

        // With false, assets already taken from the bundle stay alive. With true, they are
        // destroyed as well.
        ab.Unload(unloadAllLoadedObjects);
        ab = null;
        ListLoadedABInfo.Remove(assetBundleName);
        return;
    }

    public void UnloadAll(bool unloadAllLoadedObjects = false) {
        Debug.Log("##[info] Unload All Assetbundle !!!");
        // Only the general cache is emptied. _listABInStage keeps its names, and a later
        // UnloadAllInStage finds them absent and skips them.
        foreach (KeyValuePair<string, AssetBundle> item in ListLoadedABInfo) {
            if (item.Value != null)
            {
                item.Value.Unload(unloadAllLoadedObjects);
            }
        }
        ListLoadedABInfo.Clear();
    }

    /// <summary>
    /// In-game atlases are unloaded first, then each Stage-group name is passed to
    /// UnloadAssetBundleInternal, which skips any name already gone.
    /// </summary>
    public void UnloadAllInStage(bool unloadAllLoadedObjects = false) {
        foreach (KeyValuePair<string, AssetBundle> item in _atlasAssetBundleFormIngame) {
            if (item.Value != null) {
                item.Value.Unload(unloadAllLoadedObjects);
            }
        }
        _atlasAssetBundleFormIngame.Clear();


        for (int i = 0; i < _listABInStage.Count; i++) {
            UnloadAssetBundleInternal(_listABInStage[i], unloadAllLoadedObjects);
        }
        _listABInStage.Clear();
    }
}
