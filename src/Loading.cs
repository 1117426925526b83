/*
 * Drives scene transitions. The public LoadLobby, LoadStage and LoadScene methods stop chat
 * polling, close tooltips and show the loading screen where asked, then start coroutines that do
 * the work. Every route first runs loadingscene, which tears down UI windows, switches to the
 * intermediate "loading" scene, unloads asset bundles and unused assets, and forces a garbage
 * collection. Only after that is the target scene's bundle loaded and the scene loaded
 * asynchronously. A failed stage or scene load falls back to failLoad, which reloads the player's
 * current city lobby and shows a message box.
 */
using System.Collections;
using UnityEngine;

public class Loading : ImmortalMonoBehaviourSingleton<Loading>
{
	/// <summary>
	/// Stores the target space on UserInfo before anything loads. Title loads the "Title" scene,
	/// and Lobby maps each THEME to a lobby scene, for example THEME.MELN to "Lobby_lava". Any
	/// other MYSPACE, or a THEME with no case, starts no coroutine, so the loading screen shown
	/// above stays up. Exceptions thrown while starting are logged, not rethrown.
	/// </summary>
	public void LoadLobby(MYSPACE myspace, THEME mycity, bool isLoadingTip = true, OPERATIONPOINT operationpoint = OPERATIONPOINT.Max, int loadingTipIndex = 0, bool unloadAllLoadedObjects = false, bool changeLanguage = false)
    {
        try
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowLoading(isLoadingTip, loadingTipIndex, operationpoint);
			
			// Close Tooltip
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CloseTooltipByLoadScene();
			
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.StopRepeatRequestChat();
			
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace = myspace;
			if (myspace == MYSPACE.Title)
			{
				// The Title route does not pass changeLanguage, so it never reloads data or text.
				StartCoroutine(loadlobby("Title", unloadAllLoadedObjects));
			}
			else if (myspace == MYSPACE.Lobby)
			{
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MyCity = mycity;
				switch(mycity)
				{
				case THEME.LERAD:
					StartCoroutine(loadlobby("Lobby_forest", unloadAllLoadedObjects, changeLanguage));
					break;
				case THEME.SCUTUM:
					StartCoroutine(loadlobby("Lobby_stone", unloadAllLoadedObjects, changeLanguage));
					break;
				case THEME.OERWOUD:
					StartCoroutine(loadlobby("Lobby_ruined", unloadAllLoadedObjects, changeLanguage));
					break;
				case THEME.MELN:
					StartCoroutine(loadlobby("Lobby_lava", unloadAllLoadedObjects, changeLanguage));
					break;
				case THEME.DIVINTAS:
					StartCoroutine(loadlobby("Lobby_desert", unloadAllLoadedObjects, changeLanguage));
					break;
				}
			}
		}
		catch( System.Exception e )
		{
			CrashReportToolWrapper.LogHandledException( e );
		}
	}
	
	/// <summary>
	/// Waits for the loading-scene cleanup, then loads the lobby with activation held back. This
	/// lets the gauge finish, and lets data and text be reloaded when changeLanguage is set, before
	/// the lobby appears.
	/// </summary>
	IEnumerator loadlobby( string lobbyName, bool unloadAllLoadedObjects = false, bool changeLanguage = false, float startGaugeValue = 0 )
	{
		
		Debug.Log("##[info] starting load lobby");
		float startTime = Time.realtimeSinceStartup;

		yield return StartCoroutine(loadingscene( unloadAllLoadedObjects ));

		string assetbundlename = Text.Str("assets/scenes/", lobbyName).ToLower();
		Singleton<AssetBundleMgr>.Inst.LoadAssetBundle(assetbundlename);
		
		AsyncOperation async = Application.LoadLevelAsync( lobbyName );
		// With allowSceneActivation false, Unity holds progress at 0.9 and never reaches isDone,
		// so 0.9 is the point at which the scene is ready.
		async.allowSceneActivation = false;
		while (async.progress < 0.9f)
		{
			yield return 0;
		}

		// The gauge runs from startGaugeValue to 1, and this coroutine waits for it before
		// activating the scene.
		yield return StartCoroutine(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetUILoading().processProgress( 1f, startGaugeValue));

		// Data, names and UI text are reloaded here, before activation, so the new lobby is built
		// with the new language.
		if (changeLanguage)
		{
			Singleton<DataMgr>.Inst.DataLoad();
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ResetName();
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ChangeLocalize();
		}
		// Activation is released only after the gauge and any language reload; the scene bundle is
		// unloaded straight after.
		async.allowSceneActivation = true;

		Singleton<AssetBundleMgr>.Inst.UnloadAssetBundle(assetbundlename);

		Debug.LogFormat("##[info] loadscene({0})- complete : {1} !!!", lobbyName, Time.realtimeSinceStartup - startTime);
    }

	/// <summary>
	/// Sets MySpace to InGame first. The stage load and the gauge (up to 0.5) then run as two
	/// independent coroutines, so the gauge does not wait on the load. A non-null stagePrefab names
	/// a room prefab that is instantiated after the scene loads.
	/// </summary>
	public void LoadStage( string stageName, string stagePrefab = null, bool isLoadingTip = true, OPERATIONPOINT operationpoint = OPERATIONPOINT.Max, int loadingTipIndex = 0, float startGaugeValue = 0)
	{
		try 
		{
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace = MYSPACE.InGame;

			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.StopRepeatRequestChat();

			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CloseTooltipByLoadScene();

			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowLoading(isLoadingTip, loadingTipIndex, operationpoint);

			StartCoroutine(loadscene(stageName, stagePrefab));

			StartCoroutine(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetUILoading().processProgress( 0.5f, startGaugeValue));
		}
		catch (System.Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	/// <summary>
	/// The loading screen is shown only when isLoadingTip is true. hideLoading is passed on so that
	/// the coroutine hides the screen when it finishes.
	/// </summary>
	public void LoadScene( string sceneName, bool hideLoading = false, bool isLoadingTip = true, OPERATIONPOINT operationpoint = OPERATIONPOINT.Max, int loadingTipIndex = 0)
	{
		try
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.StopRepeatRequestChat();

			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CloseTooltipByLoadScene();

			if (isLoadingTip)
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowLoading(isLoadingTip, loadingTipIndex, operationpoint);

			StartCoroutine(loadscene(sceneName, null, hideLoading));
		}
		catch (System.Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
	}
	
	/// <summary>
	/// Loads the scene's bundle through the stage bundle path and waits for isDone. It then
	/// optionally instantiates the room prefab from the "assets/resources/stageroom" bundle, and
	/// releases stage bundles at the end with UnloadAllInStage.
	/// </summary>
	IEnumerator loadscene( string sceneName, string stagePrefab = null, bool hideLoading = false )
	{
		Debug.LogFormat("##[info] load {0} - {1}", sceneName, stagePrefab);
		yield return StartCoroutine(loadingscene());
		
		string assetbundlename = Text.Str("assets/scenes/", sceneName).ToLower();
		Singleton<AssetBundleMgr>.Inst.LoadAssetBundleInStage(assetbundlename);

		AsyncOperation async = Application.LoadLevelAsync( sceneName );
		// A null operation means the scene could not start. failLoad sends the player to the
		// lobby, and this coroutine ends without hiding the loading screen or unloading stage
		// bundles.
		if(async == null)
		{
			Debug.LogWarning(Text.Str("##[Warning] Fail Scene Load : ", sceneName));
			failLoad();
			yield break;
		}
		
		while (!async.isDone)
		{
			yield return 0;
		}

		try
		{
			// The prefab name gets a "StageRoom/" prefix. A missing prefab takes the same lobby
			// fallback as a failed scene load.
			if( stagePrefab != null )
			{
				string prefabname = Text.Str("StageRoom/" + stagePrefab);

				GameObject go = AssetBundleMgr.LoadAssetInStage<GameObject>("assets/resources/stageroom", prefabname, ".prefab");
				if(go == null)
				{
					Debug.LogWarning(Text.Str("##[Warning] Fail StageRoom Load : ", prefabname));
					failLoad();
					yield break;
				}

				Instantiate(go);
			}
		}
		catch (System.Exception e)
		{
			// Exceptions while instantiating are logged, and the coroutine still goes on to the
			// hide and unload steps.
			CrashReportToolWrapper.LogHandledException(e);
		}
		
		if( hideLoading )
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.HideLoading();

		Singleton<AssetBundleMgr>.Inst.UnloadAllInStage();
		
		Debug.LogFormat("##[info] loadscene - complete !!!");
	}

	/// <summary>
	/// Sets the lobby to open on the "UICity" page with no popup, reloads the lobby of the current
	/// MyCity, then shows string entry 1201 with "[1201]" passed to Text.Str alongside it.
	/// </summary>
	void failLoad()
	{
		LobbyInfo.NextLobbyPopup = string.Empty;
		LobbyInfo.NextLobbyPage = "UICity";

		LoadLobby(MYSPACE.Lobby, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MyCity, true, OPERATIONPOINT.Max, 0, false, false);

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Text.Str(Singleton<DataMgr>.Inst.GetStringNameData(1201), "[1201]"), MODAL_TYPE.OK);
	}
	
	/// <summary>
	/// Shared first stage of every load. Windows are finalized before leaving the scene, and the
	/// "loading" scene is loaded to completion. Stage bundles and then all bundles are unloaded,
	/// with unloadAllLoadedObjects passed to UnloadAll; unused assets are released and a GC is
	/// forced. A fixed 0.5 second wait ends the stage before the caller loads its target.
	/// </summary>
	IEnumerator loadingscene(bool unloadAllLoadedObjects = false)
	{
		// UI Title 오브젝트 제거할 수 있도록 UIWindow 제거
		MonoBehaviourSingleton<UIWndMgr>.Inst.Finalize();

		AsyncOperation async = Application.LoadLevelAsync( "loading"  );
		while (!async.isDone)
		{
			yield return 0;
		}
		
		Singleton<AssetBundleMgr>.Inst.UnloadAllInStage(true);
		Singleton<AssetBundleMgr>.Inst.UnloadAll(unloadAllLoadedObjects);

		Resources.UnloadUnusedAssets();


		System.GC.Collect();

		yield return new WaitForSeconds(0.5f);
	}
}
