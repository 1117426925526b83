/*
 * Declares a flat table of named Int32 result codes, with ERR_OK as zero and every other constant
 * a positive number grouped by feature into #region blocks whose headers give a numeric range,
 * such as 12001 ~ 12999 for items. Inside most regions an operation owns a window that usually
 * opens at a value ending in 11, 31, 51, 71 or 91 and spans twenty numbers, so 12071 and 12091
 * open neighbouring windows. Within a window the _EXCEPTION code usually comes first, followed by
 * user, character and input checks and then operation-specific reasons counting upward. The class
 * holds no state and no methods; callers read the constants directly, and because they are const
 * each number is built into the calling code when it compiles.
 */
using System;
namespace masquerade_netmodule
{
    /// <summary>
    /// Holds only public const fields, so nothing here runs at run time and no instance is needed
    /// to read a value. A const is substituted into the caller at compile time: changing any number
    /// below only reaches code that is recompiled against the new value, while a stale build keeps
    /// sending or comparing the old one.
    /// </summary>
    public class ERR_ID
    {
        /// <summary>
        /// Zero is the value an Int32 field or array slot holds before anything is assigned, so a
        /// result that was never set reads as ERR_OK. Every other code in the class is positive and
        /// lies outside the region ranges, which keeps success distinct from any failure.
        /// </summary>
        public const Int32 ERR_OK = 0;

        //###############################################################################################################################
        #region System : 10001 ~ 10999

        public const Int32 ERR_SYSTEM_PING = 10001;
        /// <summary>
        /// The system block counts up one at a time from 10001, with no twenty-number windows. The
        /// next value after ping is echo at 10002, then the encrypt test at 10003.
        /// </summary>
        public const Int32 ERR_SYSTEM_ECHO = 10002;
        /// <summary>
        /// Third step in the consecutive run that starts at 10001; the run continues without gaps
        /// through 10005 before the connect-server codes take 10006 to 10008.
        /// </summary>
        public const Int32 ERR_SYSTEM_ENCRYPT_TEST = 10003;
        /// <summary>
        /// The session-key and sequence-id checks take 10004 and 10005, the last two numbers of the
        /// run before the connect-server group.
        /// </summary>
        public const Int32 ERR_INVALID_SESSIONKEY = 10004;
        /// <summary>
        /// Fills 10005, which ends the one-by-one run. The ban code that follows in the text
        /// carries 10009, so text order and numeric order differ at this point.
        /// </summary>
        public const Int32 ERR_INVALID_SEQUENCE_ID = 10005;
        /// <summary>
        /// Declaration order has no effect on a const value. This code is 10009 even though it is
        /// written before 10006, 10007 and 10008, so searching by number rather than by position is
        /// the dependable way to find a code here.
        /// </summary>
        public const Int32 ERR_SYSTEM_BAN_USER = 10009;
        /// <summary>
        /// The connect-server trio takes 10006 to 10008: exception at 10006, input data at 10007
        /// and no-server at 10008. Here the input check sits at offset +1 from the trio's first
        /// number, unlike the +2 or +3 offset used in later windows.
        /// </summary>
        public const Int32 ERR_GET_CONNECT_SERVER_INFO_EXCEPTION = 10006;
        public const Int32 ERR_GET_CONNECT_SERVER_INFO_INPUT_DATA = 10007;
        public const Int32 ERR_GET_CONNECT_SERVER_INFO_NO_SERVER = 10008;
        /// <summary>
        /// The sync-sequence trio opens at 10021, twenty above 10001, and uses the exception,
        /// missing-user and input-data order at +0, +1 and +2 that the general region then repeats.
        /// The system numbers shown stop at 10023, below the general region's first value of 10051.
        /// </summary>
        public const Int32 ERR_SYSTEM_SYNC_SEQUENCE_EXCEPTION = 10021;
        public const Int32 ERR_SYSTEM_SYNC_SEQUENCE_NOT_EXIST_USER = 10022;
        public const Int32 ERR_SYSTEM_SYNC_SEQUENCE_INPUTDATA = 10023;
        #endregion
        //###############################################################################################################################
        #region general : 10051 ~ 10999
        public const Int32 ERR_GENERAL_GET_USERINFO_EXCEPTION = 10051;
        /// <summary>
        /// General-region windows open at 10051 and step by twenty: 10071, 10091, 10111 and so on.
        /// This first window uses only 10051 to 10053, which leaves 10054 to 10070 free for further
        /// get-user-info reasons without touching the next window.
        /// </summary>
        public const Int32 ERR_GENERAL_GET_USERINFO_NOT_EXIST_USER = 10052;
        /// <summary>
        /// Input data sits at +2 here because this window has no character check. Windows that add
        /// a missing-character code at +2 push input data to +3, as the select-character window at
        /// 10111 shows.
        /// </summary>
        public const Int32 ERR_GENERAL_GET_USERINFO_INPUTDATA = 10053;

        /// <summary>
        /// Opens the second general window at 10071 (10051 + 20) with the same three-slot layout:
        /// exception, missing user, input data.
        /// </summary>
        public const Int32 ERR_GENERAL_ISVALIDSESSIONKEY_EXCEPTION = 10071;
        public const Int32 ERR_GENERAL_ISVALIDSESSIONKEY_NOT_EXIST_USER = 10072;
        public const Int32 ERR_GENERAL_ISVALIDSESSIONKEY_INPUTDATA = 10073;

        /// <summary>
        /// The character-list window at 10091 keeps the three-slot layout. Its free numbers run
        /// from 10094 to 10110, ending just before select-character opens at 10111.
        /// </summary>
        public const Int32 ERR_GENERAL_GET_CHARACTER_LIST_EXCEPTION = 10091;
        public const Int32 ERR_GENERAL_GET_CHARACTER_LIST_NOT_EXIST_USER = 10092;
        public const Int32 ERR_GENERAL_GET_CHARACTER_LIST_INPUTDATA = 10093;

        /// <summary>
        /// The select-character window is the first one with a missing-character code. Exception
        /// 10111, missing user 10112 and missing character 10113 push input data to 10114, the
        /// four-slot layout that most character-level windows below reuse.
        /// </summary>
        public const Int32 ERR_GENERAL_SELECT_CHARACTER_EXCEPTION = 10111;
        public const Int32 ERR_GENERAL_SELECT_CHARACTER_NOT_EXIST_USER = 10112;
        public const Int32 ERR_GENERAL_SELECT_CHARACTER_NOT_EXIST_CHAR = 10113;
        public const Int32 ERR_GENERAL_SELECT_CHARACTER_INPUTDATA = 10114;

        /// <summary>
        /// The change-name window holds eight codes, 10131 to 10138, with input data at +5 in the
        /// middle of the name-specific reasons. This shows that a suffix, not a fixed offset,
        /// identifies each case. The window still ends well before 10151.
        /// </summary>
        public const Int32 ERR_GENERAL_CHANGE_NAME_EXCEPTION = 10131;
        public const Int32 ERR_GENERAL_CHANGE_NAME_NOT_EXIST_USER = 10132;
        public const Int32 ERR_GENERAL_CHANGE_NAME_NOT_CHANGE_NAME = 10133;
        /// <summary>
        /// The duplication, empty, long and existing-name reasons take 10134, 10135, 10137 and
        /// 10138. Input data sits between them at 10136, so these values cannot be treated as one
        /// contiguous range of name-rule failures.
        /// </summary>
        public const Int32 ERR_GENERAL_CHANGE_NAME_DUPLICATION = 10134;
        public const Int32 ERR_GENERAL_CHANGE_NAME_EMPTY_NAME = 10135;
        public const Int32 ERR_GENERAL_CHANGE_NAME_INPUTDATA = 10136;
        public const Int32 ERR_GENERAL_CHANGE_NAME_LONG_NAME = 10137;
        public const Int32 ERR_GENERAL_CHANGE_NAME_EXIST_NAME = 10138;

        /// <summary>
        /// Other-user info runs from 10151 to 10155. It separates a missing requesting user (+1)
        /// from a missing viewed user (+2) and a character not created (+3), with input data last
        /// at +4.
        /// </summary>
        public const Int32 ERR_GENERAL_GET_OTHER_USER_INFO_EXCEPTION = 10151;
        public const Int32 ERR_GENERAL_GET_OTHER_USER_INFO_NOT_EXIST_USER = 10152;
        public const Int32 ERR_GENERAL_GET_OTHER_USER_INFO_NOT_EXIST_VIEW_USER = 10153;
        public const Int32 ERR_GENERAL_GET_OTHER_USER_INFO_NOT_CREATE_CHARACTER = 10154;
        public const Int32 ERR_GENERAL_GET_OTHER_USER_INFO_INPUTDATA = 10155;

        /// <summary>
        /// Money info is a clean four-slot window, 10171 to 10174: exception, missing user, missing
        /// character, input data. The same +0 to +3 pattern appears in many later regions.
        /// </summary>
        public const Int32 ERR_GENERAL_GET_MONEY_INFO_EXCEPTION = 10171;
        public const Int32 ERR_GENERAL_GET_MONEY_INFO_NOT_EXIST_USER = 10172;
        public const Int32 ERR_GENERAL_GET_MONEY_INFO_NOT_EXIST_CHAR = 10173;
        public const Int32 ERR_GENERAL_GET_MONEY_INFO_INPUTDATA = 10174;

        /// <summary>
        /// VIP info at 10191 has only user-level checks, so input data is at 10193 (+2) rather than
        /// +3.
        /// </summary>
        public const Int32 ERR_GENERAL_GET_VIP_INFO_EXCEPTION = 10191;
        public const Int32 ERR_GENERAL_GET_VIP_INFO_NOT_EXIST_USER = 10192;
        public const Int32 ERR_GENERAL_GET_VIP_INFO_INPUTDATA = 10193;

        /// <summary>
        /// The badge window runs from 10211 to 10215. The missing-badge code comes after input data
        /// at +4, so new reasons are appended to the end of a window and the numbers that callers
        /// already compiled against stay the same.
        /// </summary>
        public const Int32 ERR_GENERAL_SET_BADGE_ID_EXCEPTION = 10211;
        public const Int32 ERR_GENERAL_SET_BADGE_ID_NOT_EXIST_USER = 10212;
        public const Int32 ERR_GENERAL_SET_BADGE_ID_NOT_SET_CHAR = 10213;
        public const Int32 ERR_GENERAL_SET_BADGE_ID_INPUTDATA = 10214;
        public const Int32 ERR_GENERAL_SET_BADGE_ID_NOT_EXIST_BADGE = 10215;

        /// <summary>
        /// The seed window at 10231 uses the three-slot layout, 10231 to 10233. The cookie window
        /// follows twenty numbers later at 10251.
        /// </summary>
        public const Int32 ERR_GENERAL_XIGNCODE_GET_SEED_EXCEPTION = 10231;
        public const Int32 ERR_GENERAL_XIGNCODE_GET_SEED_NOT_EXIST_USER = 10232;
        public const Int32 ERR_GENERAL_XIGNCODE_GET_SEED_INPUTDATA = 10233;

        /// <summary>
        /// The check-cookie window adds a fourth reason at 10254, after input data at 10253, by the
        /// same append-at-the-end rule used for the badge codes.
        /// </summary>
        public const Int32 ERR_GENERAL_XIGNCODE_CHECK_COOKIE_EXCEPTION = 10251;
        public const Int32 ERR_GENERAL_XIGNCODE_CHECK_COOKIE_NOT_EXIST_USER = 10252;
        public const Int32 ERR_GENERAL_XIGNCODE_CHECK_COOKIE_INPUTDATA = 10253;
        public const Int32 ERR_GENERAL_XIGNCODE_CHECK_COOKIE_INVALIED = 10254;
        /// <summary>
        /// This window follows 10251 to 10254 with no blank line between them, yet still opens at
        /// the next twenty-step value, 10271. It runs through 10275, with the wrong-session and
        /// create-error reasons appended after input data.
        /// </summary>
        public const Int32 ERR_GENERAL_LOGIN_HIVE_EXCEPTION = 10271;
        public const Int32 ERR_GENERAL_LOGIN_HIVE_NOTEXIST_USER = 10272;
        public const Int32 ERR_GENERAL_LOGIN_HIVE_INPUTDATA = 10273;
        public const Int32 ERR_GENERAL_LOGIN_HIVE_WRONG_SESSION = 10274;
        public const Int32 ERR_GENERAL_LOGIN_HIVE_CREATE_ERROR = 10275;

        /// <summary>
        /// App version has a single code at 10311. The numbers from 10291 to 10310 are left
        /// unassigned, so the general region's twenty-number step breaks here.
        /// </summary>
        public const Int32 ERR_GENERAL_GET_APP_VERSION_EXCEPTION = 10311;

        /// <summary>
        /// The string-table window opens at 10341, thirty above 10311. The ping window at 10351 is
        /// only ten numbers higher, so this window has room for 10341 to 10350 only, and 10343 to
        /// 10350 are the spare numbers.
        /// </summary>
        public const Int32 ERR_GENERAL_GET_STRING_TABLE_EXCEPTION = 10341;
        public const Int32 ERR_GENERAL_GET_STRING_TABLE_INPUTDATA = 10342;

        /// <summary>
        /// In-game ping opens at 10351, which is why the string-table window above is capped at ten
        /// numbers. From here the twenty step resumes: 10371, 10391, 10411 and so on.
        /// </summary>
        public const Int32 ERR_GENERAL_USER_INGAME_PING_EXCEPTION = 10351;
        public const Int32 ERR_GENERAL_USER_INGAME_PING_NOT_EXIST_USER = 10352;
        public const Int32 ERR_GENERAL_USER_INGAME_PING_INPUTDATA = 10353;

        /// <summary>
        /// The set-push-setting codes take 10371 to 10373 in the three-slot layout with no
        /// character check.
        /// </summary>
        public const Int32 ERR_GENERAL_SET_PUSH_SETTING_EXCEPTION = 10371;
        public const Int32 ERR_GENERAL_SET_PUSH_SETTING_NOT_EXIST_USER = 10372;
        public const Int32 ERR_GENERAL_SET_PUSH_SETTING_INPUTDATA = 10373;

        /// <summary>
        /// The get-push-setting codes at 10391 to 10393 mirror the set codes twenty numbers higher,
        /// so each of the two operations keeps its own window.
        /// </summary>
        public const Int32 ERR_GENERAL_GET_PUSH_SETTING_EXCEPTION = 10391;
        public const Int32 ERR_GENERAL_GET_PUSH_SETTING_NOT_EXIST_USER = 10392;
        public const Int32 ERR_GENERAL_GET_PUSH_SETTING_INPUTDATA = 10393;

        /// <summary>
        /// Survey get at 10411 and survey set at 10431 each keep a separate twenty-number window
        /// with the same three-slot layout.
        /// </summary>
        public const Int32 ERR_GENERAL_GET_SURVEY_INFO_EXCEPTION = 10411;
        public const Int32 ERR_GENERAL_GET_SURVEY_INFO_NOT_EXIST_USER = 10412;
        public const Int32 ERR_GENERAL_GET_SURVEY_INFO_INPUTDATA = 10413;

        /// <summary>
        /// 10431 to 10433 mirror the get-survey codes twenty numbers lower, in the same order.
        /// </summary>
        public const Int32 ERR_GENERAL_SET_SURVEY_INFO_EXCEPTION = 10431;
        public const Int32 ERR_GENERAL_SET_SURVEY_INFO_NOT_EXIST_USER = 10432;
        public const Int32 ERR_GENERAL_SET_SURVEY_INFO_INPUTDATA = 10433;

        /// <summary>
        /// A single exception code at 10451 with no user or input checks. 10452 to 10470 stay free.
        /// </summary>
        public const Int32 ERR_GENERAL_GET_VID_INFO_LIST_EXCEPTION = 10451;

        /// <summary>
        /// City info uses the four-slot layout, 10471 to 10474, with missing character at +2 and
        /// input data at +3.
        /// </summary>
        public const Int32 ERR_GENERAL_GET_CITY_INFO_EXCEPTION = 10471;
        public const Int32 ERR_GENERAL_GET_CITY_INFO_NOT_EXIST_USER = 10472;
        public const Int32 ERR_GENERAL_GET_CITY_INFO_NOT_EXIST_CHAR = 10473;
        public const Int32 ERR_GENERAL_GET_CITY_INFO_INPUTDATA = 10474;

        /// <summary>
        /// Download completion has only exception (10491) and input data (10492). With no user
        /// check, input data moves up to +1.
        /// </summary>
        public const Int32 ERR_GENERAL_COMPLETE_FILE_DOWNLOAD_EXCEPTION = 10491;
        public const Int32 ERR_GENERAL_COMPLETE_FILE_DOWNLOAD_INPUTDATA = 10492;

        /// <summary>
        /// The starwatch window runs from 10511 to 10514 and lists input data at +1 before missing
        /// user at +2, the reverse of the general region's usual order. The unknown-OS reason is
        /// appended at +3.
        /// </summary>
        public const Int32 ERR_GENERAL_SET_STARWATCH_EXCEPTION = 10511;
        public const Int32 ERR_GENERAL_SET_STARWATCH_INPUTDATA = 10512;
        public const Int32 ERR_GENERAL_SET_STARWATCH_NOT_EXIST_USER = 10513;
        public const Int32 ERR_GENERAL_SET_STARWATCH_UNKNOWN_OS = 10514;
        #endregion
        //###############################################################################################################################
        #region mask : 11001 ~ 11999
        public const Int32 ERR_MASK_GET_LIST_EXCEPTION = 11011;
        /// <summary>
        /// The mask region is declared as 11001 ~ 11999, and its first window opens at 11011, ten
        /// into the range, which is the same offset the later regions use. The list codes run from
        /// 11011 to 11014 in the four-slot layout.
        /// </summary>
        public const Int32 ERR_MASK_GET_LIST_NOT_EXIST_USER = 11012;
        public const Int32 ERR_MASK_GET_LIST_NOT_EXIST_CHAR = 11013;
        public const Int32 ERR_MASK_GET_LIST_INPUTDATA = 11014;

        /// <summary>
        /// Mask use opens at 11051, forty after 11011 rather than twenty, and runs to 11056. The
        /// already-in-use and missing-mask reasons sit before input data at +5.
        /// </summary>
        public const Int32 ERR_MASK_USE_EXCEPTION = 11051;
        public const Int32 ERR_MASK_USE_NOT_EXIST_USER = 11052;
        public const Int32 ERR_MASK_USE_NOT_EXIST_CHAR = 11053;
        public const Int32 ERR_MASK_USE_NOT_EXIST_MASK = 11054;
        public const Int32 ERR_MASK_USE_ALREADY_USE = 11055;
        public const Int32 ERR_MASK_USE_INPUTDATA = 11056;

        /// <summary>
        /// The illustrated-book window at 11091 has no character check, so input data lands at
        /// 11093.
        /// </summary>
        public const Int32 ERR_MASK_GET_ILLUSTRATED_BOOK_EXCEPTION = 11091;
        public const Int32 ERR_MASK_GET_ILLUSTRATED_BOOK_NOT_EXIST_USER = 11092;
        public const Int32 ERR_MASK_GET_ILLUSTRATED_BOOK_INPUTDATA = 11093;

        /// <summary>
        /// The mask-upgrade window fills ten numbers, 11111 to 11120. Input data is at +3 under the
        /// name NOT_INPUTDATA, and the remaining reasons follow up to the max-level code at 11120.
        /// Nine spare numbers remain before 11131.
        /// </summary>
        public const Int32 ERR_MASK_UPGRADE_EXCEPTION = 11111;
        public const Int32 ERR_MASK_UPGRADE_NOT_EXIST_USER = 11112;
        public const Int32 ERR_MASK_UPGRADE_NOT_EXIST_CHAR = 11113;
        public const Int32 ERR_MASK_UPGRADE_NOT_INPUTDATA = 11114;
        public const Int32 ERR_MASK_UPGRADE_NOT_EXIST_MASK = 11115;
        public const Int32 ERR_MASK_UPGRADE_NOT_EXIST_MASK_INFO = 11116;
        public const Int32 ERR_MASK_UPGRADE_NOT_EXIST_SPRITE = 11117;
        /// <summary>
        /// The sprite and gold reasons take 11117 to 11119 in that order, so two different sprite
        /// failures (missing at +6, not enough at +7) come ahead of the gold check at +8.
        /// </summary>
        public const Int32 ERR_MASK_UPGRADE_NOT_ENOUGH_SPRITE = 11118;
        public const Int32 ERR_MASK_UPGRADE_NOT_EXIST_GOLD = 11119;
        public const Int32 ERR_MASK_UPGRADE_MAX_LEVEL_UP = 11120;

        /// <summary>
        /// The mask-piece list runs from 11131 to 11134 in the four-slot layout. The suffixes read
        /// EXIST_USER and EXIST_CHAR but take the same +1 and +2 slots that NOT_EXIST_USER and
        /// NOT_EXIST_CHAR take elsewhere.
        /// </summary>
        public const Int32 ERR_MASK_GET_MASKPIECE_LIST_EXCEPTION = 11131;
        public const Int32 ERR_MASK_GET_MASKPIECE_LIST_EXIST_USER = 11132;
        public const Int32 ERR_MASK_GET_MASKPIECE_LIST_EXIST_CHAR = 11133;
        public const Int32 ERR_MASK_GET_MASKPIECE_LIST_INPUTDATA = 11134;
        #endregion
        //###############################################################################################################################
        #region item : 12001 ~ 12999
        public const Int32 ERR_ITEM_GETLIST_EXCEPTION = 12011;
        /// <summary>
        /// The item region opens at 12011 and its windows step by twenty. The list codes use the
        /// four-slot layout, 12011 to 12014.
        /// </summary>
        public const Int32 ERR_ITEM_GETLIST_NOT_EXIST_USER = 12012;
        public const Int32 ERR_ITEM_GETLIST_NOT_EXIST_CHAR = 12013;
        public const Int32 ERR_ITEM_GETLIST_INPUTDATA = 12014;

        /// <summary>
        /// The jewel list at 12031 repeats the four-slot layout of the general item list twenty
        /// numbers higher.
        /// </summary>
        public const Int32 ERR_ITEM_GETLIST_JEWEL_EXCEPTION = 12031;
        public const Int32 ERR_ITEM_GETLIST_JEWEL_NOT_EXIST_USER = 12032;
        public const Int32 ERR_ITEM_GETLIST_JEWEL_NOT_EXIST_CHAR = 12033;
        public const Int32 ERR_ITEM_GETLIST_JEWEL_INPUTDATA = 12034;

        /// <summary>
        /// The equipment list at 12051 follows the same pattern. The intensify windows that follow
        /// are much larger.
        /// </summary>
        public const Int32 ERR_ITEM_GETLIST_EQUIP_EXCEPTION = 12051;
        public const Int32 ERR_ITEM_GETLIST_EQUIP_NOT_EXIST_USER = 12052;
        public const Int32 ERR_ITEM_GETLIST_EQUIP_NOT_EXIST_CHAR = 12053;
        public const Int32 ERR_ITEM_GETLIST_EQUIP_INPUTDATA = 12054;

        /// <summary>
        /// The intensify-equip window runs from 12071 to 12088, eighteen codes. Only 12089 and
        /// 12090 remain before intensify-jewel opens at 12091, so adding more than two reasons here
        /// would run into that window's exception code.
        /// </summary>
        public const Int32 ERR_ITEM_INTENSIFY_EQUIP_EXCEPTION = 12071;
        public const Int32 ERR_ITEM_INTENSIFY_EQUIP_NOT_EXIST_USER = 12072;
        public const Int32 ERR_ITEM_INTENSIFY_EQUIP_NOT_EXIST_CHAR = 12073;
        public const Int32 ERR_ITEM_INTENSIFY_EQUIP_NOT_EXIST_ITEM = 12074;
        public const Int32 ERR_ITEM_INTENSIFY_EQUIP_NOT_EXIST_MATERIAL_ITEM = 12075;
        public const Int32 ERR_ITEM_INTENSIFY_EQUIP_IMPOSSIBLE_ITEM = 12076;
        public const Int32 ERR_ITEM_INTENSIFY_EQUIP_NO_MATERIAL_ITEM = 12077;
        public const Int32 ERR_ITEM_INTENSIFY_EQUIP_NO_MONEY = 12078;
        public const Int32 ERR_ITEM_INTENSIFY_EQUIP_MAXIMUM_LEVEL = 12079;
        public const Int32 ERR_ITEM_INTENSIFY_EQUIP_OVERFLOW_MATERIAL_ITEM = 12080;
        public const Int32 ERR_ITEM_INTENSIFY_EQUIP_OVER_METERIAL_STARGRADE = 12081;
        public const Int32 ERR_ITEM_INTENSIFY_EQUIP_NOT_INTNSIFY_MATERIAL = 12082;
        /// <summary>
        /// Input data sits at 12083, +12 in this window, after the material and level reasons. A
        /// caller cannot assume input data is at +3 in large windows.
        /// </summary>
        public const Int32 ERR_ITEM_INTENSIFY_EQUIP_INPUTDATA = 12083;
        /// <summary>
        /// The duplicate-use, not-enough, installed, locked and duplicate-item reasons take 12084
        /// to 12088. Each was appended after input data, in the order they were declared.
        /// </summary>
        public const Int32 ERR_ITEM_INTENSIFY_EQUIP_DUAL_USE_MATERIAL = 12084;
        public const Int32 ERR_ITEM_INTENSIFY_EQUIP_NOT_ENOUGH_MATERIAL = 12085;
        public const Int32 ERR_ITEM_INTENSIFY_EQUIP_INSTALLED_MATERIAL = 12086;
        public const Int32 ERR_ITEM_INTENSIFY_EQUIP_MATERIAL_LOCKED = 12087;
        public const Int32 ERR_ITEM_INTENSIFY_EQUIP_DUAL_USE_ITEM = 12088;

        /// <summary>
        /// The intensify-jewel window runs from 12091 to 12109, nineteen codes. Its first eleven
        /// reasons line up one for one with intensify-equip twenty numbers lower (12071 → 12091,
        /// 12079 → 12099). After input data at 12103 the two windows differ.
        /// </summary>
        public const Int32 ERR_ITEM_INTENSIFY_JEWEL_EXCEPTION = 12091;
        public const Int32 ERR_ITEM_INTENSIFY_JEWEL_NOT_EXIST_USER = 12092;
        public const Int32 ERR_ITEM_INTENSIFY_JEWEL_NOT_EXIST_CHAR = 12093;
        public const Int32 ERR_ITEM_INTENSIFY_JEWEL_NOT_EXIST_ITEM = 12094;
        public const Int32 ERR_ITEM_INTENSIFY_JEWEL_NOT_EXIST_MATERIAL_ITEM = 12095;
        public const Int32 ERR_ITEM_INTENSIFY_JEWEL_IMPOSSIBLE_ITEM = 12096;
        public const Int32 ERR_ITEM_INTENSIFY_JEWEL_NO_MATERIAL_ITEM = 12097;
        public const Int32 ERR_ITEM_INTENSIFY_JEWEL_NO_MONEY = 12098;
        public const Int32 ERR_ITEM_INTENSIFY_JEWEL_MAXIMUM_LEVEL = 12099;
        public const Int32 ERR_ITEM_INTENSIFY_JEWEL_OVERFLOW_MATERIAL_ITEM = 12100;
        public const Int32 ERR_ITEM_INTENSIFY_JEWEL_OVER_METERIAL_STARGRADE = 12101;
        public const Int32 ERR_ITEM_INTENSIFY_JEWEL_NOT_INTNSIFY_MATERIAL = 12102;
        /// <summary>
        /// Input data at 12103 matches the equipment window's 12083 offset (+12). After it, the
        /// jewel-specific reasons (no jewel material, colour mismatch, lock) take 12104 to 12109,
        /// which leaves only 12110 free.
        /// </summary>
        public const Int32 ERR_ITEM_INTENSIFY_JEWEL_INPUTDATA = 12103;
        public const Int32 ERR_ITEM_INTENSIFY_JEWEL_NO_JEWEL_MATERIAL = 12104;
        public const Int32 ERR_ITEM_INTENSIFY_JEWEL_DUAL_USE_MATERIAL = 12105;
        public const Int32 ERR_ITEM_INTENSIFY_JEWEL_INSTALLED_MATERIAL = 12106;
        public const Int32 ERR_ITEM_INTENSIFY_JEWEL_NOT_MATCH_COLOR = 12107;
        public const Int32 ERR_ITEM_INTENSIFY_JEWEL_DUAL_USE_ITEM = 12108;
        public const Int32 ERR_ITEM_INTENSIFY_JEWEL_LOCK_MATERIAL = 12109;

        /// <summary>
        /// The upgrade-star-equip window runs from 12111 to 12123, thirteen codes. Input data sits
        /// at 12122, near the end, after the star-grade and material reasons.
        /// </summary>
        public const Int32 ERR_ITEM_UPGRADE_STAR_EQUIP_EXCEPTION = 12111;
        public const Int32 ERR_ITEM_UPGRADE_STAR_EQUIP_NOT_EXIST_USER = 12112;
        public const Int32 ERR_ITEM_UPGRADE_STAR_EQUIP_NOT_EXIST_CHAR = 12113;
        public const Int32 ERR_ITEM_UPGRADE_STAR_EQUIP_NOT_EXIST_ITEM = 12114;
        public const Int32 ERR_ITEM_UPGRADE_STAR_EQUIP_NOT_ENOUGH_STARSTONE = 12115;
        public const Int32 ERR_ITEM_UPGRADE_STAR_EQUIP_MAXIMUM_STARGRADE = 12116;
        public const Int32 ERR_ITEM_UPGRADE_STAR_EQUIP_NO_MONEY = 12117;
        public const Int32 ERR_ITEM_UPGRADE_STAR_EQUIP_IMPOSSIBLE_ITEM = 12118;
        public const Int32 ERR_ITEM_UPGRADE_STAR_EQUIP_NOT_MATCH_STARLEVEL = 12119;
        public const Int32 ERR_ITEM_UPGRADE_STAR_EQUIP_NO_MATERIAL = 12120;
        public const Int32 ERR_ITEM_UPGRADE_STAR_EQUIP_NOT_STARSTONE_MATERIAL = 12121;
        public const Int32 ERR_ITEM_UPGRADE_STAR_EQUIP_INPUTDATA = 12122;
        public const Int32 ERR_ITEM_UPGRADE_STAR_EQUIP_DUAL_USE_ITEM = 12123;

        /// <summary>
        /// The upgrade-star-jewel window runs from 12131 to 12139. Here input data comes early at
        /// +3 (12134), unlike the equipment star window above, where it is at +11.
        /// </summary>
        public const Int32 ERR_ITEM_UPGRADE_STAR_JEWEL_EXCEPTION = 12131;
        public const Int32 ERR_ITEM_UPGRADE_STAR_JEWEL_NOT_EXIST_USER = 12132;
        public const Int32 ERR_ITEM_UPGRADE_STAR_JEWEL_NOT_EXIST_CHAR = 12133;
        public const Int32 ERR_ITEM_UPGRADE_STAR_JEWEL_INPUTDATA = 12134;
        public const Int32 ERR_ITEM_UPGRADE_STAR_JEWEL_NOT_EXIST_ITEM = 12135;
        public const Int32 ERR_ITEM_UPGRADE_STAR_JEWEL_NO_JEWEL_ITEM = 12136;
        public const Int32 ERR_ITEM_UPGRADE_STAR_JEWEL_MAXIMUM_STARGRADE = 12137;
        public const Int32 ERR_ITEM_UPGRADE_STAR_JEWEL_NOT_MAX_FORCE = 12138;
        public const Int32 ERR_ITEM_UPGRADE_STAR_JEWEL_NO_MONEY = 12139;

        /// <summary>
        /// The transcendence window runs from 12151 to 12166, sixteen codes, and leaves 12167 to
        /// 12170 free before the jewel-hole window at 12171. The +1 code is named EXIST_USER and
        /// takes the slot used by the missing-user codes elsewhere.
        /// </summary>
        public const Int32 ERR_ITEM_TRANSCENDENCE_EXCEPTION = 12151;
        public const Int32 ERR_ITEM_TRANSCENDENCE_EXIST_USER = 12152;
        public const Int32 ERR_ITEM_TRANSCENDENCE_NOT_EXIST_CHAR = 12153;
        public const Int32 ERR_ITEM_TRANSCENDENCE_NOT_EXIST_ITEM = 12154;
        public const Int32 ERR_ITEM_TRANSCENDENCE_NOT_ENOUGHT_MONEY = 12155;
        public const Int32 ERR_ITEM_TRANSCENDENCE_NO_MAXIMUM_LEVEL_ITEM = 12156;
        public const Int32 ERR_ITEM_TRANSCENDENCE_NOT_MATERIAL_EXIST_ITEM = 12157;
        public const Int32 ERR_ITEM_TRANSCENDENCE_NO_MATERIAL_MAXSTAR_ITEM = 12158;
        public const Int32 ERR_ITEM_TRANSCENDENCE_INPUTDATA = 12159;
        public const Int32 ERR_ITEM_TRANSCENDENCE_NO_EQUIPITEM = 12160;
        public const Int32 ERR_ITEM_TRANSCENDENCE_NO_MATERIAL_EQUIPITEM = 12161;
        /// <summary>
        /// Two money-related reasons exist in this window: NOT_ENOUGHT_MONEY at 12155 and NO_MONEY
        /// at 12162. They are separate numbers, so a caller comparing against one will not match
        /// the other.
        /// </summary>
        public const Int32 ERR_ITEM_TRANSCENDENCE_NO_MONEY = 12162;
        public const Int32 ERR_ITEM_TRANSCENDENCE_INSTALLED_MATERIAL = 12163;
        public const Int32 ERR_ITEM_TRANSCENDENCE_LOCKED_MATERIAL = 12164;
        public const Int32 ERR_ITEM_TRANSCENDENCE_DUAL_USE_ITEM = 12165;
        public const Int32 ERR_ITEM_TRANSCENDENCE_MAXIMUM_TRANSCENDENCE = 12166;

        /// <summary>
        /// The jewel-hole window runs from 12171 to 12182. The second maximum-hole code, suffixed
        /// 2, takes 12182, after input data at 12181, and 12183 to 12190 stay free.
        /// </summary>
        public const Int32 ERR_ITEM_MAKE_JEWEL_HOLE_EXCEPTION = 12171;
        public const Int32 ERR_ITEM_MAKE_JEWEL_HOLE_NOT_EXIST_USER = 12172;
        public const Int32 ERR_ITEM_MAKE_JEWEL_HOLE_NOT_EXIST_CHAR = 12173;
        public const Int32 ERR_ITEM_MAKE_JEWEL_HOLE_NOT_EXIST_ITEM = 12174;
        public const Int32 ERR_ITEM_MAKE_JEWEL_HOLE_NOT_EQUIPMENT_ITEM = 12175;
        public const Int32 ERR_ITEM_MAKE_JEWEL_HOLE_MAXIMUM_JEWEL_HOLE = 12176;
        public const Int32 ERR_ITEM_MAKE_JEWEL_HOLE_NO_MATERIAL = 12177;
        public const Int32 ERR_ITEM_MAKE_JEWEL_HOLE_NOT_DRILLING_ITEM = 12178;
        public const Int32 ERR_ITEM_MAKE_JEWEL_HOLE_NOT_ENOUGH_DRILLING_ITEM = 12179;
        public const Int32 ERR_ITEM_MAKE_JEWEL_HOLE_NO_MONEY = 12180;
        public const Int32 ERR_ITEM_MAKE_JEWEL_HOLE_INPUTDATA = 12181;
        public const Int32 ERR_ITEM_MAKE_JEWEL_HOLE_MAXIMUM_JEWEL_HOLE2 = 12182;

        /// <summary>
        /// The install-jewel window runs from 12191 to 12203, thirteen codes. It crosses into the
        /// 12200s but stays below the next window, which opens at 12211.
        /// </summary>
        public const Int32 ERR_ITEM_INSTALL_JEWEL_TO_EQUIP_EXCEPTION = 12191;
        public const Int32 ERR_ITEM_INSTALL_JEWEL_TO_EQUIP_NOT_EXIST_USER = 12192;
        public const Int32 ERR_ITEM_INSTALL_JEWEL_TO_EQUIP_NOT_EXIST_CHAR = 12193;
        public const Int32 ERR_ITEM_INSTALL_JEWEL_TO_EQUIP_NOT_EXIST_EQUIP_ITEM = 12194;
        public const Int32 ERR_ITEM_INSTALL_JEWEL_TO_EQUIP_NOT_EXIST_JEWEL_ITEM = 12195;
        public const Int32 ERR_ITEM_INSTALL_JEWEL_TO_EQUIP_NO_EQUIP_ITEM = 12196;
        public const Int32 ERR_ITEM_INSTALL_JEWEL_TO_EQUIP_NO_JEWEL_ITEM = 12197;
        public const Int32 ERR_ITEM_INSTALL_JEWEL_TO_EQUIP_SLOT_OVERFLOW = 12198;
        public const Int32 ERR_ITEM_INSTALL_JEWEL_TO_EQUIP_INPUTDATA = 12199;
        /// <summary>
        /// The installed-jewel and replacement reasons take 12200 to 12203, appended after input
        /// data at 12199.
        /// </summary>
        public const Int32 ERR_ITEM_INSTALL_JEWEL_TO_EQUIP_INSTALLED_JEWEL = 12200;
        public const Int32 ERR_ITEM_INSTALL_JEWEL_TO_EQUIP_NO_REPLACE_JEWELITEM = 12201;
        public const Int32 ERR_ITEM_INSTALL_JEWEL_TO_EQUIP_NO_NOT_EXIST_OLD_JEWEL_ITEM = 12202;
        public const Int32 ERR_ITEM_INSTALL_JEWEL_TO_EQUIP_OLD_JEWEL_LOCK = 12203;

        /// <summary>
        /// The uninstall-jewel window opens at 12211. Input data sits at 12214 (+3), and the
        /// equipment, jewel, install and money reasons run upward from 12215.
        /// </summary>
        public const Int32 ERR_ITEM_UNINSTALL_JEWEL_FROM_EQUIP_EXCEPTION = 12211;
        public const Int32 ERR_ITEM_UNINSTALL_JEWEL_FROM_EQUIP_NOT_EXIST_USER = 12212;
        public const Int32 ERR_ITEM_UNINSTALL_JEWEL_FROM_EQUIP_NOT_EXIST_CHAR = 12213;
        public const Int32 ERR_ITEM_UNINSTALL_JEWEL_FROM_EQUIP_INPUTDATA = 12214;
        public const Int32 ERR_ITEM_UNINSTALL_JEWEL_FROM_EQUIP_NO_EQUIP_ITEM = 12215;
        public const Int32 ERR_ITEM_UNINSTALL_JEWEL_FROM_EQUIP_NO_JEWEL_ITEM = 12216;
        public const Int32 ERR_ITEM_UNINSTALL_JEWEL_FROM_EQUIP_NO_INSTALL = 12217;
        public const Int32 ERR_ITEM_UNINSTALL_JEWEL_FROM_EQUIP_NO_MONEY = 12218;
        public const Int32 ERR_ITEM_UNINSTALL_JEWEL_FROM_EQUIP_NOT_EXIST_EQUIP = 12219;
        public const Int32 ERR_ITEM_UNINSTALL_JEWEL_FROM_EQUIP_NOT_EXIST_JEWEL = 12210;

        /// <summary>
        /// The change-subability window runs from 12231 to 12245, fifteen codes. It checks two
        /// items separately: ITEM1 and ITEM2 at 12234 and 12235, then EQUIP1 and EQUIP2 at 12236
        /// and 12237.
        /// </summary>
        public const Int32 ERR_ITEM_CHANGE_EQUIP_SUBABILITY_EXCEPTION = 12231;
        public const Int32 ERR_ITEM_CHANGE_EQUIP_SUBABILITY_NOT_EXIST_USER = 12232;
        public const Int32 ERR_ITEM_CHANGE_EQUIP_SUBABILITY_NOT_EXIST_CHAR = 12233;
        public const Int32 ERR_ITEM_CHANGE_EQUIP_SUBABILITY_NOT_EXIST_ITEM1 = 12234;
        public const Int32 ERR_ITEM_CHANGE_EQUIP_SUBABILITY_NOT_EXIST_ITEM2 = 12235;
        public const Int32 ERR_ITEM_CHANGE_EQUIP_SUBABILITY_NO_EQUIP1_ITEM = 12236;
        public const Int32 ERR_ITEM_CHANGE_EQUIP_SUBABILITY_NO_EQUIP2_ITEM = 12237;
        public const Int32 ERR_ITEM_CHANGE_EQUIP_SUBABILITY_NOT_MATCH_STARGRADE = 12238;
        public const Int32 ERR_ITEM_CHANGE_EQUIP_SUBABILITY_NO_MONEY = 12239;
        /// <summary>
        /// Input data is at 12240 (+9), after the star-grade and money reasons. The same-item,
        /// subability, lock and duplicate-use codes follow it up to 12245.
        /// </summary>
        public const Int32 ERR_ITEM_CHANGE_EQUIP_SUBABILITY_INPUTDATA = 12240;
        public const Int32 ERR_ITEM_CHANGE_EQUIP_SUBABILITY_NO_SAME_ITEM = 12241;
        public const Int32 ERR_ITEM_CHANGE_EQUIP_SUBABILITY_NOT_EXIST_SUBABILITY = 12242;
        public const Int32 ERR_ITEM_CHANGE_EQUIP_SUBABILITY_MATERIAL_LOCKED = 12243;
        public const Int32 ERR_ITEM_CHANGE_EQUIP_SUBABILITY_DUAL_USE_ITEM = 12244;
        public const Int32 ERR_ITEM_CHANGE_EQUIP_SUBABILITY_EQUIP_LOCKED= 12245;

        /// <summary>
        /// The reset-subability window runs from 12251 to 12261, eleven codes. Its currency reason
        /// is a ruby check at 12256, where other item windows use a money check.
        /// </summary>
        public const Int32 ERR_ITEM_RESET_EQUIP_SUBABILITY_EXCEPTION = 12251;
        public const Int32 ERR_ITEM_RESET_EQUIP_SUBABILITY_NOT_EXIST_USER = 12252;
        public const Int32 ERR_ITEM_RESET_EQUIP_SUBABILITY_NOT_EXIST_CHAR = 12253;
        public const Int32 ERR_ITEM_RESET_EQUIP_SUBABILITY_NOT_EXIST_ITEM = 12254;
        public const Int32 ERR_ITEM_RESET_EQUIP_SUBABILITY_NO_EQUIP_ITEM = 12255;
        public const Int32 ERR_ITEM_RESET_EQUIP_SUBABILITY_NO_RUBY = 12256;
        public const Int32 ERR_ITEM_RESET_EQUIP_SUBABILITY_MANY_ABILITY_HOLD = 12257;
        public const Int32 ERR_ITEM_RESET_EQUIP_SUBABILITY_NOT_EXIST_HOLD_ABILITY = 12258;
        public const Int32 ERR_ITEM_RESET_EQUIP_SUBABILITY_NO_EQUIP_ITEM_IN_EXCEL = 12259;
        public const Int32 ERR_ITEM_RESET_EQUIP_SUBABILITY_INPUTDATA = 12260;
        public const Int32 ERR_ITEM_RESET_EQUIP_SUBABILITY_ITEM_LOCK = 12261;

        /// <summary>
        /// The buy window runs from 12271 to 12280. Game money and ruby each have two codes, a
        /// not-enough case (12275, 12276) and a no-match case (12277, 12278).
        /// </summary>
        public const Int32 ERR_ITEM_BUY_EXCEPTION = 12271;
        public const Int32 ERR_ITEM_BUY_NOT_EXIST_USER = 12272;
        public const Int32 ERR_ITEM_BUY_NOT_EXIST_CHAR = 12273;
        public const Int32 ERR_ITEM_BUY_NOT_EXIST_BUYITEM = 12274;
        public const Int32 ERR_ITEM_BUY_NOT_EXIST_NOT_ENOUGH_GAMEMONEY = 12275;
        public const Int32 ERR_ITEM_BUY_NOT_EXIST_NOT_ENOUGH_RUBY = 12276;
        public const Int32 ERR_ITEM_BUY_NO_MATCH_GAMEMONEY = 12277;
        public const Int32 ERR_ITEM_BUY_NO_MATCH_RUBY = 12278;
        public const Int32 ERR_ITEM_BUY_FULL_ITEMSLOT = 12279;
        public const Int32 ERR_ITEM_BUY_INPUTDATA = 12280;

        /// <summary>
        /// The sell window runs from 12291 to 12301, eleven codes. The last three reasons follow
        /// input data at 12298, and 12301 is still ten below the lock window's 12311.
        /// </summary>
        public const Int32 ERR_ITEM_SELL_EXCEPTION = 12291;
        public const Int32 ERR_ITEM_SELL_NOT_EXIST_USER = 12292;
        public const Int32 ERR_ITEM_SELL_NOT_EXIST_CHAR = 12293;
        public const Int32 ERR_ITEM_SELL_NOT_EXIST_SELLITEM = 12294;
        public const Int32 ERR_ITEM_SELL_NOT_SELL = 12295;
        public const Int32 ERR_ITEM_SELL_INSTALLED = 12296;
        public const Int32 ERR_ITEM_SELL_LOCK = 12297;
        public const Int32 ERR_ITEM_SELL_INPUTDATA = 12298;
        public const Int32 ERR_ITEM_SELL_OVER_COUNT = 12299;
        public const Int32 ERR_ITEM_SELL_OVER_ZERO_UNDER = 12300;
        public const Int32 ERR_ITEM_SELL_NO_SELL_ITEM = 12301;

        /// <summary>
        /// The lock window runs from 12311 to 12316. The single operation-specific reason, NOT_LOCK
        /// at 12315, precedes input data at 12316.
        /// </summary>
        public const Int32 ERR_ITEM_LOCK_EXCEPTION = 12311;
        public const Int32 ERR_ITEM_LOCK_NOT_EXIST_USER = 12312;
        public const Int32 ERR_ITEM_LOCK_NOT_EXIST_CHAR = 12313;
        public const Int32 ERR_ITEM_LOCK_NOT_EXIST_ITEM = 12314;
        public const Int32 ERR_ITEM_LOCK_NOT_LOCK = 12315;
        public const Int32 ERR_ITEM_LOCK_INPUTDATA = 12316;

        /// <summary>
        /// The use-gacha window runs from 12331 to 12339. Input data sits at the usual +3 (12334)
        /// and the gacha reasons follow, ending with full inventory at 12339.
        /// </summary>
        public const Int32 ERR_ITEM_USE_GACHA_EXCEPTION = 12331;
        public const Int32 ERR_ITEM_USE_GACHA_NOT_EXIST_USER = 12332;
        public const Int32 ERR_ITEM_USE_GACHA_NOT_EXIST_CHAR = 12333;
        public const Int32 ERR_ITEM_USE_GACHA_INPUTDATA = 12334;
        public const Int32 ERR_ITEM_USE_GACHA_NOT_EXIST_ITEM = 12335;
        public const Int32 ERR_ITEM_USE_GACHA_OVER_USE = 12336;
        public const Int32 ERR_ITEM_USE_GACHA_NOT_EXIST_RANDOM_INFO = 12337;
        public const Int32 ERR_ITEM_USE_GACHA_NOT_EXIST_SHOP_INFO = 12338;
        public const Int32 ERR_ITEM_USE_GACHA_FULL_INVEN = 12339;
        #endregion
        //###############################################################################################################################
        #region skill : 13001 ~ 13999
        public const Int32 ERR_SKILL_GET_LIST_EXCEPTION = 13011;
        /// <summary>
        /// The skill region opens at 12011's counterpart, 13011, and its list window is four-slot,
        /// 13011 to 13014.
        /// </summary>
        public const Int32 ERR_SKILL_GET_LIST_NOT_EXIST_USER = 13012;
        public const Int32 ERR_SKILL_GET_LIST_NOT_EXIST_CHAR = 13013;
        public const Int32 ERR_SKILL_GET_LIST_INPUTDATA = 13014;

        /// <summary>
        /// The skill-upgrade window runs from 13031 to 13040: the four-slot header through input
        /// data at 13034, then six reasons, from missing skill at 13035 to mismatched material at
        /// 13040.
        /// </summary>
        public const Int32 ERR_SKILL_UPGRADE_EXCEPTION = 13031;
        public const Int32 ERR_SKILL_UPGRADE_NOT_EXIST_USER = 13032;
        public const Int32 ERR_SKILL_UPGRADE_NOT_EXIST_CHAR = 13033;
        public const Int32 ERR_SKILL_UPGRADE_INPUTDATA = 13034;
        public const Int32 ERR_SKILL_UPGRADE_NOT_EXIST_SKILL = 13035;
        public const Int32 ERR_SKILL_UPGRADE_NOT_ENOUGH_GAMEMONEY = 13036;
        public const Int32 ERR_SKILL_UPGRADE_NOT_ENOUGHT_MASK = 13037;
        public const Int32 ERR_SKILL_UPGRADE_MAXIMUM_LEVEL = 13038;
        public const Int32 ERR_SKILL_UPGRADE_NOT_EXIST_MATERIAL = 13039;
        public const Int32 ERR_SKILL_UPGRADE_NOT_MATCH_MATERIAL = 13040;
        #endregion
        //###############################################################################################################################
        #region stage : 14001 ~ 14999
        public const Int32 ERR_STAGE_GET_STAMINA_EXCEPTION = 14011;
        /// <summary>
        /// The stage region opens at 14011 with a four-slot stamina window. The spot list follows
        /// twenty numbers later at 14031.
        /// </summary>
        public const Int32 ERR_STAGE_GET_STAMINA_NOT_EXIST_USER = 14012;
        public const Int32 ERR_STAGE_GET_STAMINA_NOT_EXIST_CHAR = 14013;
        public const Int32 ERR_STAGE_GET_STAMINA_INPUTDATA = 14014;

        /// <summary>
        /// The spot-list window at 14031 is four-slot. Stage start at 14051 is the largest stage
        /// window.
        /// </summary>
        public const Int32 ERR_STAGE_GET_SPOT_LIST_EXCEPTION = 14031;
        public const Int32 ERR_STAGE_GET_SPOT_LIST_NOT_EXIST_USER = 14032;
        public const Int32 ERR_STAGE_GET_SPOT_LIST_NOT_EXIST_CHAR = 14033;
        public const Int32 ERR_STAGE_GET_SPOT_LIST_INPUTDATA = 14034;

        /// <summary>
        /// The start-game window runs from 14051 to 14067, seventeen codes, leaving 14068 to 14070
        /// free. This region spells the input code INPUT_DATA with an underscore, but it still
        /// takes the +3 slot (14054) used by INPUTDATA elsewhere.
        /// </summary>
        public const Int32 ERR_STAGE_START_GAME_EXCEPTION = 14051;
        public const Int32 ERR_STAGE_START_GAME_NOT_EXIST_USER = 14052;
        public const Int32 ERR_STAGE_START_GAME_NOT_EXIST_CHAR = 14053;
        public const Int32 ERR_STAGE_START_GAME_INPUT_DATA = 14054;
        public const Int32 ERR_STAGE_START_GAME_NOT_EXIST_STAGE = 14055;
        public const Int32 ERR_STAGE_START_GAME_NO_OPEN_SPOT = 14056;
        public const Int32 ERR_STAGE_START_GAME_NOT_ENOUGH_STAMINA = 14057;
        public const Int32 ERR_STAGE_START_GAME_NOT_EXIST_SPOT = 14058;
        /// <summary>
        /// The quest reasons take 14059 to 14062 as missing quest, quest not open, quest complete
        /// and missing quest stage. These quest checks are interleaved among the spot and stage
        /// reasons rather than grouped at the end.
        /// </summary>
        public const Int32 ERR_STAGE_START_GAME_NOT_EXIST_QUEST = 14059;
        public const Int32 ERR_STAGE_START_GAME_NO_OPEN_QUEST = 14060;
        public const Int32 ERR_STAGE_START_GAME_QUEST_COMPLETE = 14061;
        public const Int32 ERR_STAGE_START_GAME_NOT_EXIST_QUEST_STAGE = 14062;
        public const Int32 ERR_STAGE_START_GAME_ALREADY_CLEAR_STAGE = 14063;
        public const Int32 ERR_STAGE_START_GAME_NOT_EXIST_STAGEDROP_INFO = 14064;
        public const Int32 ERR_STAGE_START_GAME_NOT_MATCH_SPOT_STAGE = 14065;
        public const Int32 ERR_STAGE_START_GAME_NOT_EXIST_QUEST_IN_SUB_SPOT = 14066;
        public const Int32 ERR_STAGE_START_GAME_FULL_INVEN = 14067;

        /// <summary>
        /// The end-game window runs from 14071 to 14078. After the four-slot header, the stage,
        /// drop-item, not-started and stage-id reasons take 14075 to 14078.
        /// </summary>
        public const Int32 ERR_STAGE_END_GAME_EXCEPTION = 14071;
        public const Int32 ERR_STAGE_END_GAME_NOT_EXIST_USER = 14072;
        public const Int32 ERR_STAGE_END_GAME_NOT_EXIST_CHAR = 14073;
        public const Int32 ERR_STAGE_END_GAME_INPUT_DATA = 14074;
        public const Int32 ERR_STAGE_END_GAME_NOT_EXIST_STAGE = 14075;
        public const Int32 ERR_STAGE_END_GAME_NOT_MATCH_DROPITEM = 14076;
        public const Int32 ERR_STAGE_END_GAME_NO_START_STAGE = 14077;
        public const Int32 ERR_STAGE_END_GAME_NOT_MATCH_STAGEID = 14078;

        /// <summary>
        /// The give-up window runs from 14091 to 14097 with the same header. Its final NOT_MATCH
        /// code at 14097 is a general mismatch, unlike the stage-id mismatch in end-game.
        /// </summary>
        public const Int32 ERR_STAGE_GIVEUP_GAME_EXCEPTION = 14091;
        public const Int32 ERR_STAGE_GIVEUP_GAME_NOT_EXIST_USER = 14092;
        public const Int32 ERR_STAGE_GIVEUP_GAME_NOT_EXIST_CHAR = 14093;
        public const Int32 ERR_STAGE_GIVEUP_GAME_INPUT_DATA = 14094;
        public const Int32 ERR_STAGE_GIVEUP_GAME_NOT_EXIST_STAGE = 14095;
        public const Int32 ERR_STAGE_GIVEUP_GAME_NO_START_STAGE = 14096;
        public const Int32 ERR_STAGE_GIVEUP_GAME_NOT_MATCH = 14097;

        /// <summary>
        /// The continue window runs from 14111 to 14119. It extends the give-up layout by a ruby
        /// reason at 14118 and a no-continue reason at 14119.
        /// </summary>
        public const Int32 ERR_STAGE_CONTINUE_GAME_EXCEPTION = 14111;
        public const Int32 ERR_STAGE_CONTINUE_GAME_NOT_EXIST_USER = 14112;
        public const Int32 ERR_STAGE_CONTINUE_GAME_NOT_EXIST_CHAR = 14113;
        public const Int32 ERR_STAGE_CONTINUE_GAME_INPUT_DATA = 14114;
        public const Int32 ERR_STAGE_CONTINUE_GAME_NOT_EXIST_STAGE = 14115;
        public const Int32 ERR_STAGE_CONTINUE_GAME_NO_START_STAGE = 14116;
        public const Int32 ERR_STAGE_CONTINUE_GAME_NOT_MATCH = 14117;
        public const Int32 ERR_STAGE_CONTINUE_GAME_NO_RUBY = 14118;
        public const Int32 ERR_STAGE_CONTINUE_GAME_NO_CONTINUE = 14119;

        /// <summary>
        /// The reward window runs from 14131 to 14138. The second missing-reward-info code (suffix
        /// 2) at 14137 is a separate number from 14136, so the two cases can be told apart. The
        /// post-system reason closes the window at 14138.
        /// </summary>
        public const Int32 ERR_STAGE_REWARD_TOTAL_CLEAR_STAR_EXCEPTION = 14131;
        public const Int32 ERR_STAGE_REWARD_TOTAL_CLEAR_STAR_NOT_EXIST_USER = 14132;
        public const Int32 ERR_STAGE_REWARD_TOTAL_CLEAR_STAR_NOT_EXIST_CHAR = 14133;
        public const Int32 ERR_STAGE_REWARD_TOTAL_CLEAR_STAR_INPUT_DATA = 14134;
        public const Int32 ERR_STAGE_REWARD_TOTAL_CLEAR_STAR_NOT_ENOUGH_POINT = 14135;
        public const Int32 ERR_STAGE_REWARD_TOTAL_CLEAR_STAR_NOT_EXIST_REWARD_INFO = 14136;
        public const Int32 ERR_STAGE_REWARD_TOTAL_CLEAR_STAR_NOT_EXIST_REWARD_INFO2 = 14137;
        public const Int32 ERR_STAGE_REWARD_TOTAL_CLEAR_STAR_NOT_WORK_POST_SYSTEM = 14138;
        #endregion
        //###############################################################################################################################
        #region gamble : 15001 ~ 15999
        public const Int32 ERR_GAMBLE_HAMMER_USE_EXCEPTION = 15011;
        /// <summary>
        /// The gamble region opens at 15011 with the hammer-use window, which runs to 15026,
        /// sixteen codes. 15027 to 15030 remain before the count window at 15031.
        /// </summary>
        public const Int32 ERR_GAMBLE_HAMMER_USE_NOT_EXIST_USER = 15012;
        public const Int32 ERR_GAMBLE_HAMMER_USE_NOT_EXIST_CHAR = 15013;
        public const Int32 ERR_GAMBLE_HAMMER_USE_INPUT_DATA = 15014;
        public const Int32 ERR_GAMBLE_HAMMER_USE_NOT_EXIST_STAGE = 15015;
        public const Int32 ERR_GAMBLE_HAMMER_USE_NO_GAIN_ITEM = 15016;
        public const Int32 ERR_GAMBLE_HAMMER_USE_OVERUSE_GAMBLE = 15017;
        public const Int32 ERR_GAMBLE_HAMMER_USE_NOT_MATERIAL_ITEM = 15018;
        public const Int32 ERR_GAMBLE_HAMMER_USE_NO_MATERIAL_ITEM = 15019;
        public const Int32 ERR_GAMBLE_HAMMER_USE_NOT_ENOUGH_MATERIAL_ITEM = 15020;
        /// <summary>
        /// The money, stage-clear, free-coupon and ruby-match reasons take 15021 to 15024. The
        /// gamble-info and pocket-info lookups come last at 15025 and 15026.
        /// </summary>
        public const Int32 ERR_GAMBLE_HAMMER_USE_NOT_ENOUGH_MONEY = 15021;
        public const Int32 ERR_GAMBLE_HAMMER_USE_NO_STAGE_CLEAR = 15022;
        public const Int32 ERR_GAMBLE_HAMMER_USE_NO_FREE_COUPON = 15023;
        public const Int32 ERR_GAMBLE_HAMMER_USE_NO_MATCH_RUBY = 15024;
        public const Int32 ERR_GAMBLE_HAMMER_USE_NO_GAMBLE_INFO = 15025;
        public const Int32 ERR_GAMBLE_HAMMER_USE_NO_ITEM_POCKET_INFO = 15026;

        /// <summary>
        /// The hammer-count window is four-slot, 15031 to 15034, with the INPUT_DATA spelling at
        /// +3.
        /// </summary>
        public const Int32 ERR_GAMBLE_HAMMER_GET_COUNT_EXCEPTION = 15031;
        public const Int32 ERR_GAMBLE_HAMMER_GET_COUNT_NOT_EXIST_USER = 15032;
        public const Int32 ERR_GAMBLE_HAMMER_GET_COUNT_NOT_EXIST_CHAR = 15033;
        public const Int32 ERR_GAMBLE_HAMMER_GET_COUNT_INPUT_DATA = 15034;
        #endregion
        //###############################################################################################################################
        #region quest : 16001 ~ 16999
        public const int ERR_QUEST_GET_LIST_EXCEPTION = 16011;
        /// <summary>
        /// This region declares its constants with the int keyword. int is the C# alias for
        /// System.Int32, so these have exactly the same type as the Int32 constants elsewhere and
        /// mix with them in any comparison or switch.
        /// </summary>
        public const int ERR_QUEST_GET_LIST_NOT_EXIST_USER = 16012;
        public const int ERR_QUEST_GET_LIST_NOT_EXIST_CHAR = 16013;
        public const int ERR_QUEST_GET_LIST_INPUT_DATA = 16014;

        /// <summary>
        /// The quest-accept window runs from 16031 to 16039. Here the missing-quest code is at +3
        /// and input data at +4 (16035), one slot later than the four-slot layout.
        /// </summary>
        public const int ERR_QUEST_ACCEPT_EXCEPTION = 16031;
        public const int ERR_QUEST_ACCEPT_NOT_EXIST_USER = 16032;
        public const int ERR_QUEST_ACCEPT_NOT_EXIST_CHAR = 16033;
        public const int ERR_QUEST_ACCEPT_NOT_EXIST_QUEST = 16034;
        public const int ERR_QUEST_ACCEPT_INPUT_DATA = 16035;
        public const int ERR_QUEST_ACCEPT_NOT_ENOUGH_LEVEL = 16036;
        public const int ERR_QUEST_ACCEPT_NO_CLEAR_PREVIOUS_QUEST = 16037;
        public const int ERR_QUEST_ACCEPT_ALREADY_ACCEPT_QUEST = 16038;
        public const int ERR_QUEST_ACCEPT_NOT_EXIST_SEARCHMAP_QUEST = 16039;

        /// <summary>
        /// The quest-reward window runs from 16051 to 16058 and keeps the accept window's order:
        /// missing quest at +3 (16054) ahead of input data at +4 (16055).
        /// </summary>
        public const int ERR_QUEST_REWARD_EXCEPTION = 16051;
        public const int ERR_QUEST_REWARD_NOT_EXIST_USER = 16052;
        public const int ERR_QUEST_REWARD_NOT_EXIST_CHAR = 16053;
        public const int ERR_QUEST_REWARD_NOT_EXIST_QUEST = 16054;
        public const int ERR_QUEST_REWARD_INPUT_DATA = 16055;
        public const int ERR_QUEST_REWARD_ALREADY_REWARD = 16056;
        public const int ERR_QUEST_REWARD_NOT_EXIST_REWARDINFO = 16057;
        public const int ERR_QUEST_REWARD_NO_CLEAR = 16058;

        /// <summary>
        /// The search-map quest list runs from 16071 to 16074 and returns to the INPUTDATA spelling
        /// at the usual +3.
        /// </summary>
        public const int ERR_QUEST_GET_LIST_SEARCH_MAP_EXCEPTION = 16071;
        public const int ERR_QUEST_GET_LIST_SEARCH_MAP_NOT_EXIST_USER = 16072;
        public const int ERR_QUEST_GET_LIST_SEARCH_MAP_NOT_EXIST_CHAR = 16073;
        public const int ERR_QUEST_GET_LIST_SEARCH_MAP_INPUTDATA = 16074;
        #endregion
        //###############################################################################################################################
        #region preset : 17001 ~ 17999
        public const int ERR_PRESET_GET_INFO_EXCEPTION = 17011;
        /// <summary>
        /// The preset region opens at 17011 with a four-slot window. The next window opens at
        /// 17051, so the 17031 window position is left unassigned.
        /// </summary>
        public const int ERR_PRESET_GET_INFO_NOT_EXIST_USER = 17012;
        public const int ERR_PRESET_GET_INFO_NOT_EXIST_CHAR = 17013;
        public const int ERR_PRESET_GET_INFO_INPUT_DATA = 17014;

        /// <summary>
        /// The install-equip window runs from 17051 to 17058. The slot-overflow, missing-equipment,
        /// missing-table-data and slot-mismatch reasons take +4 to +7.
        /// </summary>
        public const int ERR_PRESET_INSTALL_EQUIP_EXCEPTION = 17051;
        public const int ERR_PRESET_INSTALL_EQUIP_NOT_EXIST_USER = 17052;
        public const int ERR_PRESET_INSTALL_EQUIP_NOT_EXIST_CHAR = 17053;
        public const int ERR_PRESET_INSTALL_EQUIP_INPUT_DATA = 17054;
        public const int ERR_PRESET_INSTALL_EQUIP_OVERFLOW_PRESET_SLOT = 17055;
        public const int ERR_PRESET_INSTALL_EQUIP_NOT_EXIST_EQUIPMENT = 17056;
        public const int ERR_PRESET_INSTALL_EQUIP_NOT_EXIST_EXCEL = 17057;
        public const int ERR_PRESET_INSTALL_EQUIP_NOT_MATCH_SLOT = 17058;

        /// <summary>
        /// The install-mask window runs from 17071 to 17076, with slot overflow at +4 and missing
        /// mask at +5.
        /// </summary>
        public const int ERR_PRESET_INSTALL_MASK_EXCEPTION = 17071;
        public const int ERR_PRESET_INSTALL_MASK_NOT_EXIST_USER = 17072;
        public const int ERR_PRESET_INSTALL_MASK_NOT_EXIST_CHAR = 17073;
        public const int ERR_PRESET_INSTALL_MASK_INPUT_DATA = 17074;
        public const int ERR_PRESET_INSTALL_MASK_OVERFLOW_PRESET_SLOT = 17075;
        public const int ERR_PRESET_INSTALL_MASK_NOT_EXIST_MASK = 17076;

        /// <summary>
        /// The install-skill window runs from 17091 to 17098. Missing passive and active table
        /// entries get separate numbers, 17097 and 17098.
        /// </summary>
        public const int ERR_PRESET_INSTALL_SKILL_EXCEPTION = 17091;
        public const int ERR_PRESET_INSTALL_SKILL_NOT_EXIST_USER = 17092;
        public const int ERR_PRESET_INSTALL_SKILL_NOT_EXIST_CHAR = 17093;
        public const int ERR_PRESET_INSTALL_SKILL_INPUT_DATA = 17094;
        public const int ERR_PRESET_INSTALL_SKILL_OVERFLOW_PRESET_SLOT = 17095;
        public const int ERR_PRESET_INSTALL_SKILL_NOT_EXIST_SKILL = 17096;
        public const int ERR_PRESET_INSTALL_SKILL_NOT_EXIST_PASSIVE_EXCEL = 17097;
        public const int ERR_PRESET_INSTALL_SKILL_NOT_EXIST_ACTIVE_EXCEL = 17098;
        #endregion
        //###############################################################################################################################
        #region friend : 18001 ~ 18999
        public const Int32 ERR_FRIEND_REQUEST_LINK_EXCEPTION = 18011;
        /// <summary>
        /// The friend-request window opens at 18011 and runs to 18023. 18019 is skipped: the
        /// suffix-2 user code sits at 18018 and the suffix-2 other-user code jumps to 18020.
        /// </summary>
        public const Int32 ERR_FRIEND_REQUEST_LINK_NOT_EXIST_USER = 18012;
        public const Int32 ERR_FRIEND_REQUEST_LINK_NOT_EXIST_REQUEST_USER = 18013;
        public const Int32 ERR_FRIEND_REQUEST_LINK_ALREADY_REQUEST_FRIEND = 18014;
        public const Int32 ERR_FRIEND_REQUEST_LINK_INPUT_DATA = 18015;
        public const Int32 ERR_FRIEND_REQUEST_LINK_ALREADY_FRIEND = 18016;
        public const Int32 ERR_FRIEND_REQUEST_LINK_ALREADY_REQUESTED_FRIEND = 18017;
        public const Int32 ERR_FRIEND_REQUEST_LINK_NOT_EXIST_USER2 = 18018;
        public const Int32 ERR_FRIEND_REQUEST_LINK_NOT_EXIST_OTHER_USER2 = 18020;
        public const Int32 ERR_FRIEND_REQUEST_LINK_NO_MY_PRESENT_INFO = 18021;
        public const Int32 ERR_FRIEND_REQUEST_LINK_NO_OTHER_PRESENT_INFO = 18022;
        /// <summary>
        /// The overflow reason at 18023 is the last of the request-link codes. 18024 to 18030 stay
        /// free before accept opens at 18031.
        /// </summary>
        public const Int32 ERR_FRIEND_REQUEST_LINK_OVERFLOW_REQUEST_LINK_COUNT = 18023;

        /// <summary>
        /// The accept window runs from 18031 to 18040, ten codes. Input data is at +4 (18035),
        /// after two request-user checks at 18033 and 18034.
        /// </summary>
        public const Int32 ERR_FRIEND_ACCEPT_LINK_EXCEPTION = 18031;
        public const Int32 ERR_FRIEND_ACCEPT_LINK_NOT_EXIST_USER = 18032;
        public const Int32 ERR_FRIEND_ACCEPT_LINK_NOT_EXIST_REQUEST_USER = 18033;
        public const Int32 ERR_FRIEND_ACCEPT_LINK_NOT_REQUEST_USER = 18034;
        public const Int32 ERR_FRIEND_ACCEPT_LINK_INPUTDATA = 18035;
        public const Int32 ERR_FRIEND_ACCEPT_LINK_NOT_REQUEST_FRIEND = 18036;
        public const Int32 ERR_FRIEND_ACCEPT_LINK_ALREADY_FRIEND = 18037;
        /// <summary>
        /// The two friend-limit reasons are separate: the caller's own limit at 18038 and the other
        /// side's at 18039. Recently-deleted follows at 18040.
        /// </summary>
        public const Int32 ERR_FRIEND_ACCEPT_LINK_MAX_FRIEND = 18038;
        public const Int32 ERR_FRIEND_ACCEPT_LINK_MAX_OTHER_FRIEND = 18039;
        public const Int32 ERR_FRIEND_ACCEPT_LINK_DEL_LATELY_FRIEND = 18040;

        /// <summary>
        /// The deny window runs from 18051 to 18054. Input data at +3 (18054) follows
        /// NOT_REQUEST_FRIEND at +2, so a +3 input code does not always mean a character check came
        /// before it.
        /// </summary>
        public const Int32 ERR_FRIEND_DENY_LINK_EXCEPTION = 18051;
        public const Int32 ERR_FRIEND_DENY_LINK_NOT_EXIST_USER = 18052;
        public const Int32 ERR_FRIEND_DENY_LINK_NOT_REQUEST_FRIEND = 18053;
        public const Int32 ERR_FRIEND_DENY_LINK_INPUTDATA = 18054;

        /// <summary>
        /// The link-list window runs from 18071 to 18074. A second exception code (suffix _2) at
        /// 18074 follows input data, so a caller that treats only the +0 code as an exception will
        /// miss 18074.
        /// </summary>
        public const Int32 ERR_FRIEND_GET_LINK_LIST_EXCEPTION = 18071;
        public const Int32 ERR_FRIEND_GET_LINK_LIST_NOT_EXIST_USER = 18072;
        public const Int32 ERR_FRIEND_GET_LINK_LIST_INPUTDATA = 18073;
        public const Int32 ERR_FRIEND_GET_LINK_LIST_EXCEPTION_2 = 18074;

        /// <summary>
        /// The give-gift window runs from 18091 to 18095. After input data at 18093 come the
        /// no-friend (18094) and already-sent (18095) reasons.
        /// </summary>
        public const Int32 ERR_FRIEND_GIVE_GIFT_EXCEPTION = 18091;
        public const Int32 ERR_FRIEND_GIVE_GIFT_NOT_EXIST_USER = 18092;
        public const Int32 ERR_FRIEND_GIVE_GIFT_INPUTDATA = 18093;
        public const Int32 ERR_FRIEND_GIVE_GIFT_NO_FRIEND = 18094;
        public const Int32 ERR_FRIEND_GIVE_GIFT_ALREADY_SEND = 18095;

        /// <summary>
        /// The delete window runs from 18111 to 18116. It has two friend-related reasons, NO_FRIEND
        /// at 18113 and NOT_EXIST_FRIEND at 18115, on either side of input data at 18114.
        /// </summary>
        public const Int32 ERR_FRIEND_DELETE_LINK_EXCEPTION = 18111;
        public const Int32 ERR_FRIEND_DELETE_LINK_NOT_EXIST_USER = 18112;
        public const Int32 ERR_FRIEND_DELETE_LINK_NO_FRIEND = 18113;
        public const Int32 ERR_FRIEND_DELETE_LINK_INPUTDATA = 18114;
        public const Int32 ERR_FRIEND_DELETE_LINK_NOT_EXIST_FRIEND = 18115;
        public const Int32 ERR_FRIEND_DELETE_LINK_OVERFLOW_DEL_LINK = 18116;

        /// <summary>
        /// The recommended-list window is four-slot, 18131 to 18134, one of the few friend windows
        /// with a character check.
        /// </summary>
        public const Int32 ERR_FRIEND_GET_RECOMMAND_LIST_EXCEPTION = 18131;
        public const Int32 ERR_FRIEND_GET_RECOMMAND_LIST_NOT_EXIST_USER = 18132;
        public const Int32 ERR_FRIEND_GET_RECOMMAND_LIST_NOT_EXIST_CHAR = 18133;
        public const Int32 ERR_FRIEND_GET_RECOMMAND_LIST_INPUTDATA = 18134;

        /// <summary>
        /// The search-user window uses three slots, 18151 to 18153.
        /// </summary>
        public const Int32 ERR_FRIEND_SEARCH_USER_EXCEPTION = 18151;
        public const Int32 ERR_FRIEND_SEARCH_USER_NOT_EXIST_USER = 18152;
        public const Int32 ERR_FRIEND_SEARCH_USER_INPUTDATA = 18153;

        /// <summary>
        /// The request-link-list window repeats the link-list layout, including a second exception
        /// at +3 (18174) after input data.
        /// </summary>
        public const Int32 ERR_FRIEND_GET_REQUEST_LINK_LIST_EXCEPTION = 18171;
        public const Int32 ERR_FRIEND_GET_REQUEST_LINK_LIST_NOT_EXIST_USER = 18172;
        public const Int32 ERR_FRIEND_GET_REQUEST_LINK_LIST_INPUTDATA = 18173;
        public const Int32 ERR_FRIEND_GET_REQUEST_LINK_LIST_EXCEPTION_2 = 18174;

        /// <summary>
        /// The notify-info window uses three slots, 18191 to 18193, the last friend window.
        /// </summary>
        public const Int32 ERR_FRIEND_GET_NOTIFY_INFO_EXCEPTION = 18191;
        public const Int32 ERR_FRIEND_GET_NOTIFY_INFO_NOT_EXIST_USER = 18192;
        public const Int32 ERR_FRIEND_GET_NOTIFY_INFO_INPUTDATA = 18193;

        #endregion
        //###############################################################################################################################
        #region friend SNS : 19001 ~ 19999
        public const Int32 ERR_SNS_HIVE_GET_INVITED_USER_LIST_EXCEPTION = 19011;
        /// <summary>
        /// The SNS region opens at 19011 with a three-slot window. Its windows step by twenty up to
        /// 19111.
        /// </summary>
        public const Int32 ERR_SNS_HIVE_GET_INVITED_USER_LIST_NOT_EXIST_USER = 19012;
        public const Int32 ERR_SNS_HIVE_GET_INVITED_USER_LIST_INPUTDATA = 19013;

        /// <summary>
        /// The invite window runs from 19031 to 19035. The already-invited (19034) and
        /// daily-overflow (19035) reasons are appended after input data.
        /// </summary>
        public const Int32 ERR_SNS_INVITE_USER_EXCEPTION = 19031;
        public const Int32 ERR_SNS_INVITE_USER_NOT_EXIST_USER = 19032;
        public const Int32 ERR_SNS_INVITE_USER_INPUTDATA = 19033;
        public const Int32 ERR_SNS_INVITE_USER_ALREADY_INVITE = 19034;
        public const Int32 ERR_SNS_INVITE_USER_OVERFLOW_DAILY_INVITE = 19035;

        /// <summary>
        /// The three login codes take 19051 to 19053, with no character check.
        /// </summary>
        public const Int32 ERR_SNS_FACEBOOK_LOGIN_EXCEPTION = 19051;
        public const Int32 ERR_SNS_FACEBOOK_LOGIN_NOT_EXIST_USER = 19052;
        public const Int32 ERR_SNS_FACEBOOK_LOGIN_INPUTDATA = 19053;

        /// <summary>
        /// The invite-info window uses three slots, 19071 to 19073.
        /// </summary>
        public const Int32 ERR_SNS_FACEBOOK_GET_INVITE_INFO_EXCEPTION = 19071;
        public const Int32 ERR_SNS_FACEBOOK_GET_INVITE_INFO_NOT_EXIST_USER = 19072;
        public const Int32 ERR_SNS_FACEBOOK_GET_INVITE_INFO_INPUTDATA = 19073;

        /// <summary>
        /// The notify-inviter window at 19091 uses three slots. The variant with suffix 2 gets its
        /// own window at 19111 rather than extending this one.
        /// </summary>
        public const Int32 ERR_SNS_FACEBOOK_NOTIFY_INVITER_EXCEPTION = 19091;
        public const Int32 ERR_SNS_FACEBOOK_NOTIFY_INVITER_NOT_EXIST_USER = 19092;
        public const Int32 ERR_SNS_FACEBOOK_NOTIFY_INVITER_INPUTDATA = 19093;

        /// <summary>
        /// The suffix-2 notify window runs from 19111 to 19114, adding a no-login reason at +3
        /// after input data.
        /// </summary>
        public const Int32 ERR_SNS_FACEBOOK_NOTIFY_INVITER_2_EXCEPTION = 19111;
        public const Int32 ERR_SNS_FACEBOOK_NOTIFY_INVITER_2_NOT_EXIST_USER = 19112;
        public const Int32 ERR_SNS_FACEBOOK_NOTIFY_INVITER_2_INPUTDATA = 19113;
        public const Int32 ERR_SNS_FACEBOOK_NOTIFY_INVITER_2_NO_LOGIN = 19114;
        #endregion
        //###############################################################################################################################
        #region searchMap : 20001 ~ 20999
        public const Int32 ERR_SEARCH_MAP_DISPATCH_EXCEPTION = 20011;
        /// <summary>
        /// The search-map region opens at 20011 with the dispatch window, which runs to 20025,
        /// fifteen codes. Its reasons after input data (20014) cover map, friend, money, inventory,
        /// stage and self checks in that order.
        /// </summary>
        public const Int32 ERR_SEARCH_MAP_DISPATCH_NOT_EXIST_USER = 20012;
        public const Int32 ERR_SEARCH_MAP_DISPATCH_NOT_EXIST_CHAR = 20013;
        public const Int32 ERR_SEARCH_MAP_DISPATCH_INPUTDATA = 20014;
        public const Int32 ERR_SEARCH_MAP_DISPATCH_NO_OPEN_MAP = 20015;
        public const Int32 ERR_SEARCH_MAP_DISPATCH_ALREADY_SEARCH = 20016;
        public const Int32 ERR_SEARCH_MAP_DISPATCH_NOT_FRIEND_USER = 20017;
        public const Int32 ERR_SEARCH_MAP_DISPATCH_NOT_SEARCH_FRIEND = 20018;
        public const Int32 ERR_SEARCH_MAP_DISPATCH_NO_MONEY = 20019;
        public const Int32 ERR_SEARCH_MAP_DISPATCH_OVER_FRIEND_USER = 20020;
        public const Int32 ERR_SEARCH_MAP_DISPATCH_NO_FRIEND_USER = 20021;
        public const Int32 ERR_SEARCH_MAP_DISPATCH_REST_FRIEND_USER = 20022;
        public const Int32 ERR_SEARCH_MAP_DISPATCH_FULL_INVEN = 20023;
        public const Int32 ERR_SEARCH_MAP_DISPATCH_NO_STAGE_CLEAR = 20024;
        public const Int32 ERR_SEARCH_MAP_DISPATCH_NO_SELF = 20025;
        /// <summary>
        /// View status follows dispatch with no blank line but still opens at the next window,
        /// 20031. Its second exception code (suffix _2) sits at 20035, after input data at 20034.
        /// </summary>
        public const Int32 ERR_SEARCH_MAP_VIEW_STATUS_EXCEPTION = 20031;
        public const Int32 ERR_SEARCH_MAP_VIEW_STATUS_NOT_EXIST_USER = 20032;
        public const Int32 ERR_SEARCH_MAP_VIEW_STATUS_NOT_EXIST_CHAR = 20033;
        public const Int32 ERR_SEARCH_MAP_VIEW_STATUS_INPUTDATA = 20034;
        public const Int32 ERR_SEARCH_MAP_VIEW_STATUS_EXCEPTION_2 = 20035;
        /// <summary>
        /// The complete-immediately window runs from 20051 to 20057. The missing-map, ruby and
        /// already-complete reasons take +4 to +6.
        /// </summary>
        public const Int32 ERR_SEARCH_MAP_COMPLETE_DISPATCH_IMMEDIATELY_EXCEPTION = 20051;
        public const Int32 ERR_SEARCH_MAP_COMPLETE_DISPATCH_IMMEDIATELY_NOT_EXIST_USER = 20052;
        public const Int32 ERR_SEARCH_MAP_COMPLETE_DISPATCH_IMMEDIATELY_NOT_EXIST_CHAR = 20053;
        public const Int32 ERR_SEARCH_MAP_COMPLETE_DISPATCH_IMMEDIATELY_INPUTDATA = 20054;
        public const Int32 ERR_SEARCH_MAP_COMPLETE_DISPATCH_IMMEDIATELY_NOT_EXIST_SEARCH_MAP = 20055;
        public const Int32 ERR_SEARCH_MAP_COMPLETE_DISPATCH_IMMEDIATELY_NOT_ENOUGH_RUBY = 20056;
        public const Int32 ERR_SEARCH_MAP_COMPLETE_DISPATCH_IMMEDIATELY_ALREADY_COMPLETE = 20057;
        /// <summary>
        /// The confirm-result window runs from 20071 to 20078, with the missing map, not-complete,
        /// missing searcher and full-inventory reasons after input data.
        /// </summary>
        public const Int32 ERR_SEARCH_MAP_CONFIRM_RESULT_EXCEPTION = 20071;
        public const Int32 ERR_SEARCH_MAP_CONFIRM_RESULT_NOT_EXIST_USER = 20072;
        public const Int32 ERR_SEARCH_MAP_CONFIRM_RESULT_NOT_EXIST_CHAR = 20073;
        public const Int32 ERR_SEARCH_MAP_CONFIRM_RESULT_INPUTDATA = 20074;
        public const Int32 ERR_SEARCH_MAP_CONFIRM_RESULT_NOT_EXIST_SEARCHMAP = 20075;
        public const Int32 ERR_SEARCH_MAP_CONFIRM_RESULT_NOT_COMPLETE = 20076;
        public const Int32 ERR_SEARCH_MAP_CONFIRM_RESULT_NOT_EXIST_SEARCHER = 20077;
        public const Int32 ERR_SEARCH_MAP_CONFIRM_RESULT_FULL_INVEN = 20078;


        /// <summary>
        /// The find-user-in-bar window runs from 20091 to 20095, with the no-friend reason at +4.
        /// </summary>
        public const Int32 ERR_SEARCH_MAP_FIND_USER_IN_BAR_EXCEPTION = 20091;
        public const Int32 ERR_SEARCH_MAP_FIND_USER_IN_BAR_NOT_EXIST_USER = 20092;
        public const Int32 ERR_SEARCH_MAP_FIND_USER_IN_BAR_NOT_EXIST_CHAR = 20093;
        public const Int32 ERR_SEARCH_MAP_FIND_USER_IN_BAR_INPUTDATA = 20094;
        public const Int32 ERR_SEARCH_MAP_FIND_USER_IN_BAR_NO_EXIST_FRIEND = 20095;
        /// <summary>
        /// The enable-map list takes 20111 to 20114 and the unable-friend list 20131 to 20134. Both
        /// are four-slot windows written back to back.
        /// </summary>
        public const Int32 ERR_SEARCH_MAP_GET_LIST_ENABLE_MAP_EXCEPTION = 20111;
        public const Int32 ERR_SEARCH_MAP_GET_LIST_ENABLE_MAP_NOT_EXIST_USER = 20112;
        public const Int32 ERR_SEARCH_MAP_GET_LIST_ENABLE_MAP_NOT_EXIST_CHAR = 20113;
        public const Int32 ERR_SEARCH_MAP_GET_LIST_ENABLE_MAP_INPUTDATA = 20114;
        /// <summary>
        /// 20131 opens the unable-friend window twenty above the enable-map window. Its codes
        /// mirror that window's four-slot layout.
        /// </summary>
        public const Int32 ERR_SEARCH_MAP_GET_LIST_UNABLE_FRIEND_EXCEPTION = 20131;
        public const Int32 ERR_SEARCH_MAP_GET_LIST_UNABLE_FRIEND_NOT_EXIST_USER = 20132;
        public const Int32 ERR_SEARCH_MAP_GET_LIST_UNABLE_FRIEND_NOT_EXIST_CHAR = 20133;
        public const Int32 ERR_SEARCH_MAP_GET_LIST_UNABLE_FRIEND_INPUTDATA = 20134;
        /// <summary>
        /// The exist-user-in-bar window is four-slot, 20151 to 20154.
        /// </summary>
        public const Int32 ERR_SEARCH_MAP_EXIST_USER_IN_BAR_EXCEPTION = 20151;
        public const Int32 ERR_SEARCH_MAP_EXIST_USER_IN_BAR_NOT_EXIST_USER = 20152;
        public const Int32 ERR_SEARCH_MAP_EXIST_USER_IN_BAR_NOT_EXIST_CHAR = 20153;
        public const Int32 ERR_SEARCH_MAP_EXIST_USER_IN_BAR_INPUTDATA = 20154;
        /// <summary>
        /// The wake-up window runs from 20171 to 20176. The missing rest-user and ruby reasons are
        /// appended after input data.
        /// </summary>
        public const Int32 ERR_SEARCH_MAP_WAKEUP_REST_USER_EXCEPTION = 20171;
        public const Int32 ERR_SEARCH_MAP_WAKEUP_REST_USER_NOT_EXIST_USER = 20172;
        public const Int32 ERR_SEARCH_MAP_WAKEUP_REST_USER_NOT_EXIST_CHAR = 20173;
        public const Int32 ERR_SEARCH_MAP_WAKEUP_REST_USER_INPUTDATA = 20174;
        public const Int32 ERR_SEARCH_MAP_WAKEUP_REST_USER_NOT_EXIST_RESTUSER = 20175;
        public const Int32 ERR_SEARCH_MAP_WAKEUP_REST_USER_NOT_ENOUGH_RUBY = 20176;
        #endregion
        //###############################################################################################################################
        #region corpsBattle : 21001 ~ 21999
        public const Int32 ERR_CORPS_BATTLE_GET_LIST_EXCEPTION = 21011;
        /// <summary>
        /// The corps-battle region opens at 21011. Its list window carries a second exception code
        /// (suffix _2) at 21015, after input data at 21014.
        /// </summary>
        public const Int32 ERR_CORPS_BATTLE_GET_LIST_NOT_EXIST_USER = 21012;
        public const Int32 ERR_CORPS_BATTLE_GET_LIST_NOT_EXIST_CHAR = 21013;
        public const Int32 ERR_CORPS_BATTLE_GET_LIST_INPUTDATA = 21014;
        public const Int32 ERR_CORPS_BATTLE_GET_LIST_EXCEPTION_2 = 21015;

        /// <summary>
        /// The start-game window runs from 21031 to 21042, twelve codes. It ends with the
        /// no-corps-info (21041) and no-stage-info (21042) lookups.
        /// </summary>
        public const Int32 ERR_CORPS_BATTLE_START_GAME_EXCEPTION = 21031;
        public const Int32 ERR_CORPS_BATTLE_START_GAME_NOT_EXIST_USER = 21032;
        public const Int32 ERR_CORPS_BATTLE_START_GAME_NOT_EXIST_CHAR = 21033;
        public const Int32 ERR_CORPS_BATTLE_START_GAME_INPUTDATA = 21034;
        public const Int32 ERR_CORPS_BATTLE_START_GAME_NOT_EXIST_CORP_BATTLE = 21035;
        public const Int32 ERR_CORPS_BATTLE_START_GAME_TIMEOUT = 21036;
        public const Int32 ERR_CORPS_BATTLE_START_GAME_NOT_ENOUGH_RUBY = 21037;
        public const Int32 ERR_CORPS_BATTLE_START_GAME_BOSS_BATTLE = 21038;
        public const Int32 ERR_CORPS_BATTLE_START_GAME_DO_NOT_ENTER = 21039;
        public const Int32 ERR_CORPS_BATTLE_START_GAME_NOT_ENOUGH_STAMINA = 21040;
        public const Int32 ERR_CORPS_BATTLE_START_GAME_NO_CORPS_INFO = 21041;
        public const Int32 ERR_CORPS_BATTLE_START_GAME_NO_STAGE_INFO = 21042;

        /// <summary>
        /// The end-game window runs from 21051 to 21059. Play-session mismatch is at 21057, between
        /// the corp-battle checks and the info lookups.
        /// </summary>
        public const Int32 ERR_CORPS_BATTLE_END_GAME_EXCEPTION = 21051;
        public const Int32 ERR_CORPS_BATTLE_END_GAME_NOT_EXIST_USER = 21052;
        public const Int32 ERR_CORPS_BATTLE_END_GAME_NOT_EXIST_CHAR = 21053;
        public const Int32 ERR_CORPS_BATTLE_END_GAME_INPUTDATA = 21054;
        public const Int32 ERR_CORPS_BATTLE_END_GAME_NOT_START_CORP_BATTLE = 21055;
        public const Int32 ERR_CORPS_BATTLE_END_GAME_NOT_EXIST_CORP_BATTLE = 21056;
        public const Int32 ERR_CORPS_BATTLE_END_GAME_NOT_MATCH_PLAY_SESSION = 21057;
        public const Int32 ERR_CORPS_BATTLE_END_GAME_NO_CORPS_INFO = 21058;
        public const Int32 ERR_CORPS_BATTLE_END_GAME_NO_STAGE_INFO = 21059;

        /// <summary>
        /// The reward window runs from 21071 to 21080. The last code drops GAME from its name
        /// (REWARD_FULL_INVEN) but is +9 in the same window.
        /// </summary>
        public const Int32 ERR_CORPS_BATTLE_REWARD_GAME_EXCEPTION = 21071;
        public const Int32 ERR_CORPS_BATTLE_REWARD_GAME_NOT_EXIST_USER = 21072;
        public const Int32 ERR_CORPS_BATTLE_REWARD_GAME_NOT_EXIST_CHAR = 21073;
        public const Int32 ERR_CORPS_BATTLE_REWARD_GAME_INPUTDATA = 21074;
        public const Int32 ERR_CORPS_BATTLE_REWARD_GAME_NOT_EXIST_CORP_BATTLE = 21075;
        public const Int32 ERR_CORPS_BATTLE_REWARD_GAME_NOT_JOIN_CORP_BATTLE = 21076;
        public const Int32 ERR_CORPS_BATTLE_REWARD_GAME_NOT_EXIST_POCKETINFO = 21077;
        public const Int32 ERR_CORPS_BATTLE_REWARD_GAME_ALREADY_TAKE_REWARD = 21078;
        public const Int32 ERR_CORPS_BATTLE_REWARD_GAME_NO_BOSS_BATTLE = 21079;
        public const Int32 ERR_CORPS_BATTLE_REWARD_FULL_INVEN = 21080;

        /// <summary>
        /// The boss-start window runs from 21091 to 21105, fifteen codes. Its last four codes also
        /// drop GAME from their names (START_BOSS_...), yet they take 21102 to 21105 inside this
        /// window, not a new one.
        /// </summary>
        public const Int32 ERR_CORPS_BATTLE_START_BOSS_GAME_EXCEPTION = 21091;
        public const Int32 ERR_CORPS_BATTLE_START_BOSS_GAME_NOT_EXIST_USER = 21092;
        public const Int32 ERR_CORPS_BATTLE_START_BOSS_GAME_NOT_EXIST_CHAR = 21093;
        public const Int32 ERR_CORPS_BATTLE_START_BOSS_GAME_INPUTDATA = 21094;
        public const Int32 ERR_CORPS_BATTLE_START_BOSS_GAME_NOT_EXIST_CORP_BATTLE = 21095;
        public const Int32 ERR_CORPS_BATTLE_START_BOSS_GAME_NOT_JOIN_CORP_BATTLE = 21096;
        public const Int32 ERR_CORPS_BATTLE_START_BOSS_GAME_NOT_ENOUGH_RUBY = 21097;
        public const Int32 ERR_CORPS_BATTLE_START_BOSS_GAME_TIMEOUT = 21098;
        public const Int32 ERR_CORPS_BATTLE_START_BOSS_GAME_REMAIN_NPC = 21099;
        public const Int32 ERR_CORPS_BATTLE_START_BOSS_GAME_NO_REWARD = 21100;
        public const Int32 ERR_CORPS_BATTLE_START_BOSS_GAME_FULL_INVEN = 21101;
        /// <summary>
        /// The table-data, stage, stage-drop and stamina reasons take 21102 to 21105. 21106 to
        /// 21110 remain before boss-end opens at 21111.
        /// </summary>
        public const Int32 ERR_CORPS_BATTLE_START_BOSS_NOT_EXIST_EXCEL = 21102;
        public const Int32 ERR_CORPS_BATTLE_START_BOSS_NOT_EXIST_STAGE_EXCEL = 21103;
        public const Int32 ERR_CORPS_BATTLE_START_BOSS_NOT_EXIST_STAGEDROP_INFO = 21104;
        public const Int32 ERR_CORPS_BATTLE_START_BOSS_NOT_ENOUGH_STAMINA = 21105;

        /// <summary>
        /// The boss-end window runs from 21111 to 21120. It checks the session key at 21118 and
        /// pocket info at 21119, and ends with missing stage at 21120.
        /// </summary>
        public const Int32 ERR_CORPS_BATTLE_END_BOSS_GAME_EXCEPTION = 21111;
        public const Int32 ERR_CORPS_BATTLE_END_BOSS_GAME_NOT_EXIST_USER = 21112;
        public const Int32 ERR_CORPS_BATTLE_END_BOSS_GAME_NOT_EXIST_CHAR = 21113;
        public const Int32 ERR_CORPS_BATTLE_END_BOSS_GAME_INPUTDATA = 21114;
        public const Int32 ERR_CORPS_BATTLE_END_BOSS_GAME_NO_START_BATTLE = 21115;
        public const Int32 ERR_CORPS_BATTLE_END_BOSS_GAME_NOT_EXIST_CORP_BATTLE = 21116;
        public const Int32 ERR_CORPS_BATTLE_END_BOSS_GAME_NOT_EXIST_EXCEL_CORP_BATTLE = 21117;
        public const Int32 ERR_CORPS_BATTLE_END_BOSS_GAME_NO_MATCH_SESSION_KEY = 21118;
        public const Int32 ERR_CORPS_BATTLE_END_BOSS_GAME_NOT_EXIST_POCKETINFO = 21119;
        public const Int32 ERR_CORPS_BATTLE_END_BOSS_GAME_NOT_EXIST_STAGE = 21120;

        /// <summary>
        /// The join-user-list window runs from 21131 to 21135, with missing corps at +4.
        /// </summary>
        public const Int32 ERR_CORPS_BATTLE_GET_JOIN_USER_LIST_EXCEPTION = 21131;
        public const Int32 ERR_CORPS_BATTLE_GET_JOIN_USER_LIST_NOT_EXIST_USER = 21132;
        public const Int32 ERR_CORPS_BATTLE_GET_JOIN_USER_LIST_NOT_EXIST_CHAR = 21133;
        public const Int32 ERR_CORPS_BATTLE_GET_JOIN_USER_LIST_INPUTDATA = 21134;
        public const Int32 ERR_CORPS_BATTLE_GET_JOIN_USER_LIST_NOT_EXIST_CORPS = 21135;

        /// <summary>
        /// The open window runs from 21151 to 21159. The rank, battle, ticket, already-open and
        /// level reasons follow input data at 21154.
        /// </summary>
        public const Int32 ERR_CORPS_BATTLE_OPEN_EXCEPTION = 21151;
        public const Int32 ERR_CORPS_BATTLE_OPEN_NOT_EXIST_USER = 21152;
        public const Int32 ERR_CORPS_BATTLE_OPEN_NOT_EXIST_CHAR = 21153;
        public const Int32 ERR_CORPS_BATTLE_OPEN_INPUTDATA = 21154;
        public const Int32 ERR_CORPS_BATTLE_OPEN_NO_FIND_RANK = 21155;
        public const Int32 ERR_CORPS_BATTLE_OPEN_NO_CORPS_BATTLE = 21156;
        public const Int32 ERR_CORPS_BATTLE_OPEN_NOT_ENOUGH_TICKET = 21157;
        public const Int32 ERR_CORPS_BATTLE_OPEN_ALREADY_OPEN = 21158;
        public const Int32 ERR_CORPS_BATTLE_OPEN_NOT_ENOUGH_LEVEL = 21159;
        #endregion
        //###############################################################################################################################
        #region chestBox : 22001 ~ 22999
        public const Int32 ERR_CHESTBOX_VIEW_STATUS_INFO_EXCEPTION = 22011;
        /// <summary>
        /// The chest-box region opens at 22011 with a four-slot view-status window.
        /// </summary>
        public const Int32 ERR_CHESTBOX_VIEW_STATUS_INFO_NOT_EXIST_USER = 22012;
        public const Int32 ERR_CHESTBOX_VIEW_STATUS_INFO_NOT_EXIST_CHAR = 22013;
        public const Int32 ERR_CHESTBOX_VIEW_STATUS_INFO_INPUTDATA = 22014;

        /// <summary>
        /// The assign window runs from 22031 to 22038, with the item-id, slot, overflow and no-item
        /// reasons at +4 to +7.
        /// </summary>
        public const Int32 ERR_CHESTBOX_ASSIGN_EXCEPTION = 22031;
        public const Int32 ERR_CHESTBOX_ASSIGN_NOT_EXIST_USER = 22032;
        public const Int32 ERR_CHESTBOX_ASSIGN_NOT_EXIST_CHAR = 22033;
        public const Int32 ERR_CHESTBOX_ASSIGN_INPUTDATA = 22034;
        public const Int32 ERR_CHESTBOX_ASSIGN_NOT_EXIST_CHESTITEM_ID = 22035;
        public const Int32 ERR_CHESTBOX_ASSIGN_ALREADY_ASSIGN_SLOT = 22036;
        public const Int32 ERR_CHESTBOX_ASSIGN_OVERFLOW = 22037;
        public const Int32 ERR_CHESTBOX_ASSIGN_NO_CHESTITEM = 22038;

        /// <summary>
        /// The open window runs from 22051 to 22058. The timer-not-complete reason at 22055 comes
        /// before the missing-assignment reason at 22056.
        /// </summary>
        public const Int32 ERR_CHESTBOX_OPEN_EXCEPTION = 22051;
        public const Int32 ERR_CHESTBOX_OPEN_NOT_EXIST_USER = 22052;
        public const Int32 ERR_CHESTBOX_OPEN_NOT_EXIST_CHAR = 22053;
        public const Int32 ERR_CHESTBOX_OPEN_INPUTDATA = 22054;
        public const Int32 ERR_CHESTBOX_OPEN_NOT_COMPLETE_TIME = 22055;
        public const Int32 ERR_CHESTBOX_OPEN_NOT_EXIST_ASSIGN = 22056;
        public const Int32 ERR_CHESTBOX_OPEN_NOT_EXIST_POCKETINFO = 22057;
        public const Int32 ERR_CHESTBOX_OPEN_FULL_INVEN = 22058;

        /// <summary>
        /// The complete-immediately window runs from 22071 to 22077. Already-complete (22075)
        /// precedes the missing-assignment and ruby reasons.
        /// </summary>
        public const Int32 ERR_CHESTBOX_COMPLETE_IMMEDIATELY_EXCEPTION = 22071;
        public const Int32 ERR_CHESTBOX_COMPLETE_IMMEDIATELY_NOT_EXIST_USER = 22072;
        public const Int32 ERR_CHESTBOX_COMPLETE_IMMEDIATELY_NOT_EXIST_CHAR = 22073;
        public const Int32 ERR_CHESTBOX_COMPLETE_IMMEDIATELY_INPUTDATA = 22074;
        public const Int32 ERR_CHESTBOX_COMPLETE_IMMEDIATELY_ALREADY_COMPLETE_TIME = 22075;
        public const Int32 ERR_CHESTBOX_COMPLETE_IMMEDIATELY_NOT_EXIST_ASSIGN = 22076;
        public const Int32 ERR_CHESTBOX_COMPLETE_IMMEDIATELY_NOT_ENOUGH_RUBY = 22077;
        #endregion
        //###############################################################################################################################
        #region wanderShop : 23001 ~ 23999
        public const Int32 ERR_WANDER_SHOP_VIEW_STATUS_INFO_EXCEPTION = 23011;
        /// <summary>
        /// The wander-shop region opens at 23011. Its view-status window adds a missing-shop reason
        /// at +4 (23015).
        /// </summary>
        public const Int32 ERR_WANDER_SHOP_VIEW_STATUS_INFO_NOT_EXIST_USER = 23012;
        public const Int32 ERR_WANDER_SHOP_VIEW_STATUS_INFO_NOT_EXIST_CHAR = 23013;
        public const Int32 ERR_WANDER_SHOP_VIEW_STATUS_INFO_INPUTDATA = 23014;
        public const Int32 ERR_WANDER_SHOP_VIEW_STATUS_INFO_NOT_EXIST_SHOP = 23015;

        /// <summary>
        /// The refresh window runs from 23031 to 23037. Ruby (23035) comes before missing shop
        /// (23036), and the refresh-count limit closes at 23037.
        /// </summary>
        public const Int32 ERR_WANDER_SHOP_REFRESH_ITEM_LIST_EXCEPTION = 23031;
        public const Int32 ERR_WANDER_SHOP_REFRESH_ITEM_LIST_NOT_EXIST_USER = 23032;
        public const Int32 ERR_WANDER_SHOP_REFRESH_ITEM_LIST_NOT_EXIST_CHAR = 23033;
        public const Int32 ERR_WANDER_SHOP_REFRESH_ITEM_LIST_INPUTDATA = 23034;
        public const Int32 ERR_WANDER_SHOP_REFRESH_ITEM_LIST_NOT_ENOUGH_RUBY = 23035;
        public const Int32 ERR_WANDER_SHOP_REFRESH_ITEM_LIST_NOT_EXIST_SHOP = 23036;
        public const Int32 ERR_WANDER_SHOP_REFRESH_ITEM_LIST_MANY_REFRESH = 23037;
        /// <summary>
        /// The buy window follows with no blank line but still opens at its own window, 23051, and
        /// runs to 23059 with sold-out, slot, money, shop and inventory reasons.
        /// </summary>
        public const Int32 ERR_WANDER_SHOP_BUY_ITEM_EXCEPTION = 23051;
        public const Int32 ERR_WANDER_SHOP_BUY_ITEM_NOT_EXIST_USER = 23052;
        public const Int32 ERR_WANDER_SHOP_BUY_ITEM_NOT_EXIST_CHAR = 23053;
        public const Int32 ERR_WANDER_SHOP_BUY_ITEM_INPUTDATA = 23054;
        public const Int32 ERR_WANDER_SHOP_BUY_ITEM_SOLD_OUT = 23055;
        public const Int32 ERR_WANDER_SHOP_BUY_ITEM_OVER_SLOT = 23056;
        public const Int32 ERR_WANDER_SHOP_BUY_ITEM_NOT_ENOUGH_MONEY = 23057;
        public const Int32 ERR_WANDER_SHOP_BUY_ITEM_NOT_EXIST_SHOP = 23058;
        public const Int32 ERR_WANDER_SHOP_BUY_ITEM_FULL_INVEN = 23059;
        #endregion
        //###############################################################################################################################
        #region mine : 24001 ~ 24999
        public const Int32 ERR_MINE_GET_LIST_EXCEPTION = 24011;
        /// <summary>
        /// The mine region opens at 24011 with a four-slot list window.
        /// </summary>
        public const Int32 ERR_MINE_GET_LIST_NOT_EXIST_USER = 24012;
        public const Int32 ERR_MINE_GET_LIST_NOT_EXIST_CHAR = 24013;
        public const Int32 ERR_MINE_GET_LIST_INPUTDATA = 24014;

        /// <summary>
        /// The dig-start window runs from 24031 to 24042, twelve codes. Its friend-related reasons
        /// (no friend, working, resting, not allocated, missing friend user) are spread across
        /// 24037 to 24042, with missing mine between them at 24040.
        /// </summary>
        public const Int32 ERR_MINE_DIG_START_EXCEPTION = 24031;
        public const Int32 ERR_MINE_DIG_START_NOT_EXIST_USER = 24032;
        public const Int32 ERR_MINE_DIG_START_NOT_EXIST_CHAR = 24033;
        public const Int32 ERR_MINE_DIG_START_INPUTDATA = 24034;
        public const Int32 ERR_MINE_DIG_START_NOT_EMPTY_MINE = 24035;
        public const Int32 ERR_MINE_DIG_START_ALREADY_DIG = 24036;
        public const Int32 ERR_MINE_DIG_START_NO_FRIEND = 24037;
        public const Int32 ERR_MINE_DIG_START_WORKING_FRIEND = 24038;
        public const Int32 ERR_MINE_DIG_START_REST_FRIEND = 24039;
        public const Int32 ERR_MINE_DIG_START_NOT_EXIST_MINE = 24040;
        public const Int32 ERR_MINE_DIG_START_NO_ALLOC_FRIEND = 24041;
        public const Int32 ERR_MINE_DIG_START_NOT_EXIST_FRIEND_USER = 24042;

        /// <summary>
        /// The dig-end window runs from 24051 to 24058. The not-finished (24056) and not-started
        /// (24057) reasons are distinct, so a caller can tell an early end from one with no start.
        /// </summary>
        public const Int32 ERR_MINE_DIG_END_EXCEPTION = 24051;
        public const Int32 ERR_MINE_DIG_END_NOT_EXIST_USER = 24052;
        public const Int32 ERR_MINE_DIG_END_NOT_EXIST_CHAR = 24053;
        public const Int32 ERR_MINE_DIG_END_INPUTDATA = 24054;
        public const Int32 ERR_MINE_DIG_END_NOT_EXIST_MINE = 24055;
        public const Int32 ERR_MINE_DIG_END_NOT_FINISH_DIG = 24056;
        public const Int32 ERR_MINE_DIG_END_NOT_START_DIG = 24057;
        public const Int32 ERR_MINE_DIG_END_FULL_INVEN = 24058;

        /// <summary>
        /// The view-status window runs from 24071 to 24077. The two missing-mine codes are separate
        /// numbers: 24075, and 24077 with suffix 2.
        /// </summary>
        public const Int32 ERR_MINE_VIEW_STATUS_INFO_EXCEPTION = 24071;
        public const Int32 ERR_MINE_VIEW_STATUS_INFO_NOT_EXIST_USER = 24072;
        public const Int32 ERR_MINE_VIEW_STATUS_INFO_NOT_EXIST_CHAR = 24073;
        public const Int32 ERR_MINE_VIEW_STATUS_INFO_INPUTDATA = 24074;
        public const Int32 ERR_MINE_VIEW_STATUS_INFO_NOT_EXIST_MINE = 24075;
        public const Int32 ERR_MINE_VIEW_STATUS_INFO_NOT_EXIST_OTHER_USER = 24076;
        public const Int32 ERR_MINE_VIEW_STATUS_INFO_NOT_EXIST_MINE2 = 24077;

        /// <summary>
        /// The plunder-list window runs from 24091 to 24097, with two not-plunder codes at 24096
        /// and 24097 (suffix 2).
        /// </summary>
        public const Int32 ERR_MINE_GET_PLUNDER_LIST_EXCEPTION = 24091;
        public const Int32 ERR_MINE_GET_PLUNDER_LIST_NOT_EXIST_USER = 24092;
        public const Int32 ERR_MINE_GET_PLUNDER_LIST_NOT_EXIST_CHAR = 24093;
        public const Int32 ERR_MINE_GET_PLUNDER_LIST_INPUTDATA = 24094;
        public const Int32 ERR_MINE_GET_PLUNDER_LIST_NOT_EXIST_MINE = 24095;
        public const Int32 ERR_MINE_GET_PLUNDER_LIST_NOT_PLUNDER_MINE = 24096;
        public const Int32 ERR_MINE_GET_PLUNDER_LIST_NOT_PLUNDER_MINE2 = 24097;

        /// <summary>
        /// The plunder-start window runs from 24111 to 24120, ten codes. The second missing-mine
        /// code (suffix 2) is last at 24120.
        /// </summary>
        public const Int32 ERR_MINE_PLUNDER_START_EXCEPTION = 24111;
        public const Int32 ERR_MINE_PLUNDER_START_NOT_EXIST_USER = 24112;
        public const Int32 ERR_MINE_PLUNDER_START_NOT_EXIST_CHAR = 24113;
        public const Int32 ERR_MINE_PLUNDER_START_INPUTDATA = 24114;
        public const Int32 ERR_MINE_PLUNDER_START_NOT_EXIST_MINE = 24115;
        public const Int32 ERR_MINE_PLUNDER_START_JUST_DIG_START = 24116;
        public const Int32 ERR_MINE_PLUNDER_START_NO_PLUNDER = 24117;
        public const Int32 ERR_MINE_PLUNDER_START_PLUNDERING = 24118;
        public const Int32 ERR_MINE_PLUNDER_START_NO_DEFENSE_USER = 24119;
        public const Int32 ERR_MINE_PLUNDER_START_NOT_EXIST_MINE2 = 24120;

        /// <summary>
        /// The plunder-end window runs from 24131 to 24136. Its wrong-session-key reason (24135)
        /// comes before missing mine (24136).
        /// </summary>
        public const Int32 ERR_MINE_PLUNDER_END_EXCEPTION = 24131;
        public const Int32 ERR_MINE_PLUNDER_END_NOT_EXIST_USER = 24132;
        public const Int32 ERR_MINE_PLUNDER_END_NOT_EXIST_CHAR = 24133;
        public const Int32 ERR_MINE_PLUNDER_END_INPUTDATA = 24134;
        public const Int32 ERR_MINE_PLUNDER_END_WRONG_SESSION_KEY = 24135;
        public const Int32 ERR_MINE_PLUNDER_END_NOT_EXIST_MINE = 24136;
        #endregion
        //###############################################################################################################################
        #region PVP : 26001 ~ 26999
        public const Int32 ERR_PVP_GET_SEASON_RANKING_EXCEPTION = 26011;
        /// <summary>
        /// The PVP region is numbered 26001 ~ 26999, so no 25xxx codes appear between mine and PVP.
        /// The season-ranking window runs from 26011 to 26017, with a second exception code (suffix
        /// _2) last at 26017.
        /// </summary>
        public const Int32 ERR_PVP_GET_SEASON_RANKING_NOT_EXIST_USER = 26012;
        public const Int32 ERR_PVP_GET_SEASON_RANKING_NOT_EXIST_CHAR = 26013;
        public const Int32 ERR_PVP_GET_SEASON_RANKING_INPUTDATA = 26014;
        public const Int32 ERR_PVP_GET_SEASON_RANKING_NO_JOIN_GROUP = 26015;
        public const Int32 ERR_PVP_GET_SEASON_RANKING_NO_PRESENT_CHAR = 26016;
        public const Int32 ERR_PVP_GET_SEASON_RANKING_EXCEPTION_2 = 26017;

        /// <summary>
        /// The friend-ranking window runs from 26031 to 26037. Like the season window it ends with
        /// a second exception code at 26037, after the ranking and character reasons.
        /// </summary>
        public const Int32 ERR_PVP_GET_FRIEND_RANKING_EXCEPTION = 26031;
        public const Int32 ERR_PVP_GET_FRIEND_RANKING_NOT_EXIST_USER = 26032;
        public const Int32 ERR_PVP_GET_FRIEND_RANKING_NOT_EXIST_CHAR = 26033;
        public const Int32 ERR_PVP_GET_FRIEND_RANKING_INPUTDATA = 26034;
        public const Int32 ERR_PVP_GET_FRIEND_RANKING_NO_PVP_RANKING = 26035;
        public const Int32 ERR_PVP_GET_FRIEND_RANKING_NO_PRESENT_CHAR = 26036;
        public const Int32 ERR_PVP_GET_FRIEND_RANKING_EXCEPTION_2 = 26037;

        /// <summary>
        /// The start-battle window runs from 26051 to 26057, with three matching-related reasons at
        /// +4 to +6.
        /// </summary>
        public const Int32 ERR_PVP_START_BATTLE_EXCEPTION = 26051;
        public const Int32 ERR_PVP_START_BATTLE_NOT_EXIST_USER = 26052;
        public const Int32 ERR_PVP_START_BATTLE_NOT_EXIST_CHAR = 26053;
        public const Int32 ERR_PVP_START_BATTLE_INPUTDATA = 26054;
        public const Int32 ERR_PVP_START_BATTLE_NOT_SEARCH_MATCHING_USER = 26055;
        public const Int32 ERR_PVP_START_BATTLE_NOT_EXIST_SEARCH_USER_INFO = 26056;
        public const Int32 ERR_PVP_START_BATTLE_NO_REMATCH_PVP_USER = 26057;

        /// <summary>
        /// The end-battle window runs from 26071 to 26076. It ends with a not-started reason at
        /// 26075 and a fast-end reason at 26076.
        /// </summary>
        public const Int32 ERR_PVP_END_BATTLE_EXCEPTION = 26071;
        public const Int32 ERR_PVP_END_BATTLE_NOT_EXIST_USER = 26072;
        public const Int32 ERR_PVP_END_BATTLE_NOT_EXIST_CHAR = 26073;
        public const Int32 ERR_PVP_END_BATTLE_INPUTDATA = 26074;
        public const Int32 ERR_PVP_END_BATTLE_NO_START_PVP = 26075;
        public const Int32 ERR_PVP_END_BATTLE_FAST_END = 26076;

        /// <summary>
        /// The confirm-reward window runs from 26091 to 26096, with the ranking and character
        /// reasons after input data.
        /// </summary>
        public const Int32 ERR_PVP_CONFIRM_REWARD_EXCEPTION = 26091;
        public const Int32 ERR_PVP_CONFIRM_REWARD_NOT_EXIST_USER = 26092;
        public const Int32 ERR_PVP_CONFIRM_REWARD_NOT_EXIST_CHAR = 26093;
        public const Int32 ERR_PVP_CONFIRM_REWARD_INPUTDATA = 26094;
        public const Int32 ERR_PVP_CONFIRM_REWARD_NO_PVP_RANKING = 26095;
        public const Int32 ERR_PVP_CONFIRM_REWARD_NO_PRESENT_CHAR = 26096;

        /// <summary>
        /// The browsing window runs from 26111 to 26120, ten codes. Two ticket codes exist as
        /// separate numbers: 26115 inside the BROWSING_USER names and 26117 under the shorter
        /// BROWSING_ name.
        /// </summary>
        public const Int32 ERR_PVP_BROWSING_USER_EXCEPTION = 26111;
        public const Int32 ERR_PVP_BROWSING_USER_NOT_EXIST_USER = 26112;
        public const Int32 ERR_PVP_BROWSING_USER_NOT_EXIST_CHAR = 26113;
        public const Int32 ERR_PVP_BROWSING_USER_INPUTDATA = 26114;
        public const Int32 ERR_PVP_BROWSING_USER_NO_TICKET = 26115;
        public const Int32 ERR_PVP_BROWSING_USER_NO_RANKING_GROUP = 26116;
        public const Int32 ERR_PVP_BROWSING_NO_TICKET = 26117;
        public const Int32 ERR_PVP_BROWSING_USER_NO_BROWSING_USER = 26118;
        public const Int32 ERR_PVP_BROWSING_USER_NO_PRESENT_CHAR = 26119;
        public const Int32 ERR_PVP_BROWSING_USER_NO_STAGE_CLEAR = 26120;

        /// <summary>
        /// The rebrowsing window runs from 26131 to 26139. Its ruby reason (26136) takes the place
        /// of browsing's ticket reason.
        /// </summary>
        public const Int32 ERR_PVP_REBROWSING_USER_EXCEPTION = 26131;
        public const Int32 ERR_PVP_REBROWSING_USER_NOT_EXIST_USER = 26132;
        public const Int32 ERR_PVP_REBROWSING_USER_NOT_EXIST_CHAR = 26133;
        public const Int32 ERR_PVP_REBROWSING_USER_INPUTDATA = 26134;
        public const Int32 ERR_PVP_REBROWSING_USER_PVP_NO_BROWSING = 26135;
        public const Int32 ERR_PVP_REBROWSING_USER_PVP_NO_RUBY = 26136;
        public const Int32 ERR_PVP_REBROWSING_USER_NO_RANKING_GROUP = 26137;
        public const Int32 ERR_PVP_REBROWSING_USER_NO_BROWSING_USER = 26138;
        public const Int32 ERR_PVP_REBROWSING_USER_NO_PRESENT_CHAR = 26139;

        /// <summary>
        /// The user-info window runs from 26151 to 26157. Two not-joined codes are kept apart as
        /// 26155 and 26156 (suffix 2).
        /// </summary>
        public const Int32 ERR_PVP_GET_USERINFO_EXCEPTION = 26151;
        public const Int32 ERR_PVP_GET_USERINFO_NOT_EXIST_USER = 26152;
        public const Int32 ERR_PVP_GET_USERINFO_NOT_EXIST_CHAR = 26153;
        public const Int32 ERR_PVP_GET_USERINFO_INPUTDATA = 26154;
        public const Int32 ERR_PVP_GET_USERINFO_NOT_JOIN_GROUP = 26155;
        public const Int32 ERR_PVP_GET_USERINFO_NOT_JOIN_GROUP2 = 26156;
        public const Int32 ERR_PVP_GET_USERINFO_NO_PRESENT_CHAR = 26157;

        /// <summary>
        /// The reset-ticket window runs from 26171 to 26177: money, existing-ticket and reset-count
        /// reasons after input data.
        /// </summary>
        public const Int32 ERR_PVP_RESET_TICKET_EXCEPTION = 26171;
        public const Int32 ERR_PVP_RESET_TICKET_NOT_EXIST_USER = 26172;
        public const Int32 ERR_PVP_RESET_TICKET_NOT_EXIST_CHAR = 26173;
        public const Int32 ERR_PVP_RESET_TICKET_INPUTDATA = 26174;
        public const Int32 ERR_PVP_RESET_TICKET_NO_MONEY = 26175;
        public const Int32 ERR_PVP_RESET_TICKET_EXIST_PVP_TICKET = 26176;
        public const Int32 ERR_PVP_RESET_TICKET_NO_RESET_COUNT = 26177;

        /// <summary>
        /// The change-group window runs from 26191 to 26198, ending with the no-character reason at
        /// 26198.
        /// </summary>
        public const Int32 ERR_PVP_CHANGE_GROUP_EXCEPTION = 26191;
        public const Int32 ERR_PVP_CHANGE_GROUP_NOT_EXIST_USER = 26192;
        public const Int32 ERR_PVP_CHANGE_GROUP_NOT_EXIST_CHAR = 26193;
        public const Int32 ERR_PVP_CHANGE_GROUP_INPUTDATA = 26194;
        public const Int32 ERR_PVP_CHANGE_GROUP_NO_MONEY = 26195;
        public const Int32 ERR_PVP_CHANGE_GROUP_NO_RANKING_INFO = 26196;
        public const Int32 ERR_PVP_CHANGE_GROUP_NO_PVP_GROUP = 26197;
        public const Int32 ERR_PVP_CHANGE_GROUP_NO_PRESENT_CHAR = 26198;

        /// <summary>
        /// The notify-reward window runs from 26211 to 26214. With no character check, input data
        /// sits at +2 and the no-login reason at +3.
        /// </summary>
        public const Int32 ERR_PVP_NOTIFY_REWARD_EXCEPTION = 26211;
        public const Int32 ERR_PVP_NOTIFY_REWARD_NOT_EXIST_USER = 26212;
        public const Int32 ERR_PVP_NOTIFY_REWARD_INPUTDATA = 26213;
        public const Int32 ERR_PVP_NOTIFY_REWARD_NO_LOGIN = 26214;

        /// <summary>
        /// The join-reward window runs from 26231 to 26236. Already-taken, join-count and
        /// arena-info reasons follow input data at 26233.
        /// </summary>
        public const Int32 ERR_PVP_JOIN_REWARD_EXCEPTION = 26231;
        public const Int32 ERR_PVP_JOIN_REWARD_NOT_EXIST_USER = 26232;
        public const Int32 ERR_PVP_JOIN_REWARD_INPUTDATA = 26233;
        public const Int32 ERR_PVP_JOIN_REWARD_ALREADY_TAKE = 26234;
        public const Int32 ERR_PVP_JOIN_REWARD_NOT_ENOUGH_JOIN_COUNT = 26235;
        public const Int32 ERR_PVP_JOIN_REWARD_NOT_EXIST_ARENA_INFO = 26236;
        #endregion
        //###############################################################################################################################
        #region post : 27001 ~ 27999
        public const Int32 ERR_POST_GET_NO_READ_INFO_EXCEPTION = 27011;
        /// <summary>
        /// In the post region the +3 slot 27013 is left unassigned, so input data sits at 27014
        /// even without a character check. Most post windows below skip their +3 slot the same way.
        /// </summary>
        public const Int32 ERR_POST_GET_NO_READ_INFO_NOT_EXIST_USER = 27012;
        public const Int32 ERR_POST_GET_NO_READ_INFO_INPUTDATA = 27014;

        /// <summary>
        /// The system-list window takes 27031, 27032, 27034 and 27035, skipping 27033. The
        /// unknown-type reason is at +4.
        /// </summary>
        public const Int32 ERR_POST_GET_LIST_SYSTEM_EXCEPTION = 27031;
        public const Int32 ERR_POST_GET_LIST_SYSTEM_NOT_EXIST_USER = 27032;
        public const Int32 ERR_POST_GET_LIST_SYSTEM_INPUTDATA = 27034;
        public const Int32 ERR_POST_GET_LIST_SYSTEM_UNKNOWN_TYPE = 27035;

        /// <summary>
        /// The user-list window repeats the system-list numbering twenty higher, 27051 to 27055
        /// without 27053.
        /// </summary>
        public const Int32 ERR_POST_GET_LIST_USER_EXCEPTION = 27051;
        public const Int32 ERR_POST_GET_LIST_USER_NOT_EXIST_USER = 27052;
        public const Int32 ERR_POST_GET_LIST_USER_INPUTDATA = 27054;
        public const Int32 ERR_POST_GET_LIST_USER_UNKNOWN_TYPE = 27055;

        /// <summary>
        /// The read window takes 27071, 27072, 27074 and 27075, with missing post at +4.
        /// </summary>
        public const Int32 ERR_POST_READ_EXCEPTION = 27071;
        public const Int32 ERR_POST_READ_NOT_EXIST_USER = 27072;
        public const Int32 ERR_POST_READ_INPUTDATA = 27074;
        public const Int32 ERR_POST_READ_NOT_EXIST_POST = 27075;

        /// <summary>
        /// The delete window takes 27091, 27092, 27094 and 27095. The no-user-delete reason is
        /// last.
        /// </summary>
        public const Int32 ERR_POST_DELETE_EXCEPTION = 27091;
        public const Int32 ERR_POST_DELETE_NOT_EXIST_USER = 27092;
        public const Int32 ERR_POST_DELETE_INPUTDATA = 27094;
        public const Int32 ERR_POST_DELETE_NO_USER_DELETE = 27095;

        /// <summary>
        /// The receive-gift window runs from 27111 to 27122, twelve codes without a gap. It uses
        /// its +2 slot for a character check, so input data is at 27114.
        /// </summary>
        public const Int32 ERR_POST_RECEIVE_GIFT_EXCEPTION = 27111;
        public const Int32 ERR_POST_RECEIVE_GIFT_NOT_EXIST_USER = 27112;
        public const Int32 ERR_POST_RECEIVE_GIFT_NOT_EXIST_CHAR = 27113;
        public const Int32 ERR_POST_RECEIVE_GIFT_INPUTDATA = 27114;
        public const Int32 ERR_POST_RECEIVE_GIFT_NOT_EXIST_POST = 27115;
        public const Int32 ERR_POST_RECEIVE_GIFT_ALREADY_TAKE_ITEM = 27116;
        public const Int32 ERR_POST_RECEIVE_GIFT_UNKNOWN_TYPE = 27117;
        public const Int32 ERR_POST_RECEIVE_GIFT_NO_GIFT_ITEM = 27118;
        /// <summary>
        /// The item-slot limit (27119) and the random-info and shop-info lookups (27120, 27121)
        /// precede the multi-select reason at 27122.
        /// </summary>
        public const Int32 ERR_POST_RECEIVE_GIFT_MAX_ITEM_SLOT = 27119;
        public const Int32 ERR_POST_RECEIVE_GIFT_NOT_EXIST_RANDOM_INFO = 27120;
        public const Int32 ERR_POST_RECEIVE_GIFT_NOT_EXIST_SHOP_INFO = 27121;
        public const Int32 ERR_POST_RECEIVE_GIFT_NO_MULTI_SELECT_GACHA_POST = 27122;

        /// <summary>
        /// The send window runs from 27131 to 27140 and skips 27133 like the other post windows.
        /// The receiver, title, message, length and self-post reasons take 27135 to 27140.
        /// </summary>
        public const Int32 ERR_POST_SEND_EXCEPTION = 27131;
        public const Int32 ERR_POST_SEND_NOT_EXIST_USER = 27132;
        public const Int32 ERR_POST_SEND_INPUTDATA = 27134;
        public const Int32 ERR_POST_SEND_NOT_EXIST_RECEIVER = 27135;
        public const Int32 ERR_POST_SEND_NOT_EXIST_TITLE = 27136;
        public const Int32 ERR_POST_SEND_NOT_EXIST_MESSAGE = 27137;
        public const Int32 ERR_POST_SEND_LONG_TITLE = 27138;
        public const Int32 ERR_POST_SEND_LONG_MESSAGE = 27139;
        public const Int32 ERR_POST_SEND_NO_SELF_POST = 27140;
        #endregion
        //###############################################################################################################################
        #region infiniteTop : 28001 ~ 28999
        public const Int32 ERR_INFINITE_TOP_GET_MY_INFO_EXCEPTION = 28011;
        /// <summary>
        /// The infinite-top region opens at 28011 with a four-slot my-info window.
        /// </summary>
        public const Int32 ERR_INFINITE_TOP_GET_MY_INFO_NOT_EXIST_USER = 28012;
        public const Int32 ERR_INFINITE_TOP_GET_MY_INFO_NOT_EXIST_CHAR = 28013;
        public const Int32 ERR_INFINITE_TOP_GET_MY_INFO_INPUTDATA = 28014;

        /// <summary>
        /// The friends-info window is four-slot, 28031 to 28034.
        /// </summary>
        public const Int32 ERR_INFINITE_TOP_GET_FRIENDS_INFO_EXCEPTION = 28031;
        public const Int32 ERR_INFINITE_TOP_GET_FRIENDS_INFO_NOT_EXIST_USER = 28032;
        public const Int32 ERR_INFINITE_TOP_GET_FRIENDS_INFO_NOT_EXIST_CHAR = 28033;
        public const Int32 ERR_INFINITE_TOP_GET_FRIENDS_INFO_INPUTDATA = 28034;

        /// <summary>
        /// The gold-box window runs from 28051 to 28056. Its last code (USE_NOT_EXIST_GOLDBOX_INFO,
        /// 28056) omits GOLDBOX_ from the prefix but stays in this window.
        /// </summary>
        public const Int32 ERR_INFINITE_TOP_USE_GOLDBOX_EXCEPTION = 28051;
        public const Int32 ERR_INFINITE_TOP_USE_GOLDBOX_NOT_EXIST_USER = 28052;
        public const Int32 ERR_INFINITE_TOP_USE_GOLDBOX_NOT_EXIST_CHAR = 28053;
        public const Int32 ERR_INFINITE_TOP_USE_GOLDBOX_INPUTDATA = 28054;
        public const Int32 ERR_INFINITE_TOP_USE_GOLDBOX_NO_TICKET = 28055;
        public const Int32 ERR_INFINITE_TOP_USE_NOT_EXIST_GOLDBOX_INFO = 28056;

        /// <summary>
        /// The start-stage window runs from 28071 to 28077: ticket, inventory and stage-clear
        /// reasons after input data.
        /// </summary>
        public const Int32 ERR_INFINITE_TOP_START_STAGE_EXCEPTION = 28071;
        public const Int32 ERR_INFINITE_TOP_START_STAGE_NOT_EXIST_USER = 28072;
        public const Int32 ERR_INFINITE_TOP_START_STAGE_NOT_EXIST_CHAR = 28073;
        public const Int32 ERR_INFINITE_TOP_START_STAGE_INPUTDATA = 28074;
        public const Int32 ERR_INFINITE_TOP_START_STAGE_NO_TICKET = 28075;
        public const Int32 ERR_INFINITE_TOP_START_STAGE_FULL_INVEN = 28076;
        public const Int32 ERR_INFINITE_TOP_START_STAGE_NO_STAGE_CLEAR = 28077;

        /// <summary>
        /// The end-stage window runs from 28091 to 28097. Not-started, stage-id mismatch and
        /// fast-end reasons take +4 to +6.
        /// </summary>
        public const Int32 ERR_INFINITE_TOP_END_STAGE_EXCEPTION = 28091;
        public const Int32 ERR_INFINITE_TOP_END_STAGE_NOT_EXIST_USER = 28092;
        public const Int32 ERR_INFINITE_TOP_END_STAGE_NOT_EXIST_CHAR = 28093;
        public const Int32 ERR_INFINITE_TOP_END_STAGE_INPUTDATA = 28094;
        public const Int32 ERR_INFINITE_TOP_END_STAGE_NO_START_STAGE = 28095;
        public const Int32 ERR_INFINITE_TOP_END_STAGE_NO_MATCH_STAGEID = 28096;
        public const Int32 ERR_INFINITE_TOP_END_STAGE_FAST_END = 28097;

        /// <summary>
        /// The continue window runs from 28111 to 28117. Its last three codes drop STAGE from their
        /// names but keep the same window.
        /// </summary>
        public const Int32 ERR_INFINITE_TOP_CONTINUE_STAGE_EXCEPTION = 28111;
        public const Int32 ERR_INFINITE_TOP_CONTINUE_STAGE_NOT_EXIST_USER = 28112;
        public const Int32 ERR_INFINITE_TOP_CONTINUE_STAGE_NOT_EXIST_CHAR = 28113;
        public const Int32 ERR_INFINITE_TOP_CONTINUE_STAGE_INPUTDATA = 28114;
        public const Int32 ERR_INFINITE_TOP_CONTINUE_NO_START_STAGE = 28115;
        public const Int32 ERR_INFINITE_TOP_CONTINUE_NO_MONEY = 28116;
        public const Int32 ERR_INFINITE_TOP_CONTINUE_MANY_USE = 28117;

        #endregion
        //###############################################################################################################################
        #region week dungeon : 29001 ~ 29999
        public const Int32 ERR_WEEK_DUNGEON_GET_MY_INFO_EXCEPTION = 29011;
        /// <summary>
        /// The week-dungeon region opens at 29011. Its input code is suffixed INPUTDATE and takes
        /// the +3 slot (29014) that INPUTDATA takes elsewhere.
        /// </summary>
        public const Int32 ERR_WEEK_DUNGEON_GET_MY_INFO_NOT_EXIST_USER = 29012;
        public const Int32 ERR_WEEK_DUNGEON_GET_MY_INFO_NOT_EXIST_CHAR = 29013;
        public const Int32 ERR_WEEK_DUNGEON_GET_MY_INFO_INPUTDATE = 29014;

        /// <summary>
        /// The start-stage window runs from 29031 to 29039. The stage-clear reason at 29039 omits
        /// START_STAGE from its name but belongs to this window.
        /// </summary>
        public const Int32 ERR_WEEK_DUNGEON_START_STAGE_EXCEPTION = 29031;
        public const Int32 ERR_WEEK_DUNGEON_START_STAGE_NOT_EXIST_USER = 29032;
        public const Int32 ERR_WEEK_DUNGEON_START_STAGE_NOT_EXIST_CHAR = 29033;
        public const Int32 ERR_WEEK_DUNGEON_START_STAGE_INPUTDATE = 29034;
        public const Int32 ERR_WEEK_DUNGEON_START_STAGE_NO_TICKET = 29035;
        public const Int32 ERR_WEEK_DUNGEON_START_STAGE_NO_LEVEL = 29036;
        public const Int32 ERR_WEEK_DUNGEON_START_STAGE_NO_EXCELDATA = 29037;
        public const Int32 ERR_WEEK_DUNGEON_START_STAGE_FULL_INVEN = 29038;
        public const Int32 ERR_WEEK_DUNGEON_NO_STAGE_CLEAR = 29039;

        /// <summary>
        /// The end-stage window runs from 29051 to 29056, with not-started and missing-table-data
        /// reasons at +4 and +5.
        /// </summary>
        public const Int32 ERR_WEEK_DUNGEON_END_STAGE_EXCEPTION = 29051;
        public const Int32 ERR_WEEK_DUNGEON_END_STAGE_NOT_EXIST_USER = 29052;
        public const Int32 ERR_WEEK_DUNGEON_END_STAGE_NOT_EXIST_CHAR = 29053;
        public const Int32 ERR_WEEK_DUNGEON_END_STAGE_INPUTDATE = 29054;
        public const Int32 ERR_WEEK_DUNGEON_END_STAGE_NO_START = 29055;
        public const Int32 ERR_WEEK_DUNGEON_END_STAGE_NO_EXCELDATA = 29056;

        /// <summary>
        /// The continue window runs from 29071 to 29077. Ruby (29075) and over-continue (29076)
        /// come before the not-started reason at 29077.
        /// </summary>
        public const Int32 ERR_WEEK_DUNGEON_CONTINUE_STAGE_EXCEPTION = 29071;
        public const Int32 ERR_WEEK_DUNGEON_CONTINUE_STAGE_NOT_EXIST_USER = 29072;
        public const Int32 ERR_WEEK_DUNGEON_CONTINUE_STAGE_NOT_EXIST_CHAR = 29073;
        public const Int32 ERR_WEEK_DUNGEON_CONTINUE_STAGE_INPUTDATE = 29074;
        public const Int32 ERR_WEEK_DUNGEON_CONTINUE_STAGE_NO_RUBY = 29075;
        public const Int32 ERR_WEEK_DUNGEON_CONTINUE_STAGE_OVER_CONTINUE = 29076;
        public const Int32 ERR_WEEK_DUNGEON_CONTINEU_STAGE_NO_START = 29077;
        #endregion
        //###############################################################################################################################
        #region mission : 30001 ~ 30999
        public const Int32 ERR_MISSION_GET_LIST_EXCEPTION = 30011;
        /// <summary>
        /// The mission region opens at 30011 with a four-slot list window using the INPUTDATE
        /// suffix.
        /// </summary>
        public const Int32 ERR_MISSION_GET_LIST_NOT_EXIST_USER = 30012;
        public const Int32 ERR_MISSION_GET_LIST_NOT_EXIST_CHAR = 30013;
        public const Int32 ERR_MISSION_GET_LIST_INPUTDATE = 30014;

        /// <summary>
        /// The check-complete window is four-slot, 30031 to 30034.
        /// </summary>
        public const Int32 ERR_MISSION_CHECK_COMPLETE_EXCEPTION = 30031;
        public const Int32 ERR_MISSION_CHECK_COMPLETE_NOT_EXIST_USER = 30032;
        public const Int32 ERR_MISSION_CHECK_COMPLETE_NOT_EXIST_CHAR = 30033;
        public const Int32 ERR_MISSION_CHECK_COMPLETE_INPUTDATE = 30034;

        /// <summary>
        /// The reward window runs from 30051 to 30058, with missing mission, goal, already-rewarded
        /// and full-inventory reasons after input data.
        /// </summary>
        public const Int32 ERR_MISSION_REWARD_EXCEPTION = 30051;
        public const Int32 ERR_MISSION_REWARD_NOT_EXIST_USER = 30052;
        public const Int32 ERR_MISSION_REWARD_NOT_EXIST_CHAR = 30053;
        public const Int32 ERR_MISSION_REWARD_INPUTDATE = 30054;
        public const Int32 ERR_MISSION_REWARD_NOT_EXIST_MISSION = 30055;
        public const Int32 ERR_MISSION_REWARD_NO_GOAL_MISSION = 30056;
        public const Int32 ERR_MISSION_REWARD_ALREADY_REWARD = 30057;
        public const Int32 ERR_MISSION_REWARD_FULL_INVENTORY = 30058;
        #endregion
        //###############################################################################################################################
        #region chat : 31001 ~ 31999
        public const Int32 ERR_CHAT_ENTER_CHANNEL_EXCEPTION = 31011;
        /// <summary>
        /// The chat region opens at 31011 with no character check, so input data sits at +2
        /// (31013). The busy, overflow and same-channel reasons take 31014 to 31016.
        /// </summary>
        public const Int32 ERR_CHAT_ENTER_CHANNEL_NOT_EXIST_USER = 31012;
        public const Int32 ERR_CHAT_ENTER_CHANNEL_INPUTDATA = 31013;
        public const Int32 ERR_CHAT_ENTER_CHANNEL_BUSY = 31014;
        public const Int32 ERR_CHAT_ENTER_CHANNEL_OVERFLOW = 31015;
        public const Int32 ERR_CHAT_ENTER_CHANNEL_SAME_CHANNEL = 31016;

        /// <summary>
        /// The send-message window runs from 31031 to 31039. The channel, guild and whisper-target
        /// reasons come first, and the unknown-channel-type and self-message reasons come last.
        /// </summary>
        public const Int32 ERR_CHAT_SEND_MESSAGE_EXCEPTION = 31031;
        public const Int32 ERR_CHAT_SEND_MESSAGE_NOT_EXIST_USER = 31032;
        public const Int32 ERR_CHAT_SEND_MESSAGE_INPUTDATA = 31033;
        public const Int32 ERR_CHAT_SEND_MESSAGE_NO_CHANNEL = 31034;
        public const Int32 ERR_CHAT_SEND_MESSAGE_NO_GUILD = 31035;
        public const Int32 ERR_CHAT_SEND_MESSAGE_NOT_FIND_WHISPER_USER = 31036;
        public const Int32 ERR_CHAT_SEND_MESSAGE_NOT_ONLINE_WHISPER_USER = 31037;
        public const Int32 ERR_CHAT_SEND_MESSAGE_UNKNOWN_CHANNEL_TYPE = 31038;
        public const Int32 ERR_CHAT_SEND_MESSAGE_NOT_SEND_SELF_MESSAGE = 31039;

        /// <summary>
        /// The get-message window runs from 31051 to 31054, with the no-channel reason at +3.
        /// </summary>
        public const Int32 ERR_CHAT_GET_MESSAGE_EXCEPTION = 31051;
        public const Int32 ERR_CHAT_GET_MESSAGE_NOT_EXIST_USER = 31052;
        public const Int32 ERR_CHAT_GET_MESSAGE_INPUTDATA = 31053;
        public const Int32 ERR_CHAT_GET_MESSAGE_NO_CHANNEL = 31054;

        /// <summary>
        /// The whisper-receive window runs from 31071 to 31075. The missing other user (31074) is
        /// kept apart from the other user not being logged in (31075).
        /// </summary>
        public const Int32 ERR_CHAT_RECEIVE_WHISPER_MESSAGE_EXCEPTION = 31071;
        public const Int32 ERR_CHAT_RECEIVE_WHISPER_MESSAGE_NOT_EXIST_USER = 31072;
        public const Int32 ERR_CHAT_RECEIVE_WHISPER_MESSAGE_INPUTDATA = 31073;
        public const Int32 ERR_CHAT_RECEIVE_WHISPER_MESSAGE_NOT_EXIST_OTHER_USER = 31074;
        public const Int32 ERR_CHAT_RECEIVE_WHISPER_MESSAGE_NOT_LOGIN_OTHER_USER = 31075;

        /// <summary>
        /// The channel-id window uses three slots, 31091 to 31093.
        /// </summary>
        public const Int32 ERR_CHAT_GET_CHANNEL_ID_EXCEPTION = 31091;
        public const Int32 ERR_CHAT_GET_CHANNEL_ID_NOT_EXIST_USER = 31092;
        public const Int32 ERR_CHAT_GET_CHANNEL_ID_INPUTDATA = 31093;

        /// <summary>
        /// The notice-message window uses three slots, 31111 to 31113, the last chat window.
        /// </summary>
        public const Int32 ERR_CHAT_GET_NOTICE_MESSAGE_EXCEPTION = 31111;
        public const Int32 ERR_CHAT_GET_NOTICE_MESSAGE_NOT_EXIST_USER = 31112;
        public const Int32 ERR_CHAT_GET_NOTICE_MESSAGE_INPUTDATA = 31113;
        #endregion
        //###############################################################################################################################
        #region shop : 32001 ~ 32999
        public const Int32 ERR_SHOP_GET_MONTHLY_ITEM_INFO_EXCEPTION = 32011;
        /// <summary>
        /// The shop region opens at 32011 with a three-slot monthly-item-info window.
        /// </summary>
        public const Int32 ERR_SHOP_GET_MONTHLY_ITEM_INFO_NOT_EXIST_USER = 32012;
        public const Int32 ERR_SHOP_GET_MONTHLY_ITEM_INFO_INPUTDATA = 32013;

        /// <summary>
        /// The buy-monthly window runs from 32031 to 32047, seventeen codes. After the
        /// already-bought and pay-info reasons, the MONEY_-prefixed codes at 32036 to 32047 split
        /// payment failures into parsing, database, web, receipt, JSON, product-id and market
        /// cases.
        /// </summary>
        public const Int32 ERR_SHOP_BUY_MONTHLY_ITEM_EXCEPTION = 32031;
        public const Int32 ERR_SHOP_BUY_MONTHLY_ITEM_NOT_EXIST_USER = 32032;
        public const Int32 ERR_SHOP_BUY_MONTHLY_ITEM_INPUTDATA = 32033;
        public const Int32 ERR_SHOP_BUY_MONTHLY_ITEM_ALREADY_BUY = 32034;
        public const Int32 ERR_SHOP_BUY_MONTHLY_ITEM_PAY_INFO_WRONG = 32035;
        public const Int32 ERR_SHOP_BUY_MONTHLY_ITEM_MONEY_PAY_PARSING = 32036;
        public const Int32 ERR_SHOP_BUY_MONTHLY_ITEM_MONEY_DB_ERROR = 32037;
        public const Int32 ERR_SHOP_BUY_MONTHLY_ITEM_MONEY_DB_SYNTAX = 32038;
        public const Int32 ERR_SHOP_BUY_MONTHLY_ITEM_MONEY_DB_DUAL_USE = 32039;
        public const Int32 ERR_SHOP_BUY_MONTHLY_ITEM_MONEY_WEB_ERROR = 32040;
        public const Int32 ERR_SHOP_BUY_MONTHLY_ITEM_MONEY_CHECK_RECEIPT = 32041;
        public const Int32 ERR_SHOP_BUY_MONTHLY_ITEM_MONEY_MAKE_JSON = 32042;
        public const Int32 ERR_SHOP_BUY_MONTHLY_ITEM_MONEY_NO_MACTH_PID = 32043;
        public const Int32 ERR_SHOP_BUY_MONTHLY_ITEM_MONEY_WEB_REQUEST = 32044;
        public const Int32 ERR_SHOP_BUY_MONTHLY_ITEM_MONEY_WEB_INNER = 32045;
        public const Int32 ERR_SHOP_BUY_MONTHLY_ITEM_MONEY_WEB_UNKNOWN = 32046;
        public const Int32 ERR_SHOP_BUY_MONTHLY_ITEM_MONEY_MARKET_UNKNOWN = 32047;

        /// <summary>
        /// The receive-monthly window runs from 32051 to 32055. No-buy (32054) is kept apart from
        /// the countdown-not-complete case (32055).
        /// </summary>
        public const Int32 ERR_SHOP_RECV_MONTHLY_ITEM_EXCEPTION = 32051;
        public const Int32 ERR_SHOP_RECV_MONTHLY_ITEM_NOT_EXIST_USER = 32052;
        public const Int32 ERR_SHOP_RECV_MONTHLY_ITEM_INPUTDATA = 32053;
        public const Int32 ERR_SHOP_RECV_MONTHLY_ITEM_NO_BUY_ITEM = 32054;
        public const Int32 ERR_SHOP_RECV_MONTHLY_ITEM_NOT_COMPLETE_COUNTDOWN = 32055;

        /// <summary>
        /// The package-info money window is four-slot, 32071 to 32074.
        /// </summary>
        public const Int32 ERR_SHOP_GET_PACKAGE_ITEM_INFO_MONEY_EXCEPTION = 32071;
        public const Int32 ERR_SHOP_GET_PACKAGE_ITEM_INFO_MONEY_NOT_EXIST_USER = 32072;
        public const Int32 ERR_SHOP_GET_PACKAGE_ITEM_INFO_MONEY_NOT_EXIST_CHAR = 32073;
        public const Int32 ERR_SHOP_GET_PACKAGE_ITEM_INFO_MONEY_INPUTDATA = 32074;

        /// <summary>
        /// The buy-package money window opens at 32091 and runs consecutively to 32110 through the
        /// currency, price, package and payment reasons. It reaches the end of its twenty-number
        /// span at 32110, since 32111 opens the next window.
        /// </summary>
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_EXCEPTION = 32091;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_NOT_EXIST_USER = 32092;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_NOT_EXIST_CHAR = 32093;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_INPUTDATA = 32094;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_NOT_BUY_ITEM = 32095;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_NOT_MATCH_CURRENCY_INFO = 32096;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_NOT_MATCH_PRICE_INFO = 32097;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_NO_PACKAGE_ITEM = 32098;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_NOT_EXIST_PACKAGE_INFO = 32099;
        /// <summary>
        /// The payment reasons from parsing (32100) to web-unknown (32110) follow the same order as
        /// the monthly purchase codes at 32036 to 32046, sixty-four numbers lower.
        /// </summary>
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_PAY_PARSING = 32100;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_DB_ERROR = 32101;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_DB_SYNTAX = 32102;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_DB_DUAL_USE = 32103;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_WEB_ERROR = 32104;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_CHECK_RECEIPT = 32105;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_MAKE_JSON = 32106;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_NO_MACTH_PID = 32107;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_WEB_REQUEST = 32108;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_WEB_INNER = 32109;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_WEB_UNKNOWN = 32110;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_MARKET_UNKNOWN = 32121;

        /// <summary>
        /// The package-info window is four-slot, 32111 to 32114, written after the money-purchase
        /// window although it is numbered between it and the buy-package window.
        /// </summary>
        public const Int32 ERR_SHOP_GET_PACKAGE_ITEM_INFO_EXCEPTION = 32111;
        public const Int32 ERR_SHOP_GET_PACKAGE_ITEM_INFO_NOT_EXIST_USER = 32112;
        public const Int32 ERR_SHOP_GET_PACKAGE_ITEM_INFO_NOT_EXIST_CHAR = 32113;
        public const Int32 ERR_SHOP_GET_PACKAGE_ITEM_INFO_INPUTDATA = 32114;

        /// <summary>
        /// The buy-package window runs from 32131 to 32140. Its reasons up to 32139 match the money
        /// variant's 32095 to 32099 in order, and it adds a full-inventory reason at 32140.
        /// </summary>
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_EXCEPTION = 32131;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_NOT_EXIST_USER = 32132;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_NOT_EXIST_CHAR = 32133;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_INPUTDATA = 32134;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_NOT_BUY_ITEM = 32135;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_NOT_MATCH_CURRENCY_INFO = 32136;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_NOT_MATCH_PRICE_INFO = 32137;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_NO_PACKAGE_ITEM = 32138;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_NOT_EXIST_PACKAGE_INFO = 32139;
        public const Int32 ERR_SHOP_BUY_PACKAGE_ITEM_FULL_INVEN = 32140;

        /// <summary>
        /// The gacha-info window runs from 32151 to 32155, with the active-flag reason at +4.
        /// </summary>
        public const Int32 ERR_SHOP_GET_GACHA_ITEM_INFO_EXCEPTION = 32151;
        public const Int32 ERR_SHOP_GET_GACHA_ITEM_INFO_NOT_EXIST_USER = 32152;
        public const Int32 ERR_SHOP_GET_GACHA_ITEM_INFO_NOT_EXIST_CHAR = 32153;
        public const Int32 ERR_SHOP_GET_GACHA_ITEM_INFO_INPUTDATA = 32154;
        public const Int32 ERR_SHOP_GET_GACHA_ITME_INFO_ACTIVE_FLAG_IS_OFF = 32155;


        /// <summary>
        /// The buy-gacha window runs from 32171 to 32181. The free-ticket reason at 32181 is
        /// appended after full inventory.
        /// </summary>
        public const Int32 ERR_SHOP_BUY_GACHA_ITEM_EXCEPTION = 32171;
        public const Int32 ERR_SHOP_BUY_GACHA_ITEM_NOT_EXIST_USER = 32172;
        public const Int32 ERR_SHOP_BUY_GACHA_ITEM_NOT_EXIST_CHAR = 32173;
        public const Int32 ERR_SHOP_BUY_GACHA_ITEM_INPUTDATA = 32174;
        public const Int32 ERR_SHOP_BUY_GACHA_ITEM_NOT_EXIST_SHOP_ITEM = 32175;
        public const Int32 ERR_SHOP_BUY_GACHA_ITEM_NOT_RANDOM_BOX_ITEM = 32176;
        public const Int32 ERR_SHOP_BUY_GACHA_ITEM_NOT_NORMAL_RANDOM_BOX_ITEM = 32177;
        public const Int32 ERR_SHOP_BUY_GACHA_ITEM_NOT_ENOUGH_MONEY = 32178;
        public const Int32 ERR_SHOP_BUY_GACHA_ITEM_NOT_EXIST_RANDOM_INFO = 32179;
        public const Int32 ERR_SHOP_BUY_GACHA_ITEM_FULL_INVEN = 32180;
        public const Int32 ERR_SHOP_BUY_GACHA_ITEM_NOT_ENOUGH_FREETICKET = 32181;

        /// <summary>
        /// The receive-gacha window is four-slot, 32191 to 32194.
        /// </summary>
        public const Int32 ERR_SHOP_RECEIVE_GACHA_ITEM_EXCEPTION = 32191;
        public const Int32 ERR_SHOP_RECEIVE_GACHA_ITEM_NOT_EXIST_USER = 32192;
        public const Int32 ERR_SHOP_RECEIVE_GACHA_ITEM_NOT_EXIST_CHAR = 32193;
        public const Int32 ERR_SHOP_RECEIVE_GACHA_ITEM_INPUTDATA = 32194;

        /// <summary>
        /// The personal-gacha-info window runs from 32211 to 32216, with two missing-shop codes at
        /// 32215 and 32216 (suffix 2).
        /// </summary>
        public const Int32 ERR_SHOP_GET_PERSON_GACHA_ITEM_INFO_EXCEPTION = 32211;
        public const Int32 ERR_SHOP_GET_PERSON_GACHA_ITEM_INFO_NOT_EXIST_USER = 32212;
        public const Int32 ERR_SHOP_GET_PERSON_GACHA_ITEM_INFO_NOT_EXIST_CHAR = 32213;
        public const Int32 ERR_SHOP_GET_PERSON_GACHA_ITEM_INFO_INPUTDATA = 32214;
        public const Int32 ERR_SHOP_GET_PERSON_GACHA_ITEM_INFO_NOT_EXIST_SHOP = 32215;
        public const Int32 ERR_SHOP_GET_PERSON_GACHA_ITEM_INFO_NOT_EXIST_SHOP2 = 32216;

        /// <summary>
        /// The personal-gacha refresh window runs from 32231 to 32236, with money before the
        /// missing-shop reason.
        /// </summary>
        public const Int32 ERR_SHOP_REFRESH_PERSON_GACHA_EXCEPTION = 32231;
        public const Int32 ERR_SHOP_REFRESH_PERSON_GACHA_NOT_EXIST_USER = 32232;
        public const Int32 ERR_SHOP_REFRESH_PERSON_GACHA_NOT_EXIST_CHAR = 32233;
        public const Int32 ERR_SHOP_REFRESH_PERSON_GACHA_INPUTDATA = 32234;
        public const Int32 ERR_SHOP_REFRESH_PERSON_GACHA_NOT_ENOUGH_MONEY = 32235;
        public const Int32 ERR_SHOP_REFRESH_PERSON_GACHA_NOT_EXIST_SHOP = 32236;

        /// <summary>
        /// The personal-gacha buy window runs from 32251 to 32262, twelve codes. Two shop-info
        /// codes (32258 and 32260, suffix 2) sit on either side of the no-peek reason, and the
        /// daily limit closes at 32262.
        /// </summary>
        public const Int32 ERR_SHOP_BUY_PERSON_GACHA_ITEM_EXCEPTION = 32251;
        public const Int32 ERR_SHOP_BUY_PERSON_GACHA_ITEM_NOT_EXIST_USER = 32252;
        public const Int32 ERR_SHOP_BUY_PERSON_GACHA_ITEM_NOT_EXIST_CHAR = 32253;
        public const Int32 ERR_SHOP_BUY_PERSON_GACHA_ITEM_INPUTDATA = 32254;
        public const Int32 ERR_SHOP_BUY_PERSON_GACHA_ITEM_NOT_ENOUGH_MONEY = 32255;
        public const Int32 ERR_SHOP_BUY_PERSON_GACHA_ITEM_NO_OVER_OPEN = 32256;
        public const Int32 ERR_SHOP_BUY_PERSON_GACHA_ITEM_ALREADY_OPEN = 32257;
        public const Int32 ERR_SHOP_BUY_PERSON_GACHA_ITEM_NO_SHOP_INFO = 32258;
        public const Int32 ERR_SHOP_BUY_PERSON_GACHA_ITEM_NO_PEEK_ITEM = 32259;
        public const Int32 ERR_SHOP_BUY_PERSON_GACHA_ITEM_NO_SHOP_INFO2 = 32260;
        public const Int32 ERR_SHOP_BUY_PERSON_GACHA_ITEM_FULL_INVEN = 32261;
        public const Int32 ERR_SHOP_BUY_PERSON_GACHA_ITEM_DAILY_LIMIT = 32262;


        /// <summary>
        /// The event-gacha-info window is four-slot, 32271 to 32274.
        /// </summary>
        public const Int32 ERR_SHOP_GET_EVENT_GACHA_ITEM_INFO_EXCEPTION = 32271;
        public const Int32 ERR_SHOP_GET_EVENT_GACHA_ITEM_INFO_NOT_EXIST_USER = 32272;
        public const Int32 ERR_SHOP_GET_EVENT_GACHA_ITEM_INFO_NOT_EXIST_CHAR = 32273;
        public const Int32 ERR_SHOP_GET_EVENT_GACHA_ITEM_INFO_INPUTDATA = 32274;

        /// <summary>
        /// The event-gacha buy window runs from 32291 to 32300 and repeats the order of the plain
        /// buy-gacha codes at 32175 to 32180, without the free-ticket reason.
        /// </summary>
        public const Int32 ERR_SHOP_BUY_EVENT_GACHA_ITEM_EXCEPTION = 32291;
        public const Int32 ERR_SHOP_BUY_EVENT_GACHA_ITEM_NOT_EXIST_USER = 32292;
        public const Int32 ERR_SHOP_BUY_EVENT_GACHA_ITEM_NOT_EXIST_CHAR = 32293;
        public const Int32 ERR_SHOP_BUY_EVENT_GACHA_ITEM_INPUTDATA = 32294;
        public const Int32 ERR_SHOP_BUY_EVENT_GACHA_ITEM_NOT_EXIST_SHOP_ITEM = 32295;
        public const Int32 ERR_SHOP_BUY_EVENT_GACHA_ITEM_NOT_RANDOM_BOX_ITEM = 32296;
        public const Int32 ERR_SHOP_BUY_EVENT_GACHA_ITEM_NOT_NORMAL_RANDOM_BOX_ITEM = 32297;
        public const Int32 ERR_SHOP_BUY_EVENT_GACHA_ITEM_NOT_ENOUGH_MONEY = 32298;
        public const Int32 ERR_SHOP_BUY_EVENT_GACHA_ITEM_NOT_EXIST_RANDOM_INFO = 32299;
        public const Int32 ERR_SHOP_BUY_EVENT_GACHA_ITEM_FULL_INVEN = 32300;


        /// <summary>
        /// The event-gacha receive window runs from 32311 to 32316. Its last code omits ITEM from
        /// its name but sits at +5 in this window.
        /// </summary>
        public const Int32 ERR_SHOP_RECEIVE_EVENT_GACHA_ITEM_EXCEPTION = 32311;
        public const Int32 ERR_SHOP_RECEIVE_EVENT_GACHA_ITEM_NOT_EXIST_USER = 32312;
        public const Int32 ERR_SHOP_RECEIVE_EVENT_GACHA_ITEM_NOT_EXIST_CHAR = 32313;
        public const Int32 ERR_SHOP_RECEIVE_EVENT_GACHA_ITEM_INPUTDATA = 32314;
        public const Int32 ERR_SHOP_RECEIVE_EVENT_GACHA_ITEM_NOT_EXIST_SLOT = 32315;
        public const Int32 ERR_SHOP_RECEIVE_EVENT_GACHA_NO_BUY_GACHA = 32316;

        #endregion
        //###############################################################################################################################
        #region event : 33001 ~ 33999
        public const Int32 ERR_EVENT_GET_ATTENDANCE_INFO_EXCEPTION = 33011;
        /// <summary>
        /// The event region opens at 33011 with a three-slot attendance-info window.
        /// </summary>
        public const Int32 ERR_EVENT_GET_ATTENDANCE_INFO_NOT_EXIST_USER = 33012;
        public const Int32 ERR_EVENT_GET_ATTENDANCE_INFO_INPUTDATA = 33013;


        /// <summary>
        /// The attend window takes 33031 to 33034, then skips 33035 and places already-attended at
        /// 33036 and no-data at 33037.
        /// </summary>
        public const Int32 ERR_EVENT_ATTEND_GAME_EXCEPTION = 33031;
        public const Int32 ERR_EVENT_ATTEND_GAME_NOT_EXIST_USER = 33032;
        public const Int32 ERR_EVENT_ATTEND_GAME_NOT_EXIST_CHAR = 33033;
        public const Int32 ERR_EVENT_ATTEND_GAME_INPUTDATA = 33034;
        public const Int32 ERR_EVENT_ATTEND_GAME_ALREADY_ATTEND = 33036;
        public const Int32 ERR_EVENT_ATTEND_GAME_NO_DATA = 33037;
        #endregion
        //###############################################################################################################################
        #region Tutorial : 34001 ~ 34999
        public const Int32 ERR_TUTORIAL_GET_COMPLETE_LIST_EXCEPTION = 34011;
        public const Int32 ERR_TUTORIAL_GET_COMPLETE_LIST_NOT_EXIST_USER = 33012;
        public const Int32 ERR_TUTORIAL_GET_COMPLETE_LIST_INPUTDATA = 33013;
        /// <summary>
        /// The clear-step window opens at 34031 with exception, and its missing-user and
        /// missing-character codes take 34032 and 34033.
        /// </summary>
        public const Int32 ERR_TUTORIAL_CLEAR_STEP_EXCEPTION = 34031;
        public const Int32 ERR_TUTORIAL_CLEAR_STEP_NOT_EXIST_USER = 34032;
        public const Int32 ERR_TUTORIAL_CLEAR_STEP_NOT_EXIST_CHAR = 34033;
        public const Int32 ERR_TUTORIAL_CLEAR_STEP_INPUTDATA = 33034;
        /// <summary>
        /// The tutorial-id, already-cleared and character-mismatch reasons take 34035 to 34037.
        /// </summary>
        public const Int32 ERR_TUTORIAL_CLEAR_STEP_NOT_EXIST_TUTORIAL_ID = 34035;
        public const Int32 ERR_TUTORIAL_CLEAR_STEP_ALREADY_CLEAR_TUTORIAL_ID = 34036;
        public const Int32 ERR_TUTORIAL_CLEAR_STEP_NO_MATCH_CHAR = 34037;
        #endregion
        //###############################################################################################################################
        #region equip : 35001 ~ 35999
        public const Int32 ERR_EQUIP_GET_LIST_EXCEPTION = 35011;
        /// <summary>
        /// The equip region opens at 35011 with a four-slot list window.
        /// </summary>
        public const Int32 ERR_EQUIP_GET_LIST_NOT_EXIST_USER = 35012;
        public const Int32 ERR_EQUIP_GET_LIST_NOT_EXIST_CHAR = 35013;
        public const Int32 ERR_EQUIP_GET_LIST_INPUTDATA = 35014;

        /// <summary>
        /// The install-info window is four-slot, 35031 to 35034.
        /// </summary>
        public const Int32 ERR_EQUIP_GET_INSTALL_INFO_EXCEPTION = 35031;
        public const Int32 ERR_EQUIP_GET_INSTALL_INFO_NOT_EXIST_USER = 35032;
        public const Int32 ERR_EQUIP_GET_INSTALL_INFO_NOT_EXIST_CHAR = 35033;
        public const Int32 ERR_EQUIP_GET_INSTALL_INFO_INPUTDATA = 35034;


        /// <summary>
        /// The install window runs from 35051 to 35059. Preset-slot and slot overflow (35055,
        /// 35056) come before the slot-mismatch and missing-equipment reasons.
        /// </summary>
        public const Int32 ERR_EQUIP_INSTALL_EXCEPTION = 35051;
        public const Int32 ERR_EQUIP_INSTALL_NOT_EXIST_USER = 35052;
        public const Int32 ERR_EQUIP_INSTALL_NOT_EXIST_CHAR = 35053;
        public const Int32 ERR_EQUIP_INSTALL_INPUTDATA = 35054;
        public const Int32 ERR_EQUIP_INSTALL_PRESET_SLOT_OVER = 35055;
        public const Int32 ERR_EQUIP_INSTALL_SLOT_OVER = 35056;
        public const Int32 ERR_EQUIP_INSTALL_NOT_MATCH_SLOT = 35057;
        public const Int32 ERR_EQUIP_INSTALL_NOT_EXIST_EQUIP = 35058;
        public const Int32 ERR_EQUIP_INSTALL_NOT_EXIST_EQUIP_DATA = 35059;

        /// <summary>
        /// The reinforce window runs from 35071 to 35089, nineteen codes, so only 35090 remains
        /// before upgrade-star opens at 35091.
        /// </summary>
        public const Int32 ERR_EQUIP_REINFORCE_EXCEPTION = 35071;
        public const Int32 ERR_EQUIP_REINFORCE_NOT_EXIST_USER = 35072;
        public const Int32 ERR_EQUIP_REINFORCE_NOT_EXIST_CHAR = 35073;
        public const Int32 ERR_EQUIP_REINFORCE_INPUTDATA = 35074;
        public const Int32 ERR_EQUIP_REINFORCE_NOT_EXIST_EQUIP_ITEM = 35075;
        public const Int32 ERR_EQUIP_REINFORCE_NOT_EXIST_EQUIP_DATA = 35076;
        public const Int32 ERR_EQUIP_REINFORCE_ALREADY_MAX_LEVEL = 35077;
        public const Int32 ERR_EQUIP_REINFORCE_NO_MONEY = 35078;
        public const Int32 ERR_EQUIP_REINFORCE_NOT_EXIST_MATERIAL = 35079;
        /// <summary>
        /// The material reasons run from 35079 to 35088: missing, not equipment, duplicate,
        /// overflow, star grade, none, not reinforce material, not enough, in use and locked. The
        /// money-match reason closes the window at 35089.
        /// </summary>
        public const Int32 ERR_EQUIP_REINFORCE_NO_EQUIPMENT_MATERIAL = 35080;
        public const Int32 ERR_EQUIP_REINFORCE_NO_DUAL_EQUIPMENT_MATERIAL = 35081;
        public const Int32 ERR_EQUIP_REINFORCE_OVERFLOW_MATERIAL_ITEM = 35082;
        public const Int32 ERR_EQUIP_REINFORCE_OVER_METERIAL_STARGRADE = 35083;
        public const Int32 ERR_EQUIP_REINFORCE_NO_MATERIAL = 35084;
        public const Int32 ERR_EQUIP_REINFORCE_NO_REINFORCE_MATERIAL = 35085;
        public const Int32 ERR_EQUIP_REINFORCE_NOT_ENOUGH_MATERIAL = 35086;
        public const Int32 ERR_EQUIP_REINFORCE_USE_EQUIP_MATERIAL = 35087;
        public const Int32 ERR_EQUIP_REINFORCE_MATERIAL_LOCKED = 35088;
        public const Int32 ERR_EQUIP_REINFORCE_NO_MATCH_MONEY = 35089;
       

        /// <summary>
        /// The upgrade-star window runs from 35091 to 35102. It crosses 35100 but stays below
        /// reforge at 35111.
        /// </summary>
        public const Int32 ERR_EQUIP_UPGRADE_STAR_EXCEPTION = 35091;
        public const Int32 ERR_EQUIP_UPGRADE_STAR_NOT_EXIST_USER = 35092;
        public const Int32 ERR_EQUIP_UPGRADE_STAR_NOT_EXIST_CHAR = 35093;
        public const Int32 ERR_EQUIP_UPGRADE_STAR_INPUTDATA = 35094;
        public const Int32 ERR_EQUIP_UPGRADE_STAR_NOT_EXIST_EQUIP_ITEM = 35095;
        public const Int32 ERR_EQUIP_UPGRADE_STAR_NOT_EXIST_EXCEL_DATA = 35096;
        public const Int32 ERR_EQUIP_UPGRADE_STAR_MAX_STARGRADE = 35097;
        public const Int32 ERR_EQUIP_UPGRADE_STAR_NO_MATCH_UPGRADE_MONEY = 35098;
        public const Int32 ERR_EQUIP_UPGRADE_STAR_NOT_ENOUNG_UPGRADE_MONEY = 35099;
        public const Int32 ERR_EQUIP_UPGRADE_STAR_NOT_EXIST_MATERIAL_ITEM = 35100;
        public const Int32 ERR_EQUIP_UPGRADE_STAR_NOT_ENOUGH_MATERIAL_ITEM = 35101;
        public const Int32 ERR_EQUIP_UPGRADE_STAR_NOT_MATCH_MATERIAL_ITEM = 35102;


        /// <summary>
        /// The reforge window runs from 35111 to 35121. The no-more-reforge reason (35117) comes
        /// before the three material reasons and the game-money reason at 35121.
        /// </summary>
        public const Int32 ERR_EQUIP_REFORGE_EXCEPTION = 35111;
        public const Int32 ERR_EQUIP_REFORGE_NOT_EXIST_USER = 35112;
        public const Int32 ERR_EQUIP_REFORGE_NOT_EXIST_CHAR = 35113;
        public const Int32 ERR_EQUIP_REFORGE_INPUTDATA = 35114;
        public const Int32 ERR_EQUIP_REFORGE_NOT_EXIST_EQUIP_ITEM = 35115;
        public const Int32 ERR_EQUIP_REFORGE_NOT_EXIST_EXCEL_DATA = 35116;
        public const Int32 ERR_EQUIP_REFORGE_NO_MORE_REFORGE = 35117;
        public const Int32 ERR_EQUIP_REFORGE_NOT_EXIST_MATERIAL = 35118;
        public const Int32 ERR_EQUIP_REFORGE_NO_MATCH_MATERIAL = 35119;
        public const Int32 ERR_EQUIP_REFORGE_NOT_ENOUGH_MATERIAL = 35120;
        public const Int32 ERR_EQUIP_REFORGE_NOT_ENOUGH_GAMEMONEY = 35121;


        /// <summary>
        /// The reset-random-ability window runs from 35131 to 35141. Two no-reset-material codes
        /// are kept apart as 35138 and 35140 (suffix 2), with the hold-limit reason between them.
        /// </summary>
        public const Int32 ERR_EQUIP_RESET_RANDOM_ABILITY_EXCEPTION = 35131;
        public const Int32 ERR_EQUIP_RESET_RANDOM_ABILITY_NOT_EXIST_USER = 35132;
        public const Int32 ERR_EQUIP_RESET_RANDOM_ABILITY_NOT_EXIST_CHAR = 35133;
        public const Int32 ERR_EQUIP_RESET_RANDOM_ABILITY_INPUTDATA = 35134;
        public const Int32 ERR_EQUIP_RESET_RANDOM_ABILITY_NOT_EXIST_EQUIP_ITEM = 35135;
        public const Int32 ERR_EQUIP_RESET_RANDOM_ABILITY_NOT_EXIST_EXCEL_DATA = 35136;
        public const Int32 ERR_EQUIP_RESET_RANDOM_ABILITY_NOT_EXIST_MATERIAL_ITEM = 35137;
        public const Int32 ERR_EQUIP_RESET_RANDOM_ABILITY_NO_RESET_MATERIAL = 35138;
        public const Int32 ERR_EQUIP_RESET_RANDOM_ABILITY_OVER_HOLD_RANDOM_ABILITY = 35139;
        public const Int32 ERR_EQUIP_RESET_RANDOM_ABILITY_NO_RESET_MATERIAL2 = 35140;
        public const Int32 ERR_EQUIP_RESET_RANDOM_ABILITY_NOT_ENOUGH_MONEY = 35141;

        /// <summary>
        /// The compose window runs from 35151 to 35166, sixteen codes. Its item checks come in
        /// pairs: ITEM1/ITEM2 at 35155 and 35156, table data 1 and 2 at 35158 and 35159, and max
        /// level 1 and 2 at 35160 and 35161.
        /// </summary>
        public const Int32 ERR_EQUIP_COMPOSE_EXCEPTION = 35151;
        public const Int32 ERR_EQUIP_COMPOSE_NOT_EXIST_USER = 35152;
        public const Int32 ERR_EQUIP_COMPOSE_NOT_EXIST_CHAR = 35153;
        public const Int32 ERR_EQUIP_COMPOSE_INPUTDATA = 35154;
        public const Int32 ERR_EQUIP_COMPOSE_NOT_EXIST_ITEM1 = 35155;
        public const Int32 ERR_EQUIP_COMPOSE_NOT_EXIST_ITEM2 = 35156;
        public const Int32 ERR_EQUIP_COMPOSE_NO_MATCH_STAR_LEVEL = 35157;
        public const Int32 ERR_EQUIP_COMPOSE_NOT_EXIST_EXCEL_DATA1 = 35158;
        public const Int32 ERR_EQUIP_COMPOSE_NOT_EXIST_EXCEL_DATA2 = 35159;
        public const Int32 ERR_EQUIP_COMPOSE_NO_MAX_LEVEL_ITEM1 = 35160;
        public const Int32 ERR_EQUIP_COMPOSE_NO_MAX_LEVEL_ITEM2 = 35161;
        public const Int32 ERR_EQUIP_COMPOSE_USE_ITEM = 35162;
        public const Int32 ERR_EQUIP_COMPOSE_LOCK_ITEM = 35163;
        public const Int32 ERR_EQUIP_COMPOSE_NOT_ENOUGH_MONEY = 35164;
        public const Int32 ERR_EQUIP_COMPOSE_NO_MATCH_PARTS = 35165;
        public const Int32 ERR_EQUIP_COMPOSE_NO_PEEK_NEW_ITEM = 35166;
        #endregion
        //###############################################################################################################################
        #region worldBoss : 36001 ~ 36999
        public const Int32 ERR_WORLDBOSS_GET_INFO_EXCEPTION = 36011;
        /// <summary>
        /// The world-boss region opens at 36011 with a four-slot info window.
        /// </summary>
        public const Int32 ERR_WORLDBOSS_GET_INFO_NOT_EXIST_USER = 36012;
        public const Int32 ERR_WORLDBOSS_GET_INFO_NOT_EXIST_CHAR = 36013;
        public const Int32 ERR_WORLDBOSS_GET_INFO_INPUTDATA = 36014;

        /// <summary>
        /// The ranking window is four-slot, 36031 to 36034.
        /// </summary>
        public const Int32 ERR_WORLDBOSS_GET_RANKING_EXCEPTION = 36031;
        public const Int32 ERR_WORLDBOSS_GET_RANKING_NOT_EXIST_USER = 36032;
        public const Int32 ERR_WORLDBOSS_GET_RANKING_NOT_EXIST_CHAR = 36033;
        public const Int32 ERR_WORLDBOSS_GET_RANKING_INPUTDATA = 36034;

        /// <summary>
        /// The start-game window runs from 36051 to 36060. It ends with two separate reward-info
        /// codes, 36059 and 36060 (suffix 2).
        /// </summary>
        public const Int32 ERR_WORLDBOSS_START_GAME_EXCEPTION = 36051;
        public const Int32 ERR_WORLDBOSS_START_GAME_NOT_EXIST_USER = 36052;
        public const Int32 ERR_WORLDBOSS_START_GAME_NOT_EXIST_CHAR = 36053;
        public const Int32 ERR_WORLDBOSS_START_GAME_INPUTDATA = 36054;
        public const Int32 ERR_WORLDBOSS_START_GAME_NO_TICKET = 36055;
        public const Int32 ERR_WORLDBOSS_START_GAME_BOSS_DIE = 36056;
        public const Int32 ERR_WORLDBOSS_START_GAME_BOSS_NO_APPEAR = 36057;
        public const Int32 ERR_WORLDBOSS_START_GAME_NO_START = 36058;
        public const Int32 ERR_WORLDBOSS_START_GAME_NO_REWARD_INFO = 36059;
        public const Int32 ERR_WORLDBOSS_START_GAME_NO_REWARD_INFO2 = 36060;

        /// <summary>
        /// The end-game window runs from 36071 to 36083, thirteen codes. It includes a second
        /// exception code (suffix 2) at 36081, which sits among the reasons rather than at +0.
        /// </summary>
        public const Int32 ERR_WORLDBOSS_END_GAME_EXCEPTION = 36071;
        public const Int32 ERR_WORLDBOSS_END_GAME_NOT_EXIST_USER = 36072;
        public const Int32 ERR_WORLDBOSS_END_GAME_NOT_EXIST_CHAR = 36073;
        public const Int32 ERR_WORLDBOSS_END_GAME_INPUTDATA = 36074;
        public const Int32 ERR_WORLDBOSS_END_GAME_NO_STARTINFO = 36075;
        public const Int32 ERR_WORLDBOSS_END_GAME_TIMEOVER = 36076;
        public const Int32 ERR_WORLDBOSS_END_GAME_WRONG_SESSION = 36077;
        /// <summary>
        /// The two damage codes take 36078 and 36079, and the two reward-data codes take 36082 and
        /// 36083. Each pair is kept as separate numbers, suffixed 1 and 2.
        /// </summary>
        public const Int32 ERR_WORLDBOSS_END_GAME_OVER_DAMAGE1 = 36078;
        public const Int32 ERR_WORLDBOSS_END_GAME_OVER_DAMAGE2 = 36079;
        public const Int32 ERR_WORLDBOSS_END_GAME_NO_BOSS_DATA = 36080;
        public const Int32 ERR_WORLDBOSS_END_GAME_EXCEPTION2 = 36081;
        public const Int32 ERR_WORLDBOSS_END_GAME_NO_REWARD_DATA1 = 36082;
        public const Int32 ERR_WORLDBOSS_END_GAME_NO_REWARD_DATA2 = 36083;

        /// <summary>
        /// The buy-ticket window runs from 36091 to 36096. Not-enough ruby (36095) is kept apart
        /// from ruby mismatch (36096).
        /// </summary>
        public const Int32 ERR_WORLDBOSS_BUY_TICKET_EXCEPTION = 36091;
        public const Int32 ERR_WORLDBOSS_BUY_TICKET_NOT_EXIST_USER = 36092;
        public const Int32 ERR_WORLDBOSS_BUY_TICKET_NOT_EXIST_CHAR = 36093;
        public const Int32 ERR_WORLDBOSS_BUY_TICKET_INPUTDATA = 36094;
        public const Int32 ERR_WORLDBOSS_BUY_TICKET_NOT_ENOUGH_RUBY = 36095;
        public const Int32 ERR_WORLDBOSS_BUY_TICKET_NO_MATCH_RUBY = 36096;

        /// <summary>
        /// The my-ticket window is four-slot, 36111 to 36114, the last world-boss window.
        /// </summary>
        public const Int32 ERR_WORLDBOSS_GET_MYTICKET_INFO_EXCEPTION = 36111;
        public const Int32 ERR_WORLDBOSS_GET_MYTICKET_INFO_NOT_EXIST_USER = 36112;
        public const Int32 ERR_WORLDBOSS_GET_MYTICKET_INFO_NOT_EXIST_CHAR = 36113;
        public const Int32 ERR_WORLDBOSS_GET_MYTICKET_INFO_INPUTDATA = 36114;
        #endregion
        //###############################################################################################################################
        #region notify : 50001 ~ 51000

        public const Int32 ERR_NOTIFY_POST_SEND_EXCEPTION = 50031;
        /// <summary>
        /// The notify region is declared as 50001 ~ 51000, and its first window opens at 50031.
        /// Input data takes +1 and the missing in-memory user info takes +2.
        /// </summary>
        public const Int32 ERR_NOTIFY_POST_SEND_INPUTDATA = 50032;
        public const Int32 ERR_NOTIFY_POST_SEND_NOT_EXIST_USERINFO_IN_MEMORY = 50033;

        /// <summary>
        /// The friend-request notify window repeats the post-send notify layout at 50051 to 50053.
        /// </summary>
        public const Int32 ERR_NOTIFY_FRIEND_REQUEST_EXCEPTION = 50051;
        public const Int32 ERR_NOTIFY_FRIEND_REQUEST_INPUTDATA = 50052;
        public const Int32 ERR_NOTIFY_FRIEND_REQUEST_NOT_EXIST_USERINFO_IN_MEMORY = 50053;

        /// <summary>
        /// The friend-delete notify window uses the same three codes at 50071 to 50073.
        /// </summary>
        public const Int32 ERR_NOTIFY_FRIEND_DELETE_EXCEPTION = 50071;
        public const Int32 ERR_NOTIFY_FRIEND_DELETE_INPUTDATA = 50072;
        public const Int32 ERR_NOTIFY_FRIEND_DELETE_NOT_EXIST_USERINFO_IN_MEMORY = 50073;

        /// <summary>
        /// The friend-accept notify window opens at 50131, leaving 50091 to 50130 unassigned. It
        /// follows the missing-user, input-data and not-logged-in order at +1 to +3.
        /// </summary>
        public const Int32 ERR_NOTIFY_FRIEND_ACCEPT_EXCEPTION = 50131;
        public const Int32 ERR_NOTIFY_FRIEND_ACCEPT_NOT_EXIST_USER = 50132;
        public const Int32 ERR_NOTIFY_FRIEND_ACCEPT_INPUTDATA = 50133;
        public const Int32 ERR_NOTIFY_FRIEND_ACCEPT_NOT_LOGIN_USER = 50134;
        #endregion
        //###############################################################################################################################
        #region system : 70001 ~ 79999

        public const Int32 ERR_GETUNIQUE_KEY_EXCEPTION = 70011;
        /// <summary>
        /// The system region is declared as 70001 ~ 79999. The unique-key window uses only
        /// exception (70011) and input data (70012).
        /// </summary>
        public const Int32 ERR_GETUNIQUE_KEY_INPUTDATA = 70012;

        /// <summary>
        /// The game-server-info window runs from 70031 to 70033, with input data at +1 and the
        /// regist reason at +2.
        /// </summary>
        public const Int32 ERR_UPDATE_GAMESERVER_INFO_EXCEPTION = 70031;
        public const Int32 ERR_UPDATE_GAMESERVER_INFO_INPUT_DATA = 70032;
        public const Int32 ERR_UPDATE_GAMESERVER_INFO_REGIST = 70033;

        /// <summary>
        /// The register-user codes take 70051 and 70052 with no further reasons.
        /// </summary>
        public const Int32 ERR_REGIST_USER_EXCEPTION = 70051;
        public const Int32 ERR_REGIST_USER_INPUTDATA = 70052;

        /// <summary>
        /// The unregister-user codes mirror the register pair twenty higher, at 70071 and 70072.
        /// These are the largest values in the class, far below the Int32 limit.
        /// </summary>
        public const Int32 ERR_UNREGIST_USER_EXCEPTION = 70071;
        public const Int32 ERR_UNREGIST_USER_INPUTDATA = 70072;

        #endregion

    }
}
