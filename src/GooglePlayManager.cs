/*
 * Wraps a Java plugin object, reached through Unity's AndroidJavaObject bridge, as a single shared
 * component. getInstance must be called first: it creates a host GameObject and fetches the Java
 * singleton, and every other method forwards its call to that object. When the Java object was not
 * obtained, methods return 0 or false or do nothing. The achievement methods turn each character's
 * class and level into achievement ID strings and submit them. The storage methods cache block
 * figures for one storage kind at a time and multiply them into byte counts.
 */
using UnityEngine;
using System.Diagnostics;

using Debug = UnityEngine.Debug;


public class GooglePlayManager : MonoBehaviour
{
	/// <summary>
	/// Tested with Unity's overloaded bool conversion in getInstance, so a destroyed component
	/// counts as missing and is created again.
	/// </summary>
	static GooglePlayManager instance;
	static GameObject container;
	/// <summary>
	/// Static and shared by every method. It stays null if the plugin class lookup yields nothing,
	/// which is why each call is guarded.
	/// </summary>
	static AndroidJavaObject _instJavaObj;
	
	// Saved device disk space info, retrieved only once.
	long _blockSize;
	long _blockCount;
	long _availableBlocks;
	/// <summary>
	/// Records which storage kind the three cached block values describe. It starts false, so the
	/// first external query resets the cache.
	/// </summary>
	bool _isExternal;


	/// <summary>
	/// Fully qualified Java class name given to AndroidJavaClass. It must match the class in the
	/// Android plugin for getInstance to find it.
	/// </summary>
	private static string strClassName = "com.ralratia.masquerade.android.google.global.normal.GooglePlayServicePlugin";

	/// <summary>
	/// Passed as nType to setGooglePlayServiceSubmit and showGooglePlayServiceBoard and forwarded
	/// unchanged to the Java side, which tells leaderboard (1) from achievement (2).
	/// </summary>
	public static readonly int BOARD_TYPE_LEADERBOARD				= 1;
	public static readonly int BOARD_TYPE_ACHIEVEMENT				= 2;

// ACHIEVEMENT ----- DO NOT MODIFY THIS!! -----
	public static readonly string ACHIEVE_LAMBAST_LEVEL_10			= "<ACHIEVEMENT_ID_LAMBAST_LEVEL_10>";
	/// <summary>
	/// Each ID is sent unchanged to the plugin as an achievement identifier. UpdateAchievementAll
	/// and UpdateAchievementByLevelUp choose among them by class and ten-level tier.
	/// </summary>
	public static readonly string ACHIEVE_PHAEDRA_LEVEL_10			= "<ACHIEVEMENT_ID_PHAEDRA_LEVEL_10>";
	public static readonly string ACHIEVE_REAPER_LEVEL_10			= "<ACHIEVEMENT_ID_REAPER_LEVEL_10>";
	
	public static readonly string ACHIEVE_LAMBAST_LEVEL_20			= "<ACHIEVEMENT_ID_LAMBAST_LEVEL_20>";
	public static readonly string ACHIEVE_PHAEDRA_LEVEL_20			= "<ACHIEVEMENT_ID_PHAEDRA_LEVEL_20>";
	public static readonly string ACHIEVE_REAPER_LEVEL_20			= "<ACHIEVEMENT_ID_REAPER_LEVEL_20>";
	
	public static readonly string ACHIEVE_LAMBAST_LEVEL_30			= "<ACHIEVEMENT_ID_LAMBAST_LEVEL_30>";
	public static readonly string ACHIEVE_PHAEDRA_LEVEL_30			= "<ACHIEVEMENT_ID_PHAEDRA_LEVEL_30>";
	public static readonly string ACHIEVE_REAPER_LEVEL_30			= "<ACHIEVEMENT_ID_REAPER_LEVEL_30>";
	
	public static readonly string ACHIEVE_LAMBAST_LEVEL_40			= "<ACHIEVEMENT_ID_LAMBAST_LEVEL_40>";
	public static readonly string ACHIEVE_PHAEDRA_LEVEL_40			= "<ACHIEVEMENT_ID_PHAEDRA_LEVEL_40>";
	public static readonly string ACHIEVE_REAPER_LEVEL_40			= "<ACHIEVEMENT_ID_REAPER_LEVEL_40>";
	
	public static readonly string ACHIEVE_LAMBAST_LEVEL_50			= "<ACHIEVEMENT_ID_LAMBAST_LEVEL_50>";
	public static readonly string ACHIEVE_PHAEDRA_LEVEL_50			= "<ACHIEVEMENT_ID_PHAEDRA_LEVEL_50>";
	public static readonly string ACHIEVE_REAPER_LEVEL_50			= "<ACHIEVEMENT_ID_REAPER_LEVEL_50>";
	
// LEADERBOARD ----- DO NOT MODIFY THIS!! -----
	public static readonly string LEADERBOARD_ID					= "<LEADERBOARD_ID>";
	
	
	/// <summary>
	/// Lazily builds the host GameObject and component, then asks the Java class for its own
	/// instance through static getInstance. Later calls return the cached component.
	/// </summary>
	public static GooglePlayManager getInstance()
	{
		if(!instance) 
		{
			container = new GameObject();
			container.name = "GooglePlayManagerContainer";
			instance = container.AddComponent(typeof(GooglePlayManager)) as GooglePlayManager;
			
			// The using block releases only the Java class reference. The object returned by
			// getInstance is kept in the static field.
			using (AndroidJavaClass pluginClass = new AndroidJavaClass(strClassName))
			{
				if(pluginClass != null)
				{
					_instJavaObj = pluginClass.CallStatic<AndroidJavaObject>("getInstance");
				}
			}
			
		}
		
		return instance;
	}

	/// <summary>
	/// Returns 0 when the plugin object is missing. Any other code is whatever the Java method
	/// returns.
	/// </summary>
	public int getGooglePlayServiceStatus()
	{
		int status = 0;
		
		if(_instJavaObj != null) 
		{
			status = _instJavaObj.Call<int>("getGooglePlayServiceStatus");
		}	
		
		return status;
	}
	
	public bool getGooglePlayServiceSigned()
	{
		bool bSigned = false;
		
		if(_instJavaObj != null) 
		{
			bSigned = _instJavaObj.Call<bool>("getGooglePlayServiceSigned");
		}	
		
		return bSigned;
	}
	
	/// <summary>
	/// Passes UnityPlayer.currentActivity with a null second argument to the plugin. Nothing
	/// happens unless both the plugin object and the activity are available.
	/// </summary>
	public void InitGooglePlayServiceActivity()
	{
		if(_instJavaObj != null) 
		{
			using (AndroidJavaClass pluginClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				if(pluginClass != null)
				{
					using (AndroidJavaObject activity = pluginClass.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						if(activity != null)
						{
							_instJavaObj.Call("InitGooglePlayServiceActivity", activity, null);
						}
					}
				}
			}
		}	
	}
	
	public void setGooglePlayServiceConnect()
	{
		if(_instJavaObj != null) 
		{
			_instJavaObj.Call("setGooglePlayServiceConnect");
		}	
	}
	
	public void setGooglePlayServiceDisconnect()
	{
		if(_instJavaObj != null) 
		{
			_instJavaObj.Call("setGooglePlayServiceDisconnect");
		}	
	}
	
	public void setGooglePlayServiceSignOut()
	{
		if(_instJavaObj != null) 
		{
			_instJavaObj.Call("setGooglePlayServiceSignOut");
		}	
	}
	
	/// <summary>
	/// value is forwarded as a Java long. The achievement methods here always pass 0.
	/// </summary>
	public void setGooglePlayServiceSubmit(int nType, string strID, long value)
	{
		if(_instJavaObj != null) 
		{		
			_instJavaObj.Call("setGooglePlayServiceSubmit", nType, strID, value);
		}	
	}
	
	public void showGooglePlayServiceBoard(int nType, string strID)
	{
		if(_instJavaObj != null) 
		{					
			_instJavaObj.Call("showGooglePlayServiceBoard", nType, strID);
		}	
	}
	
	/// <summary>
	/// For every character in the list, submits every tier at or below its level. For example, a
	/// level 35 REAPER submits the 10, 20 and 30 tiers. Classes other than the three handled are
	/// skipped, and the whole update stops with a log line if any link to the character list is
	/// null.
	/// </summary>
	public void UpdateAchievementAll()
	{
		if(GameMgr.Inst == null || GameMgr.Inst.UserInfo == null || GameMgr.Inst.UserInfo.CharacterList == null)
		{
			Debug.Log("##[Info] UpdateAchievementAll if (GameMgr.Inst == null || GameMgr.Inst.UserInfo == null || GameMgr.Inst.UserInfo.CharacterList == null)");
			return;
		}
		
		for(int i = 0; i < GameMgr.Inst.UserInfo.CharacterList.Count; ++i)
		{
			switch(GameMgr.Inst.UserInfo.CharacterList[i].CharProp.CharClass)
			{
			case CHARACTERCLASS.LAMBAST:
				if(GameMgr.Inst.UserInfo.CharacterList[i].CharProp.Level >= 10)
					setGooglePlayServiceSubmit(BOARD_TYPE_ACHIEVEMENT, ACHIEVE_LAMBAST_LEVEL_10, 0);
				if(GameMgr.Inst.UserInfo.CharacterList[i].CharProp.Level >= 20)
					setGooglePlayServiceSubmit(BOARD_TYPE_ACHIEVEMENT, ACHIEVE_LAMBAST_LEVEL_20, 0);
				if(GameMgr.Inst.UserInfo.CharacterList[i].CharProp.Level >= 30)
					setGooglePlayServiceSubmit(BOARD_TYPE_ACHIEVEMENT, ACHIEVE_LAMBAST_LEVEL_30, 0);
				if(GameMgr.Inst.UserInfo.CharacterList[i].CharProp.Level >= 40)
					setGooglePlayServiceSubmit(BOARD_TYPE_ACHIEVEMENT, ACHIEVE_LAMBAST_LEVEL_40, 0);
				if(GameMgr.Inst.UserInfo.CharacterList[i].CharProp.Level >= 50)
					setGooglePlayServiceSubmit(BOARD_TYPE_ACHIEVEMENT, ACHIEVE_LAMBAST_LEVEL_50, 0);
				
				break;
			case CHARACTERCLASS.PHAEDRA:
				if(GameMgr.Inst.UserInfo.CharacterList[i].CharProp.Level >= 10)
					setGooglePlayServiceSubmit(BOARD_TYPE_ACHIEVEMENT, ACHIEVE_PHAEDRA_LEVEL_10, 0);
				if(GameMgr.Inst.UserInfo.CharacterList[i].CharProp.Level >= 20)
					setGooglePlayServiceSubmit(BOARD_TYPE_ACHIEVEMENT, ACHIEVE_PHAEDRA_LEVEL_20, 0);
				if(GameMgr.Inst.UserInfo.CharacterList[i].CharProp.Level >= 30)
					setGooglePlayServiceSubmit(BOARD_TYPE_ACHIEVEMENT, ACHIEVE_PHAEDRA_LEVEL_30, 0);
				if(GameMgr.Inst.UserInfo.CharacterList[i].CharProp.Level >= 40)
					setGooglePlayServiceSubmit(BOARD_TYPE_ACHIEVEMENT, ACHIEVE_PHAEDRA_LEVEL_40, 0);
				if(GameMgr.Inst.UserInfo.CharacterList[i].CharProp.Level >= 50)
					setGooglePlayServiceSubmit(BOARD_TYPE_ACHIEVEMENT, ACHIEVE_PHAEDRA_LEVEL_50, 0);
				
				break;
			case CHARACTERCLASS.REAPER:
				if(GameMgr.Inst.UserInfo.CharacterList[i].CharProp.Level >= 10)
					setGooglePlayServiceSubmit(BOARD_TYPE_ACHIEVEMENT, ACHIEVE_REAPER_LEVEL_10, 0);
				if(GameMgr.Inst.UserInfo.CharacterList[i].CharProp.Level >= 20)
					setGooglePlayServiceSubmit(BOARD_TYPE_ACHIEVEMENT, ACHIEVE_REAPER_LEVEL_20, 0);
				if(GameMgr.Inst.UserInfo.CharacterList[i].CharProp.Level >= 30)
					setGooglePlayServiceSubmit(BOARD_TYPE_ACHIEVEMENT, ACHIEVE_REAPER_LEVEL_30, 0);
				if(GameMgr.Inst.UserInfo.CharacterList[i].CharProp.Level >= 40)
					setGooglePlayServiceSubmit(BOARD_TYPE_ACHIEVEMENT, ACHIEVE_REAPER_LEVEL_40, 0);
				if(GameMgr.Inst.UserInfo.CharacterList[i].CharProp.Level >= 50)
					setGooglePlayServiceSubmit(BOARD_TYPE_ACHIEVEMENT, ACHIEVE_REAPER_LEVEL_50, 0);				
				
				break;
			}
		}		
	}
	
	/// <summary>
	/// Submits only the one tier matching the active character's current level, using integer
	/// division by 10. For example, level 37 gives 3 and selects the LEVEL_30 ID, and levels 50 to
	/// 69 both select LEVEL_50.
	/// </summary>
	public void UpdateAchievementByLevelUp()
	{
		int nCurrLevel = GameMgr.Inst.UserInfo.ActiveCharacterSlot.Info.mLevel;
		int nCurrLevelUp = nCurrLevel / 10;
		string strID = string.Empty;
		
		switch(GameMgr.Inst.UserInfo.ActiveCharacterClass)
		{
		case CHARACTERCLASS.LAMBAST:
			switch(nCurrLevelUp)
			{
			case 1: strID = ACHIEVE_LAMBAST_LEVEL_10; break;
			case 2: strID = ACHIEVE_LAMBAST_LEVEL_20; break;
			case 3: strID = ACHIEVE_LAMBAST_LEVEL_30; break;
			case 4: strID = ACHIEVE_LAMBAST_LEVEL_40; break;
			case 5: case 6: strID = ACHIEVE_LAMBAST_LEVEL_50; break;
			}
			break;
			
		case CHARACTERCLASS.PHAEDRA:
			switch(nCurrLevelUp)
			{
			case 1: strID = ACHIEVE_PHAEDRA_LEVEL_10; break;
			case 2: strID = ACHIEVE_PHAEDRA_LEVEL_20; break;
			case 3: strID = ACHIEVE_PHAEDRA_LEVEL_30; break;
			case 4: strID = ACHIEVE_PHAEDRA_LEVEL_40; break;
			case 5: case 6: strID = ACHIEVE_PHAEDRA_LEVEL_50; break;
			}
			break;
			
		case CHARACTERCLASS.REAPER:
			switch(nCurrLevelUp)
			{
			case 1: strID = ACHIEVE_REAPER_LEVEL_10; break;
			case 2: strID = ACHIEVE_REAPER_LEVEL_20; break;
			case 3: strID = ACHIEVE_REAPER_LEVEL_30; break;
			case 4: strID = ACHIEVE_REAPER_LEVEL_40; break;
			case 5: case 6: strID = ACHIEVE_REAPER_LEVEL_50; break;
			}
			break;
		}		
		
		// strID stays empty for levels below 10, levels of 70 or more, and unhandled classes, so
		// nothing is submitted in those cases.
		if(strID != string.Empty)
		{
			setGooglePlayServiceSubmit(BOARD_TYPE_ACHIEVEMENT, strID, 0);
		}
	}
	
	/// <summary>
	/// A change of the external flag clears the cache, so alternating storage kinds re-queries the
	/// plugin. A _blockSize of 0 marks the cache as unfilled. For example, a block size of 4096 and
	/// a count of 1,000,000 give 4,096,000,000 bytes, computed in long.
	/// </summary>
	public long GetTotalSpace(bool external)
	{
		if(_isExternal != external)
		{
			_isExternal = external;
			_blockSize = 0;
			_blockCount = 0;
			_availableBlocks  = 0;
		}
		
		if(_instJavaObj != null && _blockSize == 0)
		{					
			_blockSize	= _instJavaObj.Call<long>("getBlockSize", external);
			_blockCount	= _instJavaObj.Call<long>("getBlockCount", external);
			_availableBlocks = _instJavaObj.Call<long>("getAvailableBlocks", external);
			Debug.Log("##[Info] BlockSize:" + _blockSize + ", BlockCount:" + _blockCount + ", AvailableBlocks:" + _availableBlocks);			
		}
		
		long nTotalSize = _blockSize * _blockCount;
		Debug.Log ("##[Info] TotalSpace:" + nTotalSize + " = BlockSize:" + _blockSize + " * BlockCount:" + _blockCount);				
		return nTotalSize;
	}

	/// <summary>
	/// Uses the same cache rules as GetTotalSpace, but multiplies by available blocks. For example,
	/// 4096 × 250,000 gives 1,024,000,000 bytes.
	/// </summary>
	public long GetFreeSpace(bool external)
	{
		if(_isExternal != external)
		{
			_isExternal = external;
			_blockSize = 0;
			_blockCount = 0;
			_availableBlocks  = 0;
		}
		
		if(_instJavaObj != null && _blockSize == 0)
		{					
			_blockSize = _instJavaObj.Call<long>("getBlockSize", external);
			_blockCount = _instJavaObj.Call<long>("getBlockCount", external);
			_availableBlocks = _instJavaObj.Call<long>("getAvailableBlocks", external);
			Debug.Log("##[Info] BlockSize:" + _blockSize + ", BlockCount:" + _blockCount + ", AvailableBlocks:" + _availableBlocks);
		}

		long nFreeSpace = _blockSize * _availableBlocks;
		Debug.Log("##[Info] FreeSpace:" + nFreeSpace + " = BlockSize:" + _blockSize + " * BlockCount:" + _availableBlocks);
		
		return nFreeSpace;
	}
	
	/// <summary>
	/// Total minus free from the same cached figures. For example, 4,096,000,000 − 1,024,000,000
	/// gives 3,072,000,000 bytes.
	/// </summary>
	public long GetBusySpace(bool external)
	{
		if(_isExternal != external)
		{
			_isExternal = external;
			_blockSize = 0;
			_blockCount = 0;
			_availableBlocks = 0;
		}
		
		if(_instJavaObj != null && _blockSize == 0)
		{					
			_blockSize = _instJavaObj.Call<long>("getBlockSize", external);
			_blockCount = _instJavaObj.Call<long>("getBlockCount", external);
			_availableBlocks = _instJavaObj.Call<long>("getAvailableBlocks", external);
			Debug.Log("##[Info] BlockSize:" + _blockSize + ", BlockCount:" + _blockCount + ", AvailableBlocks:" + _availableBlocks);
		}
		
		long nTotalSize =  _blockSize * _blockCount;
		long nFreeSpace = _blockSize * _availableBlocks;
		long nBusySpace = nTotalSize-nFreeSpace;
		Debug.Log("##[Info] BusySpace:" + nBusySpace + " = TotalSpace:" + nTotalSize + " - FreeSpace:" + nFreeSpace);
		return nBusySpace;
	}

	/// <summary>
	/// Divides by 1024 twice in float, so 5,242,880 bytes becomes 5.0.
	/// </summary>
	private float makeMB(long value)
	{
		float temp = value / (float)1024;
		temp /= (float) 1024;
		return temp;
	}

	/// <summary>
	/// Divides by 1024 three times, so 1,073,741,824 bytes becomes 1.0.
	/// </summary>
	private float makeGB(long value)
	{
		float temp = value / (float)1024;
		temp /= (float) 1024;
		temp /= (float) 1024;
		return temp;
	}
	
	/// <summary>
	/// Queries the plugin on every call and bypasses the cached fields, leaving them unchanged. It
	/// returns 0 without a plugin object.
	/// </summary>
	public long GetBlockSize(bool external)
	{
		long nBlockSize = 0;
		if(_instJavaObj != null) 
		{
			nBlockSize = _instJavaObj.Call<long>("getBlockSize", external);
		}
		return nBlockSize;
	}
	
	/// <summary>
	/// Uncached, like GetBlockSize; it returns 0 without a plugin object.
	/// </summary>
	public long GetBlockCount(bool external)
	{
		long nBlockCount = 0;
		if(_instJavaObj != null) 
		{
			nBlockCount	= _instJavaObj.Call<long>("getBlockCount", external);
		}
		return nBlockCount;
	}
	
	/// <summary>
	/// Uncached, like GetBlockSize; it returns 0 without a plugin object.
	/// </summary>
	public long GetAvailableBlocks(bool external)
	{
		long nAvailableBlocks = 0;
		if(_instJavaObj != null) 
		{
			nAvailableBlocks = _instJavaObj.Call<long>("getAvailableBlocks", external);
		}
		return nAvailableBlocks;
	}

}
