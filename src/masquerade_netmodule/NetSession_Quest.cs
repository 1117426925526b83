/*
 * Wraps four quest calls: listing quests, accepting one, claiming its reward and listing quests
 * found on the search map. Each public method sends the shared header of user index, session key
 * and PC id, plus a quest id where needed, through request_response. Its private handler then
 * reads the reply field by field in the order the server writes it. A missing session key yields a
 * result with code 10004 and no request is made. A null stream yields null, and any non-zero
 * result code returns before the body is read.
 */
using Ace;
using CodeStage.AntiCheat.ObscuredTypes;
using Unity.Linq;
using UnityEngine;

//  quest에 관련된 서비스
namespace masquerade_netmodule {
    public partial class NetSession : MonoBehaviour {
		//임무 리스트
		public Res_Quest_GetList fn_Quest_GetList()
		{
			if( !IsExistSessionKey() )
				return new Res_Quest_GetList(){ mResult = 10004 };
			
			PacketStream s = new PacketStream();
			s.MakePacket((int) MSG_ID.CS_QUEST_GET_LIST);
			s.write (mUserIdx);
			s.write (mSessionKey);
			s.write (mPCID);

			PacketStream r = request_response(ref s, mUserIdx);
			if( r == null )
				return null;
			
			return Handle_Quest_GetList(r);
		}

		private Res_Quest_GetList Handle_Quest_GetList(PacketStream r)
		{
			Res_Quest_GetList p = new Res_Quest_GetList();
			p.mResult = r.readInt();
			checkResponse(p);
			if( p.mResult != 0 )
				return p;
			
			// Records are variable length: each quest carries its own int count of cleared stage
			// ids. The inner loop must consume exactly that many ints before the next quest's id
			// can be read. For example, a quest with stage count 2 takes id, status, open time, 2
			// and then two stage ids.
			int quest_cnt = r.readInt();
			for(int i=0; i<quest_cnt; i++)
			{
				QuestInfo info = new QuestInfo();										
				info.mQuestID = r.readInt();
				info.mStatus = r.readByte();
				info.mRemainOpenTime = r.readInt();
				
				int stage_cnt = r.readInt();
				for(int j=0; j<stage_cnt; j++)
				{
					info.mClearStageID.Add( r.readInt() );
				}
				p.mListQuest.Add(info);
			}
			return p;
		}

		//임무 받기
		public Res_Quest_Accept fn_Quest_Accept(Req_Quest_Accept param)
		{
			if( !IsExistSessionKey() )
				return new Res_Quest_Accept(){ mResult = 10004 };
			
			PacketStream s = new PacketStream();
			s.MakePacket((int) MSG_ID.CS_QUEST_ACCEPT);
			s.write (mUserIdx);
			s.write (mSessionKey);
			s.write (mPCID);
			// Only the quest id follows the header; the reward request uses the same layout.
			s.write(param.mQuestID);

			PacketStream r = request_response(ref s, mUserIdx);
			if( r == null )
				return null;
			
			return Handle_Quest_Accept(r);
		}

		private Res_Quest_Accept Handle_Quest_Accept(PacketStream r)
		{
			Res_Quest_Accept p = new Res_Quest_Accept();
			p.mResult = r.readInt();
			checkResponse(p);
			if( p.mResult != 0 )
				return p;

			// The reply is just a counted list of spot ids, and a count of zero leaves
			// mListOpenSpotID empty.
			int list_cnt = r.readInt();
			for (int i = 0; i < list_cnt; i++)
			{
				int spotID = r.readInt();

				p.mListOpenSpotID.Add(spotID);
			}

			return p;
		}

		//임무 보상 받기
		public Res_Quest_Reward fn_Quest_Reward(Req_Quest_Reward param)
		{
			if( !IsExistSessionKey() )
				return new Res_Quest_Reward(){ mResult = 10004 };
			
			PacketStream s = new PacketStream();
			s.MakePacket((int) MSG_ID.CS_QUEST_REWARD);
			s.write (mUserIdx);
			s.write (mSessionKey);
			s.write (mPCID);
			s.write(param.mQuestID);

			PacketStream r = request_response(ref s, mUserIdx);
			if( r == null )
				return null;
			
			return Handle_Quest_Reward(r);
		}

		private Res_Quest_Reward Handle_Quest_Reward(PacketStream r)
		{
			Res_Quest_Reward p = new Res_Quest_Reward();
			p.mResult = r.readInt();
			checkResponse(p);
			if( p.mResult != 0 )
				return p;
			
			// The four scalar fields come first, in this fixed order, ahead of every counted list.
			p.mExp = r.readInt();
			p.mRuby = r.readInt();
			p.mGameMoney = r.readInt();
			p.mItemVersion = r.readLong();
			
			// The plain, jewel and equipment lists each start with their own int count, read into
			// the same variable.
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
				// The wire has no count for jewels, so each one is recorded as a single item.
				item_info_jwel.mCnt = 1;
				item_info_jwel.mForceBonus = r.readShort();
				p.mListAddItem_Jewel.Add(item_info_jwel);
			}
			
			add_itme_cnt = r.readInt();
			ItemInfo_Equip item_info_eqip = null;
			for(int i=0; i<add_itme_cnt; i++)
			{
				item_info_eqip = new ItemInfo_Equip();
				item_info_eqip.mIdx = r.readLong();
				item_info_eqip.mID = r.readInt();
				item_info_eqip.mExp = r.readInt();
				item_info_eqip.mLock = r.readByte();
				item_info_eqip.mInstallPresetID = r.readByte();
				item_info_eqip.mMainAbilityValue = r.readFloat();
				// The three-element arrays are filled by index, so ItemInfo_Equip must allocate
				// them. The record is always read in full, including all three jewel indexes.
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
			
			// New masks arrive as bare int ids after the equipment list.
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
				// Each new skill is an int id followed by a short position.
				skill_info.mGetPos = r.readShort();
				p.mNewSkill.Add(skill_info);
			}
			
			return p;
		}
		
		//임무 감지
		public Res_Quest_GetListSearchMap fn_Quest_GetListSearchMap()
		{
			if( !IsExistSessionKey() )
				return new Res_Quest_GetListSearchMap(){ mResult = 10004 };
			
			PacketStream s = new PacketStream();
			s.MakePacket((int) MSG_ID.CS_QUEST_GET_LIST_SEARCH_MAP);
			s.write (mUserIdx);
			s.write (mSessionKey);
			s.write (mPCID);
			
			PacketStream r = request_response(ref s, mUserIdx);
			if( r == null )
				return null;
			
			return Handle_Quest_GetListSearchMap(r);
		}

		private Res_Quest_GetListSearchMap Handle_Quest_GetListSearchMap(PacketStream r)
		{
			Res_Quest_GetListSearchMap p = new Res_Quest_GetListSearchMap();
			p.mResult = r.readInt();
			checkResponse(p);
			if( p.mResult != 0 )
				return p;
			
			// Each entry is exactly two ints: quest id, then remaining time.
			int quest_count = r.readInt();
			for (int i = 0; i < quest_count; i++)
			{
				SearchQuestInfo quest_info = new SearchQuestInfo();
				quest_info.mQuestID = r.readInt();
				quest_info.mRemainTime = r.readInt();
				p.mlistQuest.Add(quest_info);
			}
			
			return p;
		}
	}
}
