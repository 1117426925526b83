/*
 * Sends the hammer gamble requests to the server and turns each binary reply into a result object.
 * Each public fn_ method checks for a session key and builds a packet of message id, user index,
 * session key and PC id plus its own arguments. It passes the packet to request_response and hands
 * the reply stream to its private Handle_ method. The handlers read fields strictly in wire order,
 * so every read must match the server's layout. A null return means no reply stream came back,
 * while a missing session key yields a result carrying 10004 without anything being sent.
 */
using Ace;
using CodeStage.AntiCheat.ObscuredTypes;
using Unity.Linq;
using UnityEngine;
using MaskDataSettings;
using PostDataSettings;

//  gamble에 관련된 서비스
namespace masquerade_netmodule
{
	public partial class NetSession : MonoBehaviour
	{
		//문장 뽑기
		public Res_GambleHammer_Use fn_GambleHammer_Use(Req_GambleHammer_Use param)
		{
			if( !IsExistSessionKey() )
				return new Res_GambleHammer_Use(){ mResult = 10004 };
			
			PacketStream s = new PacketStream();
			s.MakePacket((int) MSG_ID.CS_GAMBLE_HAMMER_USE);
			s.write (mUserIdx);
			s.write (mSessionKey);
			s.write (mPCID);

			s.write( param.mStageID );
			s.write( param.mUseRuby );
			
			// mlistMaterial must be non-null. The count goes first so the server knows how many
			// pairs follow; two materials write 2, idx0, cnt0, idx1, cnt1.
			int count = param.mlistMaterial.Count;
			s.write( count );
			for( int i=0; i<count; i++ )
			{
				s.write( param.mlistMaterial[i].mItemIdx );
				s.write( param.mlistMaterial[i].mItemCnt );
			}
			
			PacketStream r = request_response(ref s, mUserIdx);
			if( r == null )
				return null;
			
			return Handle_GambleHammer_Use(r);
		}

		private Res_GambleHammer_Use Handle_GambleHammer_Use(PacketStream r)
		{
			Res_GambleHammer_Use p = new Res_GambleHammer_Use();
			p.mResult = r.readInt();
			// checkResponse sees the result before the early return, so it runs for failures as
			// well as successes.
			checkResponse(p);
			if( p.mResult != 0 )
				return p;
			
			p.mRemainFreeGambleCnt = r.readShort();
			p.mRemainRuby = r.readInt();

			// Each of the four item sections is prefixed by an int count, and the same variable is
			// reused for all of them. A count of zero leaves that list empty and moves straight to
			// the next section.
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
				// Jewel counts are not on the wire, so each jewel record is taken as a single
				// item.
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
				// The sub ability, random ability and jewel arrays are written by index, so
				// ItemInfo_Equip must already hold at least three slots in each. All three jewel
				// indexes are read whatever mSocketCnt says.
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

			add_itme_cnt = r.readInt();
			ItemInfo itemInfo = null;
			for (int i = 0; i < add_itme_cnt; i++)
			{
				itemInfo = new ItemInfo();
				itemInfo.mIdx = r.readLong();
				itemInfo.mID = r.readInt();
				itemInfo.mCnt = r.readShort();
				p.mListRemoveItem.Add(itemInfo);
			}

			int newMaskCnt = r.readInt();
			for (int i = 0; i < newMaskCnt; i++)
			{
				p.mListNewMask.Add(r.readInt());
			}
			// Gold is the last field and is read only after every list has been consumed.
			p.mRemainGold = r.readInt();
			
			
			return p;
		}
		
		public Res_GambleHammer_GetInfo fn_GambleHammer_GetInfo()
		{
			if( !IsExistSessionKey() )
				return new Res_GambleHammer_GetInfo(){ mResult = 10004 };
			
			PacketStream s = new PacketStream();
			s.MakePacket((int) MSG_ID.CS_GAMBLE_HAMMER_GET_INFO);
			s.write (mUserIdx);
			s.write (mSessionKey);
			s.write (mPCID);
			
			PacketStream r = request_response(ref s, mUserIdx);
			if( r == null )
				return null;
			
			return Handle_GamebleHammer_GetInfo(r);
		}

		private Res_GambleHammer_GetInfo Handle_GamebleHammer_GetInfo(PacketStream r)
		{
			Res_GambleHammer_GetInfo p = new Res_GambleHammer_GetInfo();
			p.mResult = r.readInt();
			checkResponse(p);
			if( p.mResult != 0 )
				return p;

			p.mRemainGambleCnt = r.readShort();
			
			return p;
		}
	}
}
