/*
 * Builds the equipment requests for the game server and decodes their replies, all as part of
 * NetSession. Each public fn_Equip_ method first checks IsExistSessionKey. Without a key it
 * returns a response whose mResult is ERROR.INVALID_SESSION and sends nothing. Otherwise it writes
 * a packet ID, then mUserIdx, mSessionKey and mPCID, then its own parameters, and sends the packet
 * through request_response; it returns null when no stream comes back. The matching Handle_ method
 * reads the result code, passes the response to checkResponse, and reads the body only when the
 * result is zero, in the fixed order the server writes it.
 */
namespace masquerade_netmodule
{
	public partial class NetSession : UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// Sends only the session header and nothing from param. It returns one of three things:
		/// the decoded list, a failure response, or null when request_response yields no stream.
		/// </summary>
		public Res_Equip_GetList fn_Equip_GetList(Req_Equip_GetList param)
		{
			if (!IsExistSessionKey())
			{
				return new Res_Equip_GetList { mResult = (int)ERROR.INVALID_SESSION };
			}

			PacketStream w = new PacketStream();
			w.MakePacket((int)EGlobal_PacketID.EQUIP_GETLIST);
			w.write(mUserIdx);
			w.write(mSessionKey);
			w.write(mPCID);
			
			// Every request in these files passes the same two flags here. A null return means
			// there is no reply stream, and the caller gets null rather than an error code, so
			// callers have to handle both outcomes.
			PacketStream r = request_response(ref w, mUserIdx, true, false);
			if (r == null)
			{
				return null;
			}
			return Handle_Equip_GetList(r);
		}

		/// <summary>
		/// Reads a result int and, on success, a count followed by that many equipment records.
		/// With a count of 0 nothing is added to the list. Fields are read one after another from
		/// the stream, so every read must follow the server's order: one read too few or too many
		/// shifts every later field and record.
		/// </summary>
		Res_Equip_GetList Handle_Equip_GetList(PacketStream r)
		{
			ItemInfo_Equip _temp_item = null;
			Res_Equip_GetList resp = new Res_Equip_GetList();
			resp.mResult = r.readInt();
			// checkResponse receives the response before the early return, so it runs for failures
			// as well as successes.
			checkResponse(resp);
			if (resp.mResult != 0)
			{
				return resp;
			}

		 	// The count is used as sent. A zero or negative value skips the loop and leaves
		 	// mListEquip as it was when the response was created.
		 	int _iCount = r.readInt();
         	for (int _iLoop = 0; _iLoop < _iCount; _iLoop++)
			{			 
			    _temp_item = new ItemInfo_Equip();
                _temp_item.mIdx = r.readLong();
                _temp_item.mID = r.readInt();
                _temp_item.mExp = r.readInt();
                _temp_item.mLock = r.readByte();
                _temp_item.mInstallPresetID = r.readByte();
                _temp_item.mMainAbilityValue = r.readFloat();
                // Three sub ability values, three random ability pairs and three jewel slots are
                // always read, whatever mSocketCnt says, so the fixed indices 0 to 2 match the
                // wire layout.
                _temp_item.mSubAbilityValue[0] = r.readFloat();
                _temp_item.mSubAbilityValue[1] = r.readFloat();
                _temp_item.mSubAbilityValue[2] = r.readFloat();
                // Random abilities arrive interleaved, an ID then its value for each slot, rather
                // than all IDs first.
                _temp_item.mRandomAbilityID[0] = r.readInt();
                _temp_item.mRandomAbilityValue[0] = r.readFloat();
                _temp_item.mRandomAbilityID[1] = r.readInt();
                _temp_item.mRandomAbilityValue[1] = r.readFloat();
                _temp_item.mRandomAbilityID[2] = r.readInt();
                _temp_item.mRandomAbilityValue[2] = r.readFloat();
				_temp_item.mReforgeID = r.readInt();
                _temp_item.mSocketCnt = r.readByte();
                _temp_item.mInstallJewelIdx[0] = r.readLong();
                _temp_item.mInstallJewelIdx[1] = r.readLong();
                _temp_item.mInstallJewelIdx[2] = r.readLong();

                resp.mListEquip.Add(_temp_item);
            }   
			return resp;
		}

		/// <summary>
		/// Writes the item index, the money flag, then the material list as a count followed by
		/// each entry. For two materials, the body after the header is item index, flag, 2,
		/// material 0, material 1.
		/// </summary>
		public Res_Equip_Reinforce fn_Equip_Reinforce(Req_Equip_Reinforce param)
		{
			if (!IsExistSessionKey())
			{
				return new Res_Equip_Reinforce { mResult = (int)ERROR.INVALID_SESSION };
			}

			PacketStream w = new PacketStream();
			w.MakePacket((int)EGlobal_PacketID.EQUIP_REINFORCE);
			w.write(mUserIdx);
			w.write(mSessionKey);
			w.write(mPCID);

            w.write(param.mItemIdx);
            w.write(param.mUseGameMoney);
            // The count is captured once and the loop runs on it, so the count written and the
            // number of entries written always agree.
            int _iCount = param.mListMaterial.Count;
            w.write(_iCount);
            for (int _iLoop = 0; _iLoop < _iCount; ++_iLoop)
            {
                w.write(param.mListMaterial[_iLoop]);
            }

			PacketStream r = request_response(ref w, mUserIdx, true, false);
			if (r == null)
			{
				return null;
			}
			return Handle_Equip_Reinforce(r);
		}

		/// <summary>
		/// On success, reads the reinforced item's index, ID and exp plus the remaining game money.
		/// It then reads a count of material records, each made of an index, an ID and a short
		/// count.
		/// </summary>
		Res_Equip_Reinforce Handle_Equip_Reinforce(PacketStream r)
		{
			ItemInfo _temp_mInfo = null;
			Res_Equip_Reinforce resp = new Res_Equip_Reinforce();
			resp.mResult = r.readInt();
			checkResponse(resp);
			if (resp.mResult != 0)
			{
				return resp;
			}

			resp.mItemIdx = r.readLong();
            resp.mItemID = r.readInt();
            resp.mItemExp = r.readInt();
            resp.mGameMoney = r.readInt();
			int _iCount = r.readInt();
            for (int _iLoop = 0; _iLoop < _iCount; _iLoop++)
			{
			    _temp_mInfo = new ItemInfo();
                _temp_mInfo.mIdx = r.readLong();
                _temp_mInfo.mID = r.readInt();
                _temp_mInfo.mCnt = r.readShort();
                resp.mListMaterial.Add(_temp_mInfo);
			}  
			return resp;
		}
        /// <summary>
        /// Sends the item index, material item index, material count and money flag in that order,
        /// with no list.
        /// </summary>
        public Res_Equip_UpgradeStar fn_Equip_UpgradeStar(Req_Equip_UpgradeStar param)
        {
            if (!IsExistSessionKey())
            {
                return new Res_Equip_UpgradeStar { mResult = (int)ERROR.INVALID_SESSION };
            }

            PacketStream w = new PacketStream();
            w.MakePacket((int)EGlobal_PacketID.EQUIP_UPGRADESTAR);
            w.write(mUserIdx);
            w.write(mSessionKey);
            w.write(mPCID);

            w.write(param.mItemIdx);
            w.write(param.mMaterialItemIdx);
            w.write(param.mMaterialCnt);
            w.write(param.mUseGameMoney);

            PacketStream r = request_response(ref w, mUserIdx, true, false);
            if (r == null)
            {
                return null;
            }
            return Handle_Equip_UpgradeStar(r);
        }

		/// <summary>
		/// On success, reads remaining game money first, then one equipment record in the same
		/// layout as Handle_Equip_GetList, then a single material record.
		/// </summary>
		Res_Equip_UpgradeStar Handle_Equip_UpgradeStar(PacketStream r)
		{
			Res_Equip_UpgradeStar resp = new Res_Equip_UpgradeStar();
			resp.mResult = r.readInt();
			checkResponse(resp);
			if (resp.mResult != 0)
			{
				return resp;
			}

			resp.mRemainGameMoney = r.readInt();
			resp.mEquipInfo = new ItemInfo_Equip();
			resp.mEquipInfo.mIdx = r.readLong();
			resp.mEquipInfo.mID = r.readInt();
			resp.mEquipInfo.mExp = r.readInt();
			resp.mEquipInfo.mLock = r.readByte();
			resp.mEquipInfo.mInstallPresetID = r.readByte();
			resp.mEquipInfo.mMainAbilityValue = r.readFloat();
			resp.mEquipInfo.mSubAbilityValue[0] = r.readFloat();
			resp.mEquipInfo.mSubAbilityValue[1] = r.readFloat();
			resp.mEquipInfo.mSubAbilityValue[2] = r.readFloat();
			resp.mEquipInfo.mRandomAbilityID[0] = r.readInt();
			resp.mEquipInfo.mRandomAbilityValue[0] = r.readFloat();
			resp.mEquipInfo.mRandomAbilityID[1] = r.readInt();
			resp.mEquipInfo.mRandomAbilityValue[1] = r.readFloat();
			resp.mEquipInfo.mRandomAbilityID[2] = r.readInt();
			resp.mEquipInfo.mRandomAbilityValue[2] = r.readFloat();
			resp.mEquipInfo.mReforgeID = r.readInt();
			resp.mEquipInfo.mSocketCnt = r.readByte();
			resp.mEquipInfo.mInstallJewelIdx[0] = r.readLong();
			resp.mEquipInfo.mInstallJewelIdx[1] = r.readLong();
			resp.mEquipInfo.mInstallJewelIdx[2] = r.readLong();

			// Exactly one material record follows the equipment record, and its count is read as a
			// short.
			resp.mMaterialInfo = new ItemInfo();
			resp.mMaterialInfo.mIdx = r.readLong();
			resp.mMaterialInfo.mID = r.readInt();
			resp.mMaterialInfo.mCnt = r.readShort();

			return resp;
		}

		/// <summary>
		/// The request body and its order are the same as in fn_Equip_UpgradeStar; only the packet
		/// ID differs.
		/// </summary>
		public Res_Equip_Reforge fn_Equip_Reforge(Req_Equip_Reforge param)
		{
			if (!IsExistSessionKey())
			{
				return new Res_Equip_Reforge { mResult = (int)ERROR.INVALID_SESSION };
			}

			PacketStream w = new PacketStream();
			w.MakePacket((int)EGlobal_PacketID.EQUIP_REFORGE);
			w.write(mUserIdx);
			w.write(mSessionKey);
			w.write(mPCID);

			w.write(param.mItemIdx);
			w.write(param.mMaterialItemIdx);
			w.write(param.mMaterialCnt);
			w.write(param.mUseGameMoney);

			PacketStream r = request_response(ref w, mUserIdx, true, false);
			if (r == null)
			{
				return null;
			}
			return Handle_Equip_Reforge(r);
		}

		/// <summary>
		/// Decodes the same layout as Handle_Equip_UpgradeStar: remaining money, an equipment
		/// record, then one material record.
		/// </summary>
		Res_Equip_Reforge Handle_Equip_Reforge(PacketStream r)
		{
			Res_Equip_Reforge resp = new Res_Equip_Reforge();
			resp.mResult = r.readInt();
			checkResponse(resp);
			if (resp.mResult != 0)
			{
				return resp;
			}

			resp.mRemainGameMoney = r.readInt();
			resp.mEquipInfo = new ItemInfo_Equip();
			resp.mEquipInfo.mIdx = r.readLong();
			resp.mEquipInfo.mID = r.readInt();
			resp.mEquipInfo.mExp = r.readInt();
			resp.mEquipInfo.mLock = r.readByte();
			resp.mEquipInfo.mInstallPresetID = r.readByte();
			resp.mEquipInfo.mMainAbilityValue = r.readFloat();
			resp.mEquipInfo.mSubAbilityValue[0] = r.readFloat();
			resp.mEquipInfo.mSubAbilityValue[1] = r.readFloat();
			resp.mEquipInfo.mSubAbilityValue[2] = r.readFloat();
			resp.mEquipInfo.mRandomAbilityID[0] = r.readInt();
			resp.mEquipInfo.mRandomAbilityValue[0] = r.readFloat();
			resp.mEquipInfo.mRandomAbilityID[1] = r.readInt();
			resp.mEquipInfo.mRandomAbilityValue[1] = r.readFloat();
			resp.mEquipInfo.mRandomAbilityID[2] = r.readInt();
			resp.mEquipInfo.mRandomAbilityValue[2] = r.readFloat();
			resp.mEquipInfo.mReforgeID = r.readInt();
			resp.mEquipInfo.mSocketCnt = r.readByte();
			resp.mEquipInfo.mInstallJewelIdx[0] = r.readLong();
			resp.mEquipInfo.mInstallJewelIdx[1] = r.readLong();
			resp.mEquipInfo.mInstallJewelIdx[2] = r.readLong();

			resp.mMaterialInfo = new ItemInfo();
			resp.mMaterialInfo.mIdx = r.readLong();
			resp.mMaterialInfo.mID = r.readInt();
			resp.mMaterialInfo.mCnt = r.readShort();

			return resp;
		}

		/// <summary>
		/// Sends the item index, material item index and ruby flag, then the lock slots as a count
		/// followed by each entry. With no locked slots, a count of 0 is written and nothing
		/// follows it.
		/// </summary>
		public Res_Equip_ResetSubability fn_Equip_ResetSubability(Req_Equip_ResetSubability param)
		{
			if (!IsExistSessionKey())
			{
				return new Res_Equip_ResetSubability { mResult = (int)ERROR.INVALID_SESSION };
			}

			PacketStream w = new PacketStream();
			w.MakePacket((int)EGlobal_PacketID.EQUIP_RESETSUBABILITY);
			w.write(mUserIdx);
			w.write(mSessionKey);
			w.write(mPCID);

			w.write(param.mItemIdx);
			w.write(param.mMaterialItemIdx);
			w.write(param.mUseRuby);

			w.write(param.mLockSlot.Count);
			for (int i = 0; i < param.mLockSlot.Count; i++)
			{
				w.write(param.mLockSlot[i]);
			}

			PacketStream r = request_response(ref w, mUserIdx, true, false);
			if (r == null)
			{
				return null;
			}
			return Handle_Equip_ResetSubability(r);
		}

		/// <summary>
		/// Same layout as the reforge reply, except that the leading int goes into mRemainRuby
		/// instead of game money.
		/// </summary>
		Res_Equip_ResetSubability Handle_Equip_ResetSubability(PacketStream r)
		{
			Res_Equip_ResetSubability resp = new Res_Equip_ResetSubability();
			resp.mResult = r.readInt();
			checkResponse(resp);
			if (resp.mResult != 0)
			{
				return resp;
			}

			resp.mRemainRuby = r.readInt();
			resp.mEquipInfo = new ItemInfo_Equip();
			resp.mEquipInfo.mIdx = r.readLong();
			resp.mEquipInfo.mID = r.readInt();
			resp.mEquipInfo.mExp = r.readInt();
			resp.mEquipInfo.mLock = r.readByte();
			resp.mEquipInfo.mInstallPresetID = r.readByte();
			resp.mEquipInfo.mMainAbilityValue = r.readFloat();
			resp.mEquipInfo.mSubAbilityValue[0] = r.readFloat();
			resp.mEquipInfo.mSubAbilityValue[1] = r.readFloat();
			resp.mEquipInfo.mSubAbilityValue[2] = r.readFloat();
			resp.mEquipInfo.mRandomAbilityID[0] = r.readInt();
			resp.mEquipInfo.mRandomAbilityValue[0] = r.readFloat();
			resp.mEquipInfo.mRandomAbilityID[1] = r.readInt();
			resp.mEquipInfo.mRandomAbilityValue[1] = r.readFloat();
			resp.mEquipInfo.mRandomAbilityID[2] = r.readInt();
			resp.mEquipInfo.mRandomAbilityValue[2] = r.readFloat();
			resp.mEquipInfo.mReforgeID = r.readInt();
			resp.mEquipInfo.mSocketCnt = r.readByte();
			resp.mEquipInfo.mInstallJewelIdx[0] = r.readLong();
			resp.mEquipInfo.mInstallJewelIdx[1] = r.readLong();
			resp.mEquipInfo.mInstallJewelIdx[2] = r.readLong();

			resp.mMaterialInfo = new ItemInfo();
			resp.mMaterialInfo.mIdx = r.readLong();
			resp.mMaterialInfo.mID = r.readInt();
			resp.mMaterialInfo.mCnt = r.readShort();

			return resp;
		}

		/// <summary>
		/// Sends the two item indices to combine and the money flag; there is no material list.
		/// </summary>
		public Res_Equip_Compose fn_Equip_Compose(Req_Equip_Compose param)
		{
			if (!IsExistSessionKey())
			{
				return new Res_Equip_Compose { mResult = (int)ERROR.INVALID_SESSION };
			}
			
			PacketStream w = new PacketStream();
			w.MakePacket((int)EGlobal_PacketID.EQUIP_COMPOSE);
			w.write(mUserIdx);
			w.write(mSessionKey);
			w.write(mPCID);

			w.write(param.mItemIdx1);
			w.write(param.mItemIdx2);
			w.write(param.mUseGameMoney);

			PacketStream r = request_response(ref w, mUserIdx, true, false);
			if (r == null)
			{
				return null;
			}
			return Handle_Equip_Compose(r);
		}

		/// <summary>
		/// After the remaining game money and the resulting equipment record, reads two more longs
		/// into mDeleteItemIdx1 and mDeleteItemIdx2, one for each item index that was sent.
		/// </summary>
		Res_Equip_Compose Handle_Equip_Compose(PacketStream r)
		{
			Res_Equip_Compose resp = new Res_Equip_Compose();
			resp.mResult = r.readInt();
			checkResponse(resp);
			if (resp.mResult != 0)
			{
				return resp;
			}

			resp.mRemainGamemoney = r.readInt();
			resp.mEquipInfo = new ItemInfo_Equip();
			resp.mEquipInfo.mIdx = r.readLong();
			resp.mEquipInfo.mID = r.readInt();
			resp.mEquipInfo.mExp = r.readInt();
			resp.mEquipInfo.mLock = r.readByte();
			resp.mEquipInfo.mInstallPresetID = r.readByte();
			resp.mEquipInfo.mMainAbilityValue = r.readFloat();
			resp.mEquipInfo.mSubAbilityValue[0] = r.readFloat();
			resp.mEquipInfo.mSubAbilityValue[1] = r.readFloat();
			resp.mEquipInfo.mSubAbilityValue[2] = r.readFloat();
			resp.mEquipInfo.mRandomAbilityID[0] = r.readInt();
			resp.mEquipInfo.mRandomAbilityValue[0] = r.readFloat();
			resp.mEquipInfo.mRandomAbilityID[1] = r.readInt();
			resp.mEquipInfo.mRandomAbilityValue[1] = r.readFloat();
			resp.mEquipInfo.mRandomAbilityID[2] = r.readInt();
			resp.mEquipInfo.mRandomAbilityValue[2] = r.readFloat();
			resp.mEquipInfo.mReforgeID = r.readInt();
			resp.mEquipInfo.mSocketCnt = r.readByte();
			resp.mEquipInfo.mInstallJewelIdx[0] = r.readLong();
			resp.mEquipInfo.mInstallJewelIdx[1] = r.readLong();
			resp.mEquipInfo.mInstallJewelIdx[2] = r.readLong();
			
			resp.mDeleteItemIdx1 = r.readLong();
			resp.mDeleteItemIdx2 = r.readLong();

			return resp;
		}
	}
}
