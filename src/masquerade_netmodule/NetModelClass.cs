/*
 * Declares response types that derive from ResBase and the records they carry, all with public
 * fields, empty constructors and no logic. PersonGachaInfo, EventGachaWinUserInfo,
 * EventGachaItemInfo, EventGacha_Result, ModifyItemInfo, Equip_InstallInfo and WorldBoss_UserInfo
 * appear as element types of the lists in the responses. Every list field starts as an empty list,
 * so it can be iterated without a null check unless something assigns null. Numeric fields start
 * at zero, and string and single-object fields start at null.
 */
namespace masquerade_netmodule {
  /// <summary>
  /// The added items arrive in three separate lists by type, ItemInfo, ItemInfo_Jewel and
  /// ItemInfo_Equip, beside mListGacha_Result and mNewMask. None of these lists is derived from
  /// another, so code applying the result has to read each one.
  /// </summary>
  public class Res_Shop_BuyGachaItem : ResBase {
    public Res_Shop_BuyGachaItem() { }
    public int mRemainRuby;
    public int mRemainGold;
    public int mRemainFP;
    public int mRemainTopaz;
    public int mRemainStamina;
    /// <summary>
    /// A long, unlike the int balance fields beside it.
    /// </summary>
    public long mItemVersion;
    public System.Collections.Generic.List<ItemInfo> mListAddItem = new System.Collections.Generic.List<ItemInfo>();
    public System.Collections.Generic.List<ItemInfo_Jewel> mListAddItem_Jewel = new System.Collections.Generic.List<ItemInfo_Jewel>();
    public System.Collections.Generic.List<ItemInfo_Equip> mListAddItem_Equip = new System.Collections.Generic.List<ItemInfo_Equip>();
    /// <summary>
    /// Stays zero if never assigned, with nothing to tell a zero that was sent apart from an unset
    /// field.
    /// </summary>
    public int mRemainFreeTime;
    public System.Collections.Generic.List<Gacha_Result> mListGacha_Result = new System.Collections.Generic.List<Gacha_Result>();
    /// <summary>
    /// An int list with no length rule here. An empty list is the default, not a sign that a value
    /// was received.
    /// </summary>
    public System.Collections.Generic.List<int> mNewMask = new System.Collections.Generic.List<int>();
  }
  /// <summary>
  /// Widths differ per field: mSlotID is a short (−32768 to 32767), mItemType is a byte (0 to 255),
  /// and the ID and count are ints.
  /// </summary>
  public class PersonGachaInfo {
    public PersonGachaInfo() { }
    public short mSlotID;
    public int mItemID;
    public int mItemCount;
    public byte mItemType;
  }
  /// <summary>
  /// The first item is stored as three separate scalars, while mPeekItemList holds further items as
  /// PersonGachaInfo records.
  /// </summary>
  public class Res_Shop_GetPersonGachaInfo : ResBase {
    public Res_Shop_GetPersonGachaInfo() { }
    public byte mFirstItemType;
    public int mFirstItemID;
    public int mFirstItemCount;
    /// <summary>
    /// Both prices are plain ints, and nothing here links mRealPrice to mOriginalPrice.
    /// </summary>
    public int mOriginalPrice;
    public int mRealPrice;
    public int mRemainTimeFreeTicket;
    public int mRefreshNeedRuby;
    public int mRemainBuyCount;
    public System.Collections.Generic.List<PersonGachaInfo> mPeekItemList = new System.Collections.Generic.List<PersonGachaInfo>();
  }
  /// <summary>
  /// Carries a single int in addition to whatever ResBase holds.
  /// </summary>
  public class Res_Shop_RefreshPersonGacha : ResBase {
    public Res_Shop_RefreshPersonGacha() { }
    public int mRemainRuby;
  }
  /// <summary>
  /// Unlike Res_Shop_BuyGachaItem, there is no mRemainTopaz, and results are PersonGachaInfo
  /// records rather than Gacha_Result.
  /// </summary>
  public class Res_Shop_BuyPersonGachaItem : ResBase {
    public Res_Shop_BuyPersonGachaItem() { }
    public int mRemainFreeNextTime;
    public int mRemainRuby;
    public int mRemainGold;
    public int mRemainFP;
    public int mRemainStamina;
    public long mItemVersion;
    public System.Collections.Generic.List<PersonGachaInfo> mGachaInfo = new System.Collections.Generic.List<PersonGachaInfo>();
    public System.Collections.Generic.List<ItemInfo> mListAddItem = new System.Collections.Generic.List<ItemInfo>();
    public System.Collections.Generic.List<ItemInfo_Jewel> mListAddItem_Jewel = new System.Collections.Generic.List<ItemInfo_Jewel>();
    public System.Collections.Generic.List<ItemInfo_Equip> mListAddItem_Equip = new System.Collections.Generic.List<ItemInfo_Equip>();
    public System.Collections.Generic.List<int> mNewMask = new System.Collections.Generic.List<int>();
  }
  /// <summary>
  /// mLevel is a short, and mUserName is null until assigned.
  /// </summary>
  public class EventGachaWinUserInfo {
    public EventGachaWinUserInfo() { }
    public long mUserIdx;
    public int mCharID;
    public int mBadgeID;
    public short mLevel;
    public string mUserName;
  }
  /// <summary>
  /// mMoneyType is a byte, so it holds 0 to 255. mWinUserList is an empty list by default.
  /// </summary>
  public class EventGachaItemInfo {
    public EventGachaItemInfo() { }
    public int mGachaID;
    public byte mMoneyType;
    public int mOriginalPrice;
    public int mRealPrice;
    public int mRemainFreeTime;
    public System.Collections.Generic.List<EventGachaWinUserInfo> mWinUserList = new System.Collections.Generic.List<EventGachaWinUserInfo>();
  }
  public class Res_Shop_GetEventGachaItemInfo : ResBase {
    public Res_Shop_GetEventGachaItemInfo() { }
    /// <summary>
    /// An int count beside the list of EventGachaItemInfo records.
    /// </summary>
    public int mTicketCount;
    public System.Collections.Generic.List<EventGachaItemInfo> mGachaList = new System.Collections.Generic.List<EventGachaItemInfo>();
  }
  /// <summary>
  /// Both the slot and the type are bytes, whereas PersonGachaInfo uses a short slot.
  /// </summary>
  public class EventGacha_Result {
    public EventGacha_Result() { }
    public byte mItemSlot;
    public byte mItemType;
    public int mItemID;
    public int mItemCount;
  }
  /// <summary>
  /// Matches the shape of Res_Shop_BuyGachaItem plus mRemainGachaTicket, and its results use
  /// EventGacha_Result.
  /// </summary>
  public class Res_Shop_BuyEventGachaItem : ResBase {
    public Res_Shop_BuyEventGachaItem() { }
    public int mRemainRuby;
    public int mRemainGold;
    public int mRemainFP;
    public int mRemainTopaz;
    public int mRemainGachaTicket;
    public int mRemainStamina;
    public long mItemVersion;
    public System.Collections.Generic.List<ItemInfo> mListAddItem = new System.Collections.Generic.List<ItemInfo>();
    public System.Collections.Generic.List<ItemInfo_Jewel> mListAddItem_Jewel = new System.Collections.Generic.List<ItemInfo_Jewel>();
    public System.Collections.Generic.List<ItemInfo_Equip> mListAddItem_Equip = new System.Collections.Generic.List<ItemInfo_Equip>();
    public System.Collections.Generic.List<EventGacha_Result> mListGacha_Result = new System.Collections.Generic.List<EventGacha_Result>();
    public System.Collections.Generic.List<int> mNewMask = new System.Collections.Generic.List<int>();
  }
  /// <summary>
  /// mItemCount is a short, capped at 32767, unlike the int counts in the other item records.
  /// </summary>
  public class ModifyItemInfo {
    public ModifyItemInfo() { }
    public long mItemIdx;
    public short mItemCount;
  }
  /// <summary>
  /// Reports changed items as ModifyItemInfo entries instead of the three add lists.
  /// </summary>
  public class Res_Shop_ReceiveEventGachaItem : ResBase {
    public Res_Shop_ReceiveEventGachaItem() { }
    public int mRemainTicketCount;
    public int mRemainRuby;
    public int mRemainGold;
    public int mRemainFP;
    public int mRemainTopaz;
    public int mRemainStamina;
    public long mItemVersion;
    public System.Collections.Generic.List<ModifyItemInfo> mListModifyItem = new System.Collections.Generic.List<ModifyItemInfo>();
  }
  /// <summary>
  /// Two int fields, both zero when unset.
  /// </summary>
  public class Res_Event_GetAttendanceInfo : ResBase {
    public Res_Event_GetAttendanceInfo() { }
    public int mNextAttendTime;
    public int mNextAttendanceID;
  }
  public class Res_Event_AttendGame : ResBase {
    public Res_Event_AttendGame() { }
    public int mAttendanceID;
  }
  /// <summary>
  /// Holds int identifiers only; the list may hold repeats, since nothing here removes them.
  /// </summary>
  public class Res_Tutorial_GetCompleteList : ResBase {
    public Res_Tutorial_GetCompleteList() { }
    public System.Collections.Generic.List<int> mCompleteTutorialList = new System.Collections.Generic.List<int>();
  }
  /// <summary>
  /// The same three add lists and mNewMask as the shop responses, but with no balance fields.
  /// </summary>
  public class Res_Tutorial_ClearStep : ResBase {
    public Res_Tutorial_ClearStep() { }
    public long mItemVersion;
    public System.Collections.Generic.List<ItemInfo> mListAddItem = new System.Collections.Generic.List<ItemInfo>();
    public System.Collections.Generic.List<ItemInfo_Jewel> mListAddItem_Jewel = new System.Collections.Generic.List<ItemInfo_Jewel>();
    public System.Collections.Generic.List<ItemInfo_Equip> mListAddItem_Equip = new System.Collections.Generic.List<ItemInfo_Equip>();
    public System.Collections.Generic.List<int> mNewMask = new System.Collections.Generic.List<int>();
  }
  public class Res_Equip_GetList : ResBase {
    public Res_Equip_GetList() { }
    public System.Collections.Generic.List<ItemInfo_Equip> mListEquip = new System.Collections.Generic.List<ItemInfo_Equip>();
  }
  /// <summary>
  /// Eight long fields, one per slot name, each zero by default.
  /// </summary>
  public class Equip_InstallInfo {
    public Equip_InstallInfo() { }
    public long mWeapon;
    public long mHead;
    public long mChest;
    public long mLeg;
    public long mFoot;
    public long mRing;
    public long mEarring;
    public long mNecklace;
  }
  /// <summary>
  /// Holds a list of Equip_InstallInfo records, not a single one.
  /// </summary>
  public class Res_Equip_GetInstallInfo : ResBase {
    public Res_Equip_GetInstallInfo() { }
    public System.Collections.Generic.List<Equip_InstallInfo> mInstallEquip = new System.Collections.Generic.List<Equip_InstallInfo>();
  }
  public class Res_Equip_Install : ResBase {
    public Res_Equip_Install() { }
    public long mInstallEquipIdx;
    public long mUninstallEquipIdx;
  }
  /// <summary>
  /// mListMaterial is an ItemInfo list, and the item itself is given by scalar fields.
  /// </summary>
  public class Res_Equip_Reinforce : ResBase {
    public Res_Equip_Reinforce() { }
    public long mItemIdx;
    public int mItemID;
    public int mItemExp;
    public int mGameMoney;
    public System.Collections.Generic.List<ItemInfo> mListMaterial = new System.Collections.Generic.List<ItemInfo>();
  }
  /// <summary>
  /// mEquipInfo and mMaterialInfo are single references that stay null until assigned, unlike the
  /// list fields.
  /// </summary>
  public class Res_Equip_UpgradeStar : ResBase {
    public Res_Equip_UpgradeStar() { }
    public int mRemainGameMoney;
    public ItemInfo_Equip mEquipInfo;
    public ItemInfo mMaterialInfo;
  }
  /// <summary>
  /// Same shape as Res_Equip_UpgradeStar.
  /// </summary>
  public class Res_Equip_Reforge : ResBase {
    public Res_Equip_Reforge() { }
    public int mRemainGameMoney;
    public ItemInfo_Equip mEquipInfo;
    public ItemInfo mMaterialInfo;
  }
  /// <summary>
  /// Same shape as Res_Equip_Reforge, with mRemainRuby in place of mRemainGameMoney.
  /// </summary>
  public class Res_Equip_ResetSubability : ResBase {
    public Res_Equip_ResetSubability() { }
    public int mRemainRuby;
    public ItemInfo_Equip mEquipInfo;
    public ItemInfo mMaterialInfo;
  }
  /// <summary>
  /// Exactly two deletion indexes are held as separate long fields. The money field is spelled
  /// mRemainGamemoney here.
  /// </summary>
  public class Res_Equip_Compose : ResBase {
    public Res_Equip_Compose() { }
    public int mRemainGamemoney;
    public ItemInfo_Equip mEquipInfo;
    public long mDeleteItemIdx1;
    public long mDeleteItemIdx2;
  }
  /// <summary>
  /// The HP and damage values are longs, while mStatus is a byte with values from 0 to 255.
  /// </summary>
  public class Res_Worldboss_GetInfo : ResBase {
    public Res_Worldboss_GetInfo() { }
    public long mBossIdx;
    public int mBossID;
    public long mBossFullHP;
    public long mBossHP;
    public int mRemainTime;
    public byte mStatus;
    public int mRewardRank;
    public int mRewardMaxRank;
    public long mRewardTotalDamage;
    public int mRewardBossID;
  }
  /// <summary>
  /// The same user fields as EventGachaWinUserInfo, plus rank, total damage and play count.
  /// </summary>
  public class WorldBoss_UserInfo {
    public WorldBoss_UserInfo() { }
    public long mUserIdx;
    public int mCharID;
    public short mLevel;
    public string mUserName;
    public int mBadgeID;
    public int mRank;
    public long mTotalDamage;
    public int mTotalPlayCount;
  }
  /// <summary>
  /// The caller's own rank, damage and play count sit in scalar fields, apart from mUserList.
  /// </summary>
  public class Res_Worldboss_GetRanking : ResBase {
    public Res_Worldboss_GetRanking() { }
    public int mMyRank;
    public long mMyTotalDamage;
    public int mMyTotalPlayCount;
    public System.Collections.Generic.List<WorldBoss_UserInfo> mUserList = new System.Collections.Generic.List<WorldBoss_UserInfo>();
  }
  /// <summary>
  /// mBattleSession is a string that is null until assigned. The boss HP fields mirror
  /// Res_Worldboss_GetInfo.
  /// </summary>
  public class Res_Worldboss_StartGame : ResBase {
    public Res_Worldboss_StartGame() { }
    public int mRemainTicket;
    public int mRemainAddTicketTime;
    public int mBossID;
    public long mBossFullHP;
    public long mBossHP;
    public string mBattleSession;
  }
  /// <summary>
  /// mWinGift and mFirstJoinReward are bytes, holding 0 to 255.
  /// </summary>
  public class Res_Worldboss_EndGame : ResBase {
    public Res_Worldboss_EndGame() { }
    public byte mWinGift;
    public byte mFirstJoinReward;
    public long mDailyTotalDamage;
    public int mDailyRank;
    public int mDailyMaxRank;
  }
  /// <summary>
  /// Two int fields, zero by default.
  /// </summary>
  public class Res_Worldboss_BuyTicket : ResBase {
    public Res_Worldboss_BuyTicket() { }
    public int mRemainUseRuby;
    public int mRemainTicket;
  }
  /// <summary>
  /// The same pair of ticket fields that Res_Worldboss_StartGame carries.
  /// </summary>
  public class Res_Worldboss_GetMyTicketInfo : ResBase {
    public Res_Worldboss_GetMyTicketInfo() { }
    public int mRemainTicket;
    public int mRemainAddTicketTime;
  }
}
