/*
 * Builds and sends the friend-related requests of NetSession and parses their replies into result
 * objects. Each public fn_ method checks for a session key, writes a packet that starts with the
 * packet type, the user index and the session key, appends its own arguments, and passes it to
 * request_response. It then hands the reply to its private Handle_ counterpart. Every Handle_
 * method reads the result code first, passes the partly filled object to checkResponse, and reads
 * the rest of the payload only when that code is zero. Handlers read fields purely by position, so
 * each read order must match what the server writes.
 */
using UnityEngine;
using System;

namespace masquerade_netmodule
{
    public partial class NetSession : MonoBehaviour
    {
        #region 프로토콜_친구요청
        /// <summary>
        /// Asks the server to send a friend request to param.mRequestFriendUserIdx. The reply
        /// carries only a result code, so the return type is a plain ResBase.
        /// </summary>
        public  ResBase  fn_Friend_RequestLink(Req_Friend_RequestLink param)
        {
            // Without a session key no packet is built or sent, and the caller gets an object
            // whose mResult is ERROR.INVALID_SESSION. This case is told apart from the null that
            // is returned further down when no reply comes back.
            if (false == IsExistSessionKey()) { return new ResBase() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            // MakePacket must come first. The user index, session key and target index are
            // appended after the packet type in exactly this order, which is the same header that
            // every request in this class starts with.
            request.MakePacket((int)EN_PACKET_TYPE.CP_FRIEND_LINK_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);
            request.write((long)(param.mRequestFriendUserIdx));

            // The request is passed by ref along with mUserIdx. When request_response yields null,
            // this method returns null rather than an error object, so callers must check for null
            // before reading mResult.
            PacketStream response = request_response( ref request, mUserIdx );
            if (null == response)
                return null;

            return Handle_Friend_RequestLink(response);
        }
        /// <summary>
        /// Reads just the result code and runs checkResponse on it; no other field is parsed for
        /// this reply.
        /// </summary>
        private ResBase Handle_Friend_RequestLink(PacketStream r)
        {
            ResBase  response	            = new ResBase();

            // The result code is the first value read from every reply here, and checkResponse
            // sees the object before any payload field is filled.
            response.mResult			                = r.readInt();				    checkResponse(response);

            return response;
        }
        #endregion

        #region 프로토콜_친구요청수락
        /// <summary>
        /// Accepts a pending friend request from param.mAcceptFriendUserIdx. On success the reply
        /// echoes an index that is stored in mAcceptFriendIdx.
        /// </summary>
        public  Res_Friend_AcceptLink   fn_Friend_AcceptLink(Req_Friend_AcceptLink param)
        {
            if (false == IsExistSessionKey()) { return new Res_Friend_AcceptLink() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_FRIEND_LINK_ACCEPT_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);
            request.write((long)(param.mAcceptFriendUserIdx));

            PacketStream response = request_response( ref request, mUserIdx );
            if (null == response)
                return null;

            return Handle_Friend_AcceptLink(response);
        }
        private Res_Friend_AcceptLink Handle_Friend_AcceptLink(PacketStream r)
        {
            Res_Friend_AcceptLink response	            = new Res_Friend_AcceptLink();

            response.mResult			                = r.readInt();				    checkResponse(response);

            // mAcceptFriendIdx is read only when the result is zero; on any other code it keeps
            // its default value.
            if (response.mResult != 0)
                return response;

            response.mAcceptFriendIdx                   = r.readLong();
				
            return response;
        }
        #endregion

        #region 프로토콜_친구요청거절
        /// <summary>
        /// Declines a pending friend request. It uses the same layout as the accept call, with an
        /// index echoed into mDenyFriendIdx on success.
        /// </summary>
        public  Res_Friend_DenyLink     fn_Friend_DenyLink(Req_Friend_DenyLink param)
        {
            if (false == IsExistSessionKey()) { return new Res_Friend_DenyLink() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_FRIEND_LINK_DENY_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);
            request.write((long)(param.mDenyFriendUserIdx));

            PacketStream response = request_response( ref request, mUserIdx );
            if (null == response)
                return null;

            return Handle_Friend_DenyLink(response);
        }
        private Res_Friend_DenyLink Handle_Friend_DenyLink(PacketStream r)
        {
            Res_Friend_DenyLink response	            = new Res_Friend_DenyLink();

            response.mResult			                = r.readInt();				    checkResponse(response);

            if(response.mResult != 0)
                return response;

            response.mDenyFriendIdx                     = r.readLong();
				
            return response;
        }
        #endregion

        #region 프로토콜_친구삭제
        /// <summary>
        /// Removes a friend link for param.mDeleteFriendUserIdx. The reply echoes an index into
        /// mDeleteFriendIdx only when the result is zero.
        /// </summary>
        public  Res_Friend_DeleteLink   fn_Friend_DeleteLink(Req_Friend_DeleteLink param)
        {
            if (false == IsExistSessionKey()) { return new Res_Friend_DeleteLink() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_FRIEND_LINK_DELETE_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);
            request.write((long)(param.mDeleteFriendUserIdx));

            PacketStream response = request_response( ref request, mUserIdx );
            if (null == response)
                return null;

            return Handle_Friend_DeleteLink(response);
        }
        private Res_Friend_DeleteLink Handle_Friend_DeleteLink(PacketStream r)
        {
            Res_Friend_DeleteLink  response	            = new Res_Friend_DeleteLink();

            response.mResult			                = r.readInt();				    checkResponse(response);

            if(response.mResult != 0)
                return response;

            response.mDeleteFriendIdx                   = r.readLong();
				
            return response;
        }
        #endregion

        #region 프로토콜_친구목록리스트
        /// <summary>
        /// Fetches the friend list. The request carries nothing beyond the common header of user
        /// index and session key.
        /// </summary>
        public Res_Friend_GetLinkList   fn_Friend_GetLinkList()
        {
            if (false == IsExistSessionKey()) { return new Res_Friend_GetLinkList() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_FRIEND_LINK_LIST_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);

            PacketStream response = request_response( ref request, mUserIdx );
            if (null == response)
                return null;

            return Handle_Friend_GetLinkList(response);
        }
        /// <summary>
        /// Each list entry is a fixed run of fields: long user index, int character id, short
        /// level, string nickname, int badge id, int connect time, int gift time, then int attack,
        /// armor and HP. This order differs from the recommend, request and search lists, where the
        /// badge id comes before the nickname.
        /// </summary>
        private Res_Friend_GetLinkList Handle_Friend_GetLinkList(PacketStream r)
        {
            Res_Friend_GetLinkList response = new Res_Friend_GetLinkList();

            response.mResult = r.readInt();             checkResponse(response);
            
            if (response.mResult != 0)
                return response;

            // The count prefix drives the loop, and a count of zero or less leaves the list empty.
            // Entries are added to mListUserInfo without creating it here, so a new
            // Res_Friend_GetLinkList must already hold a list.
            int iListCnt = r.readInt();
            for (int kItr = 0; kItr < iListCnt; kItr++)
            {
                UserInfo kPacketUnitInfo = new UserInfo();

                kPacketUnitInfo.mUserIdx = r.readLong();
                kPacketUnitInfo.mUsingCharacterID = r.readInt();
                // Level is read with readShort, not readInt; changing the width would shift every
                // later field of the entry.
                kPacketUnitInfo.mLevel = r.readShort();
                kPacketUnitInfo.mNickname = r.readString();
                kPacketUnitInfo.mBadgeID = r.readInt();
                // mMetaData is not read from the stream for this list and is set to 0; only the
                // search reply reads it.
                kPacketUnitInfo.mMetaData = 0;
                kPacketUnitInfo.mPassConnectTime = r.readInt();
                // mPassGiftTime is read only in this list's entries; the recommend, request and
                // search lists skip it.
                kPacketUnitInfo.mPassGiftTime = r.readInt();
                kPacketUnitInfo.mAttack = r.readInt();
                kPacketUnitInfo.mArmor = r.readInt();
                kPacketUnitInfo.mHP = r.readInt();
                
                response.mListUserInfo.Add(kPacketUnitInfo);
            }

            return response;
        }
        #endregion

        #region 프로토콜_친구FP선물
        /// <summary>
        /// Sends a friend-point gift to each user index in param.mGiveGiftUserList. It gets back a
        /// list of gifted user indexes and the remaining FP value.
        /// </summary>
        public  Res_Friend_GiveGift fn_Friend_GiveGift(Req_Friend_GiveGift param)
        {
            if (false == IsExistSessionKey()) { return new Res_Friend_GiveGift() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_FRIEND_GIVE_GIFT_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);
            // The list is sent as an int count followed by one long per entry. For example, [101,
            // 202] is written as 2, 101, 202, and an empty list sends only the count 0.
            request.write((int)(param.mGiveGiftUserList.Count));
            for (int kItr = 0; kItr < param.mGiveGiftUserList.Count; kItr++)
                request.write((long)(param.mGiveGiftUserList[kItr]));

            PacketStream response = request_response( ref request, mUserIdx );
            if (null == response)
                return null;

            return Handle_Friend_GiveGift(response);
        }
        private Res_Friend_GiveGift Handle_Friend_GiveGift(PacketStream r)
        {
            Res_Friend_GiveGift response	            = new Res_Friend_GiveGift();

            response.mResult			                = r.readInt();				    checkResponse(response);

            if (response.mResult != 0)
                return response;

            // The returned list has its own count, read here, rather than reusing the sent count.
            // mRemainFP follows the last entry, so the loop must consume every index before it is
            // read.
            int iGiveListSize = r.readInt();
            for (int kItr = 0; kItr < iGiveListSize; kItr++)
                response.mGiftUserList.Add(r.readLong());

            response.mRemainFP                          = r.readInt();

            return response;
        }
        #endregion

        #region 프로토콜_친구추천리스트
        /// <summary>
        /// Fetches recommended users. Unlike the friend list and request list calls, this request
        /// also carries mPCID after the session key.
        /// </summary>
        public Res_Friend_GetRecommandList  fn_Friend_GetRecommandList()
        {
            if (false == IsExistSessionKey()) { return new Res_Friend_GetRecommandList() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_FRIEND_RECOMMEND_LIST_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);
            request.write((int)mPCID);

            PacketStream response = request_response( ref request, mUserIdx );
            if (null == response)
                return null;

            return Handle_Friend_GetRecommandList(response);
        }
        /// <summary>
        /// Entries here have no gift time and put the badge id before the nickname; mMetaData is
        /// fixed at 0 as in the friend list.
        /// </summary>
        private Res_Friend_GetRecommandList Handle_Friend_GetRecommandList(PacketStream r)
        {
            Res_Friend_GetRecommandList response = new Res_Friend_GetRecommandList();

            response.mResult = r.readInt();             checkResponse(response);
            
            if (response.mResult != 0)
                return response;

            int iListCnt = r.readInt();
            for (int kItr = 0; kItr < iListCnt; kItr++)
            {
                UserInfo kPacketUnitInfo = new UserInfo();

                kPacketUnitInfo.mUserIdx = r.readLong();
                kPacketUnitInfo.mUsingCharacterID = r.readInt();
                kPacketUnitInfo.mLevel = r.readShort();
                kPacketUnitInfo.mBadgeID = r.readInt();
                kPacketUnitInfo.mNickname = r.readString();
                kPacketUnitInfo.mMetaData = 0;
                kPacketUnitInfo.mPassConnectTime = r.readInt();
                kPacketUnitInfo.mAttack = r.readInt();
                kPacketUnitInfo.mArmor = r.readInt();
                kPacketUnitInfo.mHP = r.readInt();
                
                response.mListUserInfo.Add(kPacketUnitInfo);
            }

            return response;
        }
        #endregion

        #region 프로토콜_친구요청리스트
        /// <summary>
        /// Fetches the friend request list with a header-only request.
        /// </summary>
        public Res_Friend_GetRequestLinkList fn_Friend_GetRequestLinkList()
        {
            if (false == IsExistSessionKey()) { return new Res_Friend_GetRequestLinkList() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_FRIEND_REQUEST_LINK_LIST_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);

            PacketStream response = request_response( ref request, mUserIdx );
            if (null == response)
                return null;

            return Handle_Friend_GetRequestLinkList(response);
        }
        /// <summary>
        /// Uses the same entry layout as the recommend list, but mMetaData is not assigned at all
        /// and keeps whatever value a new UserInfo starts with.
        /// </summary>
        private Res_Friend_GetRequestLinkList Handle_Friend_GetRequestLinkList(PacketStream r)
        {
            Res_Friend_GetRequestLinkList   response         = new Res_Friend_GetRequestLinkList();

            response.mResult                                = r.readInt();              checkResponse(response);
            
            if (response.mResult != 0)
                return response;

            int iListCnt = r.readInt();
            for (int kItr = 0; kItr < iListCnt; kItr++)
            {
                UserInfo kPacketUnitInfo = new UserInfo();

                kPacketUnitInfo.mUserIdx                    = r.readLong();
                kPacketUnitInfo.mUsingCharacterID           = r.readInt();
                kPacketUnitInfo.mLevel                      = r.readShort();
                kPacketUnitInfo.mBadgeID                    = r.readInt();
                kPacketUnitInfo.mNickname                   = r.readString();
                kPacketUnitInfo.mPassConnectTime            = r.readInt();
                kPacketUnitInfo.mAttack                     = r.readInt();
                kPacketUnitInfo.mArmor                      = r.readInt();
                kPacketUnitInfo.mHP                         = r.readInt();

                response.mListUserInfo.Add(kPacketUnitInfo);
            }

            return response;
        }
        #endregion

        #region 프로토콜_친구검색
        /// <summary>
        /// Searches users by name; param.mSearchName is written as a string right after the header.
        /// </summary>
        public Res_Friend_SearchUser fn_Friend_SearchUser(Req_Friend_SearchUser param)
        {
            if (false == IsExistSessionKey()) { return new Res_Friend_SearchUser() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_FRIEND_SEARCH_USER_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);
            request.write((string)param.mSearchName);

            PacketStream response = request_response( ref request, mUserIdx );
            if (null == response)
                return null;

            return Handle_Friend_SearchUser(response);
        }
        /// <summary>
        /// Search entries carry one more int than the recommend list: mMetaData is read from the
        /// stream between the nickname and the connect time.
        /// </summary>
        private Res_Friend_SearchUser Handle_Friend_SearchUser(PacketStream r)
        {
            Res_Friend_SearchUser response             = new Res_Friend_SearchUser();

            response.mResult                            = r.readInt();      checkResponse(response);
            
            if (response.mResult != 0)
                return response;

            int iListCnt = r.readInt();
            for (int kItr = 0; kItr < iListCnt; kItr++)
            {
                UserInfo kPacketUnitInfo = new UserInfo();

                kPacketUnitInfo.mUserIdx                    = r.readLong();
                kPacketUnitInfo.mUsingCharacterID           = r.readInt();
                kPacketUnitInfo.mLevel                      = r.readShort();
                kPacketUnitInfo.mBadgeID                    = r.readInt();
                kPacketUnitInfo.mNickname                   = r.readString();
                // This is the only user-list reader that takes mMetaData from the stream; dropping
                // this read would misalign every later field.
                kPacketUnitInfo.mMetaData                   = r.readInt();
                kPacketUnitInfo.mPassConnectTime            = r.readInt();
                kPacketUnitInfo.mAttack                     = r.readInt();
                kPacketUnitInfo.mArmor                      = r.readInt();
                kPacketUnitInfo.mHP                         = r.readInt();

                response.mListUserInfo.Add(kPacketUnitInfo);
            }

            return response;
        }
        #endregion
        
        #region 프로토콜_친구공지정보
        /// <summary>
        /// Requests a single friend notification count with a header-only request.
        /// </summary>
        public Res_Friend_GetNotifyInfo  fn_Friend_GetNotifyInfo()
        {
            if (false == IsExistSessionKey()) { return new Res_Friend_GetNotifyInfo() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_FRIEND_NOTIFY_INFO_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);

            PacketStream response = request_response( ref request, mUserIdx );
            if (null == response)
                return null;

            return Handle_Friend_GetNotifyInfo(response);
        }
        private Res_Friend_GetNotifyInfo Handle_Friend_GetNotifyInfo(PacketStream r)
        {
            Res_Friend_GetNotifyInfo response   = new Res_Friend_GetNotifyInfo();

            response.mResult                    = r.readInt();              checkResponse(response);

            if (response.mResult != 0)
                return response;

            // The count is read only on success; on any other result mFriendNodifyCount stays at
            // its default.
            response.mFriendNodifyCount         = r.readInt();

            return response;
        }
        #endregion
    }
}
