/*
 * Assigns a fixed 16-bit number to each kind of message, and groups the numbers so that each
 * feature area owns its own block of a hundred values. Almost every entry comes in a pair: a CS_
 * constant and an SC_ constant with the same suffix, where the SC value is one higher. Code
 * holding one value can therefore find its partner by adding or subtracting one. No member holds
 * instance state, and nothing here sends or parses data; other code reads these numbers to tag or
 * route messages. Every value stays far below the 32767 limit of short, and the highest is 3612.
 */
namespace masquerade_netmodule
{
	/// <summary>
	/// The class holds only constants and two static fields, so callers reach every member through
	/// the type name, and creating an instance gains nothing. A const is copied into each compiled
	/// caller. Changing a number here therefore reaches another assembly only after that assembly
	/// is rebuilt, and code built at different times can disagree about what a number means. No two
	/// members share a value, so a map from number back to name, built by reflecting over these
	/// fields, yields exactly one name per number.
	/// </summary>
	public class MSG_ID
	{
		/// <summary>
		/// Block 0 to 99. Dividing any value by 100 with integer division gives its block, for
		/// example 6 / 100 = 0. Here CS values are odd and each SC partner is the next even number,
		/// as with 1 and 2.
		/// </summary>
		public const short CS_SYSTEM_PING = 1;
		public const short SC_SYSTEM_PING = 2;
		public const short CS_SYSTEM_ECHO = 3;
		public const short SC_SYSTEM_ECHO = 4;
		public const short CS_SYSTEM_ENCRYPT_TEST = 5;
		public const short SC_SYSTEM_ENCRYPT_TEST = 6;
		/// <summary>
		/// 7 is the only SC entry in this block without a CS partner, and it is odd. Code that
		/// treats odd values as CS and even values as SC would misread it, so look it up by name
		/// rather than by parity.
		/// </summary>
		public const short SC_SYSTEM_INNER_ERROR = 7;
		/// <summary>
		/// Block 100. Numbering restarts at 101 instead of continuing from 8, so 8 through 100
		/// carry no meaning in this table.
		/// </summary>
		public const short CS_GET_CONNECT_SERVER_INFO = 101;
		public const short SC_GET_CONNECT_SERVER_INFO = 102;
		public const short CS_UNLOAD_USER_INFO = 103;
		public const short SC_UNLOAD_USER_INFO = 104;
		/// <summary>
		/// Block 900 reverses the parity seen elsewhere: CS is the even 900 and SC is the odd 901.
		/// The partner is still the CS value plus one, so pairing by adding one works here and
		/// pairing by parity does not. 902 is unassigned.
		/// </summary>
		public const short CS_GET_GAMESERVER_INFO = 900;
		public const short SC_GET_GAMESERVER_INFO = 901;
		/// <summary>
		/// This pair goes back to an odd CS and an even SC, and skips 902 to land on 903 and 904.
		/// </summary>
		public const short CS_SYSTEM_SYNC_SEQUENCE = 903;
		public const short SC_SYSTEM_SYNC_SEQUENCE = 904;
		/// <summary>
		/// Block 1000 is the largest, running from 1001 to 1052 as 26 unbroken pairs. For example,
		/// the CS value 1003 pairs with 1004, and 1003 / 100 = 10 places it in this block.
		/// </summary>
		public const short CS_GENERAL_CREATE_ACCOUNT = 1001;
		public const short SC_GENERAL_CREATE_ACCOUNT = 1002;
		public const short CS_GENERAL_LOGIN = 1003;
		public const short SC_GENERAL_LOGIN = 1004;
		public const short CS_GENERAL_GETUSERINFO = 1005;
		public const short SC_GENERAL_GETUSERINFO = 1006;
		public const short CS_GENERAL_ISVALID_SESSIONKEY = 1007;
		public const short SC_GENERAL_ISVALID_SESSIONKEY = 1008;
		public const short CS_GENERAL_GET_CHARACTER_LIST = 1009;
		public const short SC_GENERAL_GET_CHARACTER_LIST = 1010;
		public const short CS_GENERAL_SELECT_CHARACTER = 1011;
		public const short SC_GENERAL_SELECT_CHARACTER = 1012;
		public const short CS_GENERAL_CHANGE_USERNAME = 1013;
		public const short SC_GENERAL_CHANGE_USERNAME = 1014;
		public const short CS_GENERAL_GET_OTHER_USER_INFO = 1015;
		public const short SC_GENERAL_GET_OTHER_USER_INFO = 1016;
		public const short CS_GENERAL_GET_MONEY_INFO = 1017;
		public const short SC_GENERAL_GET_MONEY_INFO = 1018;
		public const short CS_GENERAL_GET_VIP_INFO = 1019;
		public const short SC_GENERAL_GET_VIP_INFO = 1020;
		public const short CS_GENERAL_SET_BADGE_ID = 1021;
		public const short SC_GENERAL_SET_BADGE_ID = 1022;
		public const short CS_GENERAL_XIGNCODE_GET_SEED = 1023;
		public const short SC_GENERAL_XIGNCODE_GET_SEED = 1024;
		public const short CS_GENERAL_XIGNCODE_CHECK_COOKIE = 1025;
		public const short SC_GENERAL_XIGNCODE_CHECK_COOKIE = 1026;
		public const short CS_GENERAL_LOGIN_HIVE = 1027;
		public const short SC_GENERAL_LOGIN_HIVE = 1028;
		/// <summary>
		/// This pair shares a prefix with the one above but takes the next two numbers, 1029 and
		/// 1030, so the two pairs always stay apart.
		/// </summary>
		public const short CS_GENERAL_LOGIN_HIVE_FAKE = 1029;
		public const short SC_GENERAL_LOGIN_HIVE_FAKE = 1030;
		public const short CS_GENERAL_GET_APP_VERSION = 1031;
		public const short SC_GENERAL_GET_APP_VERSION = 1032;
		public const short CS_GENERAL_GET_STRING_TABLE = 1033;
		public const short SC_GENERAL_GET_STRING_TABLE = 1034;
		public const short CS_GENERAL_USER_INGAME_PING = 1035;
		public const short SC_GENERAL_USER_INGAME_PING = 1036;
		public const short CS_GENERAL_SET_PUSH_SETTING = 1037;
		public const short SC_GENERAL_SET_PUSH_SETTING = 1038;
		public const short CS_GENERAL_GET_PUSH_SETTING = 1039;
		public const short SC_GENERAL_GET_PUSH_SETTING = 1040;
		public const short CS_GENERAL_GET_SURVEY_INFO = 1041;
		public const short SC_GENERAL_GET_SURVEY_INFO = 1042;
		public const short CS_GENERAL_SET_SURVEY_INFO = 1043;
		public const short SC_GENERAL_SET_SURVEY_INFO = 1044;
		public const short CS_GENERAL_GET_VID_INFO_LIST = 1045;
		public const short SC_GENERAL_GET_VID_INFO_LIST = 1046;
		public const short CS_GENERAL_GET_CITY_INFO = 1047;
		public const short SC_GENERAL_GET_CITY_INFO = 1048;
		public const short CS_GENERAL_COMPLETE_FILE_DOWNLOAD = 1049;
		public const short SC_GENERAL_COMPLETE_FILE_DOWNLOAD = 1050;
		public const short CS_GENERAL_SET_STARWATCH = 1051;
		public const short SC_GENERAL_SET_STARWATCH = 1052;
		/// <summary>
		/// Block 1100 holds seven pairs, from 1101 to 1114, with no gaps.
		/// </summary>
		public const short CS_MASK_GET_LIST = 1101;
		public const short SC_MASK_GET_LIST = 1102;
		public const short CS_MASK_INSTALL_EQUIP = 1103;
		public const short SC_MASK_INSTALL_EQUIP = 1104;
		public const short CS_MASK_USE = 1105;
		public const short SC_MASK_USE = 1106;
		public const short CS_MASK_CHANGE_SKIN = 1107;
		public const short SC_MASK_CHANGE_SKIN = 1108;
		public const short CS_MASK_GET_ILLUSTRATED_BOOK = 1109;
		public const short SC_MASK_GET_ILLUSTRATED_BOOK = 1110;
		public const short CS_MASK_UPGRADE = 1111;
		public const short SC_MASK_UPGRADE = 1112;
		public const short CS_MASK_GET_MASKPIECE_LIST = 1113;
		public const short SC_MASK_GET_MASKPIECE_LIST = 1114;
		/// <summary>
		/// Block 1200 runs from 1201 to 1234 as seventeen pairs. Every odd value in it is a CS
		/// entry and every even value an SC entry.
		/// </summary>
		public const short CS_ITEM_GETLIST = 1201;
		public const short SC_ITEM_GETLIST = 1202;
		public const short CS_ITEM_GETLIST_JEWEL = 1203;
		public const short SC_ITEM_GETLIST_JEWEL = 1204;
		public const short CS_ITEM_GETLIST_EQUIP = 1205;
		public const short SC_ITEM_GETLIST_EQUIP = 1206;
		public const short CS_ITEM_INTENSIFY_EQUIP = 1207;
		public const short SC_ITEM_INTENSIFY_EQUIP = 1208;
		public const short CS_ITEM_INTENSIFY_JEWEL = 1209;
		public const short SC_ITEM_INTENSIFY_JEWEL = 1210;
		public const short CS_ITEM_UPGRADE_STAR_EQUIP = 1211;
		public const short SC_ITEM_UPGRADE_STAR_EQUIP = 1212;
		public const short CS_ITEM_UPGRADE_STAR_JEWEL = 1213;
		public const short SC_ITEM_UPGRADE_STAR_JEWEL = 1214;
		public const short CS_ITEM_TRANSCENDENCE = 1215;
		public const short SC_ITEM_TRANSCENDENCE = 1216;
		public const short CS_ITEM_MAKE_JEWEL_HOLE = 1217;
		public const short SC_ITEM_MAKE_JEWEL_HOLE = 1218;
		public const short CS_ITEM_INSTALL_JEWEL_TO_EQUIP = 1219;
		public const short SC_ITEM_INSTALL_JEWEL_TO_EQUIP = 1220;
		public const short CS_ITEM_UNINSTALL_JEWEL_FROM_EQUIP = 1221;
		public const short SC_ITEM_UNINSTALL_JEWEL_FROM_EQUIP = 1222;
		public const short CS_ITEM_CHANGE_EQUIP_SUBABILITY = 1223;
		public const short SC_ITEM_CHANGE_EQUIP_SUBABILITY = 1224;
		public const short CS_ITEM_RESET_EQUIP_SUBABILITY = 1225;
		public const short SC_ITEM_RESET_EQUIP_SUBABILITY = 1226;
		public const short CS_ITEM_BUY = 1227;
		public const short SC_ITEM_BUY = 1228;
		public const short CS_ITEM_SELL = 1229;
		public const short SC_ITEM_SELL = 1230;
		public const short CS_ITEM_LOCK = 1231;
		public const short SC_ITEM_LOCK = 1232;
		public const short CS_ITEM_USE_GACHA = 1233;
		public const short SC_ITEM_USE_GACHA = 1234;
		/// <summary>
		/// Block 1300 uses only two pairs, so 1305 through 1400 are free.
		/// </summary>
		public const short CS_SKILL_GET_LIST = 1301;
		public const short SC_SKILL_GET_LIST = 1302;
		public const short CS_SKILL_UPGRADE = 1303;
		public const short SC_SKILL_UPGRADE = 1304;
		/// <summary>
		/// Block 1400 runs from 1401 to 1414. The last pair in it is declared differently from the
		/// rest, as noted below.
		/// </summary>
		public const short CS_STAGE_GET_STAMINA = 1401;
		public const short SC_STAGE_GET_STAMINA = 1402;
		public const short CS_STAGE_GET_SPOT_LIST = 1403;
		public const short SC_STAGE_GET_SPOT_LIST = 1404;
		public const short CS_STAGE_START_GAME = 1405;
		public const short SC_STAGE_START_GAME = 1406;
		public const short CS_STAGE_END_GAME = 1407;
		public const short SC_STAGE_END_GAME = 1408;
		public const short CS_STAGE_GIVEUP_GAME = 1409;
		public const short SC_STAGE_GIVEUP_GAME = 1410;
		public const short CS_STAGE_CONTINUE_GAME = 1411;
		public const short SC_STAGE_CONTINUE_GAME = 1412;
		/// <summary>
		/// Unlike the entries around it, this pair is declared static rather than const. Its value
		/// is read from the field at run time instead of being copied into callers. It cannot
		/// appear as a case label in a switch statement. Any code that can reach it can assign a
		/// new number, and every later reader then sees that number. As declared, it still follows
		/// the pairing rule: 1413 goes with 1414.
		/// </summary>
		public static short CS_STAGE_REWARD_TOTAL_CLEAR_STAR = 1413;
		public static short SC_STAGE_REWARD_TOTAL_CLEAR_STAR = 1414;
		/// <summary>
		/// Block 1500 holds two pairs. Each block from here through 2400 starts at its hundred plus
		/// one.
		/// </summary>
		public const short CS_GAMBLE_HAMMER_USE = 1501;
		public const short SC_GAMBLE_HAMMER_USE = 1502;
		public const short CS_GAMBLE_HAMMER_GET_INFO = 1503;
		public const short SC_GAMBLE_HAMMER_GET_INFO = 1504;
		/// <summary>
		/// Block 1600 holds four pairs, from 1601 to 1608.
		/// </summary>
		public const short CS_QUEST_GET_LIST = 1601;
		public const short SC_QUEST_GET_LIST = 1602;
		public const short CS_QUEST_ACCEPT = 1603;
		public const short SC_QUEST_ACCEPT = 1604;
		public const short CS_QUEST_REWARD = 1605;
		public const short SC_QUEST_REWARD = 1606;
		public const short CS_QUEST_GET_LIST_SEARCH_MAP = 1607;
		public const short SC_QUEST_GET_LIST_SEARCH_MAP = 1608;
		/// <summary>
		/// Block 1700 holds five pairs, from 1701 to 1710.
		/// </summary>
		public const short CS_PRESET_GET_INFO = 1701;
		public const short SC_PRESET_GET_INFO = 1702;
		public const short CS_PRESET_SET_INFO = 1703;
		public const short SC_PRESET_SET_INFO = 1704;
		public const short CS_PRESET_INSTALL_EQUIP = 1705;
		public const short SC_PRESET_INSTALL_EQUIP = 1706;
		public const short CS_PRESET_INSTALL_MASK = 1707;
		public const short SC_PRESET_INSTALL_MASK = 1708;
		public const short CS_PRESET_INSTALL_SKILL = 1709;
		public const short SC_PRESET_INSTALL_SKILL = 1710;
		/// <summary>
		/// Block 1800 runs from 1801 to 1822 as eleven pairs, the most of any block from 1600 to
		/// 1900.
		/// </summary>
		public const short CS_FRIEND_REQUEST_LINK = 1801;
		public const short SC_FRIEND_REQUEST_LINK = 1802;
		public const short CS_FRIEND_ACCEPT_LINK = 1803;
		public const short SC_FRIEND_ACCEPT_LINK = 1804;
		public const short CS_FRIEND_DENY_LINK = 1805;
		public const short SC_FRIEND_DENY_LINK = 1806;
		public const short CS_FRIEND_GET_LINK_LIST = 1807;
		public const short SC_FRIEND_GET_LINK_LIST = 1808;
		public const short CS_FRIEND_GIVE_GIFT = 1809;
		public const short SC_FRIEND_GIVE_GIFT = 1810;
		public const short CS_FRIEND_DELETE_LINK = 1811;
		public const short SC_FRIEND_DELETE_LINK = 1812;
		public const short CS_FRIEND_GET_RECOMMAND_LIST = 1813;
		public const short SC_FRIEND_GET_RECOMMAND_LIST = 1814;
		public const short CS_FRIEND_SEARCH_USER = 1815;
		public const short SC_FRIEND_SEARCH_USER = 1816;
		public const short CS_FRIEND_GET_REQUEST_LINK_LIST = 1817;
		public const short SC_FRIEND_GET_REQUEST_LINK_LIST = 1818;
		public const short CS_FRIEND_GET_NOTIFY_INFO = 1819;
		public const short SC_FRIEND_GET_NOTIFY_INFO = 1820;
		public const short CS_FRIEND_ACCEPT_NOTIFY = 1821;
		public const short SC_FRIEND_ACCEPT_NOTIFY = 1822;
		/// <summary>
		/// Block 1900 holds six pairs, from 1901 to 1912.
		/// </summary>
		public const short CS_SNS_HIVE_GET_INVITED_USER_LIST = 1901;
		public const short SC_SNS_HIVE_GET_INVITED_USER_LIST = 1902;
		public const short CS_SNS_INVITE_USER = 1903;
		public const short SC_SNS_INVITE_USER = 1904;
		public const short CS_SNS_FACEBOOK_LOGIN = 1905;
		public const short SC_SNS_FACEBOOK_LOGIN = 1906;
		public const short CS_SNS_FACEBOOK_GET_INVITE_INFO = 1907;
		public const short SC_SNS_FACEBOOK_GET_INVITE_INFO = 1908;
		public const short CS_SNS_FACEBOOK_NOTIFY_INVITER = 1909;
		public const short SC_SNS_FACEBOOK_NOTIFY_INVITER = 1910;
		/// <summary>
		/// The _2 pair takes the next free numbers, 1911 and 1912, so the two similarly named pairs
		/// never share a value.
		/// </summary>
		public const short CS_SNS_FACEBOOK_NOTIFY_INVITER_2 = 1911;
		public const short SC_SNS_FACEBOOK_NOTIFY_INVITER_2 = 1912;
		/// <summary>
		/// Block 2000 holds nine pairs, from 2001 to 2018.
		/// </summary>
		public const short CS_SEARCH_MAP_DISPATCH = 2001;
		public const short SC_SEARCH_MAP_DISPATCH = 2002;
		public const short CS_SEARCH_MAP_VIEW_STATUS = 2003;
		public const short SC_SEARCH_MAP_VIEW_STATUS = 2004;
		public const short CS_SEARCH_MAP_COMPLETE_DISPATCH_IMMEDIATELY = 2005;
		public const short SC_SEARCH_MAP_COMPLETE_DISPATCH_IMMEDIATELY = 2006;
		public const short CS_SEARCH_MAP_CONFIRM_RESULT = 2007;
		public const short SC_SEARCH_MAP_CONFIRM_RESULT = 2008;
		public const short CS_SEARCH_MAP_FIND_USER_IN_BAR = 2009;
		public const short SC_SEARCH_MAP_FIND_USER_IN_BAR = 2010;
		public const short CS_SEARCH_MAP_GET_LIST_ENABLE_MAP = 2011;
		public const short SC_SEARCH_MAP_GET_LIST_ENABLE_MAP = 2012;
		public const short CS_SEARCH_MAP_GET_LIST_UNABLE_FRIEND = 2013;
		public const short SC_SEARCH_MAP_GET_LIST_UNABLE_FRIEND = 2014;
		public const short CS_SEARCH_MAP_EXIST_USER_IN_BAR = 2015;
		public const short SC_SEARCH_MAP_EXIST_USER_IN_BAR = 2016;
		public const short CS_SEARCH_MAP_WAKEUP_REST_USER = 2017;
		public const short SC_SEARCH_MAP_WAKEUP_REST_USER = 2018;
		/// <summary>
		/// Block 2100 holds eight pairs, from 2101 to 2116.
		/// </summary>
		public const short CS_CORPS_BATTLE_GET_LIST = 2101;
		public const short SC_CORPS_BATTLE_GET_LIST = 2102;
		public const short CS_CORPS_BATTLE_START_GAME = 2103;
		public const short SC_CORPS_BATTLE_START_GAME = 2104;
		public const short CS_CORPS_BATTLE_END_GAME = 2105;
		public const short SC_CORPS_BATTLE_END_GAME = 2106;
		public const short CS_CORPS_BATTLE_REWARD_GAME = 2107;
		public const short SC_CORPS_BATTLE_REWARD_GAME = 2108;
		public const short CS_CORPS_BATTLE_START_BOSS_GAME = 2109;
		public const short SC_CORPS_BATTLE_START_BOSS_GAME = 2110;
		public const short CS_CORPS_BATTLE_END_BOSS_GAME = 2111;
		public const short SC_CORPS_BATTLE_END_BOSS_GAME = 2112;
		public const short CS_CORPS_BATTLE_GET_JOIN_USER_LIST = 2113;
		public const short SC_CORPS_BATTLE_GET_JOIN_USER_LIST = 2114;
		public const short CS_CORPS_BATTLE_OPEN = 2115;
		public const short SC_CORPS_BATTLE_OPEN = 2116;
		/// <summary>
		/// Block 2200 holds four pairs, from 2201 to 2208.
		/// </summary>
		public const short CS_CHESTBOX_VIEW_STATUS_INFO = 2201;
		public const short SC_CHESTBOX_VIEW_STATUS_INFO = 2202;
		public const short CS_CHESTBOX_ASSIGN = 2203;
		public const short SC_CHESTBOX_ASSIGN = 2204;
		public const short CS_CHESTBOX_OPEN = 2205;
		public const short SC_CHESTBOX_OPEN = 2206;
		public const short CS_CHESTBOX_COMPLETE_IMMEDIATELY = 2207;
		public const short SC_CHESTBOX_COMPLETE_IMMEDIATELY = 2208;
		/// <summary>
		/// Block 2300 holds three pairs, from 2301 to 2306.
		/// </summary>
		public const short CS_WANDER_SHOP_VIEW_STATUS_INFO = 2301;
		public const short SC_WANDER_SHOP_VIEW_STATUS_INFO = 2302;
		public const short CS_WANDER_SHOP_REFRESH_ITEM_LIST = 2303;
		public const short SC_WANDER_SHOP_REFRESH_ITEM_LIST = 2304;
		public const short CS_WANDER_SHOP_BUY_ITEM = 2305;
		public const short SC_WANDER_SHOP_BUY_ITEM = 2306;
		/// <summary>
		/// Block 2400 holds seven pairs, from 2401 to 2414.
		/// </summary>
		public const short CS_MINE_GET_LIST = 2401;
		public const short SC_MINE_GET_LIST = 2402;
		public const short CS_MINE_DIG_START = 2403;
		public const short SC_MINE_DIG_START = 2404;
		public const short CS_MINE_DIG_END = 2405;
		public const short SC_MINE_DIG_END = 2406;
		public const short CS_MINE_VIEW_STATUS_INFO = 2407;
		public const short SC_MINE_VIEW_STATUS_INFO = 2408;
		public const short CS_MINE_GET_PLUNDER_LIST = 2409;
		public const short SC_MINE_GET_PLUNDER_LIST = 2410;
		public const short CS_MINE_PLUNDER_START = 2411;
		public const short SC_MINE_PLUNDER_START = 2412;
		public const short CS_MINE_PLUNDER_END = 2413;
		public const short SC_MINE_PLUNDER_END = 2414;
		/// <summary>
		/// Block 2500 is skipped entirely. The table jumps from 2414 to 2601, so no value from 2415
		/// to 2600 is defined here. Block 2600 then runs to 2624 as twelve pairs.
		/// </summary>
		public const short CS_PVP_GET_SEASON_RANKING = 2601;
		public const short SC_PVP_GET_SEASON_RANKING = 2602;
		public const short CS_PVP_GET_FRIEND_RANKING = 2603;
		public const short SC_PVP_GET_FRIEND_RANKING = 2604;
		public const short CS_PVP_START_BATTLE = 2605;
		public const short SC_PVP_START_BATTLE = 2606;
		public const short CS_PVP_END_BATTLE = 2607;
		public const short SC_PVP_END_BATTLE = 2608;
		public const short CS_PVP_CONFIRM_REWARD = 2609;
		public const short SC_PVP_CONFIRM_REWARD = 2610;
		public const short CS_PVP_BROWSING_USER = 2611;
		public const short SC_PVP_BROWSING_USER = 2612;
		public const short CS_PVP_REBROWSING_USER = 2613;
		public const short SC_PVP_REBROWSING_USER = 2614;
		public const short CS_PVP_GET_USERINFO = 2615;
		public const short SC_PVP_GET_USERINFO = 2616;
		public const short CS_PVP_RESET_TICKET = 2617;
		public const short SC_PVP_RESET_TICKET = 2618;
		public const short CS_PVP_CHANGE_GROUP = 2619;
		public const short SC_PVP_CHANGE_GROUP = 2620;
		public const short CS_PVP_NOTIFY_REWARD = 2621;
		public const short SC_PVP_NOTIFY_REWARD = 2622;
		public const short CS_PVP_JOIN_REWARD = 2623;
		public const short SC_PVP_JOIN_REWARD = 2624;
		/// <summary>
		/// Block 2700 holds seven pairs, from 2701 to 2714.
		/// </summary>
		public const short CS_POST_GET_NO_READ_INFO = 2701;
		public const short SC_POST_GET_NO_READ_INFO = 2702;
		public const short CS_POST_GET_LIST_SYSTEM = 2703;
		public const short SC_POST_GET_LIST_SYSTEM = 2704;
		public const short CS_POST_GET_LIST_USER = 2705;
		public const short SC_POST_GET_LIST_USER = 2706;
		public const short CS_POST_READ = 2707;
		public const short SC_POST_READ = 2708;
		public const short CS_POST_DELETE = 2709;
		public const short SC_POST_DELETE = 2710;
		public const short CS_POST_RECEIVE_GIFT = 2711;
		public const short SC_POST_RECEIVE_GIFT = 2712;
		public const short CS_POST_SEND = 2713;
		public const short SC_POST_SEND = 2714;
		/// <summary>
		/// Block 2800 holds six pairs, from 2801 to 2812.
		/// </summary>
		public const short CS_INFINITE_TOP_GET_MY_INFO = 2801;
		public const short SC_INFINITE_TOP_GET_MY_INFO = 2802;
		public const short CS_INFINITE_TOP_GET_FRIENDS_INFO = 2803;
		public const short SC_INFINITE_TOP_GET_FRIENDS_INFO = 2804;
		public const short CS_INFINITE_TOP_USE_GOLDBOX = 2805;
		public const short SC_INFINITE_TOP_USE_GOLDBOX = 2806;
		public const short CS_INFINITE_TOP_START_STAGE = 2807;
		public const short SC_INFINITE_TOP_START_STAGE = 2808;
		public const short CS_INFINITE_TOP_END_STAGE = 2809;
		public const short SC_INFINITE_TOP_END_STAGE = 2810;
		public const short CS_INFINITE_TOP_CONTINUE_STAGE = 2811;
		public const short SC_INFINITE_TOP_CONTINUE_STAGE = 2812;
		/// <summary>
		/// Block 2900 holds four pairs, from 2901 to 2908.
		/// </summary>
		public const short CS_WEEK_DUNGEON_GET_MY_INFO = 2901;
		public const short SC_WEEK_DUNGEON_GET_MY_INFO = 2902;
		public const short CS_WEEK_DUNGEON_START_STAGE = 2903;
		public const short SC_WEEK_DUNGEON_START_STAGE = 2904;
		public const short CS_WEEK_DUNGEON_END_STAGE = 2905;
		public const short SC_WEEK_DUNGEON_END_STAGE = 2906;
		public const short CS_WEEK_DUNGEON_CONTINUE_STAGE = 2907;
		public const short SC_WEEK_DUNGEON_CONTINUE_STAGE = 2908;
		/// <summary>
		/// Block 3000 holds three pairs, from 3001 to 3006.
		/// </summary>
		public const short CS_MISSION_GET_LIST = 3001;
		public const short SC_MISSION_GET_LIST = 3002;
		public const short CS_MISSION_CHECK_COMPLETE = 3003;
		public const short SC_MISSION_CHECK_COMPLETE = 3004;
		public const short CS_MISSION_REWARD = 3005;
		public const short SC_MISSION_REWARD = 3006;
		/// <summary>
		/// Block 3100 holds six pairs, from 3101 to 3112.
		/// </summary>
		public const short CS_CHAT_ENTER_CHANNEL = 3101;
		public const short SC_CHAT_ENTER_CHANNEL = 3102;
		public const short CS_CHAT_SEND_MESSAGE = 3103;
		public const short SC_CHAT_SEND_MESSAGE = 3104;
		public const short CS_CHAT_GET_MESSAGE = 3105;
		public const short SC_CHAT_GET_MESSAGE = 3106;
		public const short CS_CHAT_RECEIVE_WHISPER_MESSAGE = 3107;
		public const short SC_CHAT_RECEIVE_WHISPER_MESSAGE = 3108;
		public const short CS_CHAT_GET_CHANNEL_ID = 3109;
		public const short SC_CHAT_GET_CHANNEL_ID = 3110;
		public const short CS_CHAT_GET_NOTICE_MESSAGE = 3111;
		public const short SC_CHAT_GET_NOTICE_MESSAGE = 3112;
		/// <summary>
		/// Block 3200 runs from 3201 to 3232 as sixteen pairs, the third largest block after 1000
		/// and 1200. Odd values remain CS and even values SC throughout.
		/// </summary>
		public const short CS_SHOP_GET_MONTHLY_ITEM_INFO = 3201;
		public const short SC_SHOP_GET_MONTHLY_ITEM_INFO = 3202;
		public const short CS_SHOP_BUY_MONTHLY_ITEM = 3203;
		public const short SC_SHOP_BUY_MONTHLY_ITEM = 3204;
		public const short CS_SHOP_RECV_MONTHLY_ITEM = 3205;
		public const short SC_SHOP_RECV_MONTHLY_ITEM = 3206;
		public const short CS_SHOP_GET_PACKAGE_ITEM_INFO_MONEY = 3207;
		public const short SC_SHOP_GET_PACKAGE_ITEM_INFO_MONEY = 3208;
		public const short CS_SHOP_BUY_PACKAGE_ITEM_MONEY = 3209;
		public const short SC_SHOP_BUY_PACKAGE_ITEM_MONEY = 3210;
		public const short CS_SHOP_GET_PACKAGE_ITEM_INFO = 3211;
		public const short SC_SHOP_GET_PACKAGE_ITEM_INFO = 3212;
		public const short CS_SHOP_BUY_PACKAGE_ITEM = 3213;
		public const short SC_SHOP_BUY_PACKAGE_ITEM = 3214;
		public const short CS_SHOP_GET_GACHA_ITEM_INFO = 3215;
		public const short SC_SHOP_GET_GACHA_ITEM_INFO = 3216;
		public const short CS_SHOP_BUY_GACHA_ITEM = 3217;
		public const short SC_SHOP_BUY_GACHA_ITEM = 3218;
		public const short CS_SHOP_RECEIVE_GACHA_ITEM = 3219;
		public const short SC_SHOP_RECEIVE_GACHA_ITEM = 3220;
		public const short CS_SHOP_GET_PERSON_GACHA_INFO = 3221;
		public const short SC_SHOP_GET_PERSON_GACHA_INFO = 3222;
		public const short CS_SHOP_REFRESH_PERSON_GACHA = 3223;
		public const short SC_SHOP_REFRESH_PERSON_GACHA = 3224;
		public const short CS_SHOP_BUY_PERSON_GACHA_ITEM = 3225;
		public const short SC_SHOP_BUY_PERSON_GACHA_ITEM = 3226;
		public const short CS_SHOP_GET_EVENT_GACHA_ITEM_INFO = 3227;
		public const short SC_SHOP_GET_EVENT_GACHA_ITEM_INFO = 3228;
		public const short CS_SHOP_BUY_EVENT_GACHA_ITEM = 3229;
		public const short SC_SHOP_BUY_EVENT_GACHA_ITEM = 3230;
		public const short CS_SHOP_RECEIVE_EVENT_GACHA_ITEM = 3231;
		public const short SC_SHOP_RECEIVE_EVENT_GACHA_ITEM = 3232;
		/// <summary>
		/// Block 3300 holds two pairs, from 3301 to 3304.
		/// </summary>
		public const short CS_EVENT_GET_ATTENDANCE_INFO = 3301;
		public const short SC_EVENT_GET_ATTENDANCE_INFO = 3302;
		public const short CS_EVENT_ATTEND_GAME = 3303;
		public const short SC_EVENT_ATTEND_GAME = 3304;
		/// <summary>
		/// Block 3400 holds two pairs, from 3401 to 3404.
		/// </summary>
		public const short CS_TUTORIAL_GET_COMPLETE_LIST = 3401;
		public const short SC_TUTORIAL_GET_COMPLETE_LIST = 3402;
		public const short CS_TUTORIAL_CLEAR_STEP = 3403;
		public const short SC_TUTORIAL_CLEAR_STEP = 3404;
		/// <summary>
		/// Block 3500 has a hole. After 3501 and 3502, the next pair is 3507 and 3508, so 3503
		/// through 3506 are unassigned. Numbering then continues without gaps to 3516.
		/// </summary>
		public const short CS_EQUIP_GET_LIST = 3501;
		public const short SC_EQUIP_GET_LIST = 3502;
		/// <summary>
		/// This pair resumes at 3507 after the hole, and the pairing rule still holds: 3507 goes
		/// with 3508.
		/// </summary>
		public const short CS_EQUIP_REINFORCE = 3507;
		public const short SC_EQUIP_REINFORCE = 3508;
		public const short CS_EQUIP_UPGRADE_STAR = 3509;
		public const short SC_EQUIP_UPGRADE_STAR = 3510;
		public const short CS_EQUIP_REFORGE = 3511;
		public const short SC_EQUIP_REFORGE = 3512;
		public const short CS_EQUIP_RESET_SUBABILITY = 3513;
		public const short SC_EQUIP_RESET_SUBABILITY = 3514;
		public const short CS_EQUIP_COMPOSE = 3515;
		public const short SC_EQUIP_COMPOSE = 3516;
		/// <summary>
		/// Block 3600 is the last, holding six pairs from 3601 to 3612. At 3612 the largest value
		/// still fits easily in a short, whose maximum is 32767. A new block such as 3700 would
		/// continue the scheme without nearing that limit.
		/// </summary>
		public const short CS_WORLDBOSS_GET_INFO = 3601;
		public const short SC_WORLDBOSS_GET_INFO = 3602;
		public const short CS_WORLDBOSS_GET_RANKING = 3603;
		public const short SC_WORLDBOSS_GET_RANKING = 3604;
		public const short CS_WORLDBOSS_START_GAME = 3605;
		public const short SC_WORLDBOSS_START_GAME = 3606;
		public const short CS_WORLDBOSS_END_GAME = 3607;
		public const short SC_WORLDBOSS_END_GAME = 3608;
		public const short CS_WORLDBOSS_BUY_TICKET = 3609;
		public const short SC_WORLDBOSS_BUY_TICKET = 3610;
		/// <summary>
		/// The final pair, 3611 and 3612, closes the table. Any number above 3612 has no entry
		/// here, just like the skipped ranges earlier.
		/// </summary>
		public const short CS_WORLDBOSS_GET_MYTICKET_INFO = 3611;
		public const short SC_WORLDBOSS_GET_MYTICKET_INFO = 3612;
	}
}
