/*
 * Wraps the world boss requests of NetSession: boss state, rankings, starting and ending a fight,
 * and tickets. Each fn_ method checks for a session key and writes the packet ID, a user index,
 * session key and PC ID header, and any parameters. It then sends the packet with request_response
 * and hands the stream to its Handle_ method, returning null when no stream comes back. Handlers
 * read a result code, call checkResponse and decode the rest only when that code is zero. The
 * start reply reads a battle session string, and the end request writes a battle session string
 * from its parameter after the damage value.
 */
namespace masquerade_netmodule
{
	public partial class NetSession : UnityEngine.MonoBehaviour
	{
		public Res_Worldboss_GetInfo fn_Worldboss_GetInfo(Req_Worldboss_GetInfo param)
		{
			if (!IsExistSessionKey())
			{
				return new Res_Worldboss_GetInfo { mResult = (int)ERROR.INVALID_SESSION };
			}

			PacketStream w = new PacketStream();
			w.MakePacket((int)EGlobal_PacketID.WORLDBOSS_GETINFO);
			w.write(mUserIdx);
			w.write(mSessionKey);
			w.write(mPCID);

			PacketStream r = request_response(ref w, mUserIdx, true, false);
			if (r == null)
			{
				return null;
			}

			return Handle_Worldboss_GetInfo(r);
		}

		/// <summary>
		/// Reads the boss index and ID, full and current HP as longs, and the remaining time. Then
		/// it reads the reward boss ID, reward total damage, rank and max rank, and finally a
		/// status byte.
		/// </summary>
		Res_Worldboss_GetInfo Handle_Worldboss_GetInfo(PacketStream r)
		{
			Res_Worldboss_GetInfo resp = new Res_Worldboss_GetInfo();
			resp.mResult = r.readInt();
			checkResponse(resp);
			if (resp.mResult != 0)
			{
				return resp;
			}

			resp.mBossIdx = r.readLong();
			resp.mBossID = r.readInt();
			resp.mBossFullHP = r.readLong();
			resp.mBossHP = r.readLong();
			resp.mRemainTime = r.readInt();
			resp.mRewardBossID = r.readInt();
			resp.mRewardTotalDamage = r.readLong();
			resp.mRewardRank = r.readInt();
			resp.mRewardMaxRank = r.readInt();
			resp.mStatus = r.readByte();

			return resp;
		}

		public Res_Worldboss_GetRanking fn_Worldboss_GetRanking(Req_Worldboss_GetRanking param)
		{
			if (!IsExistSessionKey())
			{
				return new Res_Worldboss_GetRanking { mResult = (int)ERROR.INVALID_SESSION };
			}

			PacketStream w = new PacketStream();
			w.MakePacket((int)EGlobal_PacketID.WORLDBOSS_GETRANKING);
			w.write(mUserIdx);
			w.write(mSessionKey);
			w.write(mPCID);

			// Ranking type plus the start and end rank describe the range requested. The reply's
			// own count, not these bounds, decides how many entries are read.
			w.write(param.mRankingType);
			w.write(param.mStartRank);
			w.write(param.mEndRank);

			PacketStream r = request_response(ref w, mUserIdx, true, false);
			if (r == null)
			{
				return null;
			}

			return Handle_Worldboss_GetRanking(r);
		}

		Res_Worldboss_GetRanking Handle_Worldboss_GetRanking(PacketStream r)
		{
			WorldBoss_UserInfo _temp_UserInfo = null;

			Res_Worldboss_GetRanking resp = new Res_Worldboss_GetRanking();
			resp.mResult = r.readInt();
			checkResponse(resp);
			if (resp.mResult != 0)
			{
				return resp;
			}

			// Each ranked user is read as index, character ID, short level, name string, badge ID,
			// rank, total damage and play count. The caller's own rank, damage and play count
			// follow the list, so they can only be read once the whole list has been consumed.
			int _iCount = r.readInt();
			for (int _iLoop = 0; _iLoop < _iCount; ++_iLoop)
			{
				_temp_UserInfo = new WorldBoss_UserInfo();
				_temp_UserInfo.mUserIdx = r.readLong();
				_temp_UserInfo.mCharID = r.readInt();
				_temp_UserInfo.mLevel = r.readShort();
				_temp_UserInfo.mUserName = r.readString();
				_temp_UserInfo.mBadgeID = r.readInt();
				_temp_UserInfo.mRank = r.readInt();				
				_temp_UserInfo.mTotalDamage = r.readLong();
				_temp_UserInfo.mTotalPlayCount = r.readInt();

				resp.mUserList.Add(_temp_UserInfo);
			}

			resp.mMyRank = r.readInt();
			resp.mMyTotalDamage = r.readLong();
			resp.mMyTotalPlayCount = r.readInt();

			return resp;
		}

		public Res_Worldboss_StartGame fn_Worldboss_StartGame(Req_Worldboss_StartGame param)
		{
			if (!IsExistSessionKey())
			{
				return new Res_Worldboss_StartGame { mResult = (int)ERROR.INVALID_SESSION };
			}

			PacketStream w = new PacketStream();
			w.MakePacket((int)EGlobal_PacketID.WORLDBOSS_STARTGAME);
			w.write(mUserIdx);
			w.write(mSessionKey);
			w.write(mPCID);

			PacketStream r = request_response(ref w, mUserIdx, true, false);
			if (r == null)
			{
				return null;
			}

			return Handle_Worldboss_StartGame(r);
		}

		Res_Worldboss_StartGame Handle_Worldboss_StartGame(PacketStream r)
		{
			Res_Worldboss_StartGame resp = new Res_Worldboss_StartGame();
			resp.mResult = r.readInt();
			checkResponse(resp);
			if (resp.mResult != 0)
			{
				return resp;
			}

			// Reads the boss ID and HP values, the remaining ticket count, the time until another
			// ticket is added, and a battle session string.
			resp.mBossID = r.readInt();
			resp.mBossFullHP = r.readLong();
			resp.mBossHP = r.readLong();
			resp.mRemainTicket = r.readInt();
			resp.mRemainAddTicketTime = r.readInt();
			resp.mBattleSession = r.readString();

			return resp;
		}

		public Res_Worldboss_EndGame fn_Worldboss_EndGame(Req_Worldboss_EndGame param)
		{
			if (!IsExistSessionKey())
			{
				return new Res_Worldboss_EndGame { mResult = (int)ERROR.INVALID_SESSION };
			}

			PacketStream w = new PacketStream();
			w.MakePacket((int)EGlobal_PacketID.WORLDBOSS_ENDGAME);
			w.write(mUserIdx);
			w.write(mSessionKey);
			w.write(mPCID);

			// Damage is written before the battle session string, and the two must stay in this
			// order.
			w.write(param.mAddDamage);
			w.write(param.mBattleSession);

			PacketStream r = request_response(ref w, mUserIdx, true, false);
			if (r == null)
			{
				return null;
			}

			return Handle_Worldboss_EndGame(r);
		}

		Res_Worldboss_EndGame Handle_Worldboss_EndGame(PacketStream r)
		{
			Res_Worldboss_EndGame resp = new Res_Worldboss_EndGame();
			resp.mResult = r.readInt();
			checkResponse(resp);
			if (resp.mResult != 0)
			{
				return resp;
			}

			// Two single-byte flags come first, then the daily total damage as a long and the
			// daily rank and max rank as ints.
			resp.mWinGift = r.readByte();
			resp.mFirstJoinReward = r.readByte();
			resp.mDailyTotalDamage = r.readLong();
			resp.mDailyRank = r.readInt();
			resp.mDailyMaxRank = r.readInt();

			return resp;
		}

		public Res_Worldboss_BuyTicket fn_Worldboss_BuyTicket(Req_Worldboss_BuyTicket param)
		{
			if (!IsExistSessionKey())
			{
				return new Res_Worldboss_BuyTicket { mResult = (int)ERROR.INVALID_SESSION };
			}

			PacketStream w = new PacketStream();
			w.MakePacket((int)EGlobal_PacketID.WORLDBOSS_BUYTICKET);
			w.write(mUserIdx);
			w.write(mSessionKey);
			w.write(mPCID);

			// The ruby flag is the only field after the header.
			w.write(param.mUseRuby);

			PacketStream r = request_response(ref w, mUserIdx, true, false);
			if (r == null)
			{
				return null;
			}

			return Handle_Worldboss_BuyTicket(r);
		}

		Res_Worldboss_BuyTicket Handle_Worldboss_BuyTicket(PacketStream r)
		{
			Res_Worldboss_BuyTicket resp = new Res_Worldboss_BuyTicket();
			resp.mResult = r.readInt();
			checkResponse(resp);
			if (resp.mResult != 0)
			{
				return resp;
			}

			// A successful reply holds two ints, read into mRemainUseRuby and mRemainTicket in
			// that order.
			resp.mRemainUseRuby = r.readInt();
			resp.mRemainTicket = r.readInt();

			return resp;
		}

		/// <summary>
		/// Sends the header only, with nothing from param, and passes any reply stream to
		/// Handle_Worldboss_GetMyTicketInfo.
		/// </summary>
		public Res_Worldboss_GetMyTicketInfo fn_Worldboss_GetMyTicketInfo(Req_Worldboss_GetMyTicketInfo param)
		{
			if (!IsExistSessionKey())
			{
				return new Res_Worldboss_GetMyTicketInfo { mResult = (int)ERROR.INVALID_SESSION };
			}

			PacketStream w = new PacketStream();
			w.MakePacket((int)EGlobal_PacketID.WORLDBOSS_GETMYTICKETINFO);
			w.write(mUserIdx);
			w.write(mSessionKey);
			w.write(mPCID);

			PacketStream r = request_response(ref w, mUserIdx, true, false);
			if (r == null)
			{
				return null;
			}

			return Handle_Worldboss_GetMyTicketInfo(r);
		}
	}
}
