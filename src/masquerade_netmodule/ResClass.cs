/*
 * Plain data holders for the results of mask, skill, stage, gamble, quest, preset, friend, invite,
 * search-map and corps-battle requests, with no methods or logic. Types deriving from ResBase add
 * per-request fields, and the other classes are elements or members of those results. Every list,
 * array and nested-object field starts as a fresh empty instance, so a reader gets an empty
 * collection unless other code assigns null. Many pairs carry the same field set under two naming
 * styles, such as ResGetSkillList and Res_Skill_GetList, so a change to one shape may need the
 * same change in its twin.
 */
using AssemblyCSharp;
using MiniJSON;
using Obfuscation;
using System.Collections.Generic;

namespace masquerade_netmodule
{
	/// <summary>
	/// Has the same fields as Res_Mask_InstallEquip. Added items are split by kind across three
	/// lists (ItemInfo, ItemInfo_Jewel, ItemInfo_Equip), so applying the additions means walking
	/// all three.
	/// </summary>
	public class ResInstallEquipToMask : ResBase
	{
		public List<int> mNewSkillList = new List<int>();
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
		public int mRemainGameMoney;
		public int mRemainRuby;
		public long mItemVersion;
	}

	public class Res_Mask_GetList : ResBase
	{
		/// <summary>
		/// Mask IDs are plain ints; with no entries the list stays empty rather than null.
		/// </summary>
		public List<int> mMaskList = new List<int>();
	}

	public class Res_Mask_InstallEquip : ResBase
	{
		public List<int> mNewSkillList = new List<int>();
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
		public int mRemainGameMoney;
		public int mRemainRuby;
		public long mItemVersion;
	}

	public class Res_Mask_GetIllustatedBook : ResBase
	{
		public List<MaskIllustInfo> mIllustList = new List<MaskIllustInfo>();
	}

	/// <summary>
	/// mSpriteItemIdx is a long while the mask IDs are ints, so storing it in an int needs an
	/// explicit cast that drops the high bits. mRemainSpriteItemCount is a short, limited to
	/// -32768..32767.
	/// </summary>
	public class Res_Mask_Upgrade : ResBase
	{
		public int mOldMaskID;
		public int mNewMaskID;
		public int mRemainGameMoney;
		public long mSpriteItemIdx;
		public short mRemainSpriteItemCount;
	}

	public class Res_Mask_GetMaskPieceList : ResBase
	{
		public List<ItemInfo> item_list = new List<ItemInfo>();
	}

	/// <summary>
	/// Element type of ResGetSkillList.mListSkill and Res_Skill_GetList.mListSkill; the level is a
	/// short, not an int.
	/// </summary>
	public class SkillInfo
	{
		public int mSkillID;
		public short mSkillLevel;
	}

	public class ResGetSkillList : ResBase
	{
		public List<SkillInfo> mListSkill = new List<SkillInfo>();
	}

	/// <summary>
	/// Has the same fields as Res_Skill_Upgrade. The material is given three ways: a long index, an
	/// int ID and a short count.
	/// </summary>
	public class ResUpgradeSkill : ResBase
	{
		public int mGameMoney;
		public long mItemVersion;
		public int mSkillID;
		public long mMaterialIdx;
		public int mMaterialID;
		public short mMaterialCnt;
	}

	public class Res_Skill_GetList : ResBase
	{
		public List<SkillInfo> mListSkill = new List<SkillInfo>();
	}

	public class Res_Skill_Upgrade : ResBase
	{
		public int mGameMoney;
		public long mItemVersion;
		public int mSkillID;
		public long mMaterialIdx;
		public int mMaterialID;
		public short mMaterialCnt;
	}

	/// <summary>
	/// Both level fields are bytes, so each holds 0..255.
	/// </summary>
	public class SpotInfo
	{
		public int mSpotID;
		public byte mClearLevel;
		public byte mComboClear;
	}

	/// <summary>
	/// Element of mlistDropItem in both ResStartStage and Res_Stage_StartGame; all four fields are
	/// int.
	/// </summary>
	public class DropItemInfo
	{
		public int mDropIdx;
		public int mDropItemID;
		public int mDropItemCount;
		public int mDropItemType;
	}

	/// <summary>
	/// Has the same fields as Res_Stage_GetStamina, including the spelling mStamnia, which callers
	/// must use as written.
	/// </summary>
	public class ResGetStamina : ResBase
	{
		public short mStamnia;
		public int mRemainTime;
	}

	public class ResGetSpotList : ResBase
	{
		public List<SpotInfo> mListSpot = new List<SpotInfo>();
	}

	/// <summary>
	/// Has the same fields as Res_Stage_StartGame. mRemainContinueCount is a byte here but an int
	/// in ResRevivalCharacter, Res_Stage_Continue and Res_Stage_ContinueGame. Going from int to
	/// byte needs a cast, and in an unchecked context 300 becomes 44 (300 - 256).
	/// </summary>
	public class ResStartStage : ResBase
	{
		public short mStamina;
		public byte mRemainContinueCount;
		public List<DropItemInfo> mlistDropItem = new List<DropItemInfo>();
	}

	/// <summary>
	/// Every field here also exists in Res_Stage_EndGame, which adds the star total, the new-post
	/// flag, new masks and skills, the extra item lists and buffs.
	/// </summary>
	public class ResClearStage : ResBase
	{
		public short mStamina;
		public byte mClearLevel;
		public int mExp;
		public int mGameMoney;
		public int mRuby;
		public long mItemVersion;
		public int mRemoveSpotID;
		public List<int> mListClearQuest = new List<int>();
		public List<int> mListOpenSpotID = new List<int>();
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
	}

	public class ResRevivalCharacter : ResBase
	{
		public int mRemainRuby;
		public int mRemainContinueCount;
	}

	public class Res_Stage_Continue : ResBase
	{
		public int mRemainRuby;
		public int mRemainContinueCount;
	}

	public class Res_Stage_GetStamina : ResBase
	{
		public short mStamnia;
		public int mRemainTime;
	}

	public class Res_Stage_GetSpotList : ResBase
	{
		public List<SpotInfo> mListSpot = new List<SpotInfo>();
	}

	public class Res_Stage_StartGame : ResBase
	{
		public short mStamina;
		public byte mRemainContinueCount;
		public List<DropItemInfo> mlistDropItem = new List<DropItemInfo>();
	}

	/// <summary>
	/// Element of Res_Stage_EndGame.mListBuff. Its fields use lower-case names without the m
	/// prefix, unlike the other classes.
	/// </summary>
	public class BuffInfo
	{
		public int event_id;
		public float multiply;
	}

	public class Res_Stage_EndGame : ResBase
	{
		public short mStamina;
		public byte mClearLevel;
		public int mExp;
		public int mGameMoney;
		public int mRuby;
		public long mItemVersion;
		public int mRemoveSpotID;
		public int mTotalClearStarPoint;
		public byte mNewPost;
		public List<int> mListClearQuest = new List<int>();
		public List<int> mListOpenSpotID = new List<int>();
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
		public List<int> mNewMask = new List<int>();
		public List<NewSkillInfo> mNewSkill = new List<NewSkillInfo>();
		/// <summary>
		/// Kept apart from mListAddItem and mListAddItem_Equip, so collecting every added item
		/// means reading the plain and _Extra lists together. There is no _Extra list for jewels.
		/// </summary>
		public List<ItemInfo> mListAddItem_Extra = new List<ItemInfo>();
		public List<ItemInfo_Equip> mListAddItem_Equip_Extra = new List<ItemInfo_Equip>();
		public List<BuffInfo> mListBuff = new List<BuffInfo>();
	}

	public class Res_Stage_ContinueGame : ResBase
	{
		public int mRemainRuby;
		public int mRemainContinueCount;
	}

	/// <summary>
	/// Besides the three item lists, returns gacha results and new mask IDs. mAddPostCount is an
	/// int count.
	/// </summary>
	public class Res_Stage_Reward_TotalClearStar : ResBase
	{
		public int mAddPostCount;
		public long mItemVersion;
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
		public List<Gacha_Result> mListGacha_Result = new List<Gacha_Result>();
		public List<int> mNewMask = new List<int>();
	}

	/// <summary>
	/// Carries both added and removed items. Here mRemainGambleCnt is an int, while
	/// ResGetRemainGambleHammerCount and Res_GambleHammer_GetInfo hold it as a short.
	/// </summary>
	public class ResUseGambleHammer : ResBase
	{
	 	public long mItemVersion;
		public int mRemainGambleCnt;
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
		public List<ItemInfo> mListRemoveItem = new List<ItemInfo>();
	}

	public class ResGetRemainGambleHammerCount : ResBase
	{
		public short mRemainGambleCnt;
	}

	/// <summary>
	/// Unlike ResUseGambleHammer, has no mItemVersion; it adds ruby and gold balances and a list of
	/// new mask IDs.
	/// </summary>
	public class Res_GambleHammer_Use : ResBase
	{
		public short mRemainFreeGambleCnt;
		public int mRemainRuby;
		public int mRemainGold;
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
		public List<ItemInfo> mListRemoveItem = new List<ItemInfo>();
		public List<int> mListNewMask = new List<int>();
	}

	public class Res_GambleHammer_GetInfo : ResBase
	{
		public short mRemainGambleCnt;
	}

	/// <summary>
	/// mStatus is a byte, and mClearStageID starts empty, so a quest with no cleared stages reads
	/// as a zero-length list.
	/// </summary>
	public class QuestInfo
	{
		public int mQuestID;
		public byte mStatus;
		public int mRemainOpenTime;
		public List<int> mClearStageID = new List<int>();
	}

	public class SearchQuestInfo
	{
		public int mQuestID;
		public int mRemainTime;
	}

	public class ResGetQuestList : ResBase
	{
		public List<QuestInfo> mListQuest = new List<QuestInfo>();
	}

	public class ResAcceptQuest : ResBase
	{
		public List<int> mListOpenSpotID = new List<int>();
	}

	/// <summary>
	/// Reports one new skill as a single int, whereas Res_Quest_Reward reports a list of
	/// NewSkillInfo and also carries mRemainStamina.
	/// </summary>
	public class ResRewardQuest : ResBase
	{
		public int mExp;
		public int mRuby;
		public int mGameMoney;
		public int mNewSkillID;
		public long mItemVersion;
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
	}

	public class ResSearchMapQuestList : ResBase
	{
		public List<SearchQuestInfo> mlistQuest = new List<SearchQuestInfo>();
	}

	public class Res_Quest_GetList : ResBase
	{
		public List<QuestInfo> mListQuest = new List<QuestInfo>();
	}

	public class Res_Quest_Accept : ResBase
	{
		public List<int> mListOpenSpotID = new List<int>();
	}

	/// <summary>
	/// Pairs a skill ID with a short mGetPos; used by Res_Stage_EndGame.mNewSkill and
	/// Res_Quest_Reward.mNewSkill.
	/// </summary>
	public class NewSkillInfo
	{
		public int mNewSkillID;
		public short mGetPos;
	}

	public class Res_Quest_Reward : ResBase
	{
		public int mExp;
		public int mRuby;
		public int mGameMoney;
		public long mItemVersion;
		public short mRemainStamina;
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
		public List<int> mNewMask = new List<int>();
		public List<NewSkillInfo> mNewSkill = new List<NewSkillInfo>();
	}

	public class Res_Quest_GetListSearchMap : ResBase
	{
		public List<SearchQuestInfo> mlistQuest = new List<SearchQuestInfo>();
	}

	/// <summary>
	/// The skill arrays have fixed lengths of 2 and 3, with every slot starting at 0. For example,
	/// mActiveSkillID[2] throws IndexOutOfRangeException unless the array is replaced. mPresetName
	/// is null until assigned.
	/// </summary>
	public class LastUseSkillMask
	{
		public short mSaveType;
		public string mPresetName;
		public int mMaskID;
		public int[] mActiveSkillID = new int[2];
		public int[] mPassiveSkillID = new int[3];
	}

	public class ResGetListLastUseSkillMask : ResBase
	{
		public List<LastUseSkillMask> mListLastUseSkillMask = new List<LastUseSkillMask>();
	}

	public class Res_Preset_GetInfo : ResBase
	{
		/// <summary>
		/// The active preset is a byte, so IDs range 0..255.
		/// </summary>
		public byte mUsingPresetID;
		public List<PresetInfo> mPresetList = new List<PresetInfo>();
	}

	/// <summary>
	/// Declares no fields, so it carries only what ResBase provides.
	/// </summary>
	public class Res_Preset_SetInfo : ResBase
	{
	}

	/// <summary>
	/// Holds both the newly installed and the displaced equipment as long indexes.
	/// </summary>
	public class Res_Preset_InstallEquip : ResBase
	{
		public byte mPresetID;
		public byte mSlotID;
		public long mEquipItemIdx;
		public long mUninstall_EquipItemIdx;
	}

	public class Res_Preset_InstallMask : ResBase
	{
		public byte mPresetID;
		public int mMaskID;
	}

	/// <summary>
	/// mSkillID is a long here but an int in SkillInfo, so copying it into SkillInfo needs an
	/// explicit cast.
	/// </summary>
	public class Res_Preset_InstallSkill : ResBase
	{
		public byte mPresetID;
		public byte mSkillType;
		public byte mSlotID;
		public long mSkillID;
	}

	/// <summary>
	/// Shared element of every friend and user list below. mNickname defaults to null, unlike
	/// SearchUserInfo, whose nickname starts as an empty string.
	/// </summary>
	public class UserInfo
	{
		public long mUserIdx;
		public int mUsingCharacterID;
		public short mLevel;
		public int mBadgeID;
		public string mNickname;
		public int mMetaData;
		public int mPassConnectTime;
		public int mPassGiftTime;
		public int mAttack;
		public int mArmor;
		public int mHP;
	}

	public class ResNodifyAcceptFriend : ResBase
	{
		public long mAcceptFriendIdx;
	}

	public class ResAcceptFriend : ResBase
	{
		public long mAcceptFriendIdx;
	}

	public class ResDenyFriend : ResBase
	{
		public long mDenyFriendIdx;
	}

	public class ResDeleteFriend : ResBase
	{
		public long mDeleteFriendIdx;
	}

	public class ResGetFriendList : ResBase
	{
		public List<UserInfo> mListUserInfo = new List<UserInfo>();
	}

	public class ResGiveGiftToFriend : ResBase
	{
		public long mGiftUserIdx;
	}

	public class ResGetRecommandFriendList : ResBase
	{
		public List<UserInfo> mListUserInfo = new List<UserInfo>();
	}

	public class ResSearchUser : ResBase
	{
		public List<UserInfo> mListUserInfo = new List<UserInfo>();
	}

	public class ResGetRequestFriendList : ResBase
	{
		public List<UserInfo> mListUserInfo = new List<UserInfo>();
	}

	/// <summary>
	/// The three collections are independent lists and may differ in length.
	/// </summary>
	public class ResViewUserInfo : ResBase
	{
		public List<int>		mListMaskInfo	= new List<int>();
		public List<ItemInfo_Equip>		mListEquip		= new List<ItemInfo_Equip>();
		public List<ItemInfo_Jewel>		mListJewel		= new List<ItemInfo_Jewel>();
	}

	public class ResFriendNotifyCount : ResBase
	{
		public int mFriendNodifyCount;
	}

	/// <summary>
	/// The count is a long here but an int in ResFriendNotifyCount. In an unchecked cast to int,
	/// 2,147,483,648 becomes -2,147,483,648.
	/// </summary>
	public class Res_Friend_GetNotifyInfo : ResBase
	{
		public long mFriendNodifyCount;
	}

	public class Res_Friend_AcceptLink : ResBase
	{
		public long mAcceptFriendIdx;
	}

	public class Res_Friend_DenyLink : ResBase
	{
		public long mDenyFriendIdx;
	}

	public class Res_Friend_GetLinkList : ResBase
	{
		public List<UserInfo> mListUserInfo = new List<UserInfo>();
	}

	public class Res_Friend_DeleteLink : ResBase
	{
		public long mDeleteFriendIdx;
	}

	/// <summary>
	/// Returns a list of gifted user indexes, whereas ResGiveGiftToFriend returns a single one.
	/// </summary>
	public class Res_Friend_GiveGift : ResBase
	{
		public int mRemainFP;
		public List<long> mGiftUserList = new List<long>();
	}

	public class Res_Friend_GetRecommandList : ResBase
	{
		public List<UserInfo>		mListUserInfo	= new List<UserInfo>();
	}

	public class Res_Friend_SearchUser : ResBase
	{
		public List<UserInfo> mListUserInfo = new List<UserInfo>();
	}

	public class Res_Friend_GetRequestLinkList : ResBase
	{
		public List<UserInfo>		mListUserInfo	= new List<UserInfo>();
	}

	public class Res_SNS_Facebook_GetInviteInfo : ResBase
	{
		/// <summary>
		/// Starts as an empty string, so it is non-null until something assigns null.
		/// </summary>
		public string mFacebookID = string.Empty;
		public int mInviteCount;
	}

	public class Res_SNS_Facebook_Login : ResBase
	{
	}

	public class Res_SNS_Facebook_NotifyInviter : ResBase
	{
	}

	public class Res_SNS_Hive_GetInvitedUserList : ResBase
	{
		/// <summary>
		/// The count and the list are separate fields; nothing here keeps mInviteUserCount equal to
		/// mListInvitedUser.Count.
		/// </summary>
		public int mInviteUserCount;
		public List<string> mListInvitedUser = new List<string>();
	}

	public class Res_SNS_InviteUser : ResBase
	{
		public int mInviteUserCount;
	}

	/// <summary>
	/// The initializers match the type defaults for the numeric fields; only mNickname differs,
	/// starting as an empty string instead of null.
	/// </summary>
	public class SearchUserInfo
	{
		public long		mUserIdx		= 0;
		public int		mUsingCharacterID= 0;
		public short	mLevel			= 0;
		public int		mBadgeID		= 0;
		public string	mNickname		= string.Empty;
		public byte		mFindDisappear	= 0;
		public byte		mResult			= 0;
		public int		mAddItem		= 0;
		public int		mAddPoint		= 0;
	}

	public class UsingUnableFriend
	{
		public long mFriendUserIdx;
		public byte mStatus;
		public int mRemainRestTime;
	}

	/// <summary>
	/// Each entry carries its own user list, which starts empty, and its own remaining time.
	/// </summary>
	public class ViewSearchMapStatus
	{
		public long mSearchMapIdx;
		public int mSearchMapID;
		public List<SearchUserInfo> mListSearchUserInfo = new List<SearchUserInfo>();
		public int mRemainTime;
	}

	public class ResSearchMap : ResBase
	{
		public long mSearchMapIdx;
		public int mRemainGold;
		public List<SearchUserInfo> mListSearchUserInfo = new List<SearchUserInfo>();
		public int mRemainTime;
	}

	/// <summary>
	/// mDisappearUser is constructed up front, so its fields can be read without a null check when
	/// nothing replaces it.
	/// </summary>
	public class ResViewSearchMapStatus : ResBase
	{
		public List<ViewSearchMapStatus> mlistSearchMapStatus = new List<ViewSearchMapStatus>();
		public SearchUserInfo mDisappearUser = new SearchUserInfo();
		public int mRemainFreeImmediatelyCount;
	}

	public class ResCompleteSearchMapImmediately : ResBase
	{
		public long mSearchMapIdx;
		public int mRemainRuby;
		public int mRemainFreeImmediatelyCount;
	}

	public class ResConfirmSearchMapResult : ResBase
	{
		public long mSearchMapIdx;
		public List<SearchUserInfo> mListSearchUserInfo = new List<SearchUserInfo>();
	}

	/// <summary>
	/// Same shape as Res_SearchMap_FindUserInBar except that one also carries mBadgeID.
	/// </summary>
	public class ResFindSearchMapUserInBar : ResBase
	{
		public long mUserIdx;
		public int mUsingCharacterID;
		public short mLevel;
		public string mNickname;
		public byte mFindResultType;
		public int mChangeGold;
	}

	public class ResGetSearchabeMapList : ResBase
	{
		public List<int> mlistSearchableMap = new List<int>();
	}

	public class ResGetUsingUnableFriendList : ResBase
	{
		public List<UsingUnableFriend> mlistUnableUsingFriend = new List<UsingUnableFriend>();
	}

	public class ResExistSearchMapUserInBar : ResBase
	{
		public byte mExist;
	}

	/// <summary>
	/// Shared element of Res_SearchMap_Dispatch and Res_SearchMap_ViewStatus.
	/// </summary>
	public class SearchMap_Dispatch_Result
	{
		public long mSearchMapIdx;
		public int mSearchMapID;
		public int mRemainTime;
		public long mSearchUserIdx;
		public int mCharID;
		public int mBadgeID;
		public short mLevel;
		public string mUserName;
	}

	public class Res_SearchMap_Dispatch : ResBase
	{
		public List<SearchMap_Dispatch_Result> mListSearchMapResult = new List<SearchMap_Dispatch_Result>();
	}

	public class Res_SearchMap_ViewStatus : ResBase
	{
		public List<SearchMap_Dispatch_Result> mListSearchMapResult = new List<SearchMap_Dispatch_Result>();
	}

	public class Res_SearchMap_CompleteDispatchImmediately : ResBase
	{
		public long mSearchMapIdx;
		public int mRemainRuby;
	}

	/// <summary>
	/// Element of Res_SearchMap_ConfirmResult.mListSearchResult. It combines the found item
	/// (mItemID, mAmount), the searching user and a corps-battle ticket count.
	/// </summary>
	public class SearchMap_Result
	{
		public long mSearchMapIdx;
		public int mSearchMapID;
		public byte mSearchResultType;
		public int mItemID;
		public int mAmount;
		public byte mFindDisappear;
		public long mSearchUserIdx;
		public int mCharID;
		public int mBadgeID;
		public short mLevel;
		public int mAddCorpsBattleTicket;
		public string mUserName;
	}

	public class Res_SearchMap_ConfirmResult : ResBase
	{
		public long mSearchMapIdx;
		public int mRemainGold;
		public int mRemainRuby;
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
		public List<int> mNewMask = new List<int>();
		public List<SearchMap_Result> mListSearchResult = new List<SearchMap_Result>();
	}

	public class Res_SearchMap_FindUserInBar : ResBase
	{
		public long mUserIdx;
		public int mUsingCharacterID;
		public int mBadgeID;
		public short mLevel;
		public string mNickname;
		public byte mFindResultType;
		public int mChangeGold;
	}

	public class Res_SearchMap_GetListEnableMap : ResBase
	{
		public List<int> mlistSearchableMap = new List<int>();
	}

	public class Res_SearchMap_GetListUnableFriend : ResBase
	{
		public List<UsingUnableFriend> mlistUnableUsingFriend = new List<UsingUnableFriend>();
	}

	public class Res_SearchMap_ExistUserInBar : ResBase
	{
		public byte mExist;
	}

	public class Res_SearchMap_Wakeup_RestUser : ResBase
	{
		public List<long> mWakeupUserList = new List<long>();
		/// <summary>
		/// The explicit 0 equals the int default.
		/// </summary>
		public int mRemainRuby = 0;
	}

	/// <summary>
	/// mStatus is a byte, and ECorpBattleStage below names its values.
	/// </summary>
	public class CorpBattleInfo
	{
		public long mOwnerUserIdx;
		public int mOwnerCharID;
		public string mOwnerNickname;
		public int mOwnerBadgeID;
		public long mCorpBattleIdx;
		public int mCorpBattleID;
		public int mRemainNPCCnt;
		public int mRemainTime;
		public int mAttendUserCnt;
		public byte mStatus;
		public byte mFirstJoin;

		/// <summary>
		/// mStatus: 1 corps battle, 2 its reward, 3 boss battle, 4 its reward.
		/// </summary>
		public enum ECorpBattleStage
		{
			/// <summary>
			/// No member has value 0. Casting a byte of 3 gives AppearBossMsg, while a default 0
			/// gives a value that matches no member.
			/// </summary>
			Progress = 1,
			ProgressOver = 2,
			AppearBossMsg = 3,
			BossAppearOver = 4,
		}
	}

	/// <summary>
	/// Element of mlistAttendUser in the corps- and boss-battle results; mKillCount is an int.
	/// </summary>
	public class CorpBattleUser
	{
		public long mUserIdx;
		public int mUsingCharID;
		public string mNickname;
		public int mBadgeID;
		public int mKillCount;
	}

	public class ResGetCorpsBattleList : ResBase
	{
		public List<CorpBattleInfo> mListCorpBattleInfo = new List<CorpBattleInfo>();
	}

	/// <summary>
	/// Has the same fields as Res_CorpsBattle_StartGame minus mRemainStamina. The session key
	/// string is null until assigned.
	/// </summary>
	public class ResStartCorpBattle : ResBase
	{
		public int mRemainRuby;
		public int mRemainNCPCnt;
		public string mCorpPlaySessionKey;
	}

	/// <summary>
	/// mOneTryClear is held as an int. Res_CorpsBattle_EndGame has the same fields plus
	/// mRemainStamina.
	/// </summary>
	public class ResEndCorpBattle : ResBase
	{
		public int mChangeGold;
		public int mRemainNPCCnt;
		public int mOneTryClear;
		public List<CorpBattleUser> mlistAttendUser = new List<CorpBattleUser>();
	}

	public class ResRewardCorpBattle : ResBase
	{
		public long mCorpBattleIdx;
		public long mItemVersion;
		public List<CorpBattleUser> mlistAttendUser = new List<CorpBattleUser>();
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
	}

	/// <summary>
	/// Carries only a session key string, null until assigned.
	/// </summary>
	public class ResStartBossBattle : ResBase
	{
		public string mCorpPlaySessionKey;
	}

	/// <summary>
	/// Same item lists as ResRewardCorpBattle but without the attending-user list.
	/// </summary>
	public class ResEndBossBattle : ResBase
	{
		public long mCorpBattleIdx;
		public long mItemVersion;
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
	}

	/// <summary>
	/// Adds a ticket count to the list that ResGetCorpsBattleList carries.
	/// </summary>
	public class Res_CorpsBattle_GetList : ResBase
	{
		public int mCorpsBattleTicket;
		public List<CorpBattleInfo> mListCorpBattleInfo = new List<CorpBattleInfo>();
	}

	/// <summary>
	/// The battle index is a long, while the battle ID and remaining ticket count are ints.
	/// </summary>
	public class Res_CorpsBattle_Open : ResBase
	{
		public long mCorpsBattleIdx;
		public int mCorpsBattleID;
		public int mRemainCorpsBattleTicketCnt;
	}

	public class Res_CorpsBattle_StartGame : ResBase
	{
		public int mRemainRuby;
		public int mRemainNCPCnt;
		public string mCorpPlaySessionKey;
		public short mRemainStamina;
	}

	/// <summary>
	/// mRemainStamina is a short, as in the stage results, while mChangeGold and mRemainNPCCnt are
	/// ints.
	/// </summary>
	public class Res_CorpsBattle_EndGame : ResBase
	{
		public int mChangeGold;
		public int mRemainNPCCnt;
		public int mOneTryClear;
		public short mRemainStamina;
		public List<CorpBattleUser> mlistAttendUser = new List<CorpBattleUser>();
	}
}
