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
