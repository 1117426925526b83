/*
 * Builds and decodes the binary request and response exchanges for mine digging and plundering,
 * PVP matchmaking, battles and rankings, and mailbox counts, all on the shared session of this
 * partial class. Each public fn_ method first checks for a session key. Without one it returns a
 * result carrying INVALID_SESSION and sends nothing. Otherwise it writes the command id, then
 * mUserIdx and mSessionKey (and usually mPCID), then the request fields, and sends them through
 * request_response. A null reply stream becomes a null return, so callers must handle null, an
 * error code, and success.
 */
using UnityEngine;

namespace masquerade_netmodule
{
    public partial class NetSession : MonoBehaviour
	{
		/// <summary>
		/// Reads the result, then the mine's index, id, remaining time and type byte, then the
		/// defender's user index, character id, badge id and nickname. On a nonzero result
		/// mMineInfo is never assigned here, so callers must test mResult before touching it.
		/// </summary>
		private Res_Mine_DigStart Handle_Mine_DigStart(PacketStream r)
		{
			Res_Mine_DigStart resobj = new Res_Mine_DigStart();
			resobj.mResult = r.readInt();

			// checkResponse runs before the result is tested, so it sees failures as well as
			// successes.
			checkResponse( resobj );
			// A nonzero result means nothing more follows in the packet, so returning here stops
			// reads past the result field.
			if( resobj.mResult != 0 )
				return resobj;
			
			resobj.mMineInfo = new MineInfo();
			resobj.mMineInfo.mMineIdx = r.readLong();
			resobj.mMineInfo.mMineID = r.readInt();
			resobj.mMineInfo.mRemainTime = r.readInt();
			resobj.mMineInfo.mMineType = r.readByte();
			// The defender object is created here, unlike Handle_Mine_ViewStatusInfo, which writes
			// into an mDefenceUserInfo it does not create.
			resobj.mMineInfo.mineDefenserInfo = new MineUserInfo();
			resobj.mMineInfo.mineDefenserInfo.mUserIdx = r.readLong();
			resobj.mMineInfo.mineDefenserInfo.mUsingCharacterID = r.readInt();
			resobj.mMineInfo.mineDefenserInfo.mBadgeID = r.readInt();
			resobj.mMineInfo.mineDefenserInfo.mNickname = r.readString();
			
			return resobj;
		}

		/// <summary>
		/// Sends the header plus the mine index from param. The reply is decoded by
		/// Handle_Mine_DigEnd.
		/// </summary>
		public Res_Mine_DigEnd fn_Mine_DigEnd(Req_Mine_DigEnd param)
		{
			if( !IsExistSessionKey() )
				return new Res_Mine_DigEnd() { mResult = (int)ERROR.INVALID_SESSION};

			PacketStream w_stream = new PacketStream();
			// MakePacket must come first so the command id precedes the fields. The writes after
			// it must keep the order the server reads them in.
			w_stream.MakePacket( (int)COMMAND.Mine_DigEnd );
			w_stream.write( (long)mUserIdx );
			w_stream.write( (string)mSessionKey );
			w_stream.write( (int)mPCID );
			w_stream.write( (long)param.mMineIdx );
			
			// A null stream from request_response is passed on as a null result rather than turned
			// into an error code.
			PacketStream r_stream = request_response( ref w_stream, mUserIdx );
			if( r_stream == null )
				return null;

			return Handle_Mine_DigEnd( r_stream );
		}
		
		/// <summary>
		/// Reads the mine and user index, the remaining ruby and gold, and the item version. Then
		/// come three count-prefixed lists (plain items, jewels, equips) and a count-prefixed list
		/// of mask ids. A count of zero or below reads nothing for that list. Entries are added
		/// with Add, so the lists must already exist on a freshly constructed Res_Mine_DigEnd.
		/// </summary>
		private Res_Mine_DigEnd Handle_Mine_DigEnd(PacketStream r)
		{
			Res_Mine_DigEnd resobj = new Res_Mine_DigEnd();
			resobj.mResult = r.readInt();
			
			checkResponse( resobj );
			if( resobj.mResult != 0 )
				return resobj;
			
			resobj.mMineIdx = r.readLong();
			resobj.mUserIdx = r.readLong();
			resobj.mRemainRuby = r.readInt();
			resobj.mRemainGold = r.readInt();
			resobj.mItemVersion = r.readLong();
			
			// addItemCnt is reused for all three lists. Each readInt replaces the previous count
			// before its loop runs.
			int addItemCnt;
			addItemCnt = r.readInt();
			for( int i = 0 ; i < addItemCnt ; i++ ) {
				ItemInfo item = new ItemInfo();
				item.mIdx = r.readLong();
				item.mID = r.readInt();
				// For plain items the count travels as a short.
				item.mCnt = r.readShort();
				resobj.mListAddItem.Add( item );
			}
			
			addItemCnt = r.readInt();
			for( int i = 0 ; i < addItemCnt ; i++ ) {
				ItemInfo_Jewel item = new ItemInfo_Jewel();
				item.mIdx = r.readLong();
				item.mID = r.readInt();
				// Jewels carry no count on the wire. Each one is set to 1, and the short that
				// follows is the force bonus.
				item.mCnt = 1;
				item.mForceBonus = r.readShort();
				resobj.mListAddItem_Jewel.Add( item );
			}
			
			addItemCnt = r.readInt();
			for( int i = 0 ; i < addItemCnt ; i++ ) {
				// Equip record order: long index, int id, int exp, lock byte, preset byte, main
				// ability float, three sub ability floats, three pairs of random ability id and
				// value, int reforge id, socket count byte, three jewel index longs.
				// Handle_Mine_PlunderStart, Handle_PVP_BrowsingUser and Handle_PVP_RebrowsingUser
				// read the same sequence, so a change here must be mirrored there.
				ItemInfo_Equip item = new ItemInfo_Equip();
				item.mIdx = r.readLong();
				item.mID = r.readInt();
				item.mExp = r.readInt();
				item.mLock = r.readByte();
				item.mInstallPresetID = r.readByte();
				
				item.mMainAbilityValue = r.readFloat();
				// Indexes 0 to 2 are written into these arrays, so ItemInfo_Equip must allocate
				// them with at least three slots.
				item.mSubAbilityValue[0] = r.readFloat();
				item.mSubAbilityValue[1] = r.readFloat();
				item.mSubAbilityValue[2] = r.readFloat();
				item.mRandomAbilityID[0] = r.readInt();
				item.mRandomAbilityValue[0] = r.readFloat();
				item.mRandomAbilityID[1] = r.readInt();
				item.mRandomAbilityValue[1] = r.readFloat();
				item.mRandomAbilityID[2] = r.readInt();
				item.mRandomAbilityValue[2] = r.readFloat();
				item.mReforgeID = r.readInt();
				item.mSocketCnt = r.readByte();
				
				// All three jewel slots are read whatever mSocketCnt holds, so the wire always
				// carries three longs here.
				item.mInstallJewelIdx[0] = r.readLong();
				item.mInstallJewelIdx[1] = r.readLong();
				item.mInstallJewelIdx[2] = r.readLong();
				resobj.mListAddItem_Equip.Add( item );
			}

			// Mask ids come last in the reply. One int is read per entry.
			int maskCnt = r.readInt();
			for( int i = 0 ; i < maskCnt ; i++ ) {
				int maskID = r.readInt();
				resobj.mNewMask.Add( maskID );
			}

			return resobj;
		}
		
		/// <summary>
		/// Sends the header plus the mine index and returns the decoded status.
		/// </summary>
		public Res_Mine_ViewStatusInfo fn_Mine_ViewStatusInfo(Req_Mine_ViewStatusInfo param)
		{
			if( !IsExistSessionKey() )
				return new Res_Mine_ViewStatusInfo() { mResult = (int)ERROR.INVALID_SESSION};
			
			PacketStream w_stream = new PacketStream();
			w_stream.MakePacket( (int)COMMAND.Mine_ViewStatusInfo );
			w_stream.write( (long)mUserIdx );
			w_stream.write( (string)mSessionKey );
			w_stream.write( (int)mPCID );
			w_stream.write( (long)param.mMineIdx );
			
			PacketStream r_stream = request_response( ref w_stream, mUserIdx );
			if( r_stream == null )
				return null;
			
			return Handle_Mine_ViewStatusInfo( r_stream );
		}
		
		/// <summary>
		/// Reads the mine index, id and remaining time, then the defender's index, character,
		/// badge, short level and nickname. These are written into mDefenceUserInfo, which this
		/// method never creates, so the response type must construct it. After that come the
		/// digging ruby and gold, the added item id with a short count, and the plunder history
		/// list.
		/// </summary>
		private Res_Mine_ViewStatusInfo Handle_Mine_ViewStatusInfo(PacketStream r)
		{
			Res_Mine_ViewStatusInfo resobj = new Res_Mine_ViewStatusInfo();
			resobj.mResult = r.readInt();
			
			checkResponse( resobj );
			if( resobj.mResult != 0 )
				return resobj;
			
			resobj.mMineIdx = r.readLong();
			resobj.mMineID = r.readInt();
			resobj.mRemainTime = r.readInt();
			resobj.mDefenceUserInfo.mUserIdx = r.readLong();
			resobj.mDefenceUserInfo.mUsingCharacterID = r.readInt();
			resobj.mDefenceUserInfo.mBadgeID = r.readInt();
			resobj.mDefenceUserInfo.mLevel = r.readShort();
			resobj.mDefenceUserInfo.mNickname = r.readString();
			resobj.mDiggingRuby = r.readInt();
			resobj.mDiggingGold = r.readInt();
			resobj.mAddItemID = r.readInt();
			resobj.mAddItemCount = r.readShort();
			
			
			
			// Each history entry holds: user index, character id, badge id, short level, nickname,
			// past time, plundered ruby, plundered gamemoney, and a win/lose byte.
			int cnt = r.readInt();
			for( int i = 0 ; i < cnt ; i++ )
			{
				PlunderMineUser	user = new PlunderMineUser();
				
				user.mUserIdx = r.readLong();
				user.mUsingCharacterID = r.readInt();
				user.mBadgeID = r.readInt();
				user.mLevel = r.readShort();
				user.mNickname = r.readString();
				user.mPastTime = r.readInt();
				user.mPlunderRuby = r.readInt();
				user.mPlunderGamemoney = r.readInt();
				user.mWinLose = r.readByte();
				
				resobj.mlistPlunderMineUser.Add( user );
			}

			return resobj;
		}
		
		/// <summary>
		/// Sends the header plus a mine index and returns the list of plunder targets.
		/// </summary>
		public Res_Mine_GetPlunderList fn_Mine_GetPlunderList(Req_Mine_GetPlunderList param)
		{
			if( !IsExistSessionKey() )
				return new Res_Mine_GetPlunderList() { mResult = (int)ERROR.INVALID_SESSION};
			
			PacketStream w_stream = new PacketStream();
			w_stream.MakePacket( (int)COMMAND.Mine_GetPlunderList );
			w_stream.write( (long)mUserIdx );
			w_stream.write( (string)mSessionKey );
			w_stream.write( (int)mPCID );
			w_stream.write( (long)param.mMineIdx );
			
			PacketStream r_stream = request_response( ref w_stream, mUserIdx );
			if( r_stream == null )
				return null;
			
			return Handle_Mine_GetPlunderList( r_stream );
		}
		
		private Res_Mine_GetPlunderList Handle_Mine_GetPlunderList(PacketStream r)
		{
			Res_Mine_GetPlunderList resobj = new Res_Mine_GetPlunderList();
			resobj.mResult = r.readInt();
			
			checkResponse( resobj );
			if( resobj.mResult != 0 )
				return resobj;
			
			// In these records each badge id follows its nickname. Elsewhere the badge precedes
			// the name, so this order must not be copied from the other decoders.
			int cnt = r.readInt();
			for( int i = 0 ; i < cnt ; i++ )
			{
				PlunderMineInfo		info = new PlunderMineInfo();
				
				info.mMineIdx = r.readLong();
				info.mMineID = r.readInt();
				info.mOwnerUserIdx = r.readLong();
				info.mOwnerCharID = r.readInt();
				info.mOwnerNickname = r.readString();
				info.mOwnerBadgeID = r.readInt();
				info.mDefenseUserIdx = r.readLong();
				info.mDefenseCharID = r.readInt();
				info.mDefenseLevel = r.readShort();
				info.mDefenseNickname = r.readString();
				info.mDefenseBadgeID = r.readInt();
				info.mPlunderGold = r.readInt();
				info.mPlunderRuby = r.readInt();
				
				resobj.mlistPlunderMineInfo.Add( info );
			}
			
			return resobj;
		}
		
		/// <summary>
		/// Two mine indexes are written, the caller's mMineIdx first and then mPlunderMineIdx.
		/// Swapping them changes which one the server sees as which.
		/// </summary>
		public Res_Mine_PlunderStart fn_Mine_PlunderStart(Req_Mine_PlunderStart param)
		{
			if( !IsExistSessionKey() )
				return new Res_Mine_PlunderStart() { mResult = (int)ERROR.INVALID_SESSION};
			
			PacketStream w_stream = new PacketStream();
			w_stream.MakePacket( (int)COMMAND.Mine_PlunderStart );
			w_stream.write( (long)mUserIdx );
			w_stream.write( (string)mSessionKey );
			w_stream.write( (int)mPCID );
			w_stream.write( (long)param.mMineIdx );
			w_stream.write( (long)param.mPlunderMineIdx );
			
			PacketStream r_stream = request_response( ref w_stream, mUserIdx );
			if( r_stream == null )
				return null;
			
			return Handle_Mine_PlunderStart( r_stream );
		}
		
		/// <summary>
		/// Reads a plunder index and a plunder session key, then the defender preset: index,
		/// character, short level, badge, name, mask id, equip list and skill id list.
		/// Req_Mine_PlunderEnd has mPlunderIdx and mPlunderSessionKey fields, which
		/// fn_Mine_PlunderEnd writes back to the server.
		/// </summary>
		private Res_Mine_PlunderStart Handle_Mine_PlunderStart(PacketStream r)
		{
			Res_Mine_PlunderStart resobj = new Res_Mine_PlunderStart();
			resobj.mResult = r.readInt();
			
			checkResponse( resobj );
			if( resobj.mResult != 0 )
				return resobj;
			
			resobj.mPlunderIdx = r.readLong();
			resobj.mPlunderSessionKey = r.readString();
			resobj.mDefenseUserInfo = new OtherUserPresetInfo();
			resobj.mDefenseUserInfo.mUserIdx = r.readLong();
			resobj.mDefenseUserInfo.mCharID = r.readInt();
			resobj.mDefenseUserInfo.mLevel = r.readShort();
			resobj.mDefenseUserInfo.mBadgeID = r.readInt();
			resobj.mDefenseUserInfo.mUserName = r.readString();
			resobj.mDefenseUserInfo.mMaskID = r.readInt();
			// cnt is reused, first for the equip count and then for the skill count.
			int cnt;
			cnt = r.readInt();
			for( int i = 0 ; i < cnt ; i++ ) {
				ItemInfo_Equip item = new ItemInfo_Equip();
				item.mIdx = r.readLong();
				item.mID = r.readInt();
				item.mExp = r.readInt();
				item.mLock = r.readByte();
				item.mInstallPresetID = r.readByte();
				
				item.mMainAbilityValue = r.readFloat();
				item.mSubAbilityValue[0] = r.readFloat();
				item.mSubAbilityValue[1] = r.readFloat();
				item.mSubAbilityValue[2] = r.readFloat();
				item.mRandomAbilityID[0] = r.readInt();
				item.mRandomAbilityValue[0] = r.readFloat();
				item.mRandomAbilityID[1] = r.readInt();
				item.mRandomAbilityValue[1] = r.readFloat();
				item.mRandomAbilityID[2] = r.readInt();
				item.mRandomAbilityValue[2] = r.readFloat();
				item.mReforgeID = r.readInt();
				item.mSocketCnt = r.readByte();
				
				item.mInstallJewelIdx[0] = r.readLong();
				item.mInstallJewelIdx[1] = r.readLong();
				item.mInstallJewelIdx[2] = r.readLong();
				// Equips are added to mDefenseUserInfo.mListEquip, which the new
				// OtherUserPresetInfo must already hold.
				resobj.mDefenseUserInfo.mListEquip.Add( item );
			}
			
			cnt = r.readInt();
			for( int i = 0 ; i < cnt ; i++ ) {
				int id = r.readInt();
				resobj.mDefenseUserInfo.mListSkill.Add( id );
			}
			
			return resobj;
		}
		
		/// <summary>
		/// After the header it writes the plunder mine index, plunder session key, success value,
		/// plunder index and clear time, then the play log. mPlayLog must not be null, since its
		/// Count is read unconditionally.
		/// </summary>
		public Res_Mine_PlunderEnd fn_Mine_PlunderEnd(Req_Mine_PlunderEnd param)
		{
			if( !IsExistSessionKey() )
				return new Res_Mine_PlunderEnd() { mResult = (int)ERROR.INVALID_SESSION};
			
			PacketStream w_stream = new PacketStream();
			w_stream.MakePacket( (int)COMMAND.Mine_PlunderEnd );
			w_stream.write( (long)mUserIdx );
			w_stream.write( (string)mSessionKey );
			w_stream.write( (int)mPCID );
			w_stream.write( (long)param.mPlunderMineIdx );
			w_stream.write( (string)param.mPlunderSessionKey );
			// There is no cast here, so the write overload, and therefore the bytes sent, follow
			// the declared type of mPlunderSuccess.
			w_stream.write( param.mPlunderSuccess );
			w_stream.write( (long)param.mPlunderIdx );
            w_stream.write((int)param.mClearTime);
            // The entry count goes first so the server knows how many six-int groups follow. For
            // example, two log entries send 2 followed by 12 ints.
            w_stream.write((int)param.mPlayLog.Count);
            for (int i = 0; i < param.mPlayLog.Count; i++)
            {
                PlayLog log = param.mPlayLog[i];
                // Every log value is cast to int. If these fields are floating point, the cast
                // truncates toward zero, so 3.7 becomes 3.
                w_stream.write((int)log.mOwnerPosX);
                w_stream.write((int)log.mOwnerPosZ);
                w_stream.write((int)log.mDefensePosX);
                w_stream.write((int)log.mDefensePosZ);
                w_stream.write((int)log.mAttckType);
                w_stream.write((int)log.mDamage);
            }

			PacketStream r_stream = request_response( ref w_stream, mUserIdx );
			if( r_stream == null )
				return null;
			
			return Handle_Mine_PlunderEnd( r_stream );
		}
		
		/// <summary>
		/// On success it reads a win/lose byte and the remaining ruby and gold.
		/// </summary>
		private Res_Mine_PlunderEnd Handle_Mine_PlunderEnd(PacketStream r)
		{
			Res_Mine_PlunderEnd resobj = new Res_Mine_PlunderEnd();
			resobj.mResult = r.readInt();
			
			checkResponse( resobj );
			if( resobj.mResult != 0 )
				return resobj;
			
			resobj.mWinLose = r.readByte();
			resobj.mRemainRuby = r.readInt();
			resobj.mRemainGold = r.readInt();
			
			return resobj;
		}

		/// <summary>
		/// Needs no parameters; only the header is sent.
		/// </summary>
		public Res_PVP_GetSeasonRanking fn_PVP_GetSeasonRanking()
		{
			if( !IsExistSessionKey() )
				return new Res_PVP_GetSeasonRanking() { mResult = (int)ERROR.INVALID_SESSION};
			
			PacketStream w_stream = new PacketStream();
			w_stream.MakePacket( (int)COMMAND.PVP_GetSeasonRanking );
			w_stream.write( (long)mUserIdx );
			w_stream.write( (string)mSessionKey );
			w_stream.write( (int)mPCID );
			
			PacketStream r_stream = request_response( ref w_stream, mUserIdx );
			if( r_stream == null )
				return null;
			
			return Handle_PVP_GetSeasonRanking( r_stream );
		}
		
		/// <summary>
		/// Reads the group id and the caller's index, rank, points and rank movement, plus the
		/// group's total user count. Then comes the ranking list, where each entry carries its rank
		/// and movement from the server. Friend ranking instead computes ranks locally.
		/// </summary>
		private Res_PVP_GetSeasonRanking Handle_PVP_GetSeasonRanking(PacketStream r)
		{
			// The variable is declared outside the loop, but a new RankingInfo is made on each
			// pass, so list entries are distinct objects.
			RankingInfo rankingInfo = null;
			Res_PVP_GetSeasonRanking resobj = new Res_PVP_GetSeasonRanking();
			resobj.mResult = r.readInt();
			
			checkResponse( resobj );
			if( resobj.mResult != 0 )
				return resobj;
			
			resobj.mGroupID = r.readInt();
			resobj.mUserIdx = r.readLong();
			resobj.mRanking = r.readInt();
			resobj.mPVPPoint = r.readInt();
			resobj.mRankingMove = r.readInt();
			resobj.mGroupTotalUserCount = r.readInt();
			
			int cnt = r.readInt();
			for( int i = 0 ; i < cnt ; i++ ) {
				rankingInfo = new RankingInfo();
				
				rankingInfo.mUserIdx = r.readLong();
				rankingInfo.mCharID = r.readInt();
				rankingInfo.mBadgeID = r.readInt();
				rankingInfo.mNickname = r.readString();
				rankingInfo.mRanking = r.readInt();
				rankingInfo.mPVPPoint = r.readInt();
				rankingInfo.mRankingMove = r.readInt();
				
				resobj.mListRank.Add( rankingInfo );
			}
			
			return resobj;
		}
		
		public Res_PVP_GetFriendRanking fn_PVP_GetFriendRanking()
		{
			if( !IsExistSessionKey() )
				return new Res_PVP_GetFriendRanking() { mResult = (int)ERROR.INVALID_SESSION};
			
			PacketStream w_stream = new PacketStream();
			w_stream.MakePacket( (int)COMMAND.PVP_GetFriendRanking );
			w_stream.write( (long)mUserIdx );
			w_stream.write( (string)mSessionKey );
			w_stream.write( (int)mPCID );
			
			PacketStream r_stream = request_response( ref w_stream, mUserIdx );
			if( r_stream == null )
				return null;
			
			return Handle_PVP_GetFriendRanking( r_stream );
		}
		
		/// <summary>
		/// Friend entries arrive without a rank or movement. Ranks are assigned below after sorting
		/// by points.
		/// </summary>
		private Res_PVP_GetFriendRanking Handle_PVP_GetFriendRanking(PacketStream r)
		{
			RankingInfo rankingInfo = null;
			Res_PVP_GetFriendRanking resobj = new Res_PVP_GetFriendRanking();
			resobj.mResult = r.readInt();
			
			checkResponse( resobj );
			if( resobj.mResult != 0 )
				return resobj;
			
			int cnt = r.readInt();
			for( int i = 0 ; i < cnt ; i++ )
			{
				rankingInfo = new RankingInfo();
				
				rankingInfo.mUserIdx = r.readLong();
				rankingInfo.mCharID = r.readInt();
				rankingInfo.mBadgeID = r.readInt();
				rankingInfo.mNickname = r.readString();
				rankingInfo.mPVPPoint = r.readInt();

				resobj.mListRank.Add ( rankingInfo );
			}

			// Comparing y to x gives descending order by points. List.Sort is not stable, so
			// players with equal points may come out in either order and receive different
			// consecutive ranks.
			resobj.mListRank.Sort(delegate(RankingInfo x, RankingInfo y) {
				return (int)y.mPVPPoint.CompareTo(x.mPVPPoint);
			});

			// Indexing up to cnt relies on mListRank holding exactly cnt entries, which holds when
			// the new object's list starts empty. For example, points 50, 30, 0 give ranks 1, 2,
			// 0. Any entry with zero or negative points gets 0, and those sort last, so the
			// positive ranks run from 1 without gaps.
			for( int i = 0 ; i < cnt ; i++ )
			{
				if( resobj.mListRank[i].mPVPPoint > 0 ) {
					resobj.mListRank[i].mRanking = i + 1;
				}
				else {
					resobj.mListRank[i].mRanking = 0;
				}
			}
			return resobj;
		}

		/// <summary>
		/// Sends only the header and decodes the browsed opponent.
		/// </summary>
		public Res_PVP_BrowsingUser fn_PVP_BrowsingUser()
		{
			if( !IsExistSessionKey() )
				return new Res_PVP_BrowsingUser() { mResult = (int)ERROR.INVALID_SESSION};
			
			PacketStream w_stream = new PacketStream();
			w_stream.MakePacket( (int)COMMAND.PVP_BrowsingUser );
			w_stream.write( (long)mUserIdx );
			w_stream.write( (string)mSessionKey );
			w_stream.write( (int)mPCID );
			
			PacketStream r_stream = request_response( ref w_stream, mUserIdx );
			if( r_stream == null )
				return null;
			
			return Handle_PVP_BrowsingUser( r_stream );
		}
		
		/// <summary>
		/// Reads the ticket count and ticket timer, a bot byte, a float multiply factor, an int
		/// plus factor, and the caller's own ranking and points. The opponent block is read only
		/// when the bot byte is 0. Any other value stops here and leaves mPVPUserInfo unassigned by
		/// this method.
		/// </summary>
		private Res_PVP_BrowsingUser Handle_PVP_BrowsingUser(PacketStream r)
		{
			Res_PVP_BrowsingUser resobj = new Res_PVP_BrowsingUser();
			resobj.mResult = r.readInt();
			
			checkResponse( resobj );
			if( resobj.mResult != 0 )
				return resobj;
			
			resobj.mTicketCount = r.readInt();
			resobj.mRemainTicketUpTime = r.readInt();
			resobj.mBot = r.readByte();

			resobj.mMultiplyEvent_Factor = r.readFloat();
			resobj.mPlusEvent_Factor = r.readInt();
			
			resobj.mPVPRanking = r.readInt();
			resobj.mPVPPoint = r.readInt();

			if( resobj.mBot == 0 )
			{
				// Only the outer PVPPresetInfo is created here. Its inner mPVPUserInfo is written
				// straight away, so the constructor must create it. The opponent's ranking and
				// points sit between the name and the mask id on the wire.
				resobj.mPVPUserInfo = new PVPPresetInfo();
				resobj.mPVPUserInfo.mPVPUserInfo.mUserIdx = r.readLong();
				resobj.mPVPUserInfo.mPVPUserInfo.mCharID = r.readInt();
				resobj.mPVPUserInfo.mPVPUserInfo.mLevel = r.readShort();
				resobj.mPVPUserInfo.mPVPUserInfo.mBadgeID = r.readInt();
				resobj.mPVPUserInfo.mPVPUserInfo.mUserName = r.readString();
				resobj.mPVPUserInfo.mPVPRanking = r.readInt();
				resobj.mPVPUserInfo.mPVPPoint = r.readInt();
				resobj.mPVPUserInfo.mPVPUserInfo.mMaskID = r.readInt();

				// Equip and skill lists follow the same count-prefixed layout as in
				// Handle_Mine_PlunderStart.
				int cnt = r.readInt();
				for( int i = 0 ; i < cnt ; i++ ) {
					ItemInfo_Equip item = new ItemInfo_Equip();
					item.mIdx = r.readLong();
					item.mID = r.readInt();
					item.mExp = r.readInt();
					item.mLock = r.readByte();
					item.mInstallPresetID = r.readByte();
					
					item.mMainAbilityValue = r.readFloat();
					item.mSubAbilityValue[0] = r.readFloat();
					item.mSubAbilityValue[1] = r.readFloat();
					item.mSubAbilityValue[2] = r.readFloat();
					item.mRandomAbilityID[0] = r.readInt();
					item.mRandomAbilityValue[0] = r.readFloat();
					item.mRandomAbilityID[1] = r.readInt();
					item.mRandomAbilityValue[1] = r.readFloat();
					item.mRandomAbilityID[2] = r.readInt();
					item.mRandomAbilityValue[2] = r.readFloat();
					item.mReforgeID = r.readInt();
					item.mSocketCnt = r.readByte();
					
					item.mInstallJewelIdx[0] = r.readLong();
					item.mInstallJewelIdx[1] = r.readLong();
					item.mInstallJewelIdx[2] = r.readLong();
					resobj.mPVPUserInfo.mPVPUserInfo.mListEquip.Add( item );
				}

				cnt = r.readInt();
				for( int i = 0 ; i < cnt ; i++ ) {
					int id = r.readInt();
					resobj.mPVPUserInfo.mPVPUserInfo.mListSkill.Add( id );
				}
			}

			return resobj;
		}
		
		/// <summary>
		/// Sends only the header, to request a different opponent.
		/// </summary>
		public Res_PVP_RebrowsingUser fn_PVP_RebrowsingUser()
		{
			if( !IsExistSessionKey() )
				return new Res_PVP_RebrowsingUser() { mResult = (int)ERROR.INVALID_SESSION};
			
			PacketStream w_stream = new PacketStream();
			w_stream.MakePacket( (int)COMMAND.PVP_RebrowsingUser );
			w_stream.write( (long)mUserIdx );
			w_stream.write( (string)mSessionKey );
			w_stream.write( (int)mPCID );
			
			PacketStream r_stream = request_response( ref w_stream, mUserIdx );
			if( r_stream == null )
				return null;
			
			return Handle_PVP_RebrowsingUser( r_stream );
		}
		
		/// <summary>
		/// Reads the remaining ruby, the cost in ruby, a free-count byte, a bot byte and the two
		/// event factors. Unlike browsing, it carries no ticket or own-rank fields. The opponent
		/// block that follows has the same layout as in Handle_PVP_BrowsingUser and is read only
		/// when the bot byte is 0.
		/// </summary>
		private Res_PVP_RebrowsingUser Handle_PVP_RebrowsingUser(PacketStream r)
		{
			Res_PVP_RebrowsingUser resobj = new Res_PVP_RebrowsingUser();
			resobj.mResult = r.readInt();
			
			checkResponse( resobj );
			if( resobj.mResult != 0 )
				return resobj;
			
			resobj.mRemainRuby = r.readInt();

			resobj.mRebrowsingNeedRuby = r.readInt();

			resobj.mRemainFreeRebrowsingCount = r.readByte();
			
			resobj.mPVPBot = r.readByte();

			resobj.mMultiplyEvent_Factor = r.readFloat();
			resobj.mPlusEvent_Factor = r.readInt();
			
			if( resobj.mPVPBot == 0 )
			{
				resobj.mPVPUserInfo = new PVPPresetInfo();
				resobj.mPVPUserInfo.mPVPUserInfo.mUserIdx = r.readLong();
				resobj.mPVPUserInfo.mPVPUserInfo.mCharID = r.readInt();
				resobj.mPVPUserInfo.mPVPUserInfo.mLevel = r.readShort();
				resobj.mPVPUserInfo.mPVPUserInfo.mBadgeID = r.readInt();
				resobj.mPVPUserInfo.mPVPUserInfo.mUserName = r.readString();
				resobj.mPVPUserInfo.mPVPRanking = r.readInt();
				resobj.mPVPUserInfo.mPVPPoint = r.readInt();
				resobj.mPVPUserInfo.mPVPUserInfo.mMaskID = r.readInt();
				
				int cnt;
				cnt = r.readInt();
				for( int i = 0 ; i < cnt ; i++ ) {
					ItemInfo_Equip item = new ItemInfo_Equip();
					item.mIdx = r.readLong();
					item.mID = r.readInt();
					item.mExp = r.readInt();
					item.mLock = r.readByte();
					item.mInstallPresetID = r.readByte();
					
					item.mMainAbilityValue = r.readFloat();
					item.mSubAbilityValue[0] = r.readFloat();
					item.mSubAbilityValue[1] = r.readFloat();
					item.mSubAbilityValue[2] = r.readFloat();
					item.mRandomAbilityID[0] = r.readInt();
					item.mRandomAbilityValue[0] = r.readFloat();
					item.mRandomAbilityID[1] = r.readInt();
					item.mRandomAbilityValue[1] = r.readFloat();
					item.mRandomAbilityID[2] = r.readInt();
					item.mRandomAbilityValue[2] = r.readFloat();
					item.mReforgeID = r.readInt();
					item.mSocketCnt = r.readByte();
					
					item.mInstallJewelIdx[0] = r.readLong();
					item.mInstallJewelIdx[1] = r.readLong();
					item.mInstallJewelIdx[2] = r.readLong();
					resobj.mPVPUserInfo.mPVPUserInfo.mListEquip.Add( item );
				}
				
				cnt = r.readInt();
				for( int i = 0 ; i < cnt ; i++ ) {
					int id = r.readInt();
					resobj.mPVPUserInfo.mPVPUserInfo.mListSkill.Add( id );
				}
			}
			return resobj;
		}
		
		/// <summary>
		/// Sends only the header and decodes the caller's PVP status.
		/// </summary>
		public Res_PVP_GetUserInfo fn_PVP_GetUserInfo()
		{
			if( !IsExistSessionKey() )
				return new Res_PVP_GetUserInfo() { mResult = (int)ERROR.INVALID_SESSION};
			
			PacketStream w_stream = new PacketStream();
			w_stream.MakePacket( (int)COMMAND.PVP_GetUserInfo );
			w_stream.write( (long)mUserIdx );
			w_stream.write( (string)mSessionKey );
			w_stream.write( (int)mPCID );
			
			PacketStream r_stream = request_response( ref w_stream, mUserIdx );
			if( r_stream == null )
				return null;
			
			return Handle_PVP_GetUserInfo( r_stream );
		}
		
		/// <summary>
		/// Holds only scalar fields: ticket count and timer, join count, join reward byte and its
		/// reset timer, remaining season time, reward-taken byte, and first-play byte.
		/// </summary>
		private Res_PVP_GetUserInfo Handle_PVP_GetUserInfo(PacketStream r)
		{
			Res_PVP_GetUserInfo resobj = new Res_PVP_GetUserInfo();
			resobj.mResult = r.readInt();
			
			checkResponse( resobj );
			if( resobj.mResult != 0 )
				return resobj;
			
			resobj.mTicketCount = r.readInt();
			resobj.mRemainTicketUpTime = r.readInt();

			resobj.mJoinCount = r.readInt();
			resobj.mIsJoinReward = r.readByte();
			resobj.mRemainResetTimeJoinReward = r.readInt();

			resobj.mRemainSeasonTime = r.readInt();
			resobj.mTakeRewardItem = r.readByte();
			resobj.mIsFirstPlay = r.readByte();

			return resobj;
		}


		public Res_PVP_ResetTicket fn_PVP_ResetTicket()
		{
			if( !IsExistSessionKey() )
				return new Res_PVP_ResetTicket() { mResult = (int)ERROR.INVALID_SESSION};
			
			PacketStream w_stream = new PacketStream();
			w_stream.MakePacket( (int)COMMAND.PVP_ResetTicket );
			w_stream.write( (long)mUserIdx );
			w_stream.write( (string)mSessionKey );
			w_stream.write( (int)mPCID );
			
			PacketStream r_stream = request_response( ref w_stream, mUserIdx );
			if( r_stream == null )
				return null;
			
			return Handle_PVP_ResetTicket( r_stream );
		}
		
		/// <summary>
		/// Reads the remaining ruby followed by three byte counters: max browsing, remaining
		/// browsing, and remaining resets.
		/// </summary>
		private Res_PVP_ResetTicket Handle_PVP_ResetTicket(PacketStream r)
		{
			Res_PVP_ResetTicket resobj = new Res_PVP_ResetTicket();
			resobj.mResult = r.readInt();
			
			checkResponse( resobj );
			if( resobj.mResult != 0 )
				return resobj;
			
			resobj.mRemainRuby = r.readInt();
			resobj.mMaxBrowsingCount = r.readByte();
			resobj.mRemainBrowsingCount = r.readByte();
			resobj.mRemainResetTicketcount = r.readByte();

			return resobj;
		}

		public Res_PVP_ChangeGroup fn_PVP_ChangeGroup()
		{
			if( !IsExistSessionKey() )
				return new Res_PVP_ChangeGroup() { mResult = (int)ERROR.INVALID_SESSION};
			
			PacketStream w_stream = new PacketStream();
			w_stream.MakePacket( (int)COMMAND.PVP_ChangeGroup );
			w_stream.write( (long)mUserIdx );
			w_stream.write( (string)mSessionKey );
			w_stream.write( (int)mPCID );
			
			PacketStream r_stream = request_response( ref w_stream, mUserIdx );
			if( r_stream == null )
				return null;
			
			return Handle_PVP_ChangeGroup( r_stream );
		}
		
		/// <summary>
		/// Reads the remaining ruby and the newly assigned group id.
		/// </summary>
		private Res_PVP_ChangeGroup Handle_PVP_ChangeGroup(PacketStream r)
		{
			Res_PVP_ChangeGroup resobj = new Res_PVP_ChangeGroup();
			resobj.mResult = r.readInt();
			
			checkResponse( resobj );
			if( resobj.mResult != 0 )
				return resobj;
			
			resobj.mRemainRuby = r.readInt();
			resobj.mGroupID = r.readInt();
			
			return resobj;
		}
		
		/// <summary>
		/// Sends the header plus the browsed user's index. Req_PVP_EndBattle has an mPVPSessionKey
		/// field, which fn_PVP_EndBattle writes right after the header.
		/// </summary>
		public Res_PVP_StartBattle fn_PVP_StartBattle(Req_PVP_StartBattle param)
		{
			if( !IsExistSessionKey() )
				return new Res_PVP_StartBattle() { mResult = (int)ERROR.INVALID_SESSION};
			
			PacketStream w_stream = new PacketStream();
			w_stream.MakePacket( (int)COMMAND.PVP_StartBattle );
			w_stream.write( (long)mUserIdx );
			w_stream.write( (string)mSessionKey );
			w_stream.write( (int)mPCID );
			w_stream.write( (long)param.mBrowsingUserIdx );
			
			PacketStream r_stream = request_response( ref w_stream, mUserIdx );
			if( r_stream == null )
				return null;
			
			return Handle_PVP_StartBattle( r_stream );
		}
		
		/// <summary>
		/// On success the reply holds only the PVP session key string.
		/// </summary>
		private Res_PVP_StartBattle Handle_PVP_StartBattle(PacketStream r)
		{
			Res_PVP_StartBattle resobj = new Res_PVP_StartBattle();
			resobj.mResult = r.readInt();
			
			checkResponse( resobj );
			if( resobj.mResult != 0 )
				return resobj;
			
			resobj.mPVPSessionKey = r.readString();

			return resobj;
		}
		
		/// <summary>
		/// Writes the PVP session key, the result and the clear time, then the play log in the same
		/// layout as fn_Mine_PlunderEnd: a count, then six ints per entry. mPVPResult is written
		/// uncast, so its declared type picks the overload.
		/// </summary>
		public Res_PVP_EndBattle fn_PVP_EndBattle(Req_PVP_EndBattle param)
		{
			if( !IsExistSessionKey() )
				return new Res_PVP_EndBattle() { mResult = (int)ERROR.INVALID_SESSION};
			
			PacketStream w_stream = new PacketStream();
			w_stream.MakePacket( (int)COMMAND.PVP_EndBattle );
			w_stream.write( (long)mUserIdx );
			w_stream.write( (string)mSessionKey );
			w_stream.write( (int)mPCID );
			w_stream.write( (string)param.mPVPSessionKey );
			w_stream.write( param.mPVPResult );
            w_stream.write((int)param.mClearTime);
            w_stream.write((int)param.mPlayLog.Count);
            for (int i = 0; i < param.mPlayLog.Count; i++)
            {
                PlayLog log = param.mPlayLog[i];
                w_stream.write((int)log.mOwnerPosX);
                w_stream.write((int)log.mOwnerPosZ);
                w_stream.write((int)log.mDefensePosX);
                w_stream.write((int)log.mDefensePosZ);
                w_stream.write((int)log.mAttckType);
                w_stream.write((int)log.mDamage);
            }
			
			PacketStream r_stream = request_response( ref w_stream, mUserIdx );
			if( r_stream == null )
				return null;
			
			return Handle_PVP_EndBattle( r_stream );
		}
		
		/// <summary>
		/// Reads a win/lose byte, the total points, three added-point parts, and the updated join
		/// count.
		/// </summary>
		private Res_PVP_EndBattle Handle_PVP_EndBattle(PacketStream r)
		{
			Res_PVP_EndBattle resobj = new Res_PVP_EndBattle();
			resobj.mResult = r.readInt();
			
			checkResponse( resobj );
			if( resobj.mResult != 0 )
				return resobj;

			resobj.mWinLose = r.readByte();
			resobj.mTotalPVPpoint = r.readInt();
			resobj.mAddPVPPoint = r.readInt();
			resobj.mAddRowWinPoint = r.readInt();
			resobj.mAddEventPoint = r.readInt();
			resobj.mJoinCount = r.readInt();

			return resobj;
		}

		/// <summary>
		/// The reply is decoded by Handle_PVP_RewardLastSeason.
		/// </summary>
		public Res_PVP_ConfirmReward fn_PVP_ConfirmReward()
		{
			if( !IsExistSessionKey() )
				return new Res_PVP_ConfirmReward() { mResult = (int)ERROR.INVALID_SESSION};

			PacketStream w_stream = new PacketStream();
			w_stream.MakePacket( (int)COMMAND.PVP_ConfirmReward );
			w_stream.write( (long)mUserIdx );
			w_stream.write( (string)mSessionKey );
			w_stream.write( (int)mPCID );
			
			PacketStream r_stream = request_response( ref w_stream, mUserIdx );
			if( r_stream == null )
				return null;
			
			return Handle_PVP_RewardLastSeason( r_stream );
		}
		
		/// <summary>
		/// After the result, an existence byte follows. When it is 0 the packet ends there, and
		/// mGroupID, mPoint and mSeasonRanking keep their initial values. Any other value reads the
		/// three ints.
		/// </summary>
		private Res_PVP_ConfirmReward Handle_PVP_RewardLastSeason(PacketStream r)
		{
			Res_PVP_ConfirmReward resobj = new Res_PVP_ConfirmReward();
			resobj.mResult = r.readInt();

			checkResponse( resobj );
			if( resobj.mResult != 0 )
				return resobj;

			resobj.mExistReward = r.readByte();
			if( resobj.mExistReward == 0 )
				return resobj;

			resobj.mGroupID = r.readInt();
			resobj.mPoint = r.readInt();
			resobj.mSeasonRanking = r.readInt();

			return resobj;
		}

		/// <summary>
		/// The header here is only the user index and session key, with no mPCID.
		/// fn_Post_GetNonreadCount and fn_Post_GetListSystem follow the same pattern.
		/// </summary>
		public ResBase fn_PVP_JoinReward()
		{
			if( !IsExistSessionKey() )
				return new ResBase() { mResult = (int)ERROR.INVALID_SESSION};

			PacketStream w_stream = new PacketStream();
			w_stream.MakePacket( (int)COMMAND.PVP_JoinReward );
			w_stream.write( (long)mUserIdx );
			w_stream.write( (string)mSessionKey );
			
			PacketStream r_stream = request_response( ref w_stream, mUserIdx );
			if( r_stream == null )
				return null;
			
			return Handle_PVP_JoinReward( r_stream );
		}

		/// <summary>
		/// Only the result int is read. Both paths return the same object, so success and failure
		/// differ only in mResult.
		/// </summary>
		private ResBase Handle_PVP_JoinReward(PacketStream r)
		{
			ResBase resobj = new Res_PVP_ConfirmReward();
			resobj.mResult = r.readInt();
			
			checkResponse( resobj );
			if( resobj.mResult != 0 )
				return resobj;

			return resobj;
		}

		public Res_Post_GetNonreadCount fn_Post_GetNonreadCount()
		{
			if( !IsExistSessionKey() )
				return new Res_Post_GetNonreadCount() { mResult = (int)ERROR.INVALID_SESSION};

			PacketStream w_stream = new PacketStream();
			w_stream.MakePacket( (int)COMMAND.Post_GetNonreadCount );
			w_stream.write( (long)mUserIdx );
			w_stream.write( (string)mSessionKey );
			
			PacketStream r_stream = request_response( ref w_stream, mUserIdx );
			if( r_stream == null )
				return null;
			
			return Handle_Post_GetNonreadCount( r_stream );
		}

		/// <summary>
		/// Reads four counts: system gifts, friend points, gacha, and received posts.
		/// </summary>
		private Res_Post_GetNonreadCount Handle_Post_GetNonreadCount(PacketStream r)
		{
			Res_Post_GetNonreadCount resobj = new Res_Post_GetNonreadCount();
			resobj.mResult = r.readInt();
			
			checkResponse( resobj );
			if( resobj.mResult != 0 )
				return resobj;

			resobj.mSystemGift = r.readInt();
			resobj.mSystemFriendPoint = r.readInt();
			resobj.mSystemGacha = r.readInt();
			resobj.mRecvPost = r.readInt();

			return resobj;
		}

		/// <summary>
		/// After the header it writes mType as a single byte. If mType is a wider integer, only its
		/// low 8 bits are sent, so 260 arrives as 4.
		/// </summary>
		public Res_Post_GetListSystem fn_Post_GetListSystem(Req_Post_GetListSystem param)
		{
			if( !IsExistSessionKey() )
				return new Res_Post_GetListSystem() { mResult = (int)ERROR.INVALID_SESSION};

			PacketStream w_stream = new PacketStream();
			w_stream.MakePacket( (int)COMMAND.Post_GetListSystem );
			w_stream.write( (long)mUserIdx );
			w_stream.write( (string)mSessionKey );
			w_stream.write( (byte)param.mType );
			
			PacketStream r_stream = request_response( ref w_stream, mUserIdx );
			if( r_stream == null )
				return null;
			
			return Handle_Post_GetListSystem( r_stream );
		}
	}
}
