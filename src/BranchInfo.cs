using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// 클라이언트 브랜치 정보를 나타내는 클래스
/// </summary>
public class BranchInfo
{
	// 브랜치 상태값
	public const byte BRANCH_STATUS_NONE				= 0;
	/// <summary>
	/// Status codes below 10 are failure or stop states; 10 and above name which server group the
	/// client runs against.
	/// </summary>
	public const byte BRANCH_STATUS_INTERNET_ERROR 		= 1; //인터넷 연결 문제
	public const byte BRANCH_STATUS_OLD_VERSION 		= 2; //APK 교체 필요
	public const byte BRANCH_STATUS_PARSING_ERROR 		= 3; //잘못된 XML
	public const byte BRANCH_STATUS_PARSING_ERROR_2 	= 4; //잘못된 XML 2 (CDN 주소가 NULL)
	public const byte BRANCH_STATUS_EXIT_APP 			= 5; //강제 앱 종료
	public const byte BRANCH_STATUS_CALL_CS1 			= 6; //고객지원 필요 1
	public const byte BRANCH_STATUS_CALL_CS2 			= 7; //고객지원 필요 2
	public const byte BRANCH_STATUS_CHINA_NOT_CONNECT 	= 8; //중국 서버 연결 실패
	public const byte BRANCH_STATUS_LIVE 				= 10; //라이브서버
	public const byte BRANCH_STATUS_REVIEW 				= 11; //리뷰서버
	public const byte BRANCH_STATUS_LIVE_QA				= 12; //라이브 QA서버
	public const byte BRANCH_STATUS_DEV_UNITY			= 13; // 개발자 3D 모드 서버

	/// <summary>
	/// The launch results GameLaunchTool stores in mStatus, on the BRANCH_STATUS_ values where one
	/// means the same. Maintenance takes the free failure value 9; the region check's block results
	/// have no constant and use 20 and up.
	/// </summary>
	public enum Status
	{
		Version_Check_Failed	= BRANCH_STATUS_INTERNET_ERROR,
		Service_Version			= BRANCH_STATUS_OLD_VERSION,
		Region_Check_Failed		= BRANCH_STATUS_PARSING_ERROR,
		ShutDown				= BRANCH_STATUS_EXIT_APP,
		Maintenance				= 9,
		Service					= BRANCH_STATUS_LIVE,
		Live					= BRANCH_STATUS_REVIEW,
		LIVEQA					= BRANCH_STATUS_LIVE_QA,
		Block_UDID				= 20,
		Block_VirtualRoot,
		Block_UDID_VirtualRoot,
		Block_Overlapped_UDID,
		Over_13YearsOld,
	}
	/// <summary>
	/// Starts at NONE until a branch result sets it, so NONE means no status has been assigned yet.
	/// </summary>
	public static byte   mStatus 					= BRANCH_STATUS_NONE;
	
	/// <summary>
	/// Version, CDN and server fields start empty or zero and stay that way until branch data fills
	/// them.
	/// </summary>
	public static string mClientVersion 			= string.Empty;
	public static string mCDN_URL_ROOT 				= string.Empty;
	public static string mCDN_URL 					= string.Empty;
	public static int mAssetBundleVersion			= 0;
	public static string ISZSN                      = string.Empty;
    public static string mGameServerIP				= string.Empty;
	public static int    mGameServerPort			= 0;
}
