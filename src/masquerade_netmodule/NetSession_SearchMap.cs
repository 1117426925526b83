/*
 * Sends the dispatch-map requests of NetSession and parses each reply: starting, viewing,
 * finishing and confirming dispatches, finding users in the bar, listing usable maps and unusable
 * friends, and waking resting users. Every public method checks the session key and writes type,
 * user index, session key and mPCID, then its own fields. It hands a non-null reply to its Handle_
 * counterpart. The start and status calls share one SearchMap_Dispatch_Result layout, while the
 * confirm call returns rewards in several count-prefixed lists that must be read in a fixed
 * sequence. Handlers stop after the result code unless it signals success.
 */
using UnityEngine;
using System;

namespace masquerade_netmodule
{
    public partial class NetSession : MonoBehaviour
    {
        #region 프로토콜_파견지도출발
        /// <summary>
        /// Starts a dispatch for each entry in param.mSearchMapList. Each entry is written as an
        /// int map id followed by a long user index, after an int count. For example, map 3 with
        /// user 7 and map 5 with user 9 go out as 2, 3, 7, 5, 9.
        /// </summary>
        public Res_SearchMap_Dispatch   fn_SearchMap_Dispatch( Req_SearchMap_Dispatch param )
        {
            if (false == IsExistSessionKey()) { return new Res_SearchMap_Dispatch() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_SEARCHMAP_DISPATCH_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);
            request.write((int)mPCID);
            request.write((int)(param.mSearchMapList.Count));
            for (int iLoopCnt = 0; iLoopCnt < param.mSearchMapList.Count; iLoopCnt++)
            {
                request.write((int)(param.mSearchMapList[iLoopCnt].mSearchMapID));
                request.write((long)(param.mSearchMapList[iLoopCnt].mSearchMapUserIdx));
            }

            PacketStream response = request_response( ref request, mUserIdx );
            if (null == response)
                return null;

            return Handle_SearchMap_Dispatch(response);
        }
        private Res_SearchMap_Dispatch Handle_SearchMap_Dispatch(PacketStream r)
        {
            Res_SearchMap_Dispatch response = new Res_SearchMap_Dispatch();

            response.mResult = r.readInt();             checkResponse(response);
            // This handler compares against ERROR.SUCCESS rather than the literal 0 used by the
            // other handlers in this group. Only a result equal to ERROR.SUCCESS lets parsing
            // continue.
            if (response.mResult != (int)ERROR.SUCCESS)
                return response;

            // Each entry is long map idx, int map id, int remaining time, long searching user idx,
            // int char id, int badge id, short level and string name. Handle_SearchMap_ViewStatus
            // reads the identical layout, so a change to one must be mirrored in the other.
            int iDispatchSizeI = r.readInt();                                       // list size
            for (int i = 0; i < iDispatchSizeI; i++)
            {
                SearchMap_Dispatch_Result kDispatchInfo = new SearchMap_Dispatch_Result();

                kDispatchInfo.mSearchMapIdx = r.readLong();
                kDispatchInfo.mSearchMapID = r.readInt();
                kDispatchInfo.mRemainTime = r.readInt();
                kDispatchInfo.mSearchUserIdx = r.readLong();
                kDispatchInfo.mCharID = r.readInt();
                kDispatchInfo.mBadgeID = r.readInt();
                kDispatchInfo.mLevel = r.readShort();
                kDispatchInfo.mUserName = r.readString();
                response.mListSearchMapResult.Add(kDispatchInfo);
            }

            return response;
        }
        #endregion
        #region 프로토콜_파견지도보유조회
        /// <summary>
        /// Queries the dispatches currently held, using a request of only the header plus mPCID.
        /// </summary>
        public Res_SearchMap_ViewStatus   fn_SearchMap_ViewStatus()
        {
            if (false == IsExistSessionKey()) { return new Res_SearchMap_ViewStatus() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_SEARCHMAP_ViewStatus_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);
            request.write((int)mPCID);

            PacketStream response = request_response( ref request, mUserIdx );
            if (null == response)
                return null;

            return Handle_SearchMap_ViewStatus(response);
        }
        private Res_SearchMap_ViewStatus Handle_SearchMap_ViewStatus(PacketStream r)
        {
            Res_SearchMap_ViewStatus response = new Res_SearchMap_ViewStatus();

            response.mResult = r.readInt(); checkResponse(response);
            if (response.mResult != 0)
                return response;

            int iDispatchSizeI = r.readInt();                                       // list size
            for (int i = 0; i < iDispatchSizeI; i++)
            {
                SearchMap_Dispatch_Result kDispatchInfo = new SearchMap_Dispatch_Result();

                kDispatchInfo.mSearchMapIdx = r.readLong();
                kDispatchInfo.mSearchMapID = r.readInt();
                kDispatchInfo.mRemainTime = r.readInt();
                kDispatchInfo.mSearchUserIdx = r.readLong();
                kDispatchInfo.mCharID = r.readInt();
                kDispatchInfo.mBadgeID = r.readInt();
                kDispatchInfo.mLevel = r.readShort();
                kDispatchInfo.mUserName = r.readString();
                response.mListSearchMapResult.Add(kDispatchInfo);
            }

            return response;
        }
        #endregion
        #region 프로토콜_파견지도즉시완료
        /// <summary>
        /// Finishes one dispatch at once, identified by param.mSearchMapIdx written as a long. On
        /// success the reply echoes that idx and the remaining ruby.
        /// </summary>
        public Res_SearchMap_CompleteDispatchImmediately fn_SearchMap_CompleteDispatchImmediately(Req_SearchMap_CompleteDispatchImmediately param)
        {
            if (false == IsExistSessionKey()) { return new Res_SearchMap_CompleteDispatchImmediately() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_SEARCHMAP_ImmediatelyComplete_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);
            request.write((int)mPCID);
            request.write((long)param.mSearchMapIdx);

            PacketStream response = request_response( ref request, mUserIdx );
            if (null == response)
                return null;

            return Handle_SearchMap_CompleteDispatchImmediately(response);
        }
        private Res_SearchMap_CompleteDispatchImmediately Handle_SearchMap_CompleteDispatchImmediately(PacketStream r)
        {
            Res_SearchMap_CompleteDispatchImmediately   response = new Res_SearchMap_CompleteDispatchImmediately();

            response.mResult                            = r.readInt();  checkResponse(response);
            if (response.mResult != 0)
                return response;

            response.mSearchMapIdx                      = r.readLong();
            response.mRemainRuby                        = r.readInt();

            return response;
        }
        #endregion
        #region 프로토콜_파견지도결과확인
        /// <summary>
        /// Confirms finished dispatches by index and receives the rewards for them. The reply
        /// holds, in this fixed order: the map's idx, remaining gold and ruby, items, jewels,
        /// equipment, new masks, then per-map results. Each list is prefixed by its own count.
        /// </summary>
        public Res_SearchMap_ConfirmResult fn_SearchMap_ConfirmResult(Req_SearchMap_ConfirmResult param)
        {
            if (false == IsExistSessionKey()) { return new Res_SearchMap_ConfirmResult() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_SEARCHMAP_ConfirmResult_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);
            request.write((int)mPCID);
            // The confirm list goes out as an int count followed by one long map idx per entry.
            request.write((int)(param.mConfirmSearchMapList.Count));
            for (int iLoopCnt = 0; iLoopCnt < param.mConfirmSearchMapList.Count; iLoopCnt++)
                request.write((long)(param.mConfirmSearchMapList[iLoopCnt]));

            PacketStream response = request_response( ref request, mUserIdx );
            if (null == response)
                return null;

            return Handle_SearchMap_ConfirmResult(response);
        }
        private Res_SearchMap_ConfirmResult Handle_SearchMap_ConfirmResult(PacketStream r)
        {
            Res_SearchMap_ConfirmResult response = new Res_SearchMap_ConfirmResult();

            response.mResult                    = r.readInt();                  checkResponse(response);
            if (response.mResult != 0)
                return response;

            // Three scalars come before any list: the map idx, then remaining gold and remaining
            // ruby as ints.
            response.mSearchMapIdx              = r.readLong();
            response.mRemainGold                = r.readInt();
            response.mRemainRuby                = r.readInt();

            // 아이템
            int list_count_1 = r.readInt();
            // Item entries are a long idx, an int id and a short count.
            for (int i = 0; i < list_count_1; i++)
            {
                ItemInfo kItem = new ItemInfo();
                kItem.mIdx                  = r.readLong();
                kItem.mID                   = r.readInt();
                kItem.mCnt                  = r.readShort();
                response.mListAddItem.Add(kItem);
            }

            // 영혼석
            list_count_1 = r.readInt();
            // list_count_1 is reused for every reward list and overwritten by each list's own
            // count prefix, so every loop must finish before the next count is read.
            for (int i = 0; i < list_count_1; i++)
            {
                ItemInfo_Jewel kItem        = new ItemInfo_Jewel();
                kItem.mIdx                  = r.readLong();
                kItem.mID                   = r.readInt();
                // Jewel entries carry no count in the stream, so mCnt is fixed at 1; mForceBonus
                // is read as a short right after the id.
                kItem.mCnt                  = 1;
                kItem.mForceBonus           = r.readShort();
                response.mListAddItem_Jewel.Add(kItem);
            }

            // 장비
            list_count_1 = r.readInt();
            // Equipment entries have a fixed shape: exp, lock byte, preset byte, main ability
            // float, three sub-ability floats, then three interleaved pairs of random-ability id
            // and value. These are followed by reforge id, socket count and exactly three jewel
            // idx longs whatever the socket count. Indexes 0 to 2 are assigned directly, so the
            // arrays on a new ItemInfo_Equip must already hold at least three slots.
            for (int i = 0; i < list_count_1; i++)
            {
                ItemInfo_Equip kItem        = new ItemInfo_Equip();
                kItem.mIdx                  = r.readLong();
                kItem.mID                   = r.readInt();
                kItem.mExp                  = r.readInt();
                kItem.mLock                 = r.readByte();
                kItem.mInstallPresetID      = r.readByte();
                kItem.mMainAbilityValue     = r.readFloat();
                kItem.mSubAbilityValue[0]   = r.readFloat();
                kItem.mSubAbilityValue[1]   = r.readFloat();
                kItem.mSubAbilityValue[2]   = r.readFloat();
                kItem.mRandomAbilityID[0]   = r.readInt();
                kItem.mRandomAbilityValue[0]= r.readFloat();
                kItem.mRandomAbilityID[1]   = r.readInt();
                kItem.mRandomAbilityValue[1]= r.readFloat();
                kItem.mRandomAbilityID[2]   = r.readInt();
                kItem.mRandomAbilityValue[2]= r.readFloat();
                kItem.mReforgeID            = r.readInt();                  // 보너스 능력치 ( 재련 보너스)
                kItem.mSocketCnt            = (byte)r.readByte();
                kItem.mInstallJewelIdx[0]   = r.readLong();
                kItem.mInstallJewelIdx[1]   = r.readLong();
                kItem.mInstallJewelIdx[2]   = r.readLong();

                response.mListAddItem_Equip.Add(kItem);
            }

            // 새로획득한 도감(가면)
            list_count_1 = r.readInt();
            for (int i = 0; i < list_count_1; i++)
            {
                // New masks are plain int ids added to mNewMask in the order received.
                int kNewMask                = r.readInt();
                response.mNewMask.Add(kNewMask);
            }

            // Per-map results come last. Each entry puts result type, item id, amount and a
            // disappear byte between the map id and the user fields of the dispatch layout, and
            // ends with an extra int.
            int iDispatchSizeI = r.readInt();                       // list size
            for ( int i = 0; i < iDispatchSizeI; i++ )
            {
                SearchMap_Result kDispatchInfo = new SearchMap_Result();
                kDispatchInfo.mSearchMapIdx                     = r.readLong();
                kDispatchInfo.mSearchMapID                      = r.readInt();
                kDispatchInfo.mSearchResultType                 = r.readByte();
                kDispatchInfo.mItemID                           = r.readInt();
                kDispatchInfo.mAmount                           = r.readInt();
                kDispatchInfo.mFindDisappear                    = r.readByte();
                kDispatchInfo.mSearchUserIdx                    = r.readLong();
                kDispatchInfo.mCharID                           = r.readInt();
                kDispatchInfo.mBadgeID                          = r.readInt();
                kDispatchInfo.mLevel                            = r.readShort();
                kDispatchInfo.mUserName                         = r.readString();

#region JAPAN_PROJECT_UNKNOWNMASK
                // This trailing int is read for every entry; skipping it would make the next entry
                // start four reads too early.
                kDispatchInfo.mAddCorpsBattleTicket = r.readInt();
#endregion
                response.mListSearchResult.Add(kDispatchInfo);
            }

            return response;
        }
		#endregion



#region 프로토콜_탐색중인유저확인
        /// <summary>
        /// Looks up a user in the bar with a request of the header plus mPCID. The reply is a
        /// single record, not a list.
        /// </summary>
        public Res_SearchMap_FindUserInBar fn_SearchMap_FindUserInBar()
        {
            if (false == IsExistSessionKey()) { return new Res_SearchMap_FindUserInBar() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_SEARCHMAP_FindUserInBar_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);
            request.write((int)mPCID);

            PacketStream response = request_response( ref request, mUserIdx );
            if (null == response)
                return null;

            return Handle_SearchMap_FindUserInBar(response);
        }
        private Res_SearchMap_FindUserInBar Handle_SearchMap_FindUserInBar(PacketStream r)
        {
            Res_SearchMap_FindUserInBar response = new Res_SearchMap_FindUserInBar();
            
            response.mResult                = r.readInt();      checkResponse(response);
            if (response.mResult != 0)
                return response;
            
            // The record is user idx, character id, badge id, short level and nickname, followed
            // by a result type byte and a gold change int.
            response.mUserIdx               = r.readLong();
            response.mUsingCharacterID      = r.readInt();
            response.mBadgeID               = r.readInt();
            response.mLevel                 = r.readShort();
            response.mNickname              = r.readString();
            response.mFindResultType        = r.readByte();
            response.mChangeGold            = r.readInt();

            return response;
        }
        #endregion
        #region 프로토콜_파견가능지도조회
        /// <summary>
        /// Lists the map ids available for dispatch; the reply is an int count followed by that
        /// many int ids.
        /// </summary>
        public Res_SearchMap_GetListEnableMap fn_SearchMap_GetListEnableMap()
        {
            if (false == IsExistSessionKey()) { return new Res_SearchMap_GetListEnableMap() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_SEARCHMAP_GetListEnableMap_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);
            request.write((int)mPCID);

            PacketStream response = request_response( ref request, mUserIdx );
            if (null == response)
                return null;

            return Handle_SearchMap_GetListEnableMap(response);
        }
        private Res_SearchMap_GetListEnableMap Handle_SearchMap_GetListEnableMap(PacketStream r)
        {
            Res_SearchMap_GetListEnableMap response = new Res_SearchMap_GetListEnableMap();
            response.mResult = r.readInt();             checkResponse(response);
            if (response.mResult != 0)
                return response;

            int iMapListI = r.readInt();
            for (int iLoopCnt = 0; iLoopCnt < iMapListI; iLoopCnt++)
            {
                int kTempMapID = r.readInt();
                response.mlistSearchableMap.Add(kTempMapID);
            }

            return response;
        }
        #endregion
        #region 프로토콜_친구중사용불가능리스트
        /// <summary>
        /// Lists friends that cannot be used. Each entry is a long friend idx, a byte status and an
        /// int remaining rest time.
        /// </summary>
        public Res_SearchMap_GetListUnableFriend fn_SearchMap_GetListUnableFriend()
        {
            if (false == IsExistSessionKey()) { return new Res_SearchMap_GetListUnableFriend() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_SEARCHMAP_GetListUnableFriend_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);
            request.write((int)mPCID);

            PacketStream response = request_response( ref request, mUserIdx );
            if (null == response)
                return null;

            return Handle_SearchMap_GetListUnableFriend(response);
        }
        private Res_SearchMap_GetListUnableFriend Handle_SearchMap_GetListUnableFriend(PacketStream r)
        {
            UsingUnableFriend              kTempUnableFriend = null;
            Res_SearchMap_GetListUnableFriend response = new Res_SearchMap_GetListUnableFriend();

            response.mResult = r.readInt();                 checkResponse(response);
            if (response.mResult != 0)
                return response;

            int iFriendListCount = r.readInt();
            for (int iLoopCnt = 0; iLoopCnt < iFriendListCount; iLoopCnt++)
            {
                // A new UsingUnableFriend is created for each entry even though the variable is
                // declared once, so the list items are distinct objects.
                kTempUnableFriend                       = new UsingUnableFriend();
                kTempUnableFriend.mFriendUserIdx        = r.readLong();
                kTempUnableFriend.mStatus               = r.readByte();
                kTempUnableFriend.mRemainRestTime       = r.readInt();
                response.mlistUnableUsingFriend.Add(kTempUnableFriend);
            }

            return response;
        }
#endregion
        #region 프로토콜_탐색가능한유저존재확인
        /// <summary>
        /// Asks whether a searchable user exists in the bar. On success the reply is a single byte
        /// stored in mExist.
        /// </summary>
        public Res_SearchMap_ExistUserInBar fn_SearchMap_ExistUserInBar()
        {
            if (false == IsExistSessionKey()) { return new Res_SearchMap_ExistUserInBar() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_SEARCHMAP_ExistUserInBar_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);
            request.write((int)mPCID);

            PacketStream response = request_response( ref request, mUserIdx );
            if (null == response)
                return null;

            return Handle_SearchMap_ExistUserInBar(response);
        }
        private Res_SearchMap_ExistUserInBar Handle_SearchMap_ExistUserInBar(PacketStream r)
        {
            Res_SearchMap_ExistUserInBar response = new Res_SearchMap_ExistUserInBar();

            response.mResult                = r.readInt();      checkResponse(response);
            if (response.mResult != 0)
                return response;

            response.mExist                 = (byte)r.readByte();
            return response;
        }
        #endregion


#region JAPAN_PROJECT_UNKNOWNMASK

#region 프로토콜_잠든유저깨우기
        /// <summary>
        /// Wakes the users in param.mWakeupUserList, sent as an int count and one long idx each.
        /// The reply gives the remaining ruby, then a count-prefixed list of user idx values.
        /// </summary>
        public Res_SearchMap_Wakeup_RestUser fn_SearchMap_Wakeup_RestUser(Req_SearchMap_Wakeup_RestUser param)
        {
            if (false == IsExistSessionKey()) { return new Res_SearchMap_Wakeup_RestUser() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_SEARCHMAP_Wakeup_RestUser_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);
            request.write((int)mPCID);
            request.write((int)(param.mWakeupUserList.Count));
            for (int iLoopCnt = 0; iLoopCnt < param.mWakeupUserList.Count; iLoopCnt++)
                request.write((long)(param.mWakeupUserList[iLoopCnt]));

            PacketStream response = request_response( ref request, mUserIdx );
            if (null == response)
                return null;

            return Handle_SearchMap_Wakeup_RestUser(response);
        }
        private Res_SearchMap_Wakeup_RestUser Handle_SearchMap_Wakeup_RestUser(PacketStream r)
        {
            Res_SearchMap_Wakeup_RestUser response = new Res_SearchMap_Wakeup_RestUser();

            response.mResult = r.readInt();             checkResponse(response);
            if (response.mResult != 0)
                return response;

            // mRemainRuby comes before the list count in the reply, so it must be read first.
            response.mRemainRuby = r.readInt();
            int list_count_1 = r.readInt();
            for (int i = 0; i < list_count_1; i++)
            {
                long iWakeUpUserIdx = r.readLong();
                response.mWakeupUserList.Add(iWakeUpUserIdx);
            }
            return response;
        }
#endregion

#endregion
    }
}
