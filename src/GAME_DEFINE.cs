using System;
using System.Collections.Generic;
using UnityEngine;
using masquerade_netmodule;

/// <summary>
/// Delegates used to read values through a callback instead of directly.
/// </summary>
public delegate int IntDelegate();
public delegate int IntDelegateString(string param);
public delegate int IntDelegateLong(long param);
public delegate int IntDelegateInt(int param);
public delegate float FloatDelegate();
public delegate float FloatDelegateInt(int param);
public delegate ItemInfo_Equip ItemInfoEquipDelegateLong(long itemIndex);
public delegate void DefaultDelegate();
public delegate bool BoolDelegate();
public delegate bool BoolDelegateInt(int param);
public delegate void DelegateBool(bool param);
public delegate void DelegateFloat(float param);
public delegate void DelegateInt(int param);
public delegate void DelegateObject(object param);
public delegate void DelegateMsgBoxResult(MSGBOX_RESULT result);
public delegate void DelegatePopupListChange(SORT_TYPE sortType);
public delegate void DelegateStageCombo(STAGECOMBO stageCombo);
public delegate Res_Shop_BuyGachaItem DelegateRequestBuyItem(int param);
/// <summary>
/// Patch progress: the message to show and the progress from 0 to 1.
/// </summary>
public delegate void DelegatePatchProcess(string message, float progress);

public enum MODAL_TYPE
{
	OK,
	OKCANCEL,
	YESNO,
	INVENTORYCANCEL,
	Total
}

/// <summary>
/// OK and CANCEL are aliases sharing the values of YES and NO, so a handler that compares against
/// YES also catches OK.
/// </summary>
public enum MSGBOX_RESULT
{	
	YES = 0,
	NO = 1,
	OK = YES,
	/// <summary>
	/// Other spellings of the first button used by callers; all equal YES.
	/// </summary>
	RES_OK = YES,
	RESULT_OK = YES,
	MSGBOX_RESULT_YES = YES,
	MBR_OK = YES,
	BUTTON01 = YES,
	CANCEL = NO,
	/// <summary>
	/// Max equals 2, counting only the two distinct results.
	/// </summary>
	Max
}

public enum InventoryTabType
{
	None,
	Weapon,
	Armor,
	Accessory,
	Consumable,
	Max
};

public struct PVPCharInfo
{
	public string Nickname;
	public int CharID;
	public short CharLevel;
	public int MaskID;
	public List<int> ListEquip;
	public List<int> ListJewel;
	public List<int> ListSkill;
	public List<int> ListPassiveSKill;
	public List<ItemSubAbility> ListSubAbility;
	/// <summary>
	/// Field used only for MobaInfo, per the original comment; the other lists hold ids.
	/// </summary>
	public List<ItemInfo_Equip>	mListEquip;	//MobaInfo용
};

/// <summary>
/// This struct and GameItemSimpleInfoArg below have identical fields but are separate types and
/// cannot be assigned to each other.
/// </summary>
public struct GameItemCountSimpleInfoArg
{
	public int Index;
	public int ItemDataID;
	public long ItemIdx;
	public int Count;

};

public struct GameItemSimpleInfoArg
{
	public int Index;
	public int ItemDataID;
	public long ItemIdx;
	public int Count;

};
public struct PVPBOTInfo
{
	public string Nickname;

	public CHARACTERCLASS CharClass;
	public int Level;
	public int MaskIndex;
	public int SpecialSkillIndex;
};

//hive 관련-----------------------------------------
//hive 관련-----------------------------------------
public struct NameInfo
{
	public string Name;
	public string Id;
};

public struct HiveFriendInfo
{
	public string VID;
	public string UID;
	public string FacebookID;
	public string GooglePlusID;
	public string NickName;
	public string ProfileImageURL;
	public bool MessageBlocked;
	public string Country;
	public string Message;
	public string CreateTime;
	public List<NameInfo> AppList;
	public List<NameInfo> ToList;
	public List<NameInfo> FromList;
}

public enum HiveMgrCallbackType
{
	/// <summary>
	/// The value before any request has set the type; -1 keeps None at 0.
	/// </summary>
	EXECUTE_UNKNOWN_CALLBACK = -1,
	None,
	Show_Login_Hive_Guest,
	Show_Login_Hive,
	HiveLoginResult,
	GuestLoginResult,
	HiveLogoutResult,
	Max
};

public enum ISOCountryCode
{
	None,
	KR,     //대한민국
	CN,     //중국
	TW,     //대만
	JP,     //일본
	US,     //미국
	ES,     //스페인
	DE,     //독일
	FR,     //프랑스
	RU,     //러시아
	PT,     //포르투갈
	VN,     //베트남
	MY,     //말레이시아
	TH,     //태국
	ID,     //인도네시아
	AU,     //호주
	Max
};

public struct HiveUserInfo
{
	public string VID;
	public string UID;
	public string DID;
	public string SessionToken;
	public string NickName;
	public string ProfileImageURL;
	public string DeviceModel;
};

public struct PushDesc
{
	public bool UsePush;
	public bool Sound;
	public bool Vibrate;
	public bool OperationGCM;
	public bool OperationLocal;
	public bool UseNotice;
	public bool UseNight;
};

public struct ProductInfo
{
	public string PID;
	public string FormattedString;
	public string LocalizedTitle;
	public string LocalizedDescription;
	public string CurrencyCode;
	/// <summary>
	/// AmountMicros is held as a string rather than a number.
	/// </summary>
	public string AmountMicros;
};

public struct ReceiptInfo
{
	public string PID;
	public int Quantity;
	public string ReceiptData;
	public string Signature;
};

/// <summary>
/// Called on Error
/// </summary>
/// <param name="error">error code</param>
/// <param name="msg">additional error message</param>
public delegate void OnErrorHive(C2SModule.Error.Code error, string msg);

/// <summary>
/// Class is used to deliver a login ID used for accessing to a game server which is returned from a login server.
/// </summary>
/// <param name="vid">The vendor ID</param>
/// <param name="uid">The unique ID</param>
/// <param name="sessionToken">The token string</param>
/// <param name="osType">Platform Type</param>
/// <param name="deviceName">Device Model Name</param>
/// <param name="did">The device ID</param>
public delegate void OnLoginResult(string vid, string uid, string sessionToken, byte osType, string deviceName, string did);

/// <summary>
/// Called when a logout is complete
/// </summary>
public delegate void OnLogoutResult();

/// <summary>
/// Called to request UI
/// </summary>
public delegate void OnRequestUI();
//hive 관련-----------------------------------------
//hive 관련-----------------------------------------

	public enum MISSIONTYPE
	{
		DAILY,
		WEEKLY,
		MONTHLY,
		ACHIEVEMENT,
		Max
	};

	public enum QUESTTYPE
	{
		NONE,
		NORMAL,
		SERIES,
		SEARCH,
		Max
	};
	
	public enum QUESTGRADE
	{
        NONE,
        MAIN,
		SUB,
		SEARCH,
		Max
	};
	
	public enum ITEMTYPE
	{
		NONE,
		UNKNOWN = NONE,
		EQUIPMENT,  // 장비
		MASK,       // 가면
		SKIN,       // 코스튬
		SPIRIT,
		JEWEL,
		MATERIAL,
		GOODS,
		/// <summary>
		/// Values are explicit where they skip: 8 is unused, CHEST is 9, and 13 and 14 are unused
		/// before DRILLINGTOOL at 15, so later members follow from 15.
		/// </summary>
		CHEST = 9,  // 보급품
		GOLD,
		RUBY,
		ACTIONPOINT,
		DRILLINGTOOL = 15,
		MASKPIECE,
		ENHANCESTONE,	// 강화석
		METEORPOWDER,	// 운석가루
		SET,	
		OPTIONTICKET,	//옵션 티켓
		Max
	};

	public enum ITEMGRADE
	{
		NONE,
		NORMAL,  //일반 
		RARE,      //레어
		UNIQUE,        //유니크
		HERO,     // 히어로
		LEGENDARY,        //레전더리
		Max
	};

	public enum MAJORPARTS
	{
		NONE,
		WEAPON,
		ARMOR,
		ACCESSORY,
		Max
	}

	/// <summary>
	/// Unlike MAJORPARTS, this enum has no NONE entry, so WEAPON is 0 and a default value reads as
	/// WEAPON.
	/// </summary>
	public enum MINORPARTS
	{
		WEAPON,
		HEAD,
		CHEST,
		LEG,
		FOOT,
		NECKLACE,
		EARRING,
		RING,
		Max
	}
	
	public enum MOVETYPE
	{
		NONE,
		GROUND,
		/// <summary>
		/// The move type of player characters: they walk on the ground.
		/// </summary>
		WALK = GROUND,
		FIXTURE,
		SKY,
		ALL,
		Max
	};

	public enum JEWELTYPE
	{
		NONE,
		FIRE,
		ICESHIELD,
		POISON,
		ELECTRICITY,
		LIGHT,
		Max
	};

	public enum NUMBERTYPE
	{
		INT,
		PERCENT,
		Max
	};
	
	public enum RATETYPE
	{
		EACH,
		SAMETIME,
		ALL,
		Max
	};
	
	public enum PROJECTILETYPE
	{
		NONE,
		SELF,
		OBJECT,
		Max
	};
	
	public enum MONSTERTYPE
	{
		NORMAL,
		GIANT,
		HUMAN,
		CORPS,
		Max
	};
	
	public enum ITEMDROPCONDITION
	{
		NONE,
		DEATH,
		HIT,
		Max
	};
	
	public enum PUSHTYPE
	{
		SEARCHRESULT,
		BATTLECORPS,
		GUILDWAR,
		NEWIE_CHECKIN,
		LOGOUT_HOUR,		
		LOGOUT_DAY,		
		LOGOUT_WEEK,				
		PURCHASEFREE,		
		
		Max
	};
	
	public enum PUSHRECEIVERTYPE
	{
		ALL,     //모두
		ME,        //자신
		FRIENDS,     //친구
		GUILDMASTER,   //길드장
		Max
	};
	
	public enum PVPTYPE
	{
		PERSONAL,	//개인전
		GUILD,      //길드전
		PLUNDER,    //약탈
		Max
	}
	
	public enum PRODUCTTYPE
	{
		NONE,
		RUBY,
		GOLD,
		ITEM,
		SKILL,
		SKILL_7DAYS,
		ACTIONPOINT,
		GACHA,
		Max
	};
	
	public enum PURCHASELIMITTYPE
	{
		NONE,
		PERIOD,      // 기간제한
		SELLINGTYPE,    // 최초구매자에게만 판매
		ACCOUNTLIMIT,     // 계정당 개수 제한
		Max
	};
	
	public enum REWARDCATEGORY
	{
		NONE,
		DAILYJOINREWARD,
		DAILYRANKINGREWARD,
		DAILYVICTORYREWARD,
		Max
	};
	
	public enum REWARDTYPE
	{
		NONE,
		ITEM,
		GOLD,
		RUBY,
		TOPAZ,
		ACTIONPOINT,
		FRIENDSHIPPOINT,
		VIPEXP,
		POPUPSHOP,
		SHOP,
		GACHA,
		Max
	};
	
	public enum RELATION_TYPE
	{
		Ally,
		Enemy,
		Max
	};

	public enum RANGETYPE
	{
		NONE,
		LONG,
		MIDDLE,
		SHORT,
		MELEE,
		RANGE,
		Max
	};
	
	public enum MYSPACE
	{
		Title,
		/// <summary>
		/// No space entered yet; MySpace starts at Title, so NONE shares its value.
		/// </summary>
		NONE = Title,
		Lobby,
		FieldMap,
		InGame,
		Max
	};

	public enum MASKTYPE
	{
        /// <summary>
        /// Mask types use large explicit ids, so Max here is 109039, one past GUILDWAR, and not a
        /// count of the types.
        /// </summary>
        BALANCE = 109034,
		BOSS = 109035,
		CORPS = 109036,
		PVP = 109037,
        GUILDWAR = 109038,
		Max
	}
	
	public enum MASKGRADE
	{
		S,
		A,
		B,
		Max
	}
	
	
	public enum GOODSTYPE
	{
		NONE,
        RANDOMBOXTICKET,
        GAMBLEHAMMERTICKET,
		Max
	}
	
	/// <summary>
	/// Points at which an operation can run, paired as before and after each mode; LOBBY and COMMON
	/// stand alone.
	/// </summary>
	public enum OPERATIONPOINT
	{
		BEFORE_PVE,
		AFTER_PVE,
		BEFORE_ARENA,
		AFTER_ARENA,
		BEFORE_CORPS,
		AFTER_CORPS,
		BEFORE_BOSS,
		AFTER_BOSS,
		BEFORE_DUNGEON,
		AFTER_DUNGEON,
		BEFORE_INFINITE,
		AFTER_INFINITE,
		BEFORE_GUILDWAR,
		AFTER_GUILDWAR,
		LOBBY,
		COMMON,
		Max
	};
	
	public enum LINKTYPE
	{
		APP,
		WEB,
		Max
	};
	
	/// <summary>
	/// These values are order-based, so inserting a member shifts every later one; new members
	/// belong just before Max.
	/// </summary>
	public enum OBJECTTYPE
	{
		NONE,
		CLEAR_MISSION,
		CLEAR_ACHIEVEMENT,
		SEND_FRIENDATHUNTING,
		MISSING_FRIEND,
		FIND_MINE,
		FIND_FRIEND,
		JOIN_PLUNDER,
		PLUNDER_GOLD,
		GET_CHEST,
		OPEN_CHEST,
		FIND_MERCHANT,
		FIND_QUEST,
		SPENDGOLD,
		SPENDRUBY,
		JOIN_GAMBLEHAMMER,
		JACKPOT_GAMBLEHAMMER,
		GET_GOLD,
		OPEN_ALLRANDOMBOARD,
		LEVELUP_CLASS,
		UPGRADECP,
		JOIN_ARENA,
		GET_ARENASCORE,
		ARENARANKING,
		ARENA_NEWRECORDING,
		VICTORY_ARENA,
		JOIN_GUILDWAR,
		VICTORY_GUILDWAR,
		CLEAR_STAGE,
		CLEAR_DUNGEON,
		JOIN_INFINITE,
		CLEAR_INFINITE,
		JOIN_CORPSBATTLE,
		CLEAR_CORPSBATTLE,
		OPEN_CORPSBATTLE,
		REVIVAL,
		CLEAR_QUEST,
		KILL_MONSTER,
		ATTAIN_COMBO,	
		WEAR_EQUIP,
        GET_EQUIP,
		GET_JEWEL,
        UPGRADE_EQUIP,
		UPGRADE_JEWEL,
		STARUP_EQUIP,
        ULTIMATE_EQUIP,
		ENABLE_SKILL,
		UPGRADE_SKILL,
        MASKFULLSET,
		JOIN_GUILD,
		ADD_FRIEND,
		ADD_SNSFRIEND,
		LOGIN_SNS,
		JOIN_STAGE,
		JOIN_DUNGEON,
		CHARACTERGRADE,
		STARUP_JEWEL,
		SELL_EQUIP,
		COMPOSE_EQ,		//어빌리티 이동
		INSTALL_EQ,
		GET_MASK,
		REFORGE_LV,		//강화 이동
		OPEN_STAGE,
		GET_MASKPIECE,
		REFORGE_EQ,		//재생성 이동
		SPENDMETEOR,		//별의가루 소모
		CHARGE_RUBY,	//루비 결제
		SPENDTOPAZ,		//토파즈 소모
		PURCHASE_SHOP,	//샵 구매
		Max
	};

	/// <summary>
	/// Order-based like OBJECTTYPE; some names such as SPENDMETEOR appear in both enums but with
	/// different numeric values.
	/// </summary>
	public enum OBJARGUMENT
	{
		NONE,
		MISSIONTYPE,
		CATEGORY,
		STARGRADE,
		CHARACTERCLASS,
		STARSCORE,
		DAYTYPE,
		FLOOR,
		QUESTGRADE,
		STAGETYPE,		
		SNSTYPE,
		TARGETLEVEL,
		TARGETCP,
		UPGRADELEVEL,
		JEWELTYPE,
		STAGEINDEX,
		DUNGEONINDEX,
		CORPSBATTLEINDEX,
		QUESTINDEX,
		NPCINDEX,
		MASKINDEX,
		SKILLINDEX,
		CHARACTERGRADE,
		RANKING_MAX_RATE,
		RANKING_MIN_RATE,
		RANKING,
		RANKING_MIN,
		RANKING_MAX,
		SETINDEX,
		SPOTINDEX,		
		AMOUNT,			//개수
		SPENDMETEOR, 	//별의가루 소모
		CHARGE_RUBY,	//루비 결제
		SPENDTOPAZ,		//토파즈 소모
		PURCHASE_SHOP,	//샵 구매
		SHOPINDEX,		//샵 구매			검색 인덱스
		MAJORPARTS,		//주장비/보조장비/ 장신구
		Max
	};

	/// <summary>
	/// Ability values double as string IDs of the ability names (callers pass (int)ability to
	/// GetStringNameData), so they sit in their own block from 140001. NONE (0) marks an empty slot.
	/// The order follows the fields of AbilityMgr.
	/// </summary>
	public enum ABILITY
	{
		NONE = 0,
		INC_ATTACK = 140001,
		INC_ARMOR,
		INC_LIFE,
		INC_PENETRATEDMG,
		INC_MOVESPEED,
		INC_CRITICALHITCHANCE,
		INC_CRITICALDAMAGE,
		INC_ATTACKSPEED,
		INC_MELEEDAMAGERATE,
		INC_RANGEDAMAGERATE,
		INC_CHANCETOBLOCK,
		INC_RESISTCC,
		INC_ACTIVATECC,
		INC_PVPATTACK,
		INC_PVPARMOR,
		INC_CORPSATTACK,
		INC_CORPSARMOR,
		INC_BOSSATTACK,
		INC_BOSSARMOR,
		INC_FIREDAMAGE,
		INC_ICEDAMAGE,
		INC_POISONDAMAGE,
		INC_ELECDAMAGE,
		INC_DARKDAMAGE,
		INC_ALLELEMENTDAMAGE,
		INC_RESISTFIRE,
		INC_RESISTICE,
		INC_RESISTPOISON,
		INC_RESISTELEC,
		INC_RESISTDARK,
		INC_RESISTALLELEMENT,
		INC_LIFEPERSEC,
		INC_DMGRATETONORMAL,
		INC_DMGRATETOGIANT,
		INC_DMGRATETOHUMAN,
		INC_DMGRATETOCORPS,
		INC_STACKAQUIRE,
		INC_AUTOSTACKAQUIRE,
		INC_RECOVERYHP,
		INC_BASESKILLDMGRATE,
		INC_MOUNTDMGRATE,
		INC_SWIPEUPDMGRATE,
		INC_SWIPEDOWNDMGRATE,
		INC_SKILLDMGRATE1,
		INC_SKILLCRITICALHITCHANCE1,
		INC_SKILLCRITICALDAMAGE1,
		INC_SKILLDMGRATE2,
		INC_SKILLCRITICALHITCHANCE2,
		INC_SKILLCRITICALDAMAGE2,
		INC_SKILLDMGRATE3,
		INC_SKILLCRITICALHITCHANCE3,
		INC_SKILLCRITICALDAMAGE3,
		INC_SKILLDMGRATE4,
		INC_SKILLCRITICALHITCHANCE4,
		INC_SKILLCRITICALDAMAGE4,
		INC_SKILLDMGRATE5,
		INC_SKILLCRITICALHITCHANCE5,
		INC_SKILLCRITICALDAMAGE5,
		INC_SKILLDMGRATE6,
		INC_SKILLCRITICALHITCHANCE6,
		INC_SKILLCRITICALDAMAGE6,
		INC_SKILLDMGRATE7,
		INC_SKILLCRITICALHITCHANCE7,
		INC_SKILLCRITICALDAMAGE7,
		INC_SKILLDMGRATE8,
		INC_SKILLCRITICALHITCHANCE8,
		INC_SKILLCRITICALDAMAGE8,
		INC_SKILLDMGRATE9,
		INC_SKILLCRITICALHITCHANCE9,
		INC_SKILLCRITICALDAMAGE9,
		INC_SKILLDMGRATE10,
		INC_SKILLCRITICALHITCHANCE10,
		INC_SKILLCRITICALDAMAGE10,
		INC_SKILLDMGRATE11,
		INC_SKILLCRITICALHITCHANCE11,
		INC_SKILLCRITICALDAMAGE11,
		INC_SKILLDMGRATE12,
		INC_SKILLCRITICALHITCHANCE12,
		INC_SKILLCRITICALDAMAGE12,
		INC_SKILLDMGRATE13,
		INC_SKILLCRITICALHITCHANCE13,
		INC_SKILLCRITICALDAMAGE13,
		INC_SKILLDMGRATE14,
		INC_SKILLCRITICALHITCHANCE14,
		INC_SKILLCRITICALDAMAGE14,
		INC_SKILLDMGRATE15,
		INC_SKILLCRITICALHITCHANCE15,
		INC_SKILLCRITICALDAMAGE15,
		INC_SKILLDMGRATE,
		INC_SKILLLIFETIME,
		DEC_CRITICALHITCHANCE,
		DEC_CRITICALDAMAGE,
		DEC_SKILLCOOLTIME,
		MULTIPLY_ATTACK,
		MULTIPLY_ARMOR,
		MULTIPLY_LIFE,
		MULTIPLY_CRITICALHITCHANCE,
		MULTIPLY_MOVESPEED,
		MULTIPLY_GETGOLD,
		MULTIPLY_EXPGAIN,
		MULTIPLY_SKILLCOOLTIME,
		INC_CRITICALHITCHANCETOHUMAN,
		INC_CRITICALHITCHANCETOGIANT,
		INC_CRITICALHITCHANCETOCORPS,
		MULTIPLY_ATTACKSPEED,
		MULTIPLY_LIFEPERSEC,
		DOT_DAMAGE,
		RECOVERY_HP,
		INC_RESISTRANGERATE,
		INC_RESISTMELEERATE,
		RESISTANCEPUSHED,
		RESISTANCEPULLED,
		RESISTANCEAIRBORNE,
		RESISTANCEDOWN,
		RESISTANCEFALLED,
		RESISTANCEROLLED,
		RESISTANCETHROWN,
		RESISTANCEDAMAGED,
		RESISTANCESTUNPHYSICAL,
		RESISTANCESTUNFROZEN,
		ADD_POSERECOVERYTIME,
		ABILITY_SUPERARMOR,
		ABILITY_BLOCKDAMAGEDACTION,
	};

	/// <summary>
	/// A bit layout read by GlobalFunction.SetStatus / IsStatus: 0xFF0000 holds independent flags,
	/// and each lower nibble holds one exclusive state. The 0x00F0 nibble is the action state:
	/// RemoveStatus puts IDLE back into it when a state there ends, values from 0x80 up count as
	/// crowd control (IsInCCStatus), and RUSH is 0xF0 because IsStatus masks that nibble with it.
	/// STUN and FROZEN sit in 0x000F so they can hold together with DOWNED.
	/// </summary>
	public enum STATUS
	{
		NONE		= 0,

		STUN		= 0x000001,
		FROZEN		= 0x000002,

		IDLE		= 0x000010,
		MOVE		= 0x000020,
		ATTACK		= 0x000030,
		SPAWN		= 0x000040,
		DAMAGED		= 0x000050,
		GROGGY		= 0x000060,
		JUMPDOWN	= 0x000070,
		DOWNED		= 0x000080,
		AIRBORNE	= 0x000090,
		FALLED		= 0x0000A0,
		ROLLED		= 0x0000B0,
		PUSHED		= 0x0000C0,
		PULLED		= 0x0000D0,
		THROWN		= 0x0000E0,
		RUSH		= 0x0000F0,

		SUPERARMOR	= 0x010000,
		INVINCIBLE	= 0x020000,
		INVISABLE	= 0x040000,
		PENETRATION	= 0x080000,
		HIDE		= 0x100000,
		CONFUSION	= 0x200000,
		RESTRICTION	= 0x400000,
		FURY		= 0x800000,
	};

	/// <summary>
	/// The player classes start at 2: class stat tables are indexed by (int)class - 2.
	/// CLASS_NONE is another name for NONE (a post from the system has no class).
	/// </summary>
	public enum CHARACTERCLASS
	{
		NONE = 0,
		CLASS_NONE = NONE,
		COMMON = 1,
		LAMBAST = 2,
		PHAEDRA,
		REAPER,
		NPC,
	};

	public enum CHARACTERTYPE
	{
		PC,
		NPC,
		BOT,
	};

	/// <summary>
	/// Ordered by rank; callers compare grades with >=. 0 is a plain monster.
	/// </summary>
	public enum CHARACTERGRADE
	{
		VETERAN = 1,
		ELITE,
		ACE,
		BOSS,
	};

	/// <summary>
	/// 0 is the enemy side, which no caller names.
	/// </summary>
	public enum FACTIONTYPE
	{
		PC = 1,
		FRIEND,
	};

	public enum BATTLETYPE
	{
	};

	public enum BOTTYPE
	{
	};

	public enum CHESTGRADE
	{
	};

	public enum COUNTRYTYPE
	{
	};

	public enum SUBJECTTYPE
	{
	};

	public enum SHOPBADGE
	{
	};

	public enum CORPSBATTLERANK
	{
	};

	public enum CameraShakeMode
	{
	};

	public enum CharMaterialType
	{
		FLESH,
	};

	public enum WeaponMaterialType
	{
		METAL,
	};

	/// <summary>
	/// Element values double as string IDs of the element names, in their own block from 141000.
	/// </summary>
	public enum ELEMENTTYPE
	{
		NONE = 141000,
		FIRE,
		ICE,
		POISON,
		ELECTRICITY,
		DARK,
		LIGHT,
	};

	/// <summary>
	/// Achievement categories double as string IDs of their names, in their own block from 142001.
	/// Max marks no tab selected.
	/// </summary>
	public enum CATEGORY
	{
		NORMAL = 142001,
		Max,
	};

	/// <summary>
	/// String IDs of the patch screen texts.
	/// </summary>
	public enum eUISTRING
	{
		STR_NAMEID_MSG_STARTTING = 143001,
		STR_NAMEID_LABEL_SPACE_LACK,
		STR_NAMEID_TITLE_PATCH_ON_MOBILE,
		STR_NAMEID_TITLE_PATCH_ON_WIFI,
		STR_NAMEID_MSG_NETWORK_OFFLINE,
		STR_NAMEID_MSG_PATCH_DOWNLOAD,
		STR_NAMEID_MSG_PATCH_UNZIP,
	};

	public enum SKILLTYPE
	{
		BASE,
		MOUNT,
		SWIPEUP,
		SWIPEDOWN,
		SPECIAL,
		SUPPORT,
		BUFF,
	};

	/// <summary>
	/// The slot set sent to Preset_InstallSkill: 0 passive, 1 active, as the other callers pass.
	/// </summary>
	public enum SKILL_TYPE
	{
		PASSIVE = 0,
		ACITVE = 1,
	};

	public enum SKILLOBJECTTYPE
	{
		NONE,
		SHIELDRUSH,
		CANNONADE,
		RUSH,
		MOONSLASH,
		LEAP,
		DARKSOUL,
		SUMMON,
		SHIELD,
		BULLETPROJECTILE,
		DEFAULTPROJECTILE,
		GUIDEDPROJECTILE,
		DAMAGEZONE,
		CHAINLIGHTNING,
		FREEZINGAREA,
		DROPDELAYEDBOMB,
		DELAYEDRANGE,
		ICESHIELD,
		FURY,
	};

	/// <summary>
	/// FRIEND 0 and ENEMY 1 as the skill object table documents.
	/// </summary>
	public enum TARGETTYPE
	{
		FRIEND = 0,
		ENEMY = 1,
		SELF,
		ALL,
	};

	public enum ATTACKSTARTTYPE
	{
		NONE,
		ATTACKSTART,
		ATTACKEVENT,
	};

	public enum THEME
	{
		NONE,
		LERAD,
		SCUTUM,
		OERWOUD,
		MELN,
		DIVINTAS,
		REKLUSE,
		EASTERNLERAD,
		SOUTHERNLERAD,
		NORTHERNSCUTUM,
		SOUTHERNSCUTUM,
		WESTERNOERWOUD,
		WESTERNMELN,
		SOUTHERNMELN,
		WESTERNDIVINTAS,
		EASTERNDIVINTAS,
	};

	public enum CONTINENTTYPE
	{
		EASTERNLERAD,
	};

	/// <summary>
	/// TOWN is another name for Normal: the field-map stages whose timer and combo goals
	/// InGameUINormal shows.
	/// </summary>
	public enum STAGE_TYPE
	{
		Normal,
		TOWN = Normal,
		Tutorial,
		DailyDungeon,
		InfiniteTower,
		CorpsBattle,
		CorpsBattleBoss,
		WorldBoss,
		PVP_PERSONAL,
		PVP_PLUNDER,
	};

	public enum STAGETYPE
	{
		NORMAL,
		TUTORIAL,
		SUB,
	};

	public enum SPOTTYPE
	{
		MAIN,
		SUB,
		ELITE,
		BOSS,
		TUTORIAL,
		CITY,
	};

	/// <summary>
	/// 0 is a search area without a speciality reward.
	/// </summary>
	public enum SPREWARD
	{
		CORPSBATTLE = 1,
		RARECHEST,
		MERCHANT,
		MINE,
	};

	/// <summary>
	/// None and NONE both mean no combo grade (and no combo goal in stage data); Max also marks an
	/// unused goal.
	/// </summary>
	public enum STAGECOMBO
	{
		None,
		NONE = None,
		GOOD,
		GREAT,
		AMAZING,
		PERFECT,
		Max,
	};

	public enum STAGE_ACTION_CAMERA_TYPE
	{
		Start,
		LastDamage,
	};

	public enum TIMESCALE_TYPE
	{
		NONE,
		CinematicCamera,
		Pause,
		Tutorial,
	};

	public enum BGM_TYPE
	{
		Title,
		City,
		Character,
		PopupArana,
		Ingame,
		Ingame_boss,
		MissionComplete,
		MissionFail,
	};

	public enum AssetBundleGroup
	{
		Normal,
		Stage,
	};

	/// <summary>
	/// The server numbers days 1 (Sunday) to 7 (Saturday), and UIPopupAdventure compares its day
	/// with these values directly.
	/// </summary>
	public enum DAYTYPE
	{
		SUN = 1,
		MON,
		TUE,
		WED,
		THU,
		FRI,
		SAT,
		Max,
	};

	/// <summary>
	/// The area level (0 low, 1 middle, 2 high) that counts as hard.
	/// </summary>
	public enum DIFFICULTY_MODE
	{
		HARD = 2,
	};

	/// <summary>
	/// The dungeon index handed to UIPopupDailyDungeon: 0 selects none in particular.
	/// </summary>
	public enum MODE
	{
		NORMAL = 0,
	};

	public enum CURRENCY
	{
		NONE,
		GOLD,
		RUBY,
		TOPAZ,
		FRIENDSHIPPOINT,
		GUILDPOINT,
		CORPSBATTLETICKET,
		CASH,
	};

	/// <summary>
	/// In the order of the shop tabs (toggle 0 to 5).
	/// </summary>
	public enum SHOPCATEGORY
	{
		HOTEVENT,
		EQUIPMENT,
		RUBY,
		GOLD,
		FUNCTIONAL,
		TOPAZSHOP,
	};

	public enum SELLINGTYPE
	{
		NONE,
		DAILYRUBY,
		FIRSTPURCHASEMONTHLY,
		GROWTHPACK,
		ACTIONPACK,
		RANDOMBOX,
		FREERANDOMBOX,
	};

	public enum SORT_TYPE
	{
		MetaInfo_Ascending,
		MetaInfo_Descending,
		StarGrade_Ascending,
		StarGrade_Descending,
		Level_Ascending,
		Level_Descending,
		Attack_Ascending,
		Attack_Descending,
		Armor_Ascending,
		Armor_Descending,
		Connection_Ascending,
		Connection_Descending,
	};

	public enum TUTORIALSTARTTYPE
	{
		FORCEDSTART,
		FORCEDCOMPLETE,
		FORCEDSTAGEENTER,
		FORCEDSTAGECLEAR,
		BATTLESTAGEENTER,
		BATTLESTAGECLEAR,
		BATTLETRIGGER,
		OPENPOPUP,
		REWARDITEM,
		UIGETSKILLFIRST,
		UIGAMBLEHAMMER,
	};

	public enum VIPREWARD
	{
		PC_FRAME,
		ACTIONPOINT_AUTORECOVERY_MAX,
		INFINITE_TICKET_LIMIT,
		SEARCH_MEMBER_MAX,
		CHEST_NUMBEROFSLOT,
		PRESET_NUMBEROFPRESET,
		ITEMOPTIONRESET_NUMBEROFLOCK,
		SEARCH_FREEQUICKSEARCH_DAILYLIMIT,
		GAMBLEHAMMER_DAILYLIMIT,
		ARENA_TICKET_DAILYLIMIT,
		ARENA_MM_RESET_FREE,
	};

	public enum EVENTPATTERN
	{
		CHECKIN,
		CONTINUOUSCHECKIN,
	};

	public enum USERTYPE
	{
		NORMAL,
		NEWIE,
		DORMANT,
	};

	public enum FACECATEGORY
	{
		FRAME,
	};

	public enum FACEREWARDTYPE
	{
		NORMAL,
	};

	/// <summary>
	/// Sent to the server with a friend invitation: 0 Hive (also the tab shown first), 1 Facebook.
	/// </summary>
	public enum SNSTYPE
	{
		HIVE,
		FACEBOOK,
	};

	public enum LOGIN_TYPE
	{
		GUEST,
		HIVE,
	};

	/// <summary>
	/// The quest status byte from the server: 1 accepted (UIPopupQuestAccept), 2 cleared (a stage
	/// clear sets QUEST_STATUS_SERVER.AWARDED), 3 rewarded (UIPopupQuestClear).
	/// </summary>
	public enum QUESTSTATUS
	{
		ING = 1,
		COMPLETE,
	};

	public enum QUEST_STATUS_SERVER
	{
		AWARDED = 2,
	};

	/// <summary>
	/// The reward state of a mission or achievement; 0 is still in progress.
	/// </summary>
	public enum QuestClearEnum
	{
		Rewardable = 1,
		TakeRewarded,
	};

	/// <summary>
	/// A retry starts the stage with no quest attached (the quest ID argument 0, as UIRepeatBattle
	/// passes).
	/// </summary>
	public enum RESTART_TYPE
	{
		RETRY = 0,
	};

	/// <summary>
	/// Icons per line in the reward list of a stage or quest clear (UIPopupQuestClear uses 4).
	/// </summary>
	public enum LISTLINE_TYPE
	{
		QUEST_CLEAR_REWARD = 4,
	};

	/// <summary>
	/// The highest star grade listed for mask pieces: the full range, as GetMaterialItemList's
	/// default.
	/// </summary>
	public enum MaterialUseArea
	{
		MASKPIECE = 7,
	};

	public enum MONEY_EXCHANGE
	{
		SCRAPOFTICKET,
	};

	/// <summary>
	/// The gift type byte of a post. 1 to 6 and 12 are the types UIScrollPostContent draws; 6 (MP)
	/// shows as topaz and 12 (a gacha) as a bare item icon.
	/// </summary>
	public enum GIFT_TYPE
	{
		GOLD = 1,
		DIA = 2,
		FRIENDPOINT = 3,
		STAMINA = 4,
		TOPAZ = 5,
		MP = 6,
		GACHA = 12,
	};

	/// <summary>
	/// The chat type of a message: the hundreds give the channel (UIChatNotice handles 1, 101, 202,
	/// 302 and 401 by number).
	/// </summary>
	public enum eChatType
	{
		NORMAL = 1,
		GUILD = 101,
		WHISPER_RECEPTION = 201,
		WHISPER = 202,
		INFORM = 301,
		NOTICE = 302,
		EQUIPMENT = 401,
	};

	/// <summary>
	/// The chat types counted for badges; the same numbers as eChatType.
	/// </summary>
	public enum CHATTYPE
	{
		ALL = 1,
		GUILD = 101,
		WHISPER = 202,
		NOTICE = 302,
	};

	/// <summary>
	/// One byte, MineInfo.mMineType, for every mine. EMPTY is also MineInfo.MineType.MINE (a slot
	/// ready for a new dig); DIG and OPERATION_COMPLETE are eMineType's public and private mines,
	/// the two types that carry a defender.
	/// </summary>
	public enum MINE_TYPE
	{
		EMPTY,
		DIG,
		OPERATION_COMPLETE,
		PLUNDER,
		USER,
		INFINITY,
	};

	public enum eMineType
	{
		PublicMine = (int)MINE_TYPE.DIG,
		PrivateMine = (int)MINE_TYPE.OPERATION_COMPLETE,
	};

	public enum COMMONSTATUS
	{
		IDLE,
	};

	public enum MINE_DEFENSER_SKIP_STATE
	{
		NONE,
	};

	public enum UI_FRIEND_BTN_STATE
	{
		NORMAL,
		ATTACKED,
		OPERATING_MINE,
		OPERATING_MINE_RESTTIME,
		NOHAS_MINE,
	};

	public enum SEARCH_USERSTATUS_DETAIL
	{
		NORMAL,
		SEARCH,
		DISPATCH,
		REST,
		PK_SELECT,
	};

	public enum SEARCHMAP_RESULT
	{
		COMPLETE,
		CHARACTER_DIE,
		COROSEUM,
		QUEST,
		TREASUREBOX_BAD,
		TREASUREBOX_NORMAL,
		WANDERSHOP,
		MINE_EMPTY,
		MINE_ATTACK,
		BUFF_RUBY,
		BUFF_GOLD,
		BUFF_ITEM,
	};

	/// <summary>
	/// Corps battles in the states a new one can be joined: 1 the corps battle, 3 the boss battle
	/// (CorpBattleInfo.ECorpBattleStage).
	/// </summary>
	public enum CORPSBATTLE_STATE
	{
		REQUEST = 1,
		OPEN = 3,
	};

	/// <summary>
	/// The item type byte of a random board prize. 0 is an empty slot; LIMITED_ITEM_TYPE follows
	/// in the same byte.
	/// </summary>
	public enum ITEM_TYPE
	{
		RUBY = 1,
		GOLD,
		ITEM,
		BUFF_POTION,
	};

	public enum LIMITED_ITEM_TYPE
	{
		LIMITED = 5,
		LIMITED_IN_LEAGUE,
	};

	public enum AI_GRADE
	{
		Normal,
		Smart,
		Elite,
	};

	public enum AI_MOVETYPE
	{
		Default,
		TargetPos,
		Random,
	};

	/// <summary>
	/// Ground first, so a new attack pose is for an owner on the ground.
	/// </summary>
	public enum AI_MY_POS_STATUS
	{
		Ground,
		Air,
	};

	/// <summary>
	/// Fury is 1 so that a new attack pose (0) asks for no special state.
	/// </summary>
	public enum AI_MY_ACTION_STATUS
	{
		Fury = 1,
	};

	public enum AI_TARGET_STATUS
	{
		Airborne,
		Air,
		Downed,
	};

	public enum AI_PHASE_OPTION
	{
		AngryMode,
	};

	public enum AI_SETTING_MY_STATUS
	{
		SUPERARMOR,
		INVINCIBLE,
		RESTRICTION,
	};

	public enum AIEDITOR_SETTING_MY_ABILITY
	{
		ResistancePushed,
		ResistancePulled,
		ResistanceAirborne,
		ResistanceDown,
		ResistanceFalled,
		ResistanceRolled,
		ResistanceThrown,
		ResistanceDamaged,
		ResistanceStunPhysical,
		ResistanceStunFrozen,
	};
