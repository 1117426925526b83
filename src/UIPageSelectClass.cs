/*
 * Class selection page that also confirms the choice with the server. OnShow instantiates the
 * intro movie prefab, covers the page with _goBlock and plays the movie once it reports
 * Initialized. When the movie stops, stopIntroMovie shows the preview and selects the stored
 * active character's class, or LAMBAST. Each selection loads that class's skill movie, sets the
 * mannequin, panel and toggles, and restarts progressPlay. Confirming sends SetSelectCharacter for
 * the slot of the selected class, then requests user data, and onFinishedGetUserInfoData loads
 * tutorial stage 10005 on success. _isOnClick blocks repeat confirms and is cleared on every exit
 * of processSelectClass.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using masquerade;
using masquerade_netmodule;

/// <summary>
/// 캐릭터 타입 고르기 + 캐릭터 만들기 
/// </summary>
public class UIPageSelectClass : BasePage
{
#pragma warning disable 649
	/// <summary>
	/// Character preview display, turned on only after the intro movie ends.
	/// </summary>
	[SerializeField] GameObject _renderTextureCharDisplay;
	[SerializeField] ManneguinChar _previewChar;
	/// <summary>
	/// Indexed 0 Lambast, 1 Phaedra, 2 Reaper; onClickCharacterSelect needs at least three entries.
	/// </summary>
	[SerializeField] GameObject[] _goClassDesc; //소개페이지
	[SerializeField] UIToggle[] _tglClass; //토글
	/// <summary>
	/// Plays each class's skill movie, separate from the intro movie instance.
	/// </summary>
	[SerializeField] MediaPlayerCtrlEx _movie;
	/// <summary>
	/// Kept active from OnShow until stopIntroMovie finishes its setup.
	/// </summary>
	[SerializeField] GameObject _goBlock;
#pragma warning restore 649
	MoviePlayer _introMovie;		//캐릭터 인트로 비디오
	/// <summary>
	/// Set when a confirm starts, so OnClick_SelectClass ignores further clicks until it is
	/// cleared.
	/// </summary>
	bool _isOnClick = false;
	/// <summary>
	/// Reset to NONE when the intro ends; processSelectClass uses it to find the matching character
	/// slot.
	/// </summary>
	CHARACTERCLASS _selectedClass = CHARACTERCLASS.LAMBAST;

	void OnDestroy()
	{
		_renderTextureCharDisplay = null;
		_previewChar = null;
		for(int i = 0; i < _goClassDesc.Length; ++i)
			_goClassDesc[i] = null;
		for(int i = 0; i < _tglClass.Length; ++i)
			_tglClass[i] = null;
		_movie = null;
		_goBlock = null;
		if(_introMovie != null)
		{
			GameObject.Destroy(_introMovie);
			_introMovie = null;
		}
	}
	
	/// <summary>
	/// Raises the show event.
	/// </summary>
	public void OnShow(bool first = false)
	{
		// A load failure is only logged; the steps below still run.
		MoviePlayer movieClon = AssetBundleMgr.LoadAssetUI<MoviePlayer>("UI/Controls/pnl_IntroMovie", ".prefab");
		if(movieClon == null)
			Debug.LogErrorFormat("##[error] failed to load pnl_introMoview");
		_goBlock.SetActive(true);
		_introMovie = GameObject.Instantiate<MoviePlayer>(movieClon);
		if(_introMovie == null)
			Debug.LogErrorFormat("##[error] failed to instantiate pnl_introMoview from prefab !!!");
		// Parents the movie to this page's parent at unit scale and origin.
		_introMovie.transform.parent = transform.parent;
		_introMovie.transform.localScale = Vector3.one;
		_introMovie.transform.localPosition = Vector3.zero;
		// Set up as a single skippable play whose stop callback is stopIntroMovie, which drives
		// the rest of the page setup.
		_introMovie.StopLooping();
		_introMovie.EnableSkip = true;
		_introMovie.DelegateStop = stopIntroMovie;
		_introMovie.ClearPlayedCount();
		_introMovie.SetExtraInfo(string.Empty);
		
		// Playback cannot start until the player reports Initialized, so a coroutine waits for it.
		StartCoroutine(delayedPlay());
		
		// The loading indicator goes away right after setup, before the movie is running.
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.HideLoading();
	}
	
	IEnumerator delayedPlay()
	{
		if(_introMovie != null)
		{
			// Polls once per frame.
			while(_introMovie.Initialized == false)
				yield return null;
			_introMovie.Play();
		}
	}
	
	/// <summary>
	/// 인트로 무비 종료 시 초기화
	/// </summary>
	void stopIntroMovie()
	{
		try
		{
			_renderTextureCharDisplay.SetActive(true);
			_movie.gameObject.SetActive(false);
			_isOnClick = false;
			// Cleared before the call below sets a real class.
			_selectedClass =  CHARACTERCLASS.NONE;
		
			///< 캐릭터의 임시저장 테이블에 있는 저장된 클래스가 있는 경우, 해당 클래스에 해당하는 캐릭터 출력 
			if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterID != 0)
			{
				onClickCharacterSelect(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.CharacterClass);
			}
			///< 임시저장 테이블에 있는 저장 클래스가 없는 경우, 람바스트를 출력한다. 
			else
			{
				onClickCharacterSelect(CHARACTERCLASS.LAMBAST);
			}
		
			Singleton<UIBadgeMgr>.Inst.Save();
		
			_goBlock.SetActive(false);
		}
		catch(Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	/// <summary>
	/// Raises the click lambast event.
	/// </summary>
	public void OnClickLambast()
	{
		onClickCharacterSelect(CHARACTERCLASS.LAMBAST);
	}
	
	/// <summary>
	/// Raises the click phaedra event.
	/// </summary>
	public void OnClickPhaedra()
	{
		onClickCharacterSelect(CHARACTERCLASS.PHAEDRA);
	}
	
	/// <summary>
	/// Raises the click reaper event.
	/// </summary>
	public void OnClickReaper()
	{
		onClickCharacterSelect(CHARACTERCLASS.REAPER);
	}
	
	/// <summary>
	/// 캐릭터 선택 처리
	/// </summary>
	void onClickCharacterSelect(CHARACTERCLASS charClass)
	{
		try
		{
			setMoviePath(charClass);
			_selectedClass = charClass;

			// Classes other than these three leave the panels and toggles unchanged, but the
			// preview is still shown below.
			switch(_selectedClass)
			{
			case CHARACTERCLASS.LAMBAST:
				_previewChar.InitDataByMask(CHARACTERCLASS.LAMBAST, 0, "pc_lambast040/pc_lambast042");
				_goClassDesc[0].SetActive(true);
				_goClassDesc[1].SetActive(false);
				_goClassDesc[2].SetActive(false);
				_tglClass[0].Set(true);
				_tglClass[1].Set(false);
				_tglClass[2].Set(false);
				// Cancels any earlier progressPlay still waiting on a previous movie, so only the
				// newest one plays; it stops every coroutine on this component.
				StopAllCoroutines();
				StartCoroutine(progressPlay());
				break;
			case CHARACTERCLASS.PHAEDRA:
				_previewChar.InitDataByMask(CHARACTERCLASS.PHAEDRA, 0, "pc_phaedra040/pc_phaedra042");
				_goClassDesc[0].SetActive(false);
				_goClassDesc[1].SetActive(true);
				_goClassDesc[2].SetActive(false);
				_tglClass[0].Set(false);
				_tglClass[1].Set(true);
				_tglClass[2].Set(false);
				StopAllCoroutines();
				StartCoroutine(progressPlay());
				break;
			case CHARACTERCLASS.REAPER:
				_previewChar.InitDataByMask(CHARACTERCLASS.REAPER, 0, "pc_reaper010/pc_reaper012");
				_goClassDesc[0].SetActive(false);
				_goClassDesc[1].SetActive(false);
				_goClassDesc[2].SetActive(true);
				_tglClass[0].Set(false);
				_tglClass[1].Set(false);
				_tglClass[2].Set(true);
				StopAllCoroutines();
				StartCoroutine(progressPlay());
				break;
			}
		
			_previewChar.Show(true);
			_previewChar.PlayAnimBySelect();
		}
		catch(Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
	}
	
	/// <summary>
	/// 플레이할 무비경로를 지정한다.
	/// </summary>
	void setMoviePath(CHARACTERCLASS charClass)
	{
		// The player is activated and stopped before loading; an unlisted class leaves it stopped
		// with the old file.
		_movie.gameObject.SetActive(true);
		_movie.Stop();
		
		switch(charClass)
		{
		case CHARACTERCLASS.LAMBAST:
			_movie.Load("intro/lambast_intro_skill.mp4");
			break;
		case CHARACTERCLASS.PHAEDRA :
			_movie.Load("intro/phaedra_intro_skill.mp4");
			break;
		case CHARACTERCLASS.REAPER :
			_movie.Load("intro/reaper_intro_skill.mp4");
			break;
		}
	}

	/// <summary>
	/// 무비 재생
	/// </summary>
	IEnumerator progressPlay()
	{
		Debug.Log("##[info] Class - play movie !!");
		// Polls once per frame until the newly loaded movie reports READY.
		while(_movie.GetCurrentState() != MediaPlayerCtrlEx.MEDIAPLAYER_STATE.READY)
			yield return null;
		
		Debug.Log("##[info] Class - play movie2 !!");
		_movie.Play();
	}

	/// <summary>
	/// Raises the clickconfirm btn event.
	/// </summary>
	public void OnClick_SelectClass()
	{
		try
		{
			if(_isOnClick) return;
			_isOnClick = true;
			StartCoroutine(processSelectClass());
		}
		catch(Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
	}
	
	/// <summary>
	/// 선택 승인 처리
	/// </summary>
	IEnumerator processSelectClass()
	{
		//캐릭터 제작 시 유저의 클래스에 따른 캐릭터 정보를 갖고온다
		CharacterSlot charSlot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.CharacterList.Find(charInfo => charInfo.CharProp.CharClass == _selectedClass);
		if(charSlot == null)
		{
			Debug.LogWarning("##[Warning] if (charSlot == null), _selectedClass : " + _selectedClass);
			
			_isOnClick = false;
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.HideLoading();
			
			yield break;
		}
		
		// The call returns its response directly. A null response counts as a disconnect and a
		// nonzero mResult as a server error, and both reset the guard and hide loading.
		ResBase resBase = NetModule.SetSelectCharacter(charSlot.Info.mCharID);
		if(resBase == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			
			_isOnClick = false;
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.HideLoading();

			yield break;
		}	
		if(resBase.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(resBase.mResult);
			
			_isOnClick = false;
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.HideLoading();
			
			yield break;
		}
	
		// Stores the chosen id locally before the refresh; onFinishedGetUserInfoData continues
		// once data arrives.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterID = charSlot.Info.mCharID;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.RequestData(onFinishedGetUserInfoData);
		
		// The guard is cleared once the request is sent, without waiting for the callback.
		_isOnClick = false;
	}
	
	/// <summary>
	/// error 0 means success, -1 a disconnect, and any other value a server error code.
	/// </summary>
	void onFinishedGetUserInfoData(int error)
	{
		try
		{
			// Stops the movie coroutines before leaving or showing an error.
			StopAllCoroutines();
		
			if(error == 0)
			{
				Singleton<UIBadgeMgr>.Inst.Load();
			
				// 캐릭터 선택이 완료되었으므로 첫실행 데이터를 기록
				Singleton<PlayerPrefsMgr>.Inst.WriteFirstSelectClass();
				
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.LoadSceneTutorialStage(10005, 0f);
				return;
			}
			else if(error == -1)
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			else
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(error);
		}
		catch(Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
	}
	
	/// <summary>
	/// 하드웨어의 back 키를 누르면 호출된다. 
	/// </summary>
	/// <returns>The key_ back.</returns>
	public override bool OnKey_Back()
	{
		return false;
	}
}
