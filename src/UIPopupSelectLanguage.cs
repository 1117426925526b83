/*
 * Popup for choosing the game language. Init shows each configured language button and highlights
 * the current localization language. Each click handler passes a fixed SystemLanguage to
 * selectLanguage, which moves the highlight sprite onto that language's button. OK closes the
 * popup if nothing changed; otherwise it asks for confirmation and, on yes, stores the new
 * language and reloads the lobby.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIPopupSelectLanguage : BasePopup
{
	[System.Serializable]
	public struct SelectLanguageData
	{
		public SystemLanguage				Language;
		public UIButton						BtnLanguage;
	}

	[SerializeField] private UISprite									_sprSelectLanguage;

	[SerializeField] private List<SelectLanguageData>					_selectLanguageDataList;

	/// <summary>
	/// Starts as Unknown, so the selectLanguage call from Init passes the equality check and places
	/// the highlight.
	/// </summary>
	private SystemLanguage												_selectCountryCode = SystemLanguage.Unknown;

	private void OnDestroy()
	{
		_sprSelectLanguage				= null;
		_selectLanguageDataList			= null;
	}

	public override bool Init(params object[] paramList)
	{
		for (int i = 0; i < _selectLanguageDataList.Count; ++i)
		{
			if (_selectLanguageDataList[i].BtnLanguage == null)
				continue;

			_selectLanguageDataList[i].BtnLanguage.gameObject.SetActive(true);
		}

		selectLanguage(Singleton<LocalizeMgr>.Inst.LocalizeLanguage);

		return true;
	}

	private void selectLanguage(SystemLanguage code)
	{
		// Picking the language that is already selected returns early and leaves the highlight
		// where it is.
		if (_selectCountryCode == code)
			return;

		_selectCountryCode = code;

		// List.Find returns the first entry whose Language matches, so two buttons set to one
		// language both resolve to the earlier entry.
		var data = _selectLanguageDataList.Find(data2 => data2.Language == code);
		if (_sprSelectLanguage.gameObject.activeSelf == false)
		{
			_sprSelectLanguage.gameObject.SetActive(true);
		}

		// The highlight is placed by world position, so it lands on the button wherever that
		// button sits in the hierarchy.
		_sprSelectLanguage.transform.position = data.BtnLanguage.transform.position;
	}

	public void OnClick_LanguageKR(Vector3 pos)
	{
		selectLanguage(SystemLanguage.Korean);
	}

	public void OnClick_LanguageCN(Vector3 pos)
	{
		selectLanguage(SystemLanguage.ChineseSimplified);
	}

	public void OnClick_LanguageTW(Vector3 pos)
	{
		selectLanguage(SystemLanguage.ChineseTraditional);
	}

	public void OnClick_LanguageJP(Vector3 pos)
	{
		selectLanguage(SystemLanguage.Japanese);
	}

	public void OnClick_LanguageUS(Vector3 pos)
	{
		selectLanguage(SystemLanguage.English);
	}

	public void OnClick_LanguageES(Vector3 pos)
	{
		selectLanguage(SystemLanguage.Spanish);
	}

	public void OnClick_LanguageDE(Vector3 pos)
	{
		selectLanguage(SystemLanguage.German);
	}

	public void OnClick_LanguageFR(Vector3 pos)
	{
		selectLanguage(SystemLanguage.French);
	}

	public void OnClick_LanguageRU(Vector3 pos)
	{
		selectLanguage(SystemLanguage.Russian);
	}

	public void OnClick_LanguagePT(Vector3 pos)
	{
		selectLanguage(SystemLanguage.Portuguese);
	}

	public void OnClick_LanguageVN(Vector3 pos)
	{
		selectLanguage(SystemLanguage.Vietnamese);
	}

	/// <summary>
	/// MY selects English, the same as US, so the highlight moves to the first English entry in the
	/// list.
	/// </summary>
	public void OnClick_LanguageMY(Vector3 pos)
	{
		selectLanguage(SystemLanguage.English);
	}

	public void OnClick_LanguageTH(Vector3 pos)
	{
		selectLanguage(SystemLanguage.Thai);
	}

	public void OnClick_LanguageID(Vector3 pos)
	{
		selectLanguage(SystemLanguage.Indonesian);
	}

	/// <summary>
	/// Compares against the language in use, not the one shown at open, so switching away and back
	/// counts as no change.
	/// </summary>
	public void OnClick_LanguageOK()
	{
		if (_selectCountryCode == Singleton<LocalizeMgr>.Inst.LocalizeLanguage)
		{
			OnClick_Exit();
			return;
		}

		// The language is not applied yet; it is applied only in the callback, after the player
		// answers yes.
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(111314), MODAL_TYPE.YESNO, restartGameBySelectLanguage);
	}
	
	private void restartGameBySelectLanguage(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.NO)
			return;

		// Popups are closed before the language is written and the lobby reloaded.
		MonoBehaviourSingleton<LobbyMgr>.Inst.CloseAllPopup();
		OnClick_Exit();

		// Restart Game
		Singleton<LocalizeMgr>.Inst.LocalizeLanguage = _selectCountryCode;
		// Makes the reloaded lobby open on the UICity page.
		LobbyInfo.NextLobbyPage = "UICity";
		ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadLobby(MYSPACE.Lobby, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MyCity);
	}
}
