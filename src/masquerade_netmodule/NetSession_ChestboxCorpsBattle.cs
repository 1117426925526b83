/*
 * Client-side request and reply handling for corps battles, chest boxes, the wandering shop and
 * mines, added to the NetSession MonoBehaviour as a partial class. Each public fn_ method follows
 * the same path: check for a session key, build a PacketStream with an opcode, write the session's
 * mUserIdx, mSessionKey and mPCID followed by request fields, send it through request_response,
 * then pass the reply to a matching private Handle_ parser. Each parser shown reads an int result,
 * runs checkResponse on it and stops on anything other than SUCCESS; otherwise it reads the
 * remaining fields. Fields are read by position with no labels, so every read sequence must match
 * the sender's layout exactly. A misplaced read shifts every field after it.
 */
using System;
using System.Security.Cryptography;
using Obfuscation;
using UnityEngine;

namespace masquerade_netmodule
{
    public partial class NetSession : MonoBehaviour
    {
        /// <summary>
        /// Returns a result holding only INVALID_SESSION, without building a packet, when no
        /// session key exists. It returns null when request_response gives back no stream, and
        /// otherwise returns what Handle_CorpsBattle_GetList parses. Callers therefore have to
        /// check for null as well as mResult.
        /// </summary>
        public Res_CorpsBattle_GetList fn_CorpsBattle_GetList()
        {
            if (IsExistSessionKey() == false) 
                return new Res_CorpsBattle_GetList { mResult = (int)ERROR.INVALID_SESSION };

            PacketStream stream = new PacketStream();

            // The opcode is set through MakePacket before any field is written, and every request
            // in this file keeps that order.
            stream.MakePacket((int)EClient_NC.NC_CORPSBATTLE_GETLIST_REQ);

            // Every request in this file writes these three session fields first, in the order
            // user index, session key, PCID. Request-specific fields always come after them.
            stream.write(mUserIdx);
            stream.write(mSessionKey);
            stream.write(mPCID);

            // The stream goes in by ref together with the user index. A null reply is passed
            // straight back to the caller, with no result code.
            PacketStream res = request_response(ref stream, mUserIdx, true, false);
 
            if (res == null)
                return null;
            
            return Handle_CorpsBattle_GetList(res);
        }

        /// <summary>
        /// Parses the battle list reply: the result code, then a counted list of battle records,
        /// then the caller's ticket count.
        /// </summary>
        private Res_CorpsBattle_GetList Handle_CorpsBattle_GetList(PacketStream r)
        {
            Res_CorpsBattle_GetList res = new Res_CorpsBattle_GetList();
            res.mResult = r.readInt();

            // checkResponse sees every result, failures included, because it runs before the
            // success test.
            checkResponse(res);

            // On failure nothing past the result code is read. The returned object then carries
            // mResult, and its other fields keep whatever values they held when it was
            // constructed.
            if (res.mResult != (int)ERROR.SUCCESS)
                return res;


            // This count prefix sets how many eleven-field records follow. For example, a count of
            // 2 means two records and then the ticket int. A count of 0 skips the loop and goes
            // directly to the ticket.
            int corpbattleInfoCount = r.readInt();

            for(int i = 0; i < corpbattleInfoCount; ++i)
            {
                var corpbattleInfo = new CorpBattleInfo();

                corpbattleInfo.mOwnerUserIdx = r.readLong();
                corpbattleInfo.mOwnerCharID = r.readInt();
                corpbattleInfo.mOwnerNickname = r.readString();
                corpbattleInfo.mOwnerBadgeID = r.readInt();
                corpbattleInfo.mCorpBattleIdx = r.readLong();
                corpbattleInfo.mCorpBattleID = r.readInt();
                corpbattleInfo.mRemainNPCCnt = r.readInt();
                corpbattleInfo.mRemainTime = r.readInt();
                corpbattleInfo.mAttendUserCnt = r.readInt();
                // mStatus and mFirstJoin are single bytes, unlike the ints and longs read before
                // them in the same record.
                corpbattleInfo.mStatus = r.readByte();
                corpbattleInfo.mFirstJoin = r.readByte();

                // Relies on the response object already holding a list in mListCorpBattleInfo,
                // since entries are only added here.
                res.mListCorpBattleInfo.Add(corpbattleInfo);
            }

            // The ticket count sits after the whole list, so it can only be read once every battle
            // record has been consumed.
            res.mCorpsBattleTicket = r.readInt();

            return res;
        }

        
        /// <summary>
        /// Starts a battle chosen by param.mCorpBattleIdx. param is dereferenced without a null
        /// check, so it must be non-null.
        /// </summary>
        public Res_CorpsBattle_StartGame fn_CorpsBattle_StartGame(Req_CorpsBattle_StartGame param)
        {
            if (IsExistSessionKey() == false) 
                return new Res_CorpsBattle_StartGame { mResult = (int)ERROR.INVALID_SESSION };

            PacketStream stream = new PacketStream();

            stream.MakePacket((int)EClient_NC.NC_CORPSBATTLE_STARTGAME_REQ);

            stream.write(mUserIdx);
            stream.write(mSessionKey);
            stream.write(mPCID);

            stream.write(param.mCorpBattleIdx);

            PacketStream res = request_response(ref stream, mUserIdx, true, false);
 
            if (res == null)
                return null;
            
            return Handle_CorpsBattle_StartGame(res);
        }

        /// <summary>
        /// On success the start reply holds four fields: remaining ruby, remaining NPC count, a
        /// play session key string and stamina as a short.
        /// </summary>
        private Res_CorpsBattle_StartGame Handle_CorpsBattle_StartGame(PacketStream r)
        {
            Res_CorpsBattle_StartGame res = new Res_CorpsBattle_StartGame();
            res.mResult = r.readInt();

            checkResponse(res);

            if (res.mResult != (int)ERROR.SUCCESS)
                return res;


            res.mRemainRuby = r.readInt();
            res.mRemainNCPCnt = r.readInt();
            // This key carries the same field name that EndGame and EndBossGame write back in
            // their requests.
            res.mCorpPlaySessionKey = r.readString();
            res.mRemainStamina = r.readShort();

            return res;
        }

        
        /// <summary>
        /// Reports a finished battle. After the session fields it writes the battle index, defeated
        /// NPC count, play session key, clear time and combo count, then the play log.
        /// </summary>
        public Res_CorpsBattle_EndGame fn_CorpsBattle_EndGame (Req_CorpsBattle_EndGame param)
        {
            if (IsExistSessionKey() == false) 
                return new Res_CorpsBattle_EndGame { mResult = (int)ERROR.INVALID_SESSION };

            PacketStream stream = new PacketStream();

            stream.MakePacket((int)EClient_NC.NC_CORPSBATTLE_ENDGAME_REQ);

            stream.write(mUserIdx);
            stream.write(mSessionKey);
            stream.write(mPCID);

            stream.write(param.mCorpBattleIdx);
            stream.write(param.mDefeatNPCCount);
            stream.write(param.mCorpPlaySessionKey);
            stream.write(param.mClearTime);
            stream.write(param.mComboCount);
            // The log size is written before the entries so the reader knows how many six-field
            // records follow. Three logs give the count 3 followed by eighteen values, and an
            // empty list gives only the count 0. mPlayLog must be non-null.
            stream.write(param.mPlayLog.Count);

            for (int i = 0; i < param.mPlayLog.Count; ++i)
            {
                PlayLog lpPlayLog = param.mPlayLog[i];

                // Each log entry is written in the same fixed field order: owner X and Z, defense
                // X and Z, attack type, damage. EndBossGame uses the same order.
                stream.write(lpPlayLog.mOwnerPosX);
                stream.write(lpPlayLog.mOwnerPosZ);
                stream.write(lpPlayLog.mDefensePosX);
                stream.write(lpPlayLog.mDefensePosZ);
                stream.write(lpPlayLog.mAttckType);
                stream.write(lpPlayLog.mDamage);
            }

            PacketStream res = request_response(ref stream, mUserIdx, true, false);
 
            if (res == null)
                return null;
            
            return Handle_CorpsBattle_EndGame(res);
        }

        /// <summary>
        /// The end reply holds the gold change, a one-try-clear byte, the remaining NPC count, a
        /// counted attendee list and stamina, in that order.
        /// </summary>
        private Res_CorpsBattle_EndGame Handle_CorpsBattle_EndGame(PacketStream r)
        {
            Res_CorpsBattle_EndGame res = new Res_CorpsBattle_EndGame();
            res.mResult = r.readInt();

            checkResponse(res);

            if (res.mResult != (int)ERROR.SUCCESS)
                return res;


            res.mChangeGold = r.readInt();
            res.mOneTryClear = r.readByte();

            res.mRemainNPCCnt = r.readInt();

            int attendUserCount = r.readInt();

            // Each attendee record is five reads: user index long, character ID, badge ID,
            // nickname string and kill count.
            for(int i = 0; i < attendUserCount; ++i)
            {
                var user = new CorpBattleUser();

                user.mUserIdx = r.readLong();
                user.mUsingCharID = r.readInt();
                user.mBadgeID = r.readInt();
                user.mNickname = r.readString();
                user.mKillCount = r.readInt();

                res.mlistAttendUser.Add(user);
            }

            // Stamina follows the attendee list and is read as a short, so the list must be fully
            // consumed first.
            res.mRemainStamina = r.readShort();

            // Sorting happens only after all reads are done, so it cannot disturb parsing.
            // Comparing y to x orders kill counts from high to low; for example, 3, 7 and 5 become
            // 7, 5 and 3. List.Sort is not stable, so attendees with equal kills may come out in
            // any order.
            res.mlistAttendUser.Sort((x, y) => y.mKillCount.CompareTo(x.mKillCount));

            return res;
        }

     
        /// <summary>
        /// Asks for the battle reward. Beyond the session fields it sends only the battle index.
        /// </summary>
        public Res_CorpsBattle_RewardGame fn_CorpsBattle_RewardGame (Req_CorpsBattle_RewardGame param)
        {
            if (IsExistSessionKey() == false) 
                return new Res_CorpsBattle_RewardGame { mResult = (int)ERROR.INVALID_SESSION };

            PacketStream stream = new PacketStream();

            stream.MakePacket((int)EClient_NC.NC_CORPSBATTLE_REWARDGAME_REQ);

            stream.write(mUserIdx);
            stream.write(mSessionKey);
            stream.write(mPCID);

            stream.write(param.mCorpBattleIdx);

            PacketStream res = request_response(ref stream, mUserIdx, true, false);
 
            if (res == null)
                return null;
            
            return Handle_CorpsBattle_RewardGame(res);
        }


        /// <summary>
        /// The reward reply holds the battle index, item version, attendees, then three counted
        /// item sections (plain, jewel, equipment), new masks and remaining gold. These attendees
        /// stay in the order received; only the EndGame and GetJoinUserList parsers sort theirs.
        /// </summary>
        private Res_CorpsBattle_RewardGame Handle_CorpsBattle_RewardGame(PacketStream r)
        {
            Res_CorpsBattle_RewardGame res = new Res_CorpsBattle_RewardGame();
            res.mResult = r.readInt();

            checkResponse(res);

            if (res.mResult != (int)ERROR.SUCCESS)
                return res;


            res.mCorpBattleIdx = r.readLong();
            res.mItemVersion = r.readLong();

            int attendUserCount = r.readInt();

            for(int i = 0; i < attendUserCount; ++i)
            {
                var user = new CorpBattleUser();

                user.mUserIdx = r.readLong();
                user.mUsingCharID = r.readInt();
                user.mBadgeID = r.readInt();
                user.mNickname = r.readString();
                user.mKillCount = r.readInt();

                res.mlistAttendUser.Add(user);
            }


            // listAddItemCount is reused for all three item sections. Each section's own count is
            // read immediately before that section's records.
            int listAddItemCount = r.readInt();

            for(int i = 0; i < listAddItemCount; ++i)
            {
                var item = new ItemInfo();

                item.mIdx = r.readLong();
                item.mID = r.readInt();
                // Plain items carry their own count as a short.
                item.mCnt = r.readShort();

                res.mListAddItem.Add(item);
            }


            listAddItemCount = r.readInt();

            for(int i = 0; i < listAddItemCount; ++i)
            {
                var item = new ItemInfo_Jewel();

                item.mIdx = r.readLong();
                item.mID = r.readInt();
                // Jewel records carry no count field, so mCnt is fixed at 1 per record. Only
                // index, ID and force bonus come from the stream.
                item.mCnt = 1;
                item.mForceBonus = r.readShort();

                res.mListAddItem_Jewel.Add(item);
            }


            listAddItemCount = r.readInt();

            for(int i = 0; i < listAddItemCount; ++i)
            {
                var item = new ItemInfo_Equip();

                // An equipment record is twenty reads in fixed order. Changing any type here, such
                // as byte versus int, misaligns the rest of the reply.
                item.mIdx = r.readLong();
                item.mID = r.readInt();
                item.mExp = r.readInt();
                item.mLock = r.readByte();
                item.mInstallPresetID = r.readByte();
                item.mMainAbilityValue = r.readFloat();
                // Writes into indexes 0 to 2 of arrays it does not create, so ItemInfo_Equip must
                // already provide those arrays with at least three slots.
                item.mSubAbilityValue[0] = r.readFloat();
                item.mSubAbilityValue[1] = r.readFloat();
                item.mSubAbilityValue[2] = r.readFloat();

                // Random abilities arrive interleaved as pairs, ID then value, for each of the
                // three slots, rather than as three IDs followed by three values.
                item.mRandomAbilityID[0] = r.readInt();
                item.mRandomAbilityValue[0] = r.readFloat();
                item.mRandomAbilityID[1] = r.readInt();
                item.mRandomAbilityValue[1] = r.readFloat();
                item.mRandomAbilityID[2] = r.readInt();
                item.mRandomAbilityValue[2] = r.readFloat();
                item.mReforgeID = r.readInt();
                item.mSocketCnt = r.readByte();
                // All three jewel indexes are read whatever mSocketCnt holds, so each record has a
                // fixed length.
                item.mInstallJewelIdx[0] = r.readLong();
                item.mInstallJewelIdx[1] = r.readLong();
                item.mInstallJewelIdx[2] = r.readLong();

                res.mListAddItem_Equip.Add(item);
            }


            // Each mask entry is a bare int added as it arrives.
            int listMaskCount = r.readInt();

            for(int i = 0; i < listMaskCount; ++i)
            {
                res.mNewMask.Add(r.readInt());
            }

            // Remaining gold is the last field of this reply.
            res.mRemainGold = r.readInt();

            return res;
        }





        
        /// <summary>
        /// Starts a boss fight for param.mCorpBattleIdx, using the same session check and null
        /// handling as the other requests.
        /// </summary>
        public Res_CorpsBattle_StartBossGame fn_CorpsBattle_StartBossGame(Req_CorpsBattle_StartBossGame param)
        {
            if (IsExistSessionKey() == false) 
                return new Res_CorpsBattle_StartBossGame { mResult = (int)ERROR.INVALID_SESSION };

            PacketStream stream = new PacketStream();

            stream.MakePacket((int)EClient_NC.NC_CORPSBATTLE_STARTBOSSGAME_REQ);

            stream.write(mUserIdx);
            stream.write(mSessionKey);
            stream.write(mPCID);

            stream.write(param.mCorpBattleIdx);

            PacketStream res = request_response(ref stream, mUserIdx, true, false);
 
            if (res == null)
                return null;
            
            return Handle_CorpsBattle_StartBossGame(res);
        }

        /// <summary>
        /// Unlike the normal start reply, this one has no ruby or NPC count. It holds the play
        /// session key, stamina as a short and a remaining-continue count as a byte.
        /// </summary>
        private Res_CorpsBattle_StartBossGame Handle_CorpsBattle_StartBossGame(PacketStream r)
        {
            Res_CorpsBattle_StartBossGame res = new Res_CorpsBattle_StartBossGame();
            res.mResult = r.readInt();

            checkResponse(res);

            if (res.mResult != (int)ERROR.SUCCESS)
                return res;


            res.mCorpPlaySessionKey = r.readString();
            res.mRemainStamina = r.readShort();
            res.mRemainContinueCnt = r.readByte();

            return res;
        }




        
        /// <summary>
        /// Reports a finished boss fight. After the battle index its field order differs from
        /// EndGame: play session key, kill-boss value, clear time, combo count and killed NPC count
        /// come before the log.
        /// </summary>
        public Res_CorpsBattle_EndBossGame fn_CorpsBattle_EndBossGame (Req_CorpsBattle_EndBossGame param)
        {
            if (IsExistSessionKey() == false) 
                return new Res_CorpsBattle_EndBossGame { mResult = (int)ERROR.INVALID_SESSION };

            PacketStream stream = new PacketStream();

            stream.MakePacket((int)EClient_NC.NC_CORPSBATTLE_ENDBOSSGAME_REQ);

            stream.write(mUserIdx);
            stream.write(mSessionKey);
            stream.write(mPCID);


            stream.write(param.mCorpBattleIdx);
            stream.write(param.mCorpPlaySessionKey);
            stream.write(param.mKillBoss);
            stream.write(param.mClearTime);
            stream.write(param.mComboCount);
            stream.write(param.mKillNPCCount);
            // The play log is written as a count followed by six-field entries, exactly as in
            // fn_CorpsBattle_EndGame.
            stream.write(param.mPlayLog.Count);

            for (int i = 0; i < param.mPlayLog.Count; ++i)
            {
                PlayLog lpPlayLog = param.mPlayLog[i];

                stream.write(lpPlayLog.mOwnerPosX);
                stream.write(lpPlayLog.mOwnerPosZ);
                stream.write(lpPlayLog.mDefensePosX);
                stream.write(lpPlayLog.mDefensePosZ);
                stream.write(lpPlayLog.mAttckType);
                stream.write(lpPlayLog.mDamage);
            }

            PacketStream res = request_response(ref stream, mUserIdx, true, false);
 
            if (res == null)
                return null;
            
            return Handle_CorpsBattle_EndBossGame(res);
        }

        /// <summary>
        /// This reply uses the same item, jewel, equipment and mask sections as the reward reply,
        /// without an attendee list. New skills, stamina, experience, gold and ruby follow the
        /// masks.
        /// </summary>
        private Res_CorpsBattle_EndBossGame Handle_CorpsBattle_EndBossGame(PacketStream r)
        {
            Res_CorpsBattle_EndBossGame res = new Res_CorpsBattle_EndBossGame();
            res.mResult = r.readInt();

            checkResponse(res);

            if (res.mResult != (int)ERROR.SUCCESS)
                return res;


            res.mCorpBattleIdx = r.readLong();

            // 변경된 아이템버전(클라이언트 동기화)
            res.mItemVersion = r.readLong();


            // Each of the three item sections below reads its count immediately before its
            // records, as in the reward parser.
            int listAddItemCount = r.readInt();

            for(int i = 0; i < listAddItemCount; ++i)
            {
                var item = new ItemInfo();

                item.mIdx = r.readLong();
                item.mID = r.readInt();
                item.mCnt = r.readShort();

                res.mListAddItem.Add(item);
            }


            listAddItemCount = r.readInt();

            for(int i = 0; i < listAddItemCount; ++i)
            {
                // mCnt is fixed at 1 here as well, because jewel records carry no count.
                var item = new ItemInfo_Jewel();

                item.mIdx = r.readLong();
                item.mID = r.readInt();
                item.mCnt = 1;
                item.mForceBonus = r.readShort();

                res.mListAddItem_Jewel.Add(item);
            }


            listAddItemCount = r.readInt();

            for(int i = 0; i < listAddItemCount; ++i)
            {
                // The equipment record layout here matches the reward parser read for read.
                var item = new ItemInfo_Equip();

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

                res.mListAddItem_Equip.Add(item);
            }


            // Mask ints are read right after the equipment section.
            int listMaskCount = r.readInt();

            for(int i = 0; i < listMaskCount; ++i)
            {
                res.mNewMask.Add(r.readInt());
            }


            // Each new skill is an int ID followed by a short position.
            int listNewSkillCount = r.readInt();

            for(int i = 0; i < listNewSkillCount; ++i)
            {
                NewSkillInfo newSkillInfo = new NewSkillInfo();

                newSkillInfo.mNewSkillID = r.readInt();
                newSkillInfo.mGetPos = r.readShort();

                res.mNewSkill.Add(newSkillInfo);
            }

            // 보상 후에 변경된 체력.
            res.mRemainStamina = r.readShort();

            // 보상 경험치.
            res.mExp = r.readInt();

            // 보상 후 변경된 재화
            res.mRemainGold = r.readInt();
            // Ruby is read after gold and is the final field, so both depend on every list above
            // having been fully read.
            res.mRemainRuby = r.readInt();

            return res;
        }





        
        /// <summary>
        /// Fetches the attendees of one battle. The index is taken from param.mCorpsBattleIdx, the
        /// name this request type uses.
        /// </summary>
        public Res_CorpsBattle_GetJoinUserList fn_CorpsBattle_GetJoinUserList(Req_CorpsBattle_GetJoinUserList param)
        {
            if (IsExistSessionKey() == false) 
                return new Res_CorpsBattle_GetJoinUserList { mResult = (int)ERROR.INVALID_SESSION };

            PacketStream stream = new PacketStream();

            stream.MakePacket((int)EClient_NC.NC_CORPSBATTLE_GETJOINER_REQ);

            stream.write(mUserIdx);
            stream.write(mSessionKey);
            stream.write(mPCID);
            stream.write(param.mCorpsBattleIdx);

            PacketStream res = request_response(ref stream, mUserIdx, true, false);
 
            if (res == null)
                return null;
            
            return Handle_CorpsBattle_GetJoinUserList(res);
        }

        /// <summary>
        /// The reply holds only a counted attendee list, in the same five-field layout as the other
        /// attendee lists.
        /// </summary>
        private Res_CorpsBattle_GetJoinUserList Handle_CorpsBattle_GetJoinUserList(PacketStream r)
        {
            Res_CorpsBattle_GetJoinUserList res = new Res_CorpsBattle_GetJoinUserList();
            res.mResult = r.readInt();

            checkResponse(res);

            if (res.mResult != (int)ERROR.SUCCESS)
                return res;


            int attendUserCount = r.readInt();

            for(int i = 0; i < attendUserCount; ++i)
            {
                var user = new CorpBattleUser();

                user.mUserIdx = r.readLong();
                user.mUsingCharID = r.readInt();
                user.mBadgeID = r.readInt();
                user.mNickname = r.readString();
                user.mKillCount = r.readInt();

                res.mlistAttendUser.Add(user);
            }

            // Sorts by kill count from high to low, the same comparison used after EndGame; ties
            // have no guaranteed order.
            res.mlistAttendUser.Sort((x, y) => y.mKillCount.CompareTo(x.mKillCount));

            return res;
        }




        
        /// <summary>
        /// Opens a battle, sending param.mOpenRank_CorpsBattle after the session fields.
        /// </summary>
        public Res_CorpsBattle_Open fn_CorpsBattle_Open(Req_CorpsBattle_Open param)
        {
            if (IsExistSessionKey() == false)
                return new Res_CorpsBattle_Open { mResult = (int)ERROR.INVALID_SESSION };

            PacketStream stream = new PacketStream();

            stream.MakePacket((int)EClient_NC.NC_CORPSBATTLE_OPEN_REQ);

            stream.write(mUserIdx);
            stream.write(mSessionKey);
            stream.write(mPCID);

            stream.write(param.mOpenRank_CorpsBattle);

            PacketStream res = request_response(ref stream, mUserIdx, true, false);

            if (res == null)
                return null;

            return Handle_CorpsBattle_Open(res);
        }

        /// <summary>
        /// On success the reply holds the new battle's index as a long, its ID and the remaining
        /// ticket count.
        /// </summary>
        private Res_CorpsBattle_Open Handle_CorpsBattle_Open(PacketStream r)
        {
            Res_CorpsBattle_Open res = new Res_CorpsBattle_Open();
            res.mResult = r.readInt();

            checkResponse(res);

            if (res.mResult != (int)ERROR.SUCCESS)
                return res;

            res.mCorpsBattleIdx = r.readLong();
            res.mCorpsBattleID = r.readInt();
            res.mRemainCorpsBattleTicketCnt = r.readInt();

            return res;
        }


        /// <summary>
        /// Requests chest box status. It sends only the three session fields.
        /// </summary>
        public Res_Chestbox_ViewStatusInfo fn_Chestbox_ViewStatusInfo()
        {
            if (IsExistSessionKey() == false) 
                return new Res_Chestbox_ViewStatusInfo { mResult = (int)ERROR.INVALID_SESSION };

            PacketStream stream = new PacketStream();

            stream.MakePacket((int)EClient_NC.NC_CHESTBOX_VIEWSTATUSINFO_REQ);

            stream.write(mUserIdx);
            stream.write(mSessionKey);
            stream.write(mPCID);

            PacketStream res = request_response(ref stream, mUserIdx, true, false);
 
            if (res == null)
                return null;
            
            return Handle_Chestbox_ViewStatusInfo(res);
        }

        /// <summary>
        /// The reply starts with the slot limit as a byte, then two counted lists: owned chest
        /// items and chest boxes assigned to slots.
        /// </summary>
        private Res_Chestbox_ViewStatusInfo Handle_Chestbox_ViewStatusInfo(PacketStream r)
        {
            Res_Chestbox_ViewStatusInfo res = new Res_Chestbox_ViewStatusInfo();
            res.mResult = r.readInt();

            checkResponse(res);

            if (res.mResult != (int)ERROR.SUCCESS)
                return res;


            res.mMaxChestBoxSlot = r.readByte();
            
            int listCount = r.readInt();

            for(int i = 0; i < listCount; ++i)
            {
                ChestboxItem chestboxItem = new ChestboxItem();

                chestboxItem.mItemID = r.readInt();
                // The item count is a short, while the item ID before it is an int.
                chestboxItem.mItemCount = r.readShort();

                res.mChestItemList.Add(chestboxItem);
            }


            // listCount is reused for the second list, whose own count is read here.
            listCount = r.readInt();

            for(int i = 0; i < listCount; ++i)
            {
                ChestboxInfo chestboxInfo = new ChestboxInfo();

                // An assigned box record is a slot byte, box item ID, remaining time and ruby cost
                // to open.
                chestboxInfo.mSlotNo = r.readByte();
                chestboxInfo.mChestboxItemID = r.readInt();
                chestboxInfo.mRemainTime = r.readInt();
                chestboxInfo.mOpenUsingRuby = r.readInt();

                res.mAssignChestboxList.Add(chestboxInfo);
            }

            return res;
        }
        
        
        /// <summary>
        /// Places a chest box in a slot, writing the slot ID before the item ID.
        /// </summary>
        public Res_Chestbox_Assign fn_Chestbox_Assign(Req_Chestbox_Assign param)
        {
            if (IsExistSessionKey() == false) 
                return new Res_Chestbox_Assign { mResult = (int)ERROR.INVALID_SESSION };

            PacketStream stream = new PacketStream();

            stream.MakePacket((int)EClient_NC.NC_CHESTBOX_ASSIGN_REQ);

            stream.write(mUserIdx);
            stream.write(mSessionKey);
            stream.write(mPCID);

            stream.write(param.mChestboxSlotID);
            stream.write(param.mChestboxItemID);

            PacketStream res = request_response(ref stream, mUserIdx, true, false);
 
            if (res == null)
                return null;
            
            return Handle_Chestbox_Assign(res);
        }

        /// <summary>
        /// The assign reply holds one chest item and one slot record rather than lists. Both
        /// objects are created only on success.
        /// </summary>
        private Res_Chestbox_Assign Handle_Chestbox_Assign(PacketStream r)
        {
            Res_Chestbox_Assign res = new Res_Chestbox_Assign();
            res.mResult = r.readInt();

            checkResponse(res);

            if (res.mResult != (int)ERROR.SUCCESS)
                return res;


            // The item's ID and count are read before the slot record, following the reply's field
            // order.
            res.mChestboxItem = new ChestboxItem();
            res.mChestboxItem.mItemID = r.readInt();
            res.mChestboxItem.mItemCount = r.readShort();

            res.mChestboxInfo = new ChestboxInfo();
            res.mChestboxInfo.mSlotNo = r.readByte();
            res.mChestboxInfo.mChestboxItemID = r.readInt();
            res.mChestboxInfo.mRemainTime = r.readInt();
            res.mChestboxInfo.mOpenUsingRuby = r.readInt();

            return res;
        }
        
        
        /// <summary>
        /// Opens the chest box in param.mChestboxSlotID.
        /// </summary>
        public Res_Chestbox_Open fn_Chestbox_Open(Req_Chestbox_Open param)
        {
            if (IsExistSessionKey() == false) 
                return new Res_Chestbox_Open { mResult = (int)ERROR.INVALID_SESSION };

            PacketStream stream = new PacketStream();

            stream.MakePacket((int)EClient_NC.NC_CHESTBOX_OPEN_REQ);

            stream.write(mUserIdx);
            stream.write(mSessionKey);
            stream.write(mPCID);

            stream.write(param.mChestboxSlotID);

            PacketStream res = request_response(ref stream, mUserIdx, true, false);
 
            if (res == null)
                return null;
            
            return Handle_Chestbox_Open(res);
        }

        /// <summary>
        /// The open reply holds the freed slot byte and item version, the same three item sections
        /// and mask list as the reward reply, then four currency ints.
        /// </summary>
        private Res_Chestbox_Open Handle_Chestbox_Open(PacketStream r)
        {
            Res_Chestbox_Open res = new Res_Chestbox_Open();
            res.mResult = r.readInt();

            checkResponse(res);

            if (res.mResult != (int)ERROR.SUCCESS)
                return res;


            res.mEmptySlot = r.readByte();
            res.mItemVersion = r.readLong();

            // Each item section below begins with its own count, read immediately before its
            // records.
            int listAddItemCount = r.readInt();

            for(int i = 0; i < listAddItemCount; ++i)
            {
                var item = new ItemInfo();

                item.mIdx = r.readLong();
                item.mID = r.readInt();
                item.mCnt = r.readShort();

                res.mListAddItem.Add(item);
            }

            
            listAddItemCount = r.readInt();

            for(int i = 0; i < listAddItemCount; ++i)
            {
                var item = new ItemInfo_Jewel();

                item.mIdx = r.readLong();
                item.mID = r.readInt();
                item.mCnt = 1;
                item.mForceBonus = r.readShort();

                res.mListAddItem_Jewel.Add(item);
            }


            // The equipment records follow the same twenty-read layout used in the battle reward
            // parsers.
            listAddItemCount = r.readInt();

            for(int i = 0; i < listAddItemCount; ++i)
            {
                var item = new ItemInfo_Equip();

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

                res.mListAddItem_Equip.Add(item);
            }


            int listMaskCount = r.readInt();

            for(int i = 0; i < listMaskCount; ++i)
            {
                res.mNewMask.Add(r.readInt());
            }

            // The four currency ints come in a fixed order: gold added, ruby added, gold
            // remaining, ruby remaining. Swapping reads would silently mix up the values, since
            // all four are ints.
            res.mAddGold = r.readInt();
            res.mAddRuby = r.readInt();
            res.mRemainGold = r.readInt();
            res.mRemainRuby = r.readInt();

            return res;
        }
        
        
        /// <summary>
        /// Finishes a chest box at once, identified only by its slot ID.
        /// </summary>
        public Res_Chestbox_CompleteImmediately fn_Chestbox_CompleteImmediately(Req_Chestbox_CompleteImmediately param)
        {
            if (IsExistSessionKey() == false) 
                return new Res_Chestbox_CompleteImmediately { mResult = (int)ERROR.INVALID_SESSION };

            PacketStream stream = new PacketStream();

            stream.MakePacket((int)EClient_NC.NC_CHESTBOX_COMPLETEIMMEDIATELY_REQ);

            stream.write(mUserIdx);
            stream.write(mSessionKey);
            stream.write(mPCID);

            stream.write(param.mChestboxSlotID);

            PacketStream res = request_response(ref stream, mUserIdx, true, false);
 
            if (res == null)
                return null;
            
            return Handle_Chestbox_CompleteImmediately(res);
        }

        /// <summary>
        /// The reply holds the remaining ruby first, then the slot record rebuilt in the same
        /// four-field layout as the assign reply.
        /// </summary>
        private Res_Chestbox_CompleteImmediately Handle_Chestbox_CompleteImmediately(PacketStream r)
        {
            Res_Chestbox_CompleteImmediately res = new Res_Chestbox_CompleteImmediately();
            res.mResult = r.readInt();

            checkResponse(res);

            if (res.mResult != (int)ERROR.SUCCESS)
                return res;


            res.mRemainRuby = r.readInt();

            res.mChestboxInfo = new ChestboxInfo();
            res.mChestboxInfo.mSlotNo = r.readByte();
            res.mChestboxInfo.mChestboxItemID = r.readInt();
            res.mChestboxInfo.mRemainTime = r.readInt();
            res.mChestboxInfo.mOpenUsingRuby = r.readInt();

            return res;
        }


        /// <summary>
        /// Requests the wandering shop's current stock. It sends only the three session fields.
        /// </summary>
        public Res_WanderShop_ViewStatusInfo fn_WanderShop_ViewStatusInfo()
        {
            if (IsExistSessionKey() == false) 
                return new Res_WanderShop_ViewStatusInfo { mResult = (int)ERROR.INVALID_SESSION };

            PacketStream stream = new PacketStream();

            stream.MakePacket((int)EClient_NC.NC_WANDERSHOP_VIEWSTATUSINFO_REQ);

            stream.write(mUserIdx);
            stream.write(mSessionKey);
            stream.write(mPCID);

            PacketStream res = request_response(ref stream, mUserIdx, true, false);
 
            if (res == null)
                return null;
            
            return Handle_WanderShop_ViewStatusInfo(res);
        }

        /// <summary>
        /// The reply holds the refresh count as a byte, the remaining time and a counted list of
        /// shop items.
        /// </summary>
        private Res_WanderShop_ViewStatusInfo Handle_WanderShop_ViewStatusInfo(PacketStream r)
        {
            Res_WanderShop_ViewStatusInfo res = new Res_WanderShop_ViewStatusInfo();
            res.mResult = r.readInt();

            checkResponse(res);

            if (res.mResult != (int)ERROR.SUCCESS)
                return res;


            res.mRefreshCount = r.readByte();
            res.mRemainTime = r.readInt();

            int listShopItemCount = r.readInt();

            for(int i = 0; i < listShopItemCount; ++i)
            {
                ShopItem shopItem = new ShopItem();

                // A shop item is five reads: slot byte, item ID, count short, money type byte and
                // price int.
                shopItem.mSlotID = r.readByte();
                shopItem.mItemID = r.readInt();
                shopItem.mItemCount = r.readShort();
                shopItem.mMoneyType = r.readByte();
                shopItem.mPrice = r.readInt();

                res.mListShopItem.Add(shopItem);
            }

            return res;
        }
        
        
        /// <summary>
        /// Asks for a new set of shop items. It sends no fields beyond the session ones.
        /// </summary>
        public Res_WanderShop_RefreshItemList fn_WanderShop_RefreshItemList ()
        {
            if (IsExistSessionKey() == false) 
                return new Res_WanderShop_RefreshItemList { mResult = (int)ERROR.INVALID_SESSION };

            PacketStream stream = new PacketStream();

            stream.MakePacket((int)EClient_NC.NC_WANDERSHOP_REFRESHITEMLIST_REQ);

            stream.write(mUserIdx);
            stream.write(mSessionKey);
            stream.write(mPCID);

            PacketStream res = request_response(ref stream, mUserIdx, true, false);
 
            if (res == null)
                return null;
            
            return Handle_WanderShop_RefreshItemList(res);
        }

        /// <summary>
        /// This reply has the same shop item list as the status reply, but it starts with remaining
        /// ruby and time instead of the refresh count.
        /// </summary>
        private Res_WanderShop_RefreshItemList Handle_WanderShop_RefreshItemList(PacketStream r)
        {
            Res_WanderShop_RefreshItemList res = new Res_WanderShop_RefreshItemList();
            res.mResult = r.readInt();

            checkResponse(res);

            if (res.mResult != (int)ERROR.SUCCESS)
                return res;


            res.mRemainRuby = r.readInt();
            res.mRemainTime = r.readInt();

            int listShopItemCount = r.readInt();

            for(int i = 0; i < listShopItemCount; ++i)
            {
                ShopItem shopItem = new ShopItem();

                shopItem.mSlotID = r.readByte();
                shopItem.mItemID = r.readInt();
                shopItem.mItemCount = r.readShort();
                shopItem.mMoneyType = r.readByte();
                shopItem.mPrice = r.readInt();

                res.mListShopItem.Add(shopItem);
            }

            return res;
        }




        
        /// <summary>
        /// Buys the shop item in param.mShopItemSlotID.
        /// </summary>
        public Res_WanderShop_BuyItem fn_WanderShop_BuyItem (Req_WanderShop_BuyItem param)
        {
            if (IsExistSessionKey() == false) 
                return new Res_WanderShop_BuyItem { mResult = (int)ERROR.INVALID_SESSION };

            PacketStream stream = new PacketStream();

            stream.MakePacket((int)EClient_NC.NC_WANDERSHOP_BUYITEM_REQ);

            stream.write(mUserIdx);
            stream.write(mSessionKey);
            stream.write(mPCID);

            stream.write(param.mShopItemSlotID);

            PacketStream res = request_response(ref stream, mUserIdx, true, false);
 
            if (res == null)
                return null;
            
            return Handle_WanderShop_BuyItem(res);
        }

        /// <summary>
        /// The buy reply names the bought slot and the money type and gives one remaining-money int
        /// for that type. The item version, the three item sections and masks follow.
        /// </summary>
        private Res_WanderShop_BuyItem Handle_WanderShop_BuyItem(PacketStream r)
        {
            Res_WanderShop_BuyItem res = new Res_WanderShop_BuyItem();
            res.mResult = r.readInt();

            checkResponse(res);

            if (res.mResult != (int)ERROR.SUCCESS)
                return res;


            
            res.mBuySlotID = r.readByte();
            res.mMoneyType = r.readByte();
            // One int covers whichever currency mMoneyType names; no separate gold and ruby totals
            // are sent.
            res.mRemainMoney = r.readInt();

            res.mItemVersion = r.readLong();

            
            // Each of the following three item sections reads its count before its records.
            int listAddItemCount = r.readInt();

            for(int i = 0; i < listAddItemCount; ++i)
            {
                var item = new ItemInfo();

                item.mIdx = r.readLong();
                item.mID = r.readInt();
                item.mCnt = r.readShort();

                res.mListAddItem.Add(item);
            }

            
            listAddItemCount = r.readInt();

            for(int i = 0; i < listAddItemCount; ++i)
            {
                var item = new ItemInfo_Jewel();

                item.mIdx = r.readLong();
                item.mID = r.readInt();
                item.mCnt = 1;
                item.mForceBonus = r.readShort();

                res.mListAddItem_Jewel.Add(item);
            }


            listAddItemCount = r.readInt();

            for(int i = 0; i < listAddItemCount; ++i)
            {
                var item = new ItemInfo_Equip();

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

                res.mListAddItem_Equip.Add(item);
            }



            // The mask list is the last section of the buy reply.
            int listMaskCount = r.readInt();

            for(int i = 0; i < listMaskCount; ++i)
            {
                res.mNewMask.Add(r.readInt());
            }

            return res;
        }


        /// <summary>
        /// Requests the mine list. It sends only the three session fields.
        /// </summary>
        public Res_Mine_GetList fn_Mine_GetList()
        {
            if (IsExistSessionKey() == false) 
                return new Res_Mine_GetList { mResult = (int)ERROR.INVALID_SESSION };

            PacketStream stream = new PacketStream();

            stream.MakePacket((int)EClient_NC.NC_MINE_GETLIST_REQ);

            stream.write(mUserIdx);
            stream.write(mSessionKey);
            stream.write(mPCID);

            PacketStream res = request_response(ref stream, mUserIdx, true, false);
 
            if (res == null)
                return null;
            
            return Handle_Mine_GetList(res);
        }

        /// <summary>
        /// The reply is a counted list of mine records whose length varies by mine type.
        /// </summary>
        private Res_Mine_GetList Handle_Mine_GetList(PacketStream r)
        {
            Res_Mine_GetList res = new Res_Mine_GetList();
            res.mResult = r.readInt();

            checkResponse(res);

            if (res.mResult != (int)ERROR.SUCCESS)
                return res;


            int listMineInfoCount = r.readInt();

            for(int i = 0; i < listMineInfoCount; ++i)
            {
                MineInfo mineInfo = new MineInfo();

                mineInfo.mMineIdx = r.readLong();
                mineInfo.mMineID = r.readInt();
                mineInfo.mRemainTime = r.readInt();
                mineInfo.mMineType = r.readByte();
                mineInfo.mSearchMapID = r.readInt();

                // A defender block of user index, character ID, badge ID, level short and nickname
                // is present only for PublicMine and PrivateMine. For any other type nothing is
                // read, mineDefenserInfo is not assigned here, and the next read starts the
                // following mine record.
                if (mineInfo.mMineType == (byte)eMineType.PublicMine || mineInfo.mMineType == (byte)eMineType.PrivateMine)
                {
                    mineInfo.mineDefenserInfo = new MineUserInfo();
                    mineInfo.mineDefenserInfo.mUserIdx = r.readLong();
                    mineInfo.mineDefenserInfo.mUsingCharacterID = r.readInt();
                    mineInfo.mineDefenserInfo.mBadgeID = r.readInt();
                    mineInfo.mineDefenserInfo.mLevel = r.readShort();
                    mineInfo.mineDefenserInfo.mNickname = r.readString();
                }

                res.mlistMineInfo.Add(mineInfo);
            }

            return res;
        }




        
        /// <summary>
        /// Starts digging the mine in param.mMineIdx. The result comes from Handle_Mine_DigStart.
        /// </summary>
        public Res_Mine_DigStart fn_Mine_DigStart (Req_Mine_DigStart param)
        {
            if (IsExistSessionKey() == false) 
                return new Res_Mine_DigStart { mResult = (int)ERROR.INVALID_SESSION };

            PacketStream stream = new PacketStream();

            stream.MakePacket((int)EClient_NC.NC_MINE_DIG_START_REQ);

            stream.write(mUserIdx);
            stream.write(mSessionKey);
            stream.write(mPCID);

            stream.write(param.mMineIdx);
            // param.mUserIdx is a request field written after the mine index. It is separate from
            // the session's mUserIdx, which was already written with the other session fields.
            stream.write(param.mUserIdx);

            PacketStream res = request_response(ref stream, mUserIdx, true, false);
 
            if (res == null)
                return null;
            
            return Handle_Mine_DigStart(res);
        }
    }
}
