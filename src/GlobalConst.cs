using UnityEngine;

public class GlobalConst
{
	public static float		DURATION_IN_BACKGROUND	= 60.0f;
	/// <summary>
	/// Relative patch folder, kept static so it can be switched at runtime.
	/// </summary>
	public static string 	PatchURL 				= "Patch/dev/";		// product / dev
	
	public const int		VIPMaxLevel				= 13;
	
	public const int 		CharMaxLevel 			= 50;

	public const int 		MaxStarGrade 			= 7;
	public const int 		MaxSkillLevel 			= 3;

	/// <summary>
	/// These caps are static and not const, so they stay zero until assigned at runtime.
	/// </summary>
	public static int 		GOLD_MAX;
	public static int 		RUBY_MAX;
	public static int 		TOPAZ_MAX;
	public static int 		FRIENDSHIPPOINT_MAX;
	public static int 		TICKET_CORPSBATTLE_MAX;
	public static int 		ACTIONPOINT_MAX;

	/// <summary>
	/// Returns the folder saved in PlayerPrefs; only when none is saved is
	/// Application.persistentDataPath read and stored, so later calls keep that first value.
	/// </summary>
	public static string PersistentDataPath
	{
		get
		{
			string rtnString = PlayerPrefs.GetString("persistentDataPath" , string.Empty);
			
			// An empty saved string counts as unset, so an empty value can never be kept.
			if( rtnString == string.Empty )
			{
				rtnString = Application.persistentDataPath;
				Debug.Log("##[Info] local persistentDataPath is empty ... save new persistentDataPath to local : " + rtnString );
				PlayerPrefs.SetString("persistentDataPath" , rtnString );
			}
			
			return rtnString;
		}
	}
	
	public const string 	AppID 					= "com.ralratia.masquerade.android.google.global.normal";
	

	// 리소스, 패칭 정보의 상대 경로
	public const string		AssetBundleListName		= "AssetBundleList.json";

	// 리소스를 검색할 때 사용할 상대 경로
    public const string     PathResourcePatch       = "Assets/Resources/";
    public const string     PathPatchAssetBundles   = "../../PatchAssetBundles/";

	// 리소스를 할당할 때 Instance를 생성할 곳
	public const string		BaseAtlasPath			= "UI/atlas/";

	// 제단에 들어갈 아이템 아이디
	public const int		matDrillingToolID		= 602011000;

	public const int		LeradSpotID				= 1301010000;	// 실제 지점의 아이디 ( 오인 방지용 )

	// Digit blocks of item IDs (ITEMTYPE / star level / enhance level)
	public const int		const_1K				= 1000;
	public const int		const_10000				= 10000;
	public const int		const_100M				= 100000000;

	// Per-class user indices; GetMyClassBySecondUserIndex needs them consecutive in class order
	public const long		const_101L				= 101L;
	public const long		const_102L				= 102L;
	public const long		const_103L				= 103L;

	public static class PreferenceKeys { }
	public static class GLobalData { }
	public static class PreferenceStableKeys { }
}
