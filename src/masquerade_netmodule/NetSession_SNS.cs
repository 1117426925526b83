/*
 * Sends the invite and social-login requests of NetSession and parses their replies. As in the
 * other protocol groups, each public method returns an INVALID_SESSION result when there is no
 * session key. It builds a packet of type, user index and session key plus its own fields, and
 * returns null when request_response yields null. Every call here passes true and false as two
 * extra arguments to request_response, which the two-argument calls in the other groups do not.
 * Handlers read the result code first and stop on any nonzero value.
 */
using UnityEngine;
using System;

namespace masquerade_netmodule
{
    public partial class NetSession : MonoBehaviour
    {
        #region 프로토콜_Hive_초대자리스트요청
        /// <summary>
        /// Fetches the invite count and the invited user list with a request that carries only the
        /// header.
        /// </summary>
        public Res_SNS_Hive_GetInvitedUserList  fn_SNS_Hive_GetInvitedUserList(Req_SNS_Hive_GetInvitedUserList param)
        {
            if (false == IsExistSessionKey()) { return new Res_SNS_Hive_GetInvitedUserList() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_SNS_HIVE_GET_INVITED_USER_LIST_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);

            PacketStream response = request_response( ref request, mUserIdx, true, false );
            if (null == response)
                return null;

            return Handle_SNS_Hive_GetInvitedUserList(response);
        }
        private Res_SNS_Hive_GetInvitedUserList Handle_SNS_Hive_GetInvitedUserList(PacketStream r)
        {
            string                              kInvitedUser    = null;
            Res_SNS_Hive_GetInvitedUserList     response        = new Res_SNS_Hive_GetInvitedUserList();
            // The cast to ResBase only changes the static type passed to checkResponse; the same
            // object is filled and returned below.
            response.mResult                                    = r.readInt();              checkResponse((ResBase)response);

            if (response.mResult != 0)
                return response;

            // Two ints come before the names: first the invite count, then the number of name
            // strings that follow.
            response.mInviteUserCount                           = r.readInt();              // 초대횟수
            int iVisitorListCount                               = r.readInt();              // 리스트사이즈
            // kInvitedUser is reused across iterations, but each readString result is added before
            // the next one overwrites it, so every name ends up in mListInvitedUser.
            for (int iLoopCnt = 0; iLoopCnt < iVisitorListCount; iLoopCnt++)
            {
                kInvitedUser                                    = r.readString();
                response.mListInvitedUser.Add(kInvitedUser);
            }

            return response;
        }
        #endregion

        #region 프로토콜_Facebook초대하기(MFS)
        /// <summary>
        /// Sends invitations as param.mType, then the invitor count, then a VID string and a UID
        /// string per invitor. For example, two invitors go out as 2 followed by VID, UID, VID,
        /// UID.
        /// </summary>
        public Res_SNS_InviteUser   fn_SNS_InviteUser(Req_SNS_InviteUser param)
        {
            if (false == IsExistSessionKey()) { return new Res_SNS_InviteUser() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_SNS_INVITE_USER_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);
            request.write((int)param.mType);
            request.write((int)param.mListInvitor.Count);
            for (int iLoopCnt = 0; iLoopCnt < param.mListInvitor.Count; iLoopCnt++)
            {
                request.write((string)param.mListInvitor[iLoopCnt].mVID);
                request.write((string)param.mListInvitor[iLoopCnt].mUID);
            }
            PacketStream response = request_response( ref request, mUserIdx, true, false );
            if (null == response)
                return null;

            return Handle_SNS_InviteUser(response);
        }
        private Res_SNS_InviteUser Handle_SNS_InviteUser(PacketStream r)
        {
            Res_SNS_InviteUser response = new Res_SNS_InviteUser();
            response.mResult = r.readInt();             checkResponse(response);

            if (response.mResult != 0)
                return response;

            // On success the reply carries only the invite count, stored in mInviteUserCount.
            response.mInviteUserCount = r.readInt();

            return response;
        }
        #endregion

        #region 프로토콜_Facebook초대자리스트요청
        /// <summary>
        /// Uses a header-only request. On success the reply holds an int invite count followed by a
        /// string ID, read in that order.
        /// </summary>
        public Res_SNS_Facebook_GetInviteInfo    fn_SNS_Facebook_GetInviteInfo( Req_SNS_Facebook_GetInviteInfo param )
        {
            if (false == IsExistSessionKey()) { return new Res_SNS_Facebook_GetInviteInfo() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_SNS_FACEBOOK_GET_INVITE_INFO_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);

            PacketStream response = request_response( ref request, mUserIdx, true, false );
            if (null == response)
                return null;

            return Handle_SNS_Facebook_GetInviteInfo(response);
        }
        private Res_SNS_Facebook_GetInviteInfo Handle_SNS_Facebook_GetInviteInfo(PacketStream r)
        {
            Res_SNS_Facebook_GetInviteInfo  response    = new Res_SNS_Facebook_GetInviteInfo();
            response.mResult                            = r.readInt();      checkResponse((ResBase)response);

            if (response.mResult != 0)
                return response;

            response.mInviteCount                       = r.readInt();
            response.mFacebookID                        = r.readString();
            return response;
        }
        #endregion

        #region 프로토콜_페이스북로그인
        /// <summary>
        /// Sends param.mFacebookID after the header. The reply is only the result code, so both
        /// return paths in the handler give back the same object.
        /// </summary>
        public Res_SNS_Facebook_Login   fn_SNS_Facebook_Login( Req_SNS_Facebook_Login param )
        {
            if (false == IsExistSessionKey()) { return new Res_SNS_Facebook_Login() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_SNS_FACEBOOK_LOGIN_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);
            request.write((string)param.mFacebookID);

            PacketStream response = request_response( ref request, mUserIdx, true, false );
            if (null == response)
                return null;

            return Handle_SNS_Facebook_Login(response);
        }
        private Res_SNS_Facebook_Login Handle_SNS_Facebook_Login(PacketStream r)
        {
            Res_SNS_Facebook_Login response = new Res_SNS_Facebook_Login();
            response.mResult        = r.readInt();      checkResponse((ResBase)response);

            if (response.mResult != 0)
                return response;

            return response;
        }
        #endregion

        #region 프로토콜_페이스북초대자리워드요청
        /// <summary>
        /// Sends param.mInviterFacebookID after the header. As with the login call, nothing beyond
        /// the result code is parsed.
        /// </summary>
        public Res_SNS_Facebook_NotifyInviter    fn_SNS_Facebook_NotifyInviter(Req_SNS_Facebook_NotifyInviter param)
        {
            if (false == IsExistSessionKey()) { return new Res_SNS_Facebook_NotifyInviter() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_SNS_FACEBOOK_NOTIFY_INVITER_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);
            request.write((string)param.mInviterFacebookID);
            
            PacketStream response = request_response( ref request, mUserIdx, true, false );
            if (null == response)
                return null;

            return Handle_SNS_Facebook_NotifyInviter(response);
        }
        private Res_SNS_Facebook_NotifyInviter Handle_SNS_Facebook_NotifyInviter(PacketStream r)
        {
            Res_SNS_Facebook_NotifyInviter response = new Res_SNS_Facebook_NotifyInviter();
            response.mResult        = r.readInt();              checkResponse((ResBase)response);

            if (response.mResult != 0)
                return response;
				
            return response;
        }
        #endregion
    }
}
