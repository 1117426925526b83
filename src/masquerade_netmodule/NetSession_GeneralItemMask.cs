/*
 * Sends the general, mask, item and skill requests of the game client to the server and decodes
 * each reply into a result object. Each public fn_ method builds a PacketStream: MakePacket first,
 * then fields written in a fixed order. It sends the packet through request_response and passes
 * any reply packet to a private Handle_ method of the same name. Each Handle_ method reads the
 * leading result code, calls checkResponse, and reads the payload only for the result codes it
 * accepts. The three coroutine variants instead wait on request_response_async and take the reply
 * from the shared mReceivePacket_Async field. Two of them copy the decoded values into the member
 * objects mGeneralXigncodeGetSeed and mGeneralXigncodeCheckCookie.
 */
using System;
using System.Collections;
using UnityEngine;


namespace masquerade_netmodule
{
    public partial class NetSession : MonoBehaviour {

        /// <summary>
        /// Sends a badge ID change after the session-key check. Without a session key it returns a
        /// locally built INVALID_SESSION result and sends nothing. It returns null when
        /// request_response yields no reply packet, so callers must test for null before reading
        /// mResult.
        /// </summary>
        public ResBase fn_General_SetBadgeID(Req_General_SetBadgeID param)
        {
            if (IsExistSessionKey() == false)
            {
                ResBase res = new ResBase();
                res.mResult = ERROR.INVALID_SESSION;
                return res;
            }

            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_GENERAL_SET_BADGEID);
            // The payload carries no field tags, so the write order and the type of each written
            // value define the layout. Here that is user index, session key, PCID, then badge ID.
            // Inserting or reordering a write shifts every field after it.
            ps.write(mUserIdx);
            ps.write(mSessionKey);
            ps.write(mPCID);
            ps.write(param.mBadgeID);

            // This is the session-bound form of request_response, which is given mUserIdx. The
            // calls that need no logged-in user pass 0 and two extra flags instead.
            PacketStream rs = request_response(ref ps, mUserIdx);

            if (rs == null)
            {
                return null;
            }

            return Handle_General_SetBadgeID(rs);
        }


        /// <summary>
        /// The reply to a badge change holds only the int result code. checkResponse runs on every
        /// code, including failures, before the object is returned.
        /// </summary>
        private ResBase Handle_General_SetBadgeID(PacketStream r)
        {
            ResBase ret = new ResBase();
            ret.mResult = r.readInt();
            checkResponse(ret);

            return ret;
        }

        /// <summary>
        /// XignCode 동기 처리 타입
        /// </summary>
        public Res_General_XigncodeGetSeed fn_General_XigncodeGetSeed_Check()
        {
            // This synchronous seed request does no session-key check. It writes mUserIdx and
            // mSessionKey as they currently stand and uses the 0-index form of request_response.
            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_GENERAL_XIGNCODEGETSEED);
            ps.write(mUserIdx);
            ps.write(mSessionKey);

            PacketStream rs = request_response(ref ps, 0, true, false);
            if (rs == null)
            {
                return null;
            }

            return Handle_General_XigncodeGetSeed(rs);
        }

        /// <summary>
        /// Coroutine form of the seed request, meant to run under StartCoroutine. It reports
        /// through mGeneralXigncodeGetSeed rather than a return value. mResult is preset to
        /// XIGNCODEGETSEED_ERROR, so every early exit (no network, no reply packet) leaves that
        /// error code in place. Only a decoded reply overwrites it.
        /// </summary>
        public IEnumerator fn_General_XigncodeGetSeed()
        {
            mGeneralXigncodeGetSeed.mResult = ERROR.XIGNCODEGETSEED_ERROR;
            // Yields one frame before the network check, so the preset error code is visible to
            // observers for at least a frame even when the network is up.
            yield return null;

            if (!isNetwork()) yield break;

            PacketStream sp = new PacketStream();

            // request
            sp.MakePacket(PACKET.REQ_GENERAL_XIGNCODEGETSEED);
            sp.write(mUserIdx);
            sp.write(mSessionKey);

            // The nested coroutine delivers its reply through the shared mReceivePacket_Async
            // field, not a return value. The field is read only after this yield completes.
            // Another async request finishing in between would replace it.
            yield return StartCoroutine(request_response_async(sp, mNetInfo_General_XigncodeGetSeed_Coroutine));

            // A null packet means no reply arrived, and mResult keeps the preset error code.
            if (mReceivePacket_Async == null) yield break;

            // On a positive result code the handler skips the seed string. The copied mSeed is
            // then just the initial value of the freshly created result object.
            Res_General_XigncodeGetSeed ret = Handle_General_XigncodeGetSeed(mReceivePacket_Async);
            if (ret != null) {
                mGeneralXigncodeGetSeed.mResult = ret.mResult;
                mGeneralXigncodeGetSeed.mSeed = ret.mSeed;
            }
        }


        /// <summary>
        /// General_XigncodeGetSeed
        /// </summary>
        private Res_General_XigncodeGetSeed Handle_General_XigncodeGetSeed(PacketStream r)
        {
            // Reads the result code, then the seed string only when the code is zero or negative.
            // Any positive code returns early. Exceptions from the reads are caught, so a short
            // packet still returns ret holding whatever was read. For example, if readInt succeeds
            // and readString throws, mResult holds the server code and mSeed stays unset.
            Res_General_XigncodeGetSeed ret = new Res_General_XigncodeGetSeed();

            try {
                ret.mResult = r.readInt();
                checkResponse(ret);
                if (ret.mResult > 0) {
                    return ret;
                }

                ret.mSeed = r.readString();
            }
            catch(Exception ex) {
                string sMsg = ex.Message;                
            }

            return ret;
        }

        /// <summary>
        /// Synchronous cookie check with no session-key test. The payload is user index, session
        /// key, then the cookie from the request. It uses the 0-index form of request_response.
        /// </summary>
        public ResBase fn_General_XigncodeCheckCookie_Check(Req_General_XigncodeCheckCookie param)
        {
            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_GENERAL_XIGNCODECHECKCOOKIE);
            ps.write(mUserIdx);
            ps.write(mSessionKey);
            ps.write(param.mCookie);

            PacketStream rs = request_response(ref ps, 0, true, false);
            if (rs == null)
            {
                return null;
            }

            return Handle_General_XigncodeCheckCookie(rs);
        }

        /// <summary>
        /// Coroutine form of the cookie check. Unlike the seed coroutine, it does not preset
        /// mGeneralXigncodeCheckCookie.mResult. With no network or no reply, that field keeps
        /// whatever value it held before this run.
        /// </summary>
        public IEnumerator fn_General_XigncodeCheckCookie(Req_General_XigncodeCheckCookie param)
        {
            yield return null;

            if (!isNetwork()) yield break;

            PacketStream sp = new PacketStream();

            // request
            sp.MakePacket(PACKET.REQ_GENERAL_XIGNCODECHECKCOOKIE);
            sp.write(mUserIdx);
            sp.write(mSessionKey);
            sp.write(param.mCookie);

            // The nested coroutine must finish before mReceivePacket_Async holds this request's
            // reply, so the read follows the yield.
            yield return StartCoroutine(request_response_async(sp, mNetInfo_General_XigncodeCheckCookie_Coroutine));

            if (mReceivePacket_Async == null) yield break;

            // Only the result code is copied; the cookie reply carries nothing else that this code
            // reads.
            ResBase ret = Handle_General_XigncodeCheckCookie(mReceivePacket_Async);
            if (ret != null) {
                mGeneralXigncodeCheckCookie.mResult = ret.mResult;
            }

            yield break;
        }


        /// <summary>
        /// General_XigncodeCheckCookie
        /// </summary>
        private ResBase Handle_General_XigncodeCheckCookie(PacketStream r)
        {
            // Decodes the cookie reply's single result code. A failed read is caught, and mResult
            // keeps the default value a new ResBase starts with.
            ResBase ret = new ResBase();

            try {
                ret.mResult = r.readInt();
                checkResponse(ret);
            }
            catch (Exception ex) {
                string sMsg = ex.Message;
            }

            return ret;
        }


        /// <summary>
        /// Requests the app version with an empty payload, only the packet ID. It needs no session
        /// and uses the 0-index form of request_response.
        /// </summary>
        public Res_General_GetAppVersion fn_General_GetAppVersion()
        {
            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_GENERAL_GET_APP_VERSION);

            PacketStream rs = request_response(ref ps, 0, true, false);

            if (rs == null)
            {
                return null;
            }

            return Handle_General_GetAppVersion(rs);
        }


        private Res_General_GetAppVersion Handle_General_GetAppVersion(PacketStream r)
        {
            Res_General_GetAppVersion ret = new Res_General_GetAppVersion();
            ret.mResult = r.readInt();
            checkResponse(ret);

            // The version string follows the result code only on SUCCESS. Any other code returns
            // with mAppVersion unset.
            if (ret.mResult == ERROR.SUCCESS) { 
                ret.mAppVersion = r.readString();
            }
            return ret;
        }


        /// <summary>
        /// Requires a session key locally, yet the payload carries only the language value, with no
        /// user index or session key. The session-bound request_response call still receives
        /// mUserIdx.
        /// </summary>
        public Res_General_GetStringTable fn_General_GetStringTable(Req_General_GetStringTable param)
        {
            if (IsExistSessionKey() == false)
            {
                Res_General_GetStringTable ret_err = new Res_General_GetStringTable();
                ret_err.mResult = ERROR.INVALID_SESSION;
                return ret_err;
            }

            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_GENERAL_GET_STRINGTABLE);
            ps.write(param.mLanguage);

            PacketStream rs = request_response(ref ps, mUserIdx);

            if (rs == null)
            {
                return null;
            }

            return Handle_General_GetStringTable(rs);
        }


        private Res_General_GetStringTable Handle_General_GetStringTable(PacketStream r)
        {
            Res_General_GetStringTable ret = new Res_General_GetStringTable();

            StringTableData raw_data = null;

            ret.mResult = r.readInt();
            checkResponse(ret);

            if (ret.mResult != ERROR.SUCCESS)
                return ret;

            // The list is count-prefixed: an int count, then that many (int index, string message)
            // pairs appended in wire order. A count of 0 leaves mlistString untouched. Each loop
            // pass creates a new StartTableData object, so entries never share an instance.
            int list_count = r.readInt();
            for (int i = 0; i < list_count; i++)
            {
                raw_data = new StringTableData();

                raw_data.mIndex = r.readInt();
                raw_data.mMessage = r.readString();

                ret.mlistString.Add(raw_data);
            }

            return ret;
        }

        /// <summary>
        /// UserIngamePing
        /// </summary>
        public void fn_General_UserIngamePing_Sync()
        {
            // Without a session key this returns silently and sends nothing. The reply from
            // request_response is discarded, so neither a missing reply nor an error code reaches
            // the caller.
            if (IsExistSessionKey() == false)
                return;

            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_GENERAL_USERINGAMEPING);
            ps.write(mUserIdx);
            ps.write(mSessionKey);

            request_response(ref ps, 0, true, false);
        }

        /// <summary>
        /// Coroutine ping that needs both a network and a session key, checked after a one-frame
        /// yield. It passes an extra true to request_response_async that the other coroutines here
        /// omit. No member field is written from the reply. Its only effect is whatever
        /// checkResponse does inside Handle_General_UserIngamePing.
        /// </summary>
        public IEnumerator fn_General_UserIngamePing()
        {
            yield return null;

            if (!isNetwork()) yield break;
            if (!IsExistSessionKey()) yield break;

            PacketStream sp = new PacketStream();

            // request
            sp.MakePacket(PACKET.REQ_GENERAL_USERINGAMEPING);
            sp.write(mUserIdx);
            sp.write(mSessionKey);

            yield return StartCoroutine(request_response_async(sp, mNetInfo_General_UserIngamePing, true));

            if (mReceivePacket_Async == null) yield break;

            // Decoding is done for checkResponse; the returned object is not stored.
            ResBase ret = Handle_General_UserIngamePing(mReceivePacket_Async);

            yield break;
        }


        /// <summary>
        /// General_UserIngamePing
        /// </summary>
        private ResBase Handle_General_UserIngamePing(PacketStream r)
        {
            // Same pattern as the cookie handler: reads only the result code and swallows read
            // exceptions, leaving ResBase's default code on a short packet.
            ResBase ret = new ResBase();

            try {
                ret.mResult = r.readInt();
                checkResponse(ret);
            }
            catch (Exception ex) {
                string sMsg = ex.Message;
            }

            return ret;
        }


        /// <summary>
        /// Sends the five push flags in the order PushAll, Notice, Search, CorpsBattle, NightPush.
        /// This order matches the byte order that Handle_General_GetPushSetting reads back.
        /// </summary>
        public Res_General_SetPushSetting fn_General_SetPushSetting(Req_General_SetPushSetting param)
        {
            if (IsExistSessionKey() == false)
            {
                Res_General_SetPushSetting ret_err = new Res_General_SetPushSetting();
                ret_err.mResult = ERROR.INVALID_SESSION;
                return ret_err;
            }

            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_GENERAL_SETPUSHSETTING);
            ps.write(mUserIdx);
            ps.write(mSessionKey);
            ps.write(param.mPushAll);
            ps.write(param.mNotice);
            ps.write(param.mSearch);
            ps.write(param.mCorpsBattle);
            ps.write(param.mNightPush);
            PacketStream rs = request_response(ref ps, mUserIdx);

            if (rs == null)
            {
                return null;
            }

            return Handle_General_SetPushSetting(rs);
        }


        /// <summary>
        /// The reply to a push-setting change is only a result code. The new values are not echoed
        /// back.
        /// </summary>
        private Res_General_SetPushSetting Handle_General_SetPushSetting(PacketStream r)
        {
            Res_General_SetPushSetting ret = new Res_General_SetPushSetting();
            ret.mResult = r.readInt();
            checkResponse(ret);

            return ret;
        }


        /// <summary>
        /// Fetches the push flags for the current user. The request object is accepted but none of
        /// its fields are written.
        /// </summary>
        public Res_General_GetPushSetting fn_General_GetPushSetting(Req_General_GetPushSetting param)
        {
            if (IsExistSessionKey() == false)
            {
                Res_General_GetPushSetting ret_err = new Res_General_GetPushSetting();
                ret_err.mResult = ERROR.INVALID_SESSION;
                return ret_err;
            }

            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_GENERAL_GETPUSHSETTING);
            ps.write(mUserIdx);
            ps.write(mSessionKey);

            PacketStream rs = request_response(ref ps, mUserIdx);

            if (rs == null)
            {
                return null;
            }

            return Handle_General_GetPushSetting(rs);
        }


        private Res_General_GetPushSetting Handle_General_GetPushSetting(PacketStream r)
        {
            Res_General_GetPushSetting ret = new Res_General_GetPushSetting();

            ret.mResult = r.readInt();
            checkResponse(ret);

            if (ret.mResult != ERROR.SUCCESS)
            {
                return ret;
            }

            // Five single bytes in the same order used by fn_General_SetPushSetting. They are read
            // only after a SUCCESS code.
            ret.mPushAll = r.readByte();
            ret.mNotice = r.readByte();
            ret.mSearch = r.readByte();
            ret.mCorpsBattle = r.readByte();
            ret.mNightPush = r.readByte();

            return ret;
        }


        /// <summary>
        /// Asks about one survey by mSurveyID. A SUCCESS reply carries a single byte, mExist.
        /// </summary>
        public Res_General_GetSurveyInfo fn_General_GetSurveyInfo(Req_General_GetSurveyInfo param)
        {
            if (IsExistSessionKey() == false)
            {
                Res_General_GetSurveyInfo ret_err = new Res_General_GetSurveyInfo();
                ret_err.mResult = ERROR.INVALID_SESSION;
                return ret_err;
            }

            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_GENERAL_GETSURVEYINFO);
            ps.write(mUserIdx);
            ps.write(mSessionKey);
            ps.write(param.mSurveyID);

            PacketStream rs = request_response(ref ps, mUserIdx);

            if (rs == null)
            {
                return null;
            }

            return Handle_General_GetSurveyInfo(rs);
        }


        private Res_General_GetSurveyInfo Handle_General_GetSurveyInfo(PacketStream r)
        {
            Res_General_GetSurveyInfo ret = new Res_General_GetSurveyInfo();
            ret.mResult = r.readInt();
            checkResponse(ret);

            if (ret.mResult != ERROR.SUCCESS)
            {
                return ret;
            }

            // mExist is read only on SUCCESS. For any other code it stays at the result object's
            // initial value.
            ret.mExist = r.readByte();

            return ret;
        }


        /// <summary>
        /// Submits a survey answer: survey ID followed by mChoiceValue.
        /// </summary>
        public Res_General_SetSurveyInfo fn_General_SetSurveyInfo(Req_General_SetSurveyInfo param)
        {
            if (IsExistSessionKey() == false)
            {
                Res_General_SetSurveyInfo ret_err = new Res_General_SetSurveyInfo();
                ret_err.mResult = ERROR.INVALID_SESSION;
                return ret_err;
            }

            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_GENERAL_SETSURVEYINFO);
            ps.write(mUserIdx);
            ps.write(mSessionKey);
            ps.write(param.mSurveyID);
            ps.write(param.mChoiceValue);

            PacketStream rs = request_response(ref ps, mUserIdx);

            if (rs == null)
            {
                return null;
            }

            return Handle_General_SetSurveyInfo(rs);
        }


        /// <summary>
        /// The survey submit reply is only a result code.
        /// </summary>
        private Res_General_SetSurveyInfo Handle_General_SetSurveyInfo(PacketStream r)
        {
            Res_General_SetSurveyInfo ret = new Res_General_SetSurveyInfo();
            ret.mResult = r.readInt();
            checkResponse(ret);

            return ret;
        }

        /// <summary>
        /// Looks up VID entries with no session check and no user index or session key in the
        /// payload. It writes the list count, then each entry. An empty list sends just a count of
        /// 0.
        /// </summary>
        public Res_General_GetVIDInfoList fn_General_GetVIDInfoList(Req_General_GetVIDInfoList param)
        {
            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_GENERAL_GETVIDINFOLIST);
            ps.write(param.mVIDList.Count);
            for (int i = 0; i < param.mVIDList.Count; i++) {
                ps.write(param.mVIDList[i]);
            }

            PacketStream rs = request_response(ref ps, 0, true, false);

            if (rs == null)
            {
                return null;
            }

            return Handle_General_GetVIDInfoList(rs);
        }


        private Res_General_GetVIDInfoList Handle_General_GetVIDInfoList(PacketStream r)
        {
            VID_INFO raw_data = null;
            Res_General_GetVIDInfoList ret = new Res_General_GetVIDInfoList();

            ret.mResult = r.readInt();
            checkResponse(ret);

            if (ret.mResult != ERROR.SUCCESS)
            {
                return ret;
            }

            // Each record is two strings (VID, user name) followed by two ints (gold, ruby).
            // Records go into mVIDIfnoList in wire order.
            int list_count = r.readInt();
            for (int i = 0; i < list_count; i++) {
                raw_data = new VID_INFO();
                raw_data.mVID = r.readString();
                raw_data.mUserName = r.readString();
                raw_data.mGold = r.readInt();
                raw_data.mRuby = r.readInt();

                ret.mVIDIfnoList.Add(raw_data);
            }

            return ret;
        }

        /// <summary>
        /// City summary request with no local session-key check. It still sends user index, session
        /// key and PCID, and uses the session-bound request_response.
        /// </summary>
        public Res_General_GetCityInfo fn_General_GetCityInfo(Req_General_GetCityInfo param)
        {
            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_GENERAL_GET_CITY_INFO);
            ps.write(mUserIdx);
            ps.write(mSessionKey);
            ps.write(mPCID);
            PacketStream rs = request_response(ref ps, mUserIdx);

            if (rs == null)
            {
                return null;
            }

            return Handle_General_GetCityInfo(rs);
        }


        private Res_General_GetCityInfo Handle_General_GetCityInfo(PacketStream r)
        {
            Res_General_GetCityInfo ret = new Res_General_GetCityInfo();

            ret.mResult = r.readInt();
            checkResponse(ret);

            if (ret.mResult != ERROR.SUCCESS)
                return ret;

            // A long positional sequence of mixed widths (byte, int, long, float). Each read must
            // match the wire type exactly. Reading a byte where an int is sent shifts every later
            // field, including the list counts.
            ret.mCorpsBattleExist = r.readByte();
            ret.mNonReadPostCnt = r.readInt();
            ret.mSearchQuestCnt = r.readInt();
            ret.mExistUserInBar = r.readByte();
            ret.mExistWanderShop = r.readByte();
            ret.mMonthlyRemainTime = r.readInt();
            ret.mAttendanceRemainTime = r.readInt();
            ret.mOpenChestCompleteCnt = r.readByte();
            ret.mMineCount = r.readByte();
            ret.mSearchMapCompleteCount = r.readInt();
            ret.mFriendVersion = r.readLong();
            ret.mMissionRewardCount = r.readInt();
            ret.mAchievementRewardCount = r.readInt();
            ret.mExistEventGacha = r.readByte();
            ret.mSpecialPopupshopID = r.readInt();
            ret.mGrowthPack = r.readByte();
            ret.mMonthlySpecialPack = r.readByte();
            ret.mAndroidStarWatch = r.readByte();
            ret.miOSStarWatch = r.readByte();
            ret.mRewardClearStar = r.readInt();
            ret.mTotalClearStarPoint = r.readInt();

            // First variable-length section, a count followed by int shop IDs. With a count of 2,
            // two ints are consumed here before mSearchMapStatus is read.
            int list_count = r.readInt();
            for (int i = 0; i < list_count; i++) {
                ret.mListShopID.Add(r.readInt());
            }

            ret.mSearchMapStatus = r.readInt();

            // Three fixed world-boss fields sit between the two counted lists, so they are read
            // after the shop list is fully consumed.
            ret.mWorldbossStatus = r.readByte();
            ret.mRemainWorldbossTime = r.readInt();
            ret.mWorldBossID = r.readInt();

            
            // The second counted list reuses list_count. Each buff entry is an int event ID, a
            // float buff value and an int remaining time.
            list_count = r.readInt();
            for (int i = 0; i < list_count; i++)
            {
                BuffEvent_Simple info = new BuffEvent_Simple();
                info.mEventID = r.readInt();
                info.mBuffValue = r.readFloat();
                info.mRemainTime = r.readInt();
                ret.mListBuff.Add(info);
            }

            return ret;
        }


        /// <summary>
        /// Reports a finished file download using only OS type and mDID. It sends no user index or
        /// session key and uses the 0-index form of request_response.
        /// </summary>
        public ResBase fn_General_CompleteFileDownload(Req_General_CompleteFileDownload param)
        {
            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_GENERAL_COMPLETE_FILE_DOWNLOAD);
            ps.write(param.mOSType);
            ps.write(param.mDID);
            PacketStream rs = request_response(ref ps, 0, true, false);

            if (rs == null)
            {
                return null;
            }

            return Handle_General_CompleteFileDownload(rs);
        }


        private ResBase Handle_General_CompleteFileDownload(PacketStream r)
        {
            ResBase ret = new ResBase();
            ret.mResult = r.readInt();
            checkResponse(ret);

            return ret;
        }


        /// <summary>
        /// Sends a star-watch step for an OS type. It does no local session-key check but writes
        /// user index and session key and uses the session-bound request_response. The reply is
        /// only a result code.
        /// </summary>
        public ResBase fn_General_SetStarWatch(Req_General_SetStarWatch param)
        {
            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_GENERAL_SET_STAR_WATCH);
            ps.write(mUserIdx);
            ps.write(mSessionKey);
            ps.write(param.mOSType);
            ps.write(param.mStep);
            PacketStream rs = request_response(ref ps, mUserIdx);

            if (rs == null)
            {
                return null;
            }

            return Handle_General_SetStarWatch(rs);
        }


        private ResBase Handle_General_SetStarWatch(PacketStream r)
        {
            ResBase ret = new ResBase();
            ret.mResult = r.readInt();
            checkResponse(ret);

            return ret;
        }


        /// <summary>
        /// Fetches the mask list for the current PCID. It takes no request object; the payload is
        /// user index, session key and PCID.
        /// </summary>
        public Res_Mask_GetList fn_Mask_GetList()
        {
            if (IsExistSessionKey() == false)
            {
                Res_Mask_GetList ret_err = new Res_Mask_GetList();
                ret_err.mResult = ERROR.INVALID_SESSION;
                return ret_err;
            }

            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_MASK_GET_LIST);
            ps.write(mUserIdx);
            ps.write(mSessionKey);
            ps.write(mPCID);

            PacketStream rs = request_response(ref ps, mUserIdx);

            if (rs == null)
            {
                return null;
            }

            return Handle_Mask_GetList(rs);
        }


        private Res_Mask_GetList Handle_Mask_GetList(PacketStream r)
        {
            int list_count = 0;
            Res_Mask_GetList ret = new Res_Mask_GetList();

            ret.mResult = r.readInt();
            checkResponse(ret);

            if (ret.mResult != ERROR.SUCCESS)
                return ret;

            // The reply list is an int count followed by that many int mask IDs, appended to
            // mMaskList.
            list_count = r.readInt();
            for (int i = 0; i < list_count; i++)
            {
                ret.mMaskList.Add(r.readInt());
            }
            return ret;
        }


        /// <summary>
        /// Selects a mask by mMaskID for the current PCID. The reply holds only a result code.
        /// </summary>
        public ResBase fn_Mask_Use(Req_Mask_Use param)
        {
            if (IsExistSessionKey() == false)
            {
                ResBase res = new ResBase();
                res.mResult = ERROR.INVALID_SESSION;
                return res;
            }

            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_MASK_USE);
            ps.write(mUserIdx);
            ps.write(mSessionKey);
            ps.write(mPCID);
            ps.write(param.mMaskID);

            PacketStream rs = request_response(ref ps, mUserIdx);

            if (rs == null)
            {
                return null;
            }

            return Handle_Mask_Use(rs);
        }


        private ResBase Handle_Mask_Use(PacketStream r)
        {
            ResBase ret = new ResBase();
            ret.mResult = r.readInt();
            checkResponse(ret);

            return ret;
        }


        /// <summary>
        /// Changes a mask's skin: mask ID then skin index, after the usual user index, session key
        /// and PCID.
        /// </summary>
        public ResBase fn_Mask_ChangeSkin(Req_Mask_ChangeSkin param)
        {
            if (IsExistSessionKey() == false)
            {
                ResBase res = new ResBase();
                res.mResult = ERROR.INVALID_SESSION;
                return res;
            }

            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_MASK_CHANGE_SKIN);
            ps.write(mUserIdx);
            ps.write(mSessionKey);
            ps.write(mPCID);
            ps.write(param.mMaskID);
            ps.write(param.mSkinIdx);

            PacketStream rs = request_response(ref ps, mUserIdx);

            if (rs == null)
            {
                return null;
            }

            return Handle_Mask_ChangeSkin(rs);
        }


        private ResBase Handle_Mask_ChangeSkin(PacketStream r)
        {
            ResBase ret = new ResBase();
            ret.mResult = r.readInt();
            checkResponse(ret);

            return ret;
        }


        /// <summary>
        /// Fetches the illustrated-book data using the packet ID REQ_MASK_GET_STAR_GRADE. The
        /// payload has user index and session key but no PCID.
        /// </summary>
        public Res_Mask_GetIllustatedBook fn_Mask_GetIllustratedBook()
        {
            if (IsExistSessionKey() == false)
            {
                Res_Mask_GetIllustatedBook ret_err = new Res_Mask_GetIllustatedBook();
                ret_err.mResult = ERROR.INVALID_SESSION;
                return ret_err;
            }

            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_MASK_GET_STAR_GRADE);
            ps.write(mUserIdx);
            ps.write(mSessionKey);

            PacketStream rs = request_response(ref ps, mUserIdx);

            if (rs == null)
            {
                return null;
            }

            return Handle_Mask_GetIllustratedBook(rs);
        }


        private Res_Mask_GetIllustatedBook Handle_Mask_GetIllustratedBook(PacketStream r)
        {
            MaskIllustInfo raw_data = null;
            Res_Mask_GetIllustatedBook ret = new Res_Mask_GetIllustatedBook();

            ret.mResult = r.readInt();
            checkResponse(ret);

            if (ret.mResult != ERROR.SUCCESS) {
                return ret;
            }

            // Each book entry is an int mask ID followed by a single byte max star grade, two
            // different widths per record.
            int list_count = r.readInt();
            for (int i = 0; i < list_count; i++) {
                raw_data = new MaskIllustInfo();
                raw_data.mMaskID = r.readInt();
                raw_data.mMaxStarGrade = r.readByte();

                ret.mIllustList.Add(raw_data);
            }

            return ret;
        }


        /// <summary>
        /// Upgrades a mask. After the session fields it writes the mask ID, sprite item index, used
        /// sprite item count and gold, in that order.
        /// </summary>
        public Res_Mask_Upgrade fn_Mask_Upgrade(Req_Mask_Upgrade param)
        {
            if (IsExistSessionKey() == false)
            {
                Res_Mask_Upgrade ret_err = new Res_Mask_Upgrade();
                ret_err.mResult = ERROR.INVALID_SESSION;
                return ret_err;
            }

            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_MASK_UPGRADE);
            ps.write(mUserIdx);
            ps.write(mSessionKey);
            ps.write(mPCID);
            ps.write(param.mMaskID);
            ps.write(param.mSpriteItemIdx);
            ps.write(param.mUseSpriteItemCount);
            ps.write(param.mUseGold);

            PacketStream rs = request_response(ref ps, mUserIdx);

            if (rs == null)
            {
                return null;
            }

            return Handle_Mask_Upgrade(rs);
        }


        private Res_Mask_Upgrade Handle_Mask_Upgrade(PacketStream r)
        {
            Res_Mask_Upgrade ret = new Res_Mask_Upgrade();
            ret.mResult = r.readInt();
            checkResponse(ret);

            if (ret.mResult != ERROR.SUCCESS)
            {
                return ret;
            }

            // On SUCCESS the reply gives the old and new mask IDs, the remaining money, the sprite
            // item index as a long, and the remaining sprite count as a short.
            ret.mOldMaskID = r.readInt();
            ret.mNewMaskID = r.readInt();
            ret.mRemainGameMoney = r.readInt();
            ret.mSpriteItemIdx = r.readLong();
            ret.mRemainSpriteItemCount = r.readShort();

            return ret;
        }


        /// <summary>
        /// Requests mask pieces for the current PCID. The request object is accepted but none of
        /// its fields are written.
        /// </summary>
        public Res_Mask_GetMaskPieceList fn_Mask_GetMaskPieceList(Req_Mask_GetMaskPieceList param)
        {
            if (IsExistSessionKey() == false)
            {
                Res_Mask_GetMaskPieceList ret_err = new Res_Mask_GetMaskPieceList();
                ret_err.mResult = ERROR.INVALID_SESSION;
                return ret_err;
            }

            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_MASK_GET_MASK_PIECE_LIST);
            ps.write(mUserIdx);
            ps.write(mSessionKey);
            ps.write(mPCID);

            PacketStream rs = request_response(ref ps, mUserIdx);

            if (rs == null)
            {
                return null;
            }

            return Handle_Mask_GetMaskPieceList(rs);
        }


        private Res_Mask_GetMaskPieceList Handle_Mask_GetMaskPieceList(PacketStream r)
        {
            ItemInfo raw_data = null;
            Res_Mask_GetMaskPieceList ret = new Res_Mask_GetMaskPieceList();

            ret.mResult = r.readInt();
            checkResponse(ret);

            if (ret.mResult != ERROR.SUCCESS)
            {
                return ret;
            }

            // Records use the ItemInfo layout: long index, int ID, short count. They are stored in
            // item_list.
            int list_count = r.readInt();
            for (int i = 0; i < list_count; i++)
            {
                raw_data = new ItemInfo();
                raw_data.mIdx = r.readLong();
                raw_data.mID = r.readInt();
                raw_data.mCnt = r.readShort();

                ret.item_list.Add(raw_data);
            }
            return ret;
        }


        /// <summary>
        /// Sends the caller's mItemVersion with the session fields. The reply starts with the
        /// server's item version before the list.
        /// </summary>
        public Res_Item_GetList fn_Item_GetList(Req_Item_GetList param)
        {
            if (IsExistSessionKey() == false)
            {
                Res_Item_GetList ret_err = new Res_Item_GetList();
                ret_err.mResult = ERROR.INVALID_SESSION;
                return ret_err;
            }

            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_ITEM_GET_LIST);
            ps.write(mUserIdx);
            ps.write(mSessionKey);
            ps.write(mPCID);
            ps.write(param.mItemVersion);
            PacketStream rs = request_response(ref ps, mUserIdx);

            if (rs == null)
            {
                return null;
            }

            return Handle_Item_GetList(rs);
        }


        private Res_Item_GetList Handle_Item_GetList(PacketStream r)
        {
            ItemInfo raw_data = null;
            Res_Item_GetList ret = new Res_Item_GetList();

            ret.mResult = r.readInt();
            checkResponse(ret);

            if (ret.mResult != ERROR.SUCCESS)
                return ret;

            // The item version is read before the count, so it must be consumed even when the list
            // is empty.
            ret.mItemVersion = r.readLong();

            int list_count = r.readInt();
            for (int i = 0; i < list_count; i++)
            {
                raw_data = new ItemInfo();
                raw_data.mIdx = r.readLong();
                raw_data.mID = r.readInt();
                raw_data.mCnt = r.readShort();

                ret.mItemList.Add(raw_data);
            }
            return ret;
        }


        /// <summary>
        /// Jewel inventory request, built like fn_Item_GetList: session fields plus mItemVersion.
        /// </summary>
        public Res_Item_GetList_Jewel fn_Item_GetList_Jewel(Req_Item_GetList_Jewel param)
        {
            if (IsExistSessionKey() == false)
            {
                Res_Item_GetList_Jewel ret_err = new Res_Item_GetList_Jewel();
                ret_err.mResult = ERROR.INVALID_SESSION;
                return ret_err;
            }

            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_ITEM_GET_LIST_JEWEL);
            ps.write(mUserIdx);
            ps.write(mSessionKey);
            ps.write(mPCID);
            ps.write(param.mItemVersion);
            PacketStream rs = request_response(ref ps, mUserIdx);

            if (rs == null)
            {
                return null;
            }

            return Handle_Item_GetList_Jewel(rs);
        }


        private Res_Item_GetList_Jewel Handle_Item_GetList_Jewel(PacketStream r)
        {
            ItemInfo_Jewel raw_data = null;
            Res_Item_GetList_Jewel ret = new Res_Item_GetList_Jewel();

            ret.mResult = r.readInt();
            checkResponse(ret);

            if (ret.mResult != ERROR.SUCCESS)
                return ret;

            ret.mItemVersion = r.readLong();

            int list_count = r.readInt();
            for (int i = 0; i < list_count; i++)
            {
                // Jewel records extend the ItemInfo layout with a short force bonus, a long
                // installed-equipment index and a lock byte. That makes each record long, int,
                // short, short, long, byte.
                raw_data = new ItemInfo_Jewel();
                raw_data.mIdx = r.readLong();
                raw_data.mID = r.readInt();
                raw_data.mCnt = r.readShort();
                raw_data.mForceBonus = r.readShort();
                raw_data.mInstallEquipIdx = r.readLong();
                raw_data.mLock = r.readByte();

                ret.mItemList.Add(raw_data);
            }
            return ret;
        }


        /// <summary>
        /// Reinforces one jewel. It writes the target item index, then a count-prefixed list of
        /// material item indices. An empty material list sends a count of 0.
        /// </summary>
        public Res_Item_Intensify_Jewel fn_Item_Intensify_Jewel(Req_Item_Intensify_Jewel param)
        {
            if (IsExistSessionKey() == false)
            {
                Res_Item_Intensify_Jewel ret_err = new Res_Item_Intensify_Jewel();
                ret_err.mResult = ERROR.INVALID_SESSION;
                return ret_err;
            }

            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_ITEM_INTENSIFY_JEWEL);
            ps.write(mUserIdx);
            ps.write(mSessionKey);
            ps.write(mPCID);
            ps.write(param.mItemIdx);
            int list_count = param.mMaterialItemIdx.Count;
            ps.write(list_count);
            for (int i = 0; i < list_count; i++) { 
                ps.write(param.mMaterialItemIdx[i]);
            }
            PacketStream rs = request_response(ref ps, mUserIdx);

            if (rs == null)
            {
                return null;
            }

            return Handle_Item_Intensify_Jewel(rs);
        }


        private Res_Item_Intensify_Jewel Handle_Item_Intensify_Jewel(PacketStream r)
        {
            MeterialItemInfo raw_data;
            Res_Item_Intensify_Jewel ret = new Res_Item_Intensify_Jewel();

            ret.mResult = r.readInt();
            checkResponse(ret);

            if (ret.mResult != ERROR.SUCCESS)
                return ret;

            // The fixed fields come before the material list: money, item version, a success byte,
            // the target's index, ID and bonus. The success byte is separate from mResult, which
            // is already SUCCESS at this point.
            ret.mGameMoney = r.readInt();
            ret.mItemVersion = r.readLong();
            ret.mIsSuccess = r.readByte();
            ret.mItemIdx = r.readLong();
            ret.mItemID = r.readInt();
            ret.mItemBonus = r.readShort();
            int list_count = r.readInt();
            // Each material entry is a long item index and a short count.
            for (int i = 0; i < list_count; i++)
            {
                raw_data = new MeterialItemInfo();
                raw_data.mItemIdx = r.readLong();
                raw_data.mCnt = r.readShort();

                ret.mMeterialInfo.Add(raw_data);
            }
            return ret;
        }


        /// <summary>
        /// Sells several items in one request. It writes a count, then an (item index, count) pair
        /// for each entry in mSellItem.
        /// </summary>
        public Res_Item_Sell fn_Item_Sell(Req_Item_Sell param)
        {
            if (IsExistSessionKey() == false)
            {
                Res_Item_Sell ret_err = new Res_Item_Sell();
                ret_err.mResult = ERROR.INVALID_SESSION;
                return ret_err;
            }

            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_ITEM_SELL);
            ps.write(mUserIdx);
            ps.write(mSessionKey);
            ps.write(mPCID);
            int list_count = param.mSellItem.Count;
            ps.write(list_count);
            for (int i = 0; i < list_count; i++) { 
                ps.write(param.mSellItem[i].mItemIdx);
                ps.write(param.mSellItem[i].mCount);
            }

            PacketStream rs = request_response(ref ps, mUserIdx);

            if (rs == null)
            {
                return null;
            }

            return Handle_Item_Sell(rs);
        }


        private Res_Item_Sell Handle_Item_Sell(PacketStream r)
        {
            SellItem raw_data;
            Res_Item_Sell ret = new Res_Item_Sell();

            ret.mResult = r.readInt();
            checkResponse(ret);

            if (ret.mResult != ERROR.SUCCESS)
                return ret;

            // On SUCCESS the reply gives money and item version, then a count-prefixed list of
            // (long index, short count) entries for the items the sale changed.
            ret.mGameMoney = r.readInt();
            ret.mItemVersion = r.readLong();
            int list_count = r.readInt();
            for (int i = 0; i < list_count; i++)
            {
                raw_data = new SellItem();
                raw_data.mItemIdx = r.readLong();
                raw_data.mCount = r.readShort();

                ret.mListChangeItem.Add(raw_data);
            }   
            return ret;
        }


        /// <summary>
        /// Sets the lock state of one item: item index then mLock.
        /// </summary>
        public Res_Item_Lock fn_Item_Lock(Req_Item_Lock param)
        {
            if (IsExistSessionKey() == false)
            {
                Res_Item_Lock ret_err = new Res_Item_Lock();
                ret_err.mResult = ERROR.INVALID_SESSION;
                return ret_err;
            }

            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_ITEM_LOCK);
            ps.write(mUserIdx);
            ps.write(mSessionKey);
            ps.write(mPCID);
            ps.write(param.mItemIdx);
            ps.write(param.mLock);

            PacketStream rs = request_response(ref ps, mUserIdx);

            if (rs == null)
            {
                return null;
            }

            return Handle_Item_Lock(rs);
        }


        private Res_Item_Lock Handle_Item_Lock(PacketStream r)
        {
            Res_Item_Lock ret = new Res_Item_Lock();

            ret.mResult = r.readInt();
            checkResponse(ret);

            if (ret.mResult != ERROR.SUCCESS)
                return ret;

            // The reply echoes the new item version, the item index and the lock byte.
            ret.mItemVersion = r.readLong();
            ret.mItemIdx = r.readLong();
            ret.mLock = r.readByte();

            return ret;
        }


        /// <summary>
        /// Opens a gacha. After the session fields it writes the gacha item index, gacha ID and
        /// mUseGacha.
        /// </summary>
        public Res_Item_UseGacha fn_Item_UseGacha(Req_Item_UseGacha param)
        {
            if (IsExistSessionKey() == false)
            {
                Res_Item_UseGacha ret_err = new Res_Item_UseGacha();
                ret_err.mResult = ERROR.INVALID_SESSION;
                return ret_err;
            }

            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_ITEM_USE_GACHA);
            ps.write(mUserIdx);
            ps.write(mSessionKey);
            ps.write(mPCID);
            ps.write(param.mGachaItemIdx);
            ps.write(param.mGachaID);
            ps.write(param.mUseGacha);

            PacketStream rs = request_response(ref ps, mUserIdx);

            if (rs == null)
            {
                return null;
            }

            return Handle_Item_UseGacha(rs);
        }


        private Res_Item_UseGacha Handle_Item_UseGacha(PacketStream r)
        {
            Res_Item_UseGacha ret = new Res_Item_UseGacha();

            ret.mResult = r.readInt();
            checkResponse(ret);

            if (ret.mResult != ERROR.SUCCESS)
                return ret;

            // Six fixed fields come first: five int balances (ruby, gold, FP, topaz, stamina) and
            // the long item version. Four count-prefixed lists follow.
            ret.mRemainRuby = r.readInt();
            ret.mRemainGold = r.readInt();
            ret.mRemainFP = r.readInt();
            ret.mRemainTopaz = r.readInt();
            ret.mRemainStamina = r.readInt();
            ret.mItemVersion = r.readLong();

            // First list: plain items in the ItemInfo layout (long, int, short).
            int count = r.readInt();
            for (int i = 0; i < count; ++i)
            {
                ItemInfo raw_data = new ItemInfo();
                raw_data.mIdx = r.readLong();
                raw_data.mID = r.readInt();
                raw_data.mCnt = r.readShort();
                ret.mListAddItem.Add(raw_data);
            }

            // Second list: jewels. Each record is long index, int ID and short force bonus, with
            // no count on the wire.
            count = r.readInt();
            for (int i = 0; i < count; ++i) { 
                ItemInfo_Jewel raw_data = new ItemInfo_Jewel();
                raw_data.mIdx = r.readLong();
                raw_data.mID = r.readInt();
                // The jewel record has no count field, so each added jewel is recorded as a single
                // unit.
                raw_data.mCnt = 1;
                raw_data.mForceBonus = r.readShort();
                ret.mListAddItem_Jewel.Add(raw_data);
            }

            // Third list: equipment with a fixed-size record. The arrays are indexed 0 to 2, so
            // mSubAbilityValue, mRandomAbilityID, mRandomAbilityValue and mInstallJewelIdx each
            // need at least three elements, or the indexing throws.
            count = r.readInt();
            for (int i = 0; i < count; ++i)
            {
                ItemInfo_Equip raw_data = new ItemInfo_Equip();
                raw_data.mIdx = r.readLong();
                raw_data.mID = r.readInt();
                raw_data.mExp = r.readInt();
                raw_data.mLock = r.readByte();
                raw_data.mInstallPresetID = r.readByte();

                raw_data.mMainAbilityValue = r.readFloat();

                raw_data.mSubAbilityValue[0] = r.readFloat();
                raw_data.mSubAbilityValue[1] = r.readFloat();
                raw_data.mSubAbilityValue[2] = r.readFloat();

                // Random abilities come as interleaved (int ID, float value) pairs, not as all IDs
                // followed by all values.
                raw_data.mRandomAbilityID[0] = r.readInt();
                raw_data.mRandomAbilityValue[0] = r.readFloat();

                raw_data.mRandomAbilityID[1] = r.readInt();
                raw_data.mRandomAbilityValue[1] = r.readFloat();

                raw_data.mRandomAbilityID[2] = r.readInt();
                raw_data.mRandomAbilityValue[2] = r.readFloat();

                raw_data.mReforgeID = r.readInt();
                raw_data.mSocketCnt = r.readByte();
                // All three jewel slot indices are always read, whatever the value of mSocketCnt.
                raw_data.mInstallJewelIdx[0] = r.readLong();
                raw_data.mInstallJewelIdx[1] = r.readLong();
                raw_data.mInstallJewelIdx[2] = r.readLong();

                ret.mListAddItem_Equip.Add(raw_data);
            }

            // Last list: int IDs of masks newly gained from the gacha.
            count = r.readInt();
            for (int i = 0; i < count; ++i)
            {
                ret.mNewMask.Add(r.readInt());
            }

            return ret;
        }


        /// <summary>
        /// Fetches the skill list for the current PCID. It takes no request object.
        /// </summary>
        public Res_Skill_GetList fn_Skill_GetList()
        {
            if (IsExistSessionKey() == false)
            {
                Res_Skill_GetList ret_err = new Res_Skill_GetList();
                ret_err.mResult = ERROR.INVALID_SESSION;
                return ret_err;
            }

            PacketStream ps = new PacketStream();

            ps.MakePacket(PACKET.REQ_SKILL_GETLIST);
            ps.write(mUserIdx);
            ps.write(mSessionKey);
            ps.write(mPCID);

            PacketStream rs = request_response(ref ps, mUserIdx);

            if (rs == null)
            {
                return null;
            }

            return Handle_Skill_GetList(rs);
        }


        private Res_Skill_GetList Handle_Skill_GetList(PacketStream r)
        {
            SkillInfo raw_data = null;
            Res_Skill_GetList ret = new Res_Skill_GetList();

            ret.mResult = r.readInt();
            checkResponse(ret);

            if (ret.mResult != ERROR.SUCCESS)
                return ret;

            // Each skill entry is a single int skill ID, wrapped in a new SkillInfo and appended
            // in wire order.
            int list_count = r.readInt();
            for (int i = 0; i < list_count; i++)
            {
                raw_data = new SkillInfo();
                raw_data.mSkillID = r.readInt();

                ret.mListSkill.Add(raw_data);
            }

            return ret;
        }
    }
}
