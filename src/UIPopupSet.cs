/*
 * Settings popup with four tab panels: character (VIP progress and badge-frame list), audio and
 * device options, game and account info, and push notifications. Init fills every panel from
 * global managers (GameMgr, AudioMgr, HiveMgr, LocalizeMgr, DataMgr) and then closes the credits
 * view. The push handlers share one rule: each changes a flag on
 * GameMgr.Inst.GameSetting.PushSettingInfo, redraws its checkmark, unregisters local pushes when a
 * flag turns off, and lets checkAllPushDisabled keep the master "all" flag in step before the
 * settings go to the server. Frame selection splits the badge ID into a frame part (thousands) and
 * an emblem part (remainder).
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using masquerade_netmodule;

/// <summary>
/// Setting
/// </summary>
public class UIPopupSet : BasePopup
{
	//-------------------------------------------------
	[SerializeField] private GameObject _goPnlCharacter;
	[SerializeField] private GameObject _goPnlNormal;
	[SerializeField] private GameObject _goPnlGameInfo;
	[SerializeField] private GameObject _goPnlAlarm;
	//-------------------------------------------------
	[SerializeField] private UILabel _lblVIPExp;
	[SerializeField] private UISlider _sliderVIPExp;
	[SerializeField] private UIVIPLevelSimpleInfo _vipLevelInfo;
	/// <summary>
	/// Recycling list of badge frames. Its item count and row indices match _listFrames, and it
	/// asks delegateFrameInfo to fill each visible row.
	/// </summary>
	[SerializeField] private UIDraggableRecyclePanel _frameListPanel;
	//-------------------------------------------------
	[SerializeField] private UICredit _uiCredit;
	//-------------------------------------------------
	[SerializeField] private UISlider _sliderBGM;
	[SerializeField] private UISlider _sliderEFM;
	[SerializeField] private UIToggle _toggleSleepTimeout;
	[SerializeField] private UIToggle _toggleVibrate;
	
	//-------------------------------------------------
	[SerializeField] private GameObject _goHiveLogin;
	[SerializeField] private GameObject _goHiveLogout;
	[SerializeField] private NSLabel _lblGameVersion;
	[SerializeField] private NSLabel _lblCSCode;
	[SerializeField] private NSLabel _lblHomepage;
	//-------------------------------------------------
	[SerializeField] private GameObject _goPrivacyStatement;
	
	//-------------------------------------------------
	[SerializeField] private GameObject _goPushAll;
	[SerializeField] private UIButton _btnPushAll_On;
	[SerializeField] private UISprite _sprCheckPushAll_On;
	[SerializeField] private UIButton _btnPushAll_Off;
	[SerializeField] private UISprite _sprCheckPushAll_Off;
	[SerializeField] private UISprite _sprCheckPushNotice;
	[SerializeField] private UISprite _sprCheckPushSearchResult;
	[SerializeField] private UISprite _sprCheckPushCorpsBattleShare;
	[SerializeField] private UISprite _sprCheckPushNight;
	
	/// <summary>
	/// Lock overlays over the push options. Init hides every one of them.
	/// </summary>
	[SerializeField] private GameObject[] _goPushLock;
	/// <summary>
	/// Night push row, shown only when the localize language is Korean.
	/// </summary>
	[SerializeField] private GameObject _goPushNight;
	
	//-------------------------------------------------
	private bool _isSelectFrameSimpleInfo = false;
	
	//-------------------------------------------------
	private List<FaceData> _listFrames = new List<FaceData>();
	
	//----------------------------------------------------------------------------------
	private void OnDestroy()
	{
		// Drops every serialized reference when the popup is destroyed.
		_goPnlCharacter	= null;
		_goPnlNormal	= null;
		_goPnlGameInfo	= null;
		_goPnlAlarm		= null;
		
		_lblVIPExp = null;
		_sliderVIPExp = null;
		_vipLevelInfo = null;
		_frameListPanel = null;
		
		_uiCredit = null;
		
		_sliderBGM = null;
		_sliderEFM = null;
		_toggleSleepTimeout = null;
		
		_toggleVibrate = null;
		
		_goHiveLogin	= null;
		_goHiveLogout	= null;
		_lblGameVersion = null;
		_lblCSCode		= null;
		_lblHomepage	= null;

		_btnPushAll_On = null;
		_sprCheckPushAll_On	= null;
		
		_btnPushAll_Off	= null;
		_sprCheckPushAll_Off = null;
		
		_sprCheckPushNotice = null;
		_sprCheckPushSearchResult = null;
		_sprCheckPushCorpsBattleShare = null;
		_sprCheckPushNight = null;
		
		// Clears each array slot first and then the array reference itself.
		if(_goPushLock != null)
		{
			for(int i=0;i<_goPushLock.Length;i++){ _goPushLock[i] = null;}
		}
		_goPushLock = null;
	}
	
	//-------------------------------------------------	
	public override bool Init(params object[] paramList)
	{
		// The base popup setup runs before the try, so a failure there is not caught by this
		// method's handler.
		base.Init(paramList);
		
		try
		{
			// Puts the popup in its normal state before any panel is filled.
			_isFakePage = false;
			
			// VIP bar and frame list come first, because they depend only on the user info already
			// loaded.
			refreshCharacterTab();
			
			_sliderBGM.value = AudioMgr.Inst.BGMVolume;
			_sliderEFM.value = AudioMgr.Inst.EFMVolume;
			// The two toggles start from the stored prefs. With no saved value, sleep timeout
			// defaults to off and vibration to on.
			_toggleSleepTimeout.value = GlobalFunction.GetPlayerPrefsBool("Set_SleepTimeout", false);
			_toggleVibrate.value = GlobalFunction.GetPlayerPrefsBool("Set_Vibrate", true);
		
			// application version info
			_lblGameVersion.text = string.Format("{0} {1}({2})", 
										DataMgr.Inst.GetStringNameData(111317), 
										CurrentBundleVersion.BundleVersion, 
										CurrentBundleVersion.SvnRevision);
			// Shows a localized caption followed by the Hive VID.
			_lblCSCode.text = string.Format("{0} {1}", 
										DataMgr.Inst.GetStringNameData(111318), 
										HiveMgr.UserInfo.VID);
			_lblHomepage.text = "support.example";
		
			_goHiveLogin.SetActive(HiveMgr.IsGuest);		
			_goHiveLogout.SetActive(!HiveMgr.IsGuest);
		
			//-------------------------------------------------
			bool Localize_CN_TW = (Singleton<LocalizeMgr>.Inst.LocalizeLanguage == SystemLanguage.ChineseSimplified) || (Singleton<LocalizeMgr>.Inst.LocalizeLanguage == SystemLanguage.ChineseTraditional);
			_goPrivacyStatement.SetActive(!Localize_CN_TW);
		
			// Loads push settings if they are missing, then draws all five checkmarks from them.
			getPushSettingByNetModule();

			_goPushNight.SetActive(Singleton<LocalizeMgr>.Inst.LocalizeLanguage == SystemLanguage.Korean);
			
			for(int i = 0; i < _goPushLock.Length; i++)
			{
				_goPushLock[i].SetActive(false);
			}

			// Starts with the credits view closed, so the first Exit press closes the popup
			// instead of the credits.
			OnClick_ExitCredit();
			
			initPush();
			
			return true;
		}
		catch(Exception e)
		{
			// Any exception during setup is reported and Init returns false instead of throwing.
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}
	
	//-------------------------------------------------
	void OnDisable()
	{
		
		
	}
	
	//-------------------------------------------------
	public override void OnClick_Exit()
	{
		// When the credits view is open, Exit only closes it. A second Exit closes the popup.
		if(_uiCredit != null && _uiCredit.gameObject.activeSelf == true)
		{
			_uiCredit.gameObject.SetActive(false);
			return;
		}
		base.OnClick_Exit();
	}
	
	public void OnToggle_TabCharacter(bool val)
	{
		_goPnlCharacter.SetActive(val);
	}
	
	public void OnToggle_TabNormal(bool val)
	{
		_goPnlNormal.SetActive(val);
	}
	
	public void OnToggle_TabGameInfo(bool val)
	{
		_goPnlGameInfo.SetActive(val);
	}
	
	public void OnToggle_TabAlram(bool val)
	{
		_goPnlAlarm.SetActive(val);
	}

	//-------------------------------------------------
	private void refreshCharacterTab()
	{
		// VIP data for the user's current level. When it is null the bars and frame list are
		// cleared instead.
		VIPData myVipData = Singleton<DataMgr>.Inst.GetVIPData(GameMgr.Inst.UserInfo.VIPLevel);
		if(myVipData != null)
		{
			// Level 13 skips the next-level lookup. The bar is drawn full and only the exp gained
			// within the level is shown.
			if( GameMgr.Inst.UserInfo.VIPLevel != 13 )
			{
				VIPData nextVipData = Singleton<DataMgr>.Inst.GetVIPData(GameMgr.Inst.UserInfo.VIPLevel + 1);
				
				// Exp span of the current level. If the next level's data is missing the span
				// becomes 1. Example: current level accumulates 1000, next level 3000, user has
				// 1800, so haveExp is 800, totalExp is 2000, the slider is 0.4 and the label reads
				// "800/2000".
				int totalExp	 = (nextVipData != null ? nextVipData.Accumulate_VIPEXP - myVipData.Accumulate_VIPEXP : 1);
				int haveExp		= GameMgr.Inst.UserInfo.VIPExp - myVipData.Accumulate_VIPEXP;
				
				_sliderVIPExp.value = (float)haveExp / (float)totalExp;
				_lblVIPExp.text = string.Format("{0}/{1}", haveExp, totalExp);
			}
			else
			{
				int haveExp		= GameMgr.Inst.UserInfo.VIPExp - myVipData.Accumulate_VIPEXP;
				
				_sliderVIPExp.value = 1.0f;
				_lblVIPExp.text = string.Format("{0}", haveExp);
			}
			
			_listFrames.Clear();
			// A frame is listed if its reward type is NORMAL or its Index is at or below the
			// user's PC_Frame.
			List<FaceData> listData = Singleton<DataMgr>.Inst.GetFaceDataBy(FACECATEGORY.FRAME, FACEREWARDTYPE.NORMAL, CHARACTERCLASS.COMMON);
			for(int i=0; i<listData.Count; i++)
			{
				if( listData[i].Reward_Type == FACEREWARDTYPE.NORMAL || listData[i].Index <= GameMgr.Inst.UserInfo.PC_Frame )
				{
					_listFrames.Add(listData[i]);	
				}
			}
			
			_frameListPanel.Init(_listFrames.Count, delegateFrameInfo, null);
		}
		else
		{
			_lblVIPExp.text = string.Empty;
			_sliderVIPExp.value = 0.0f;
			
			_frameListPanel.RemoveAll();
		}
		
		// Runs on both branches, so the level info widget also receives null when the VIP data is
		// missing.
		_vipLevelInfo.Init(myVipData);
	}
	
	//-------------------------------------------------
	private void delegateFrameInfo(UIListItem item, int index)
	{
		// The recycle panel may ask for rows outside the list, and those rows are left untouched.
		if(index < 0 || index >= _listFrames.Count) { return; }

		UIGameFrameSimpleInfo ui_frame = item.Target.GetComponent<UIGameFrameSimpleInfo>();
		if(ui_frame == null) { return; }
		
		item.Target.SetActive(true);
		
		// A frame is unlocked when its Index is at or below PC_Frame. It is selected when it
		// equals the frame part of the badge ID: with mBadgeID 3027, 3027 / 1000 * 1000 gives
		// 3000.
		bool isOn = (_listFrames[index].Index <= GameMgr.Inst.UserInfo.PC_Frame);
		bool isSelected = (_listFrames[index].Index == GameMgr.Inst.UserInfo.ActiveCharacterSlot.Info.mBadgeID / 1000 * 1000);
		
		string clearName = string.Empty;
		// Frames tied to a VIP level get that level's name as their unlock text. Other frames pass
		// an empty string.
		VIPData vipFrameData = Singleton<DataMgr>.Inst.GetVIPDataByFrameIndex(_listFrames[index].Index);
		if(vipFrameData != null)
		{
			clearName = Singleton<DataMgr>.Inst.GetStringNameData(vipFrameData.StringIndex);
		}
		
		// Passes this popup's GameObject, so the row UI has a target to report back to.
		ui_frame.Init(this.gameObject, _listFrames[index].Index, _listFrames[index].ResourceName, Singleton<DataMgr>.Inst.GetStringNameData(_listFrames[index].StringIndex), isOn, isSelected, clearName);
	}
	
	//-------------------------------------------------
	private void selectFrameSimpleInfo(int index)
	{
		// Picking the frame that is already active does nothing and sends no request.
		if( index == GameMgr.Inst.UserInfo.ActiveCharacterSlot.Info.mBadgeID / 1000 * 1000 ) { return; }
		
		if(_isSelectFrameSimpleInfo) { return; }
		_isSelectFrameSimpleInfo = true;
		
		// Keeps the emblem part of the badge. With mBadgeID 3027 and new frame 5000, the emblem is
		// 27 and the new badge sent is 5000 + 27 = 5027.
		int emblem_index = GameMgr.Inst.UserInfo.ActiveCharacterSlot.Info.mBadgeID % 1000;
		// The guard flag is set only around this synchronous call and is cleared before the result
		// is checked.
		ResBase rec = NetModule.SetBadgeID(index, emblem_index);
		
		_isSelectFrameSimpleInfo = false;
		
		// A null response is treated as a lost connection, and a nonzero mResult as a server
		// error. In both cases the local badge stays unchanged.
		if(rec == null)
		{
			GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}
		if(rec.mResult != 0)
		{
			GameUIMgr.Inst.ShowServerErrorMessageBox(rec.mResult);			
			return;
		}
		
		// The badge is updated locally only after the server accepts it. The city page and the
		// frame list are then redrawn from the new value.
		GameMgr.Inst.UserInfo.ActiveCharacterSlot.Info.mBadgeID = index + emblem_index;
		
		//-------------------------------------------------------
		// refresh frame info
		// Lobby mainpage(city)'s ui info.
		LobbyMgr.Inst.SendMessageToPage(typeof(UICity).Name, UICity.FuncMessage.onRefreshFrameInfo.ToString(), null);
		
		// frame info ok
		_frameListPanel.Refresh();
	}
	
	//-------------------------------------------------
	public void OnClick_VIPLevelList()
	{
		LobbyMgr.Inst.OpenUIPopup(typeof(UIPopupVIPLevel).Name);
	}
	
	//----------------------------------------------------------------------------------
	private void initPush()
	{
		// Shows the "all" row, and the night row only for Korean.
		_goPushAll.SetActive(true);
		
		_goPushNight.SetActive(Singleton<LocalizeMgr>.Inst.LocalizeLanguage == SystemLanguage.Korean);
	}
	
	//----------------------------------------------------------------------------------
	public void OnToggle_PushAll_On()
	{
		setPushAll(true);
	}
	
	//----------------------------------------------------------------------------------
	public void OnToggle_PushAll_Off()
	{
		setPushAll(false);
	}
	//----------------------------------------------------------------------------------
	private void setPushAll(bool on)
	{
		// Does nothing before the game is initialized or before push settings are loaded.
		if(!GameMgr.Inst.Initialized) { return; }
		if(GameMgr.Inst.GameSetting.PushSettingInfo == null) { return; }
		
		//-------------------------------------------------------		
		onPushUIByAll(on);
		
		_sprCheckPushNotice.gameObject.SetActive(on);
		_sprCheckPushSearchResult.gameObject.SetActive(on);
		_sprCheckPushCorpsBattleShare.gameObject.SetActive(on);
		_sprCheckPushNight.gameObject.SetActive(false);

		// All flags are bytes, where 1 means on and 0 means off.
		GameMgr.Inst.GameSetting.PushSettingInfo.mPushAll			= on ? (byte)1 : (byte)0;
		GameMgr.Inst.GameSetting.PushSettingInfo.mNotice			= on ? (byte)1 : (byte)0;
		GameMgr.Inst.GameSetting.PushSettingInfo.mSearch			= on ? (byte)1 : (byte)0;
		GameMgr.Inst.GameSetting.PushSettingInfo.mCorpsBattle	= on ? (byte)1 : (byte)0;
		
		// Korean users get night push turned off here and must turn it on by hand. In other
		// languages night push follows the notice flag.
		if(Singleton<LocalizeMgr>.Inst.LocalizeLanguage == SystemLanguage.Korean)
		{
			GameMgr.Inst.GameSetting.PushSettingInfo.mNightPush		= 0;	
		}
		else
		{
			GameMgr.Inst.GameSetting.PushSettingInfo.mNightPush		= GameMgr.Inst.GameSetting.PushSettingInfo.mNotice;
		}
		
		//-------------------------------------------------------
		sendPushSettingToServer();
		
		if(GameMgr.Inst.GameSetting.PushSettingInfo.mPushAll == 0)
		{
			GameMgr.Inst.GameSetting.PushUnRegisterByAll();
		}
		
		GlobalFunction.Push_DescriptionByHIVE();
		
		//-------------------------------------------------------
		showSystemMessage(on);
	}
	
	//----------------------------------------------------------------------------------
	public void OnToggle_PushSearchResult()
	{
		// Each single-option toggle flips one byte between 0 and 1, redraws its checkmark, and
		// unregisters its pushes when it turns off.
		if(!GameMgr.Inst.Initialized) { return; }
		if(GameMgr.Inst.GameSetting.PushSettingInfo == null) { return; }
		
		GameMgr.Inst.GameSetting.PushSettingInfo.mSearch = ( GameMgr.Inst.GameSetting.PushSettingInfo.mSearch == 0 ? (byte)1 : (byte)0 );
		onPushUIBySearchResult(GameMgr.Inst.GameSetting.PushSettingInfo.mSearch == 1);
		
		if(GameMgr.Inst.GameSetting.PushSettingInfo.mSearch == 0)
		{
			// Turning search results off removes the pushes registered for every search entry,
			// keyed by its Index.
			List<SearchData> searchList = Singleton<DataMgr>.Inst.GetListSearchData();
			for(int i = 0; i < searchList.Count; i++)
			{
				GameMgr.Inst.GameSetting.PushUnRegister(searchList[i].Index);
			}			
		}
		
		// checkAllPushDisabled sends the settings itself when it changes the "all" flag, so the
		// settings are sent here only when it returns false. This gives exactly one request per
		// toggle.
		if(! checkAllPushDisabled() )
		{
			sendPushSettingToServer();
		}
	}
	
	//----------------------------------------------------------------------------------
	public void OnToggle_PushCorpsBattleShare()
	{
		if(!GameMgr.Inst.Initialized) { return; }
		if(GameMgr.Inst.GameSetting.PushSettingInfo == null) { return; }
		
		GameMgr.Inst.GameSetting.PushSettingInfo.mCorpsBattle = ( GameMgr.Inst.GameSetting.PushSettingInfo.mCorpsBattle == 0 ? (byte)1 : (byte)0 );
		onPushUIByCorpsBattleShare(GameMgr.Inst.GameSetting.PushSettingInfo.mCorpsBattle == 1);
		
		if(GameMgr.Inst.GameSetting.PushSettingInfo.mCorpsBattle == 0)
		{
			// Removes only the corps battle push type.
			GameMgr.Inst.GameSetting.PushUnRegister(PUSHTYPE.BATTLECORPS);
		}
		
		if(! checkAllPushDisabled() )
		{
			sendPushSettingToServer();
		}
	}
	
	//----------------------------------------------------------------------------------
	public void OnToggle_PushNotice()
	{
		if(!GameMgr.Inst.Initialized) { return; }
		if(GameMgr.Inst.GameSetting.PushSettingInfo == null) { return; }
		
		GameMgr.Inst.GameSetting.PushSettingInfo.mNotice = ( GameMgr.Inst.GameSetting.PushSettingInfo.mNotice == 0 ? (byte)1 : (byte)0 );
		onPushUIByNotice(GameMgr.Inst.GameSetting.PushSettingInfo.mNotice == 1);
		
		if(GameMgr.Inst.GameSetting.PushSettingInfo.mNotice == 0)
		{		
			GameMgr.Inst.GameSetting.PushUnRegisterByNotice();
		}
		
		// Shows the on/off message before the night flag is changed.
		showSystemMessage(GameMgr.Inst.GameSetting.PushSettingInfo.mNotice == 1);
		
		// Turning notice off also turns night push off and clears its checkmark, because night
		// push depends on notice.
		if(GameMgr.Inst.GameSetting.PushSettingInfo.mNotice == 0)
		{
			GameMgr.Inst.GameSetting.PushSettingInfo.mNightPush = GameMgr.Inst.GameSetting.PushSettingInfo.mNotice;
			onPushUIByNight(GameMgr.Inst.GameSetting.PushSettingInfo.mNightPush == 1);
		}
		
		if(! checkAllPushDisabled() )
		{
			sendPushSettingToServer();
		}
		
		GlobalFunction.Push_DescriptionByHIVE();
	}
	
	//----------------------------------------------------------------------------------
	public void OnToggle_PushUseNight()
	{
		// Unlike the other toggles, this one does not check whether push settings are loaded.
		if(!GameMgr.Inst.Initialized) { return; }
		
		// Night push can only be changed in Korean.
		if(Singleton<LocalizeMgr>.Inst.LocalizeLanguage != SystemLanguage.Korean) { return; }
		
		// With notice off and night push off, night push can't be turned on. If night push is on,
		// it can still be turned off.
		if(GameMgr.Inst.GameSetting.PushSettingInfo.mNotice == 0 && GameMgr.Inst.GameSetting.PushSettingInfo.mNightPush == 0) { return; }
		
		GameMgr.Inst.GameSetting.PushSettingInfo.mNightPush = ( GameMgr.Inst.GameSetting.PushSettingInfo.mNightPush == 0 ? (byte)1 : (byte)0 );
		onPushUIByNight(GameMgr.Inst.GameSetting.PushSettingInfo.mNightPush == 1);
		
		showSystemMessageByNight(GameMgr.Inst.GameSetting.PushSettingInfo.mNightPush == 1);
		
		if(! checkAllPushDisabled() )
		{
			sendPushSettingToServer();
		}
		
		GlobalFunction.Push_DescriptionByHIVE();
	}
	
	//----------------------------------------------------------------------------------
	private void sendPushSettingToServer()
	{
		// Copies all five flags into the request, so the server always gets the full state, not
		// only the changed flag.
		Req_General_SetPushSetting push_setting = new Req_General_SetPushSetting()
		{
			mPushAll		= GameMgr.Inst.GameSetting.PushSettingInfo.mPushAll,
			mNotice			= GameMgr.Inst.GameSetting.PushSettingInfo.mNotice,
			mSearch			= GameMgr.Inst.GameSetting.PushSettingInfo.mSearch,
			mCorpsBattle	= GameMgr.Inst.GameSetting.PushSettingInfo.mCorpsBattle,
			mNightPush		= GameMgr.Inst.GameSetting.PushSettingInfo.mNightPush,
		};
			
		Res_General_SetPushSetting rec = NetModule.SetPushSetting(push_setting);
		// Failures only show a dialog. The local flags are not rolled back.
		if(rec == null)
		{
			GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}
		if(rec.mResult != 0)
		{
			GameUIMgr.Inst.ShowServerErrorMessageBox(rec.mResult);
			return;
		}
	}
	
	//----------------------------------------------------------------------------------
	private bool checkAllPushDisabled()
	{
		// Case one: "all" is on but every option is off, and either the language isn't Korean or
		// night push is also off. Then "all" is switched off, its buttons are redrawn and the
		// settings are sent.
		if(GameMgr.Inst.GameSetting.PushSettingInfo.mPushAll == 1 
			&& GameMgr.Inst.GameSetting.PushSettingInfo.mNotice == 0 
				&& GameMgr.Inst.GameSetting.PushSettingInfo.mSearch == 0 
					&& GameMgr.Inst.GameSetting.PushSettingInfo.mCorpsBattle == 0
						&&	(Singleton<LocalizeMgr>.Inst.LocalizeLanguage != SystemLanguage.Korean || 
							(	Singleton<LocalizeMgr>.Inst.LocalizeLanguage == SystemLanguage.Korean && GameMgr.Inst.GameSetting.PushSettingInfo.mNightPush == 0 ) )		
			)
		{
			GameMgr.Inst.GameSetting.PushSettingInfo.mPushAll = 0;
			onPushUIByAll(GameMgr.Inst.GameSetting.PushSettingInfo.mPushAll == 1);
			
			sendPushSettingToServer();
			return true;
		}
		
		// Case two, the reverse: "all" is off but every option is on, with night push also on in
		// Korean. Then "all" is switched back on and the settings are sent.
		if(GameMgr.Inst.GameSetting.PushSettingInfo.mPushAll == 0 
			&& GameMgr.Inst.GameSetting.PushSettingInfo.mNotice == 1 
				&& GameMgr.Inst.GameSetting.PushSettingInfo.mSearch == 1 
					&& GameMgr.Inst.GameSetting.PushSettingInfo.mCorpsBattle == 1
						&& 	(Singleton<LocalizeMgr>.Inst.LocalizeLanguage != SystemLanguage.Korean || 
							(	Singleton<LocalizeMgr>.Inst.LocalizeLanguage == SystemLanguage.Korean && GameMgr.Inst.GameSetting.PushSettingInfo.mNightPush == 1 ) )		
			)
		{
			GameMgr.Inst.GameSetting.PushSettingInfo.mPushAll = 1;
			onPushUIByAll(GameMgr.Inst.GameSetting.PushSettingInfo.mPushAll == 1);
			
			sendPushSettingToServer();
			return true;
		}
		
		// False means this method sent nothing, so the caller must send the settings itself.
		return false;
	}
	
	//----------------------------------------------------------------------------------
	private void showSystemMessage(bool isOn)
	{	
		// Korean only. The string ID is chosen by the on/off state and formatted with today's date
		// as year/month/day, with no zero padding.
		if(Singleton<LocalizeMgr>.Inst.LocalizeLanguage != SystemLanguage.Korean) { return; }
		
		GameUIMgr.Inst.SystemMessage(
			string.Format(
				Singleton<DataMgr>.Inst.GetStringNameData(isOn ? 111339 : 111340), 
				string.Format("{0}/{1}/{2}", System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day) 
				) 
			);	
	}
	//----------------------------------------------------------------------------------
	private void showSystemMessageByNight(bool isOn)
	{
		// Same format as showSystemMessage, but with the string IDs for night push.
		if(Singleton<LocalizeMgr>.Inst.LocalizeLanguage != SystemLanguage.Korean) { return; }
		
		GameUIMgr.Inst.SystemMessage(
			string.Format(
				Singleton<DataMgr>.Inst.GetStringNameData(isOn ? 111343 : 111344), 
				string.Format("{0}/{1}/{2}", System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day) 
				) 
			);
	}
	
	//----------------------------------------------------------------------------------
	private void getPushSettingByNetModule()
	{
		// If settings are not loaded yet, they are fetched first, because the checkmark lines
		// below read them directly.
		if(GameMgr.Inst.GameSetting.PushSettingInfo == null)
		{
			GameMgr.Inst.GameSetting.GetPushSettingInfo();
		}
		
		onPushUIByAll(GameMgr.Inst.GameSetting.PushSettingInfo.mPushAll == 1);
		onPushUIByNotice(GameMgr.Inst.GameSetting.PushSettingInfo.mNotice == 1);
		onPushUIBySearchResult(GameMgr.Inst.GameSetting.PushSettingInfo.mSearch == 1);
		onPushUIByCorpsBattleShare(GameMgr.Inst.GameSetting.PushSettingInfo.mCorpsBattle == 1);
		onPushUIByNight(GameMgr.Inst.GameSetting.PushSettingInfo.mNightPush == 1);
	}
	
	//----------------------------------------------------------------------------------
	private void onPushUIByAll(bool on)
	{
		// Each button is disabled while its state is active, so only the opposite choice can be
		// pressed. Only the active side's checkmark is visible.
		_btnPushAll_On.enabled = !on;
		_sprCheckPushAll_On.gameObject.SetActive(on);
		
		_btnPushAll_Off.enabled = on;
		_sprCheckPushAll_Off.gameObject.SetActive(!on);
	}
	
	private void onPushUIByNotice(bool on)
	{
		_sprCheckPushNotice.gameObject.SetActive(on);	
	}
	
	private void onPushUIBySearchResult(bool on)
	{
		_sprCheckPushSearchResult.gameObject.SetActive(on);	
	}
	
	private void onPushUIByCorpsBattleShare(bool on)
	{
		_sprCheckPushCorpsBattleShare.gameObject.SetActive(on);	
	}
	
	private void onPushUIByNight(bool on)
	{
		_sprCheckPushNight.gameObject.SetActive(on);	
	}
	
	//----------------------------------------------------------------------------------
	public void OnClick_CharacterChange()
	{
		// Opens the class selection view with false as its argument.
		LobbyMgr.Inst.ShowSelectClass(false);
	}
	
	public void OnClick_Login()
	{
		// The callback is set before the login starts, so the result comes back to this popup.
		HiveMgrCallback.OnHiveLoginResult = onHiveLoginResult;
		HiveMgr.Inst.HiveLogin(string.Empty);
	}
	
	//-------------------------------------------------
	private void onHiveLoginResult(string vid, string uid, string sessionToken, byte osType, string deviceName, string did)
	{
		Debug.Log("##[Info] on Hive login result - in setting !!!");
		
		// After a login, every popup is closed and the game restarts with true. Logout restarts it
		// with false.
		LobbyMgr.Inst.CloseAllPopup();
		OnClick_Exit();
		// Lobby restart
		GameMgr.Inst.RestartGame(true);
	}
	
	//-------------------------------------------------		
	public void OnClick_Logout() 
	{ 
		// Sets the callback before logging out, then clears both auto-login prefs so the next
		// launch doesn't log in again on its own.
		HiveMgrCallback.OnHiveLogoutResult = onHiveLogoutResult;
		HiveMgr.Inst.HiveLogout();
		
		PlayerPrefs.SetInt("AutoGPGSLogin", 0);
		PlayerPrefs.SetInt("AutoGameCenterLogin", 0);
	}
	
	//-------------------------------------------------		
	private void onHiveLogoutResult()
	{
		Debug.Log("##[Info] on hive logout result !!!");
		
		LobbyMgr.Inst.CloseAllPopup();
		OnClick_Exit();
		// Lobby restart
		GameMgr.Inst.RestartGame(false);
	}
	
	//-------------------------------------------------	
	public void OnClick_HIVE()
	{
		HiveMgr.Inst.WebView_SNS_Home();
	}

	public void OnClick_Ask()
	{
		HiveMgr.Inst.WebView_SNS_Inquiry();
	}

	//-------------------------------------------------		
	public void OnClick_PrivacyStatement()
	{
		HiveMgr.Inst.WebView_Social_Terms();
	}
	
	//-------------------------------------------------		
	public void OnClick_License()
	{
		Application.OpenURL("http://license.example/apache");
	}
	
	//-------------------------------------------------
	public void OnClick_Credit()
	{
		// The credits view sits inside this popup. OnClick_Exit checks it before closing the whole
		// popup.
		_uiCredit.gameObject.SetActive(true);
	}
	
	//-------------------------------------------------
	public void OnClick_ExitCredit()
	{
		_uiCredit.gameObject.SetActive(false);
	}
	
	//-------------------------------------------------
	public void ChangeValueBGM(float bgmValue)
	{
		// Volume changes are ignored until GameMgr finishes initializing.
		if(!GameMgr.Inst.Initialized) { return; }	
		
		AudioMgr.Inst.BGMVolume = bgmValue;		
	}
	//-------------------------------------------------
	public void OnClick_BGMPlus()
	{
		// Moves the slider by 0.1 and passes the result of the compound assignment on as the new
		// volume.
		float value = _sliderBGM.value += 0.1f;
		ChangeValueBGM(value);
	}

	//-------------------------------------------------
	public void OnClick_BGMMinus()
	{
		float value = _sliderBGM.value -= 0.1f;
		ChangeValueBGM(value);
	}
	
	//-------------------------------------------------
	public void ChangeValueEFM(float efmValue)
	{
		if(!GameMgr.Inst.Initialized) { return; }
		
		AudioMgr.Inst.EFMVolume = efmValue;			
	}
	//-------------------------------------------------
	public void OnClick_EFMPlus()
	{
		// Also plays a sample effect at the new volume so the user can hear the level.
		float value = _sliderEFM.value += 0.1f;
		ChangeValueEFM(value);
		AudioMgr.Inst.EFMPlay("Sound/UI/item_get", ".wav", AudioMgr.Inst.EFMVolume);	
	}
	//-------------------------------------------------
	public void OnClick_EFMMinus()
	{
		float value = _sliderEFM.value -= 0.1f;
		ChangeValueEFM(value);
		AudioMgr.Inst.EFMPlay("Sound/UI/item_get", ".wav", AudioMgr.Inst.EFMVolume);	
	}
	
	//-------------------------------------------------	
	public void OnToggle_SleepTimeout()
	{
		// Flips the stored pref, not the toggle's own state. Here the default for a missing value
		// is true, while Init reads it with a default of false.
		_toggleSleepTimeout.value = !GlobalFunction.GetPlayerPrefsBool("Set_SleepTimeout", true);
		GlobalFunction.SetPlayerPrefsBool("Set_SleepTimeout", _toggleSleepTimeout.value);
		
		// Applies the stored value through GameSetting.
		GameMgr.Inst.GameSetting.SleepTimeout();
	}
	
	public void OnToggle_Vibrate()
	{
		_toggleVibrate.value = !GlobalFunction.GetPlayerPrefsBool("Set_Vibrate", true);
		GlobalFunction.SetPlayerPrefsBool("Set_Vibrate", _toggleVibrate.value);
		
		// Reads the pref back as an int, with 1 as the default, to set GameSetting.IsVibrate.
		GameMgr.Inst.GameSetting.IsVibrate = (PlayerPrefs.GetInt("Set_Vibrate", 1) == 1);	
		
		// Turning vibration on gives one vibration right away as feedback.
		if(GameMgr.Inst.GameSetting.IsVibrate)
		{
			Handheld.Vibrate();
		}
	}

	//-------------------------------------------------
	public void OnClick_ShowLanguagePanel()
	{
		LobbyMgr.Inst.OpenUIPopup(typeof(UIPopupSelectLanguage).Name);
	}
	
	//-------------------------------------------------
	public void OnClick_Community()
	{
		string boardUrl = string.Empty;
		
		// Picks the community board for the localize language. Korean, Japanese, Chinese
		// Simplified and Chinese Traditional each have their own board, and every other language
		// falls to the default case.
		switch(Singleton<LocalizeMgr>.Inst.LocalizeLanguage)
		{
			default:										boardUrl = "http://forum.example/forumdisplay.php?1516-Masquerade"; break;	
			case SystemLanguage.Korean:						boardUrl = "http://cafe.example/masquerade"; break;
			case SystemLanguage.Japanese:					boardUrl = "http://blog.example/"; break;
			case SystemLanguage.ChineseSimplified:			boardUrl = "http://tieba.baidu.com/f?kw=%E5%81%87%E9%9D%A2%E7%A0%B4%E5%9D%8F%E7%8E%8B&fr=wwwt"; break;
			case SystemLanguage.ChineseTraditional:			boardUrl = "https://www.facebook.com/MasqueradeTW/"; break;
		}
		
		Application.OpenURL(boardUrl);
	}
}
