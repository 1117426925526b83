/*
 * Covers the stage flow: reading stamina and the spot list, starting a stage, ending, giving up or
 * continuing it, and claiming the total clear star reward. Each public method checks the session
 * key and writes the header of user index, session key and PC id plus its arguments. It sends this
 * with request_response and passes the reply to a private handler that reads fields in server
 * order. The drop items returned when a stage starts use the same four-int DropItemInfo layout
 * that the end-of-stage request sends back as gained items. A null reply yields null, and a
 * non-zero result code returns before the body is read.
 */
using Ace;
using CodeStage.AntiCheat.ObscuredTypes;
using MaskDataSettings;
using PostDataSettings;
using System;
using Unity.Linq;
using UnityEngine;

//  stage에 관련된 서비스
namespace masquerade_netmodule
{
    public partial class NetSession : MonoBehaviour
	{
		/// <summary>
		/// Two public overloads named fn_Stage_ContinueGame send the same message with the same
		/// stage id. The compiler picks one by the request type, which is Req_Stage_Continue here.
		/// </summary>
		public Res_Stage_Continue fn_Stage_ContinueGame(Req_Stage_Continue param)
		{
			if( !IsExistSessionKey() )
				return new Res_Stage_Continue(){ mResult = 10004 };
			
			PacketStream s = new PacketStream();
			s.MakePacket((int) MSG_ID.CS_STAGE_CONTINUE_GAME);
			s.write (mUserIdx);
			s.write (mSessionKey);
			s.write (mPCID);
			s.write(param.mStageID);

			PacketStream r = request_response(ref s, mUserIdx);
			if( r == null )
				return null;
			
			return Handle_Stage_ContinueGame(r);
		}

		private Res_Stage_Continue Handle_Stage_ContinueGame(PacketStream r)
		{
			Res_Stage_Continue p = new Res_Stage_Continue();
			p.mResult = r.readInt();
			checkResponse(p);
			if( p.mResult != 0 )
				return p;
			
			// Remaining ruby and remaining continue count are both ints here. The start reply, by
			// contrast, sends the continue count as a byte.
			p.mRemainRuby = r.readInt();
			p.mRemainContinueCount = r.readInt();
			return p;
		}

		public Res_Stage_GetStamina fn_Stage_GetStamina()
		{
			if( !IsExistSessionKey() )
				return new Res_Stage_GetStamina(){ mResult = 10004 };
			
			PacketStream s = new PacketStream();
			s.MakePacket((int) MSG_ID.CS_STAGE_GET_STAMINA);
			s.write (mUserIdx);
			s.write (mSessionKey);
			s.write (mPCID);

			PacketStream r = request_response(ref s, mUserIdx);
			if( r == null )
				return null;
			
			return Handle_Stage_GetStamnia(r);
		}

		private Res_Stage_GetStamina Handle_Stage_GetStamnia(PacketStream r)
		{
			Res_Stage_GetStamina p = new Res_Stage_GetStamina();
			p.mResult = r.readInt();
			checkResponse(p);
			if( p.mResult != 0 )
				return p;
			
			// Stamina is a short, followed by an int remaining time.
			p.mStamnia = r.readShort();
			p.mRemainTime = r.readInt();
			return p;
		}

		public Res_Stage_GetSpotList fn_Stage_GetSpotList()
		{
			if( !IsExistSessionKey() )
				return new Res_Stage_GetSpotList(){ mResult = 10004 };
			
			PacketStream s = new PacketStream();
			s.MakePacket((int) MSG_ID.CS_STAGE_GET_SPOT_LIST);
			s.write (mUserIdx);
			s.write (mSessionKey);
			s.write (mPCID);

			PacketStream r = request_response(ref s, mUserIdx);
			if( r == null )
				return null;
			
			return Handle_Stage_GetSpotList(r);
		}

		private Res_Stage_GetSpotList Handle_Stage_GetSpotList(PacketStream r)
		{
			SpotInfo info = null;
			Res_Stage_GetSpotList p = new Res_Stage_GetSpotList();
			p.mResult = r.readInt();
			checkResponse(p);
			if( p.mResult != 0 )
				return p;
			
			// Each spot is an int id followed by two bytes, clear level then combo clear.
			int spot_cnt = r.readInt();
			for(int i=0; i<spot_cnt; i++)
			{
				info = new SpotInfo();										
				info.mSpotID = r.readInt();
				info.mClearLevel = r.readByte();
				info.mComboClear = r.readByte();
				p.mListSpot.Add(info);
			}
			return p;
		}

		public Res_Stage_StartGame fn_Stage_StartGame(Req_Stage_StartGame param)
		{
			if( !IsExistSessionKey() )
				return new Res_Stage_StartGame(){ mResult = 10004 };
			
			PacketStream s = new PacketStream();
			s.MakePacket((int) MSG_ID.CS_STAGE_START_GAME);
			s.write (mUserIdx);
			s.write (mSessionKey);
			s.write (mPCID);
			// Spot, stage and quest ids follow the header in this order.
			s.write(param.mSpotID);
			s.write(param.mStageID);
			s.write(param.mQuestID);

			PacketStream r = request_response(ref s, mUserIdx);
			if( r == null )
				return null;
			
			return Handle_Stage_StartGame(r);
		}

		private Res_Stage_StartGame Handle_Stage_StartGame(PacketStream r)
		{
			DropItemInfo info = null;
			Res_Stage_StartGame p = new Res_Stage_StartGame();
			p.mResult = r.readInt();
			checkResponse(p);
			if( p.mResult != 0 )
				return p;
				// This runs only for a zero result, because the early return above handles
				// failures. The stamina short is read before the continue count byte.
				p.mStamina = r.readShort();
			p.mRemainContinueCount = r.readByte();
			
			// Every drop is four ints: drop index, item id, count and type. These match the fields
			// fn_Stage_EndGame writes back for gained items.
			int drop_cnt = r.readInt();
			for(int i=0; i<drop_cnt; i++)
			{
				info = new DropItemInfo();										
				info.mDropIdx = r.readInt();
				info.mDropItemID = r.readInt();
				info.mDropItemCount = r.readInt();
				info.mDropItemType = r.readInt();
				p.mlistDropItem.Add(info);
			}
			return p;
		}
		
		public Res_Stage_EndGame fn_Stage_EndGame(Req_Stage_EndGame param)
		{
			if( !IsExistSessionKey() )
				return new Res_Stage_EndGame(){ mResult = 10004 };
			
			PacketStream s = new PacketStream();
			s.MakePacket((int) MSG_ID.CS_STAGE_END_GAME);
			s.write (mUserIdx);
			s.write (mSessionKey);
			s.write (mPCID);
			// The body order is fixed: stage id, clear time, combo count, kill count, quest ids,
			// gained items, combo clear, then the play log.
			s.write (param.mStageID);
			s.write (param.mClearTime);
			s.write (param.mComboCount);
			s.write (param.mKillNPCCount);
			// Each list is preceded by its count. With two quests, one gained item and three log
			// entries, the body holds 2 and two quest ids, then 1 and four item fields, then the
			// combo clear value, then 3 and eighteen log values.
			int count = param.mListQuest.Count;
			s.write (count);
			for(int i=0; i<count; i++)
			{
				s.write (param.mListQuest[i]);
			}
			count = param.mListGainItem.Count;
			s.write (count);
			DropItemInfo item_tmp;
			for(int i=0; i<count; i++)
			{
				// Each gained item is written in the same four-field order that the start handler
				// reads.
				item_tmp = param.mListGainItem[i];
				s.write (item_tmp.mDropIdx);
				s.write (item_tmp.mDropItemID);
				s.write (item_tmp.mDropItemCount);
				s.write (item_tmp.mDropItemType);
			}
			s.write(param.mComboClear);
			// mPlayLog must be non-null. Its count comes straight from the list, and each entry
			// adds six values: owner x and z, defender x and z, attack type and damage.
			s.write(param.mPlayLog.Count);
			PlayLog log_temp;
			for(int i=0; i<param.mPlayLog.Count; i++)
			{
				log_temp = param.mPlayLog[i];
				s.write(log_temp.mOwnerPosX);
				s.write(log_temp.mOwnerPosZ);
				s.write(log_temp.mDefensePosX);
				s.write(log_temp.mDefensePosZ);
				s.write(log_temp.mAttckType);
				s.write(log_temp.mDamage);
			}

			PacketStream r = request_response(ref s, mUserIdx);
			if( r == null )
				return null;
			
			return Handle_Stage_EndGame(r);
		}

		private Res_Stage_EndGame Handle_Stage_EndGame(PacketStream r)
		{
			Res_Stage_EndGame p = new Res_Stage_EndGame();
			p.mResult = r.readInt();
			checkResponse(p);
			if( p.mResult != 0 )
				return p;
			
			// Six scalars lead the reply: a stamina short, a clear level byte, ruby, money and exp
			// ints, and the item version long.
			p.mStamina = r.readShort();
			p.mClearLevel = r.readByte();
			p.mRuby = r.readInt();
			p.mGameMoney = r.readInt();
			p.mExp = r.readInt();
			p.mItemVersion = r.readLong();
			
			// Opened spots and cleared quests are counted lists of bare int ids.
			int open_spot_cnt = r.readInt();
			for(int i=0; i<open_spot_cnt; i++)
			{
				p.mListOpenSpotID.Add(r.readInt());
			}

			int clear_quest_cnt = r.readInt();
			for(int i=0; i<clear_quest_cnt; i++)
			{
				p.mListClearQuest.Add(r.readInt());
			}
			
			// The reward lists follow in the same order and format as in the quest reward reply:
			// plain items, jewels with a count of one, and full equipment records.
			int add_itme_cnt = r.readInt();
			ItemInfo item_info = null;
			for(int i=0; i<add_itme_cnt; i++)
			{
				item_info = new ItemInfo();
				item_info.mIdx = r.readLong();
				item_info.mID = r.readInt();
				item_info.mCnt = r.readShort();
				p.mListAddItem.Add(item_info);
			}
			
			add_itme_cnt = r.readInt();
			ItemInfo_Jewel item_info_jwel = null;
			for(int i=0; i<add_itme_cnt; i++)
			{
				item_info_jwel = new ItemInfo_Jewel();
				item_info_jwel.mIdx = r.readLong();
				item_info_jwel.mID = r.readInt();
				item_info_jwel.mCnt = 1;
				item_info_jwel.mForceBonus = r.readShort();
				p.mListAddItem_Jewel.Add(item_info_jwel);
			}
			
			add_itme_cnt = r.readInt();
			ItemInfo_Equip item_info_eqip = null;
			for(int i=0; i<add_itme_cnt; i++)
			{
				// ItemInfo_Equip's three-slot arrays are written by index, and all three jewel
				// indexes are read whatever the socket count is.
				item_info_eqip = new ItemInfo_Equip();
				item_info_eqip.mIdx = r.readLong();
				item_info_eqip.mID = r.readInt();
				item_info_eqip.mExp = r.readInt();
				item_info_eqip.mLock = r.readByte();
				item_info_eqip.mInstallPresetID = r.readByte();
				item_info_eqip.mMainAbilityValue = r.readFloat();
				item_info_eqip.mSubAbilityValue[0]= r.readFloat();
				item_info_eqip.mSubAbilityValue[1]= r.readFloat();
				item_info_eqip.mSubAbilityValue[2]= r.readFloat();
				item_info_eqip.mRandomAbilityID[0]= r.readInt();
				item_info_eqip.mRandomAbilityValue[0]= r.readFloat();
				item_info_eqip.mRandomAbilityID[1]= r.readInt();
				item_info_eqip.mRandomAbilityValue[1]= r.readFloat();
				item_info_eqip.mRandomAbilityID[2]= r.readInt();
				item_info_eqip.mRandomAbilityValue[2]= r.readFloat();
				item_info_eqip.mReforgeID = r.readInt();
				item_info_eqip.mSocketCnt = r.readByte();
				item_info_eqip.mInstallJewelIdx[0] = r.readLong();
				item_info_eqip.mInstallJewelIdx[1] = r.readLong();
				item_info_eqip.mInstallJewelIdx[2] = r.readLong();
				p.mListAddItem_Equip.Add(item_info_eqip);
			}
			
			// Two single ints sit between the equipment list and the new mask list. Reading them
			// out of place would shift every later field.
			p.mRemoveSpotID  = r.readInt();
			p.mTotalClearStarPoint = r.readInt();
			
			int new_mask_count = r.readInt();
			for (int i = 0; i < new_mask_count; i++)
			{
				p.mNewMask.Add(r.readInt());
			}
			
			NewSkillInfo skill_info = null;
			int new_skill_count = r.readInt();
			for (int i = 0; i < new_skill_count; i++)
			{
				skill_info = new NewSkillInfo();
				skill_info.mNewSkillID = r.readInt();
				skill_info.mGetPos = r.readShort();
				p.mNewSkill.Add(skill_info);
			}

			// mNewPost is one byte, and the extra lists begin right after it.
			p.mNewPost = r.readByte();

			
			// The extra plain items reuse item_info and the same record layout as the main list
			// but go into mListAddItem_Extra. No extra jewel list is read.
			add_itme_cnt = r.readInt();
			for(int i=0; i<add_itme_cnt; i++)
			{
				item_info = new ItemInfo();
				item_info.mIdx = r.readLong();
				item_info.mID = r.readInt();
				item_info.mCnt = r.readShort();
				p.mListAddItem_Extra.Add(item_info);
			}
			add_itme_cnt = r.readInt();
			// Extra equipment uses the full equipment layout and fills mListAddItem_Equip_Extra.
			ItemInfo_Equip item_info_eqip_extra = null;
			for(int i=0; i<add_itme_cnt; i++)
			{
				item_info_eqip_extra = new ItemInfo_Equip();
				item_info_eqip_extra.mIdx = r.readLong();
				item_info_eqip_extra.mID = r.readInt();
				item_info_eqip_extra.mExp = r.readInt();
				item_info_eqip_extra.mLock = r.readByte();
				item_info_eqip_extra.mInstallPresetID = r.readByte();
				item_info_eqip_extra.mMainAbilityValue = r.readFloat();
				item_info_eqip_extra.mSubAbilityValue[0]= r.readFloat();
				item_info_eqip_extra.mSubAbilityValue[1]= r.readFloat();
				item_info_eqip_extra.mSubAbilityValue[2]= r.readFloat();
				item_info_eqip_extra.mRandomAbilityID[0]= r.readInt();
				item_info_eqip_extra.mRandomAbilityValue[0]= r.readFloat();
				item_info_eqip_extra.mRandomAbilityID[1]= r.readInt();
				item_info_eqip_extra.mRandomAbilityValue[1]= r.readFloat();
				item_info_eqip_extra.mRandomAbilityID[2]= r.readInt();
				item_info_eqip_extra.mRandomAbilityValue[2]= r.readFloat();
				item_info_eqip_extra.mReforgeID = r.readInt();
				item_info_eqip_extra.mSocketCnt = r.readByte();
				item_info_eqip_extra.mInstallJewelIdx[0] = r.readLong();
				item_info_eqip_extra.mInstallJewelIdx[1] = r.readLong();
				item_info_eqip_extra.mInstallJewelIdx[2] = r.readLong();
				p.mListAddItem_Equip_Extra.Add(item_info_eqip_extra);
			}
			
			// Buffs close the reply; each is an int event id and a float multiplier.
			int buffCount = r.readInt();
			for (int i = 0; i < buffCount; i++)
			{
				BuffInfo buff = new BuffInfo();
				buff.event_id = r.readInt();
				buff.multiply = r.readFloat();
				p.mListBuff.Add(buff);
			}

			return p;
		}

		/// <summary>
		/// Giving up sends only the stage id and returns a bare ResBase.
		/// </summary>
		public ResBase fn_Stage_GiveupGame(Req_Stage_GiveupGame param)
		{
			if( !IsExistSessionKey() )
				return new ResBase(){ mResult = 10004 };
			
			PacketStream s = new PacketStream();
			s.MakePacket((int) MSG_ID.CS_STAGE_GIVEUP_GAME);
			s.write (mUserIdx);
			s.write (mSessionKey);
			s.write (mPCID);
			s.write(param.mStageID);

			PacketStream r = request_response(ref s, mUserIdx);
			if( r == null )
				return null;
			
			return Handle_Stage_GiveupGame(r);
		}

		private ResBase Handle_Stage_GiveupGame(PacketStream r)
		{
			// Only the result code is read, so this handler has no early return.
			ResBase p = new ResBase();
			p.mResult = r.readInt();
			checkResponse(p);
			return p;
		}
        /// <summary>
        /// This overload uses the same message id and body as the Req_Stage_Continue overload; only
        /// the request and result types differ.
        /// </summary>
        public Res_Stage_ContinueGame fn_Stage_ContinueGame(Req_Stage_ContinueGame param)
        {
            if (!IsExistSessionKey())
                return new Res_Stage_ContinueGame() { mResult = 10004 };

            PacketStream s = new PacketStream();
            s.MakePacket((int)MSG_ID.CS_STAGE_CONTINUE_GAME);
            s.write(mUserIdx);
            s.write(mSessionKey);
            s.write(mPCID);
            s.write(param.mStageID);

            PacketStream r = request_response(ref s, mUserIdx);
            if (r == null)
                return null;

            return Handle_Stage_ContinueGame_(r);
        }

        /// <summary>
        /// C# cannot overload methods that differ only in return type. This handler therefore needs
        /// the trailing underscore to sit beside Handle_Stage_ContinueGame, which takes the same
        /// PacketStream argument.
        /// </summary>
        private Res_Stage_ContinueGame Handle_Stage_ContinueGame_(PacketStream r)
        {
            Res_Stage_ContinueGame p = new Res_Stage_ContinueGame();
            p.mResult = r.readInt();
            checkResponse(p);
            if (p.mResult != 0)
                return p;

            p.mRemainRuby = r.readInt();
            p.mRemainContinueCount = r.readInt();
            return p;
        }

        public Res_Stage_Reward_TotalClearStar fn_Stage_Reward_TotalClearStar(Req_Stage_Reward_TotalClearStar param)
        {
            if (!IsExistSessionKey())
                return new Res_Stage_Reward_TotalClearStar() { mResult = 10004 };

            PacketStream s = new PacketStream();
            // Nothing from param is written, so the request is the header alone.
            s.MakePacket(MSG_ID.CS_STAGE_REWARD_TOTAL_CLEAR_STAR);
            s.write(mUserIdx);
            s.write(mSessionKey);
            s.write(mPCID);

            PacketStream r = request_response(ref s, mUserIdx);
            if (r == null)
                return null;

            return Handle_Stage_Reward_TotalClearStar(r);
        }

        private Res_Stage_Reward_TotalClearStar Handle_Stage_Reward_TotalClearStar(PacketStream r)
        {
            Res_Stage_Reward_TotalClearStar p = new Res_Stage_Reward_TotalClearStar();
			p.mResult = r.readInt();
            checkResponse(p);
            if (p.mResult != 0)
                return p;

            // The post count and item version lead, followed by the same three item lists as the
            // end-of-stage reply.
            p.mAddPostCount = r.readInt();
            p.mItemVersion = r.readLong();

            int add_item_cnt = r.readInt();
            ItemInfo item_info = null;
            for (int i = 0; i < add_item_cnt; i++)
            {
                item_info = new ItemInfo();
                item_info.mIdx = r.readLong();
                item_info.mID = r.readInt();
                item_info.mCnt = r.readShort();
                p.mListAddItem.Add(item_info);
            }

            add_item_cnt = r.readInt();
            ItemInfo_Jewel item_info_jwel = null;
            for (int i = 0; i < add_item_cnt; i++)
            {
                item_info_jwel = new ItemInfo_Jewel();
                item_info_jwel.mIdx = r.readLong();
                item_info_jwel.mID = r.readInt();
                item_info_jwel.mCnt = 1;
                item_info_jwel.mForceBonus = r.readShort();
                p.mListAddItem_Jewel.Add(item_info_jwel);
            }

            add_item_cnt = r.readInt();
            ItemInfo_Equip item_info_eqip = null;
            for (int i = 0; i < add_item_cnt; i++)
            {
				item_info_eqip = new ItemInfo_Equip();
				item_info_eqip.mIdx = r.readLong();
				item_info_eqip.mID = r.readInt();
				item_info_eqip.mExp = r.readInt();
				item_info_eqip.mLock = r.readByte();
				item_info_eqip.mInstallPresetID = r.readByte();
				item_info_eqip.mMainAbilityValue = r.readFloat();
				item_info_eqip.mSubAbilityValue[0]= r.readFloat();
				item_info_eqip.mSubAbilityValue[1]= r.readFloat();
				item_info_eqip.mSubAbilityValue[2]= r.readFloat();
				item_info_eqip.mRandomAbilityID[0]= r.readInt();
				item_info_eqip.mRandomAbilityValue[0]= r.readFloat();
				item_info_eqip.mRandomAbilityID[1]= r.readInt();
				item_info_eqip.mRandomAbilityValue[1]= r.readFloat();
				item_info_eqip.mRandomAbilityID[2]= r.readInt();
				item_info_eqip.mRandomAbilityValue[2]= r.readFloat();
				item_info_eqip.mReforgeID = r.readInt();
				item_info_eqip.mSocketCnt = r.readByte();
				item_info_eqip.mInstallJewelIdx[0] = r.readLong();
				item_info_eqip.mInstallJewelIdx[1] = r.readLong();
				item_info_eqip.mInstallJewelIdx[2] = r.readLong();
				p.mListAddItem_Equip.Add(item_info_eqip);
            }

            // Gacha results differ from items: each is an int item id, an int count and a byte
            // type, with no item index.
            add_item_cnt = r.readInt();
            Gacha_Result Gacha_info = null;
            for (int i = 0; i < add_item_cnt; i++)
            {
                Gacha_info = new Gacha_Result();
                Gacha_info.mItemID = r.readInt();
                Gacha_info.mItemCount = r.readInt();
                Gacha_info.mItemType = r.readByte();
                p.mListGacha_Result.Add(Gacha_info);
            }
            // New mask ids close the reply, and their count is read into a fresh variable.
            int new_mask_cnt = r.readInt();
            for (int k = 0; k < new_mask_cnt; k++)
            {
                p.mNewMask.Add(r.readInt());
            }       
            return p;
        }
	}
}
