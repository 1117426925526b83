/*
 * Keeps per-user boolean flags in PlayerPrefs, stored as 1 or 0 under keys derived from the active
 * user's name, and for class flags also the active character's class. Keys are only built once a
 * user with a nonzero active PC ID is loaded.
 */
using UnityEngine;

public class PlayerPrefsMgr : Singleton<PlayerPrefsMgr>
{
	private bool getPlayerPrefsBool(string key, bool defaultValue = false)
	{
		if (string.IsNullOrEmpty(key))
			return false;

		// A missing key yields defaultValue, and any stored nonzero value reads as true.
		if (PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 0)
			return false;
		else
			return true;
	}

	private void setPlayerPrefsBool(string key, bool value)
	{
		if (string.IsNullOrEmpty(key))
			return;

		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	private bool isPossibleSave()
	{
		// When this fails, the key getters return an empty string, which the setter ignores and
		// the getter reads as false.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst == null ||
		    ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo == null ||
		    ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo == null ||
		    ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mActivePCID == 0)
			return false;

		return true;
	}

	private string getUserName(string contentName)
	{
		if (isPossibleSave() == false)
			return string.Empty;

		return ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName.Str(contentName);
	}

	private string getUserName_Class(string contentName)
	{
		if (isPossibleSave() == false)
			return string.Empty;

		return ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName.Str( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.CharacterClass, contentName );
	}

	public bool IsFirstSelectClass()
	{
		if (isPossibleSave() == false)
			return false;

		// 최초 1회시만 나와야 하므로 유저 데이터에 레벨 정보에 의존해 판단함
		if ( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetExp() > 0 )
			return false;

		// Defaults to true, so the flag stays set until WriteFirstSelectClass stores false for
		// this name and class.
		return getPlayerPrefsBool(getUserName_Class("FirstSelectClass"), true);
	}

	public void WriteFirstSelectClass()
	{
		setPlayerPrefsBool( getUserName_Class( "FirstSelectClass" ), false );
	}
}
