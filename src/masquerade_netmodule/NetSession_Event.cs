/*
 * Covers event gacha purchase and collection, the attendance event and tutorial progress for
 * NetSession. Each request checks the session first and returns ERROR.INVALID_SESSION locally when
 * there is no key. It then writes a header of user index, session key and, for every request
 * except the tutorial list, the PC ID, and calls request_response, passing null back when no
 * stream returns. Each reply reads a result code, calls checkResponse and stops on any nonzero
 * value. The successful gacha purchase and tutorial step replies share a run of counted lists for
 * plain items, jewels, equipment and new-mask values, read in that order.
 */
namespace masquerade_netmodule
{
	public partial class NetSession : UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// Reads remaining ruby, gold, FP, topaz, gacha tickets and stamina, plus an item version.
		/// Then come five counted lists in fixed order: plain items, jewels, equipment, gacha
		/// results and new-mask ints. Each list starts with its own int count, and a count of 0
		/// moves straight on to the next count.
		/// </summary>
		Res_Shop_BuyEventGachaItem Handle_Shop_BuyEventGachaItem(PacketStream r)
		{
			EventGacha_Result _temp_EventGacha_Result = null;

			Res_Shop_BuyEventGachaItem resp = new Res_Shop_BuyEventGachaItem();
			resp.mResult = r.readInt();
			checkResponse(resp);
			if (resp.mResult != 0)
			{
				return resp;
			}

			resp.mRemainRuby = r.readInt();
			resp.mRemainGold = r.readInt();
			resp.mRemainFP = r.readInt();
			resp.mRemainTopaz = r.readInt();
			resp.mRemainGachaTicket = r.readInt();
			resp.mRemainStamina = r.readInt();
			resp.mItemVersion = r.readLong();

			int _iCount = r.readInt();
			for (int _iLoop = 0; _iLoop < _iCount; _iLoop++)
			{
				ItemInfo _item = new ItemInfo();
				_item.mIdx = r.readLong();
				_item.mID = r.readInt();
				_item.mCnt = r.readShort();

				resp.mListAddItem.Add(_item);
			}

			_iCount = r.readInt();
			for (int _iLoop = 0; _iLoop < _iCount; _iLoop++)
			{
				ItemInfo_Jewel _item = new ItemInfo_Jewel();
				_item.mIdx = r.readLong();
				_item.mID = r.readInt();
				// Jewel records carry no count on the wire, so each one is set to a single jewel,
				// and the next short read goes into mForceBonus.
				_item.mCnt = 1;
				_item.mForceBonus = r.readShort();

				resp.mListAddItem_Jewel.Add(_item);
			}

			_iCount = r.readInt();
			for (int _iLoop = 0; _iLoop < _iCount; _iLoop++)
			{
				// Equipment records use the same field order as the equipment replies in
				// NetSession_Equip.cs.
				ItemInfo_Equip _item = new ItemInfo_Equip();
				_item.mIdx = r.readLong();
				_item.mID = r.readInt();
				_item.mExp = r.readInt();
				_item.mLock = r.readByte();
				_item.mInstallPresetID = r.readByte();
				_item.mMainAbilityValue = r.readFloat();
				_item.mSubAbilityValue[0] = r.readFloat();
				_item.mSubAbilityValue[1] = r.readFloat();
				_item.mSubAbilityValue[2] = r.readFloat();
				_item.mRandomAbilityID[0] = r.readInt();
				_item.mRandomAbilityValue[0] = r.readFloat();
				_item.mRandomAbilityID[1] = r.readInt();
				_item.mRandomAbilityValue[1] = r.readFloat();
				_item.mRandomAbilityID[2] = r.readInt();
				_item.mRandomAbilityValue[2] = r.readFloat();
				_item.mReforgeID = r.readInt();
				_item.mSocketCnt = r.readByte();
				_item.mInstallJewelIdx[0] = r.readLong();
				_item.mInstallJewelIdx[1] = r.readLong();
				_item.mInstallJewelIdx[2] = r.readLong();

				resp.mListAddItem_Equip.Add(_item);
			}

			_iCount = r.readInt();
			for (int _iLoop = 0; _iLoop < _iCount; _iLoop++)
			{
				// Each gacha result is a slot and a type as bytes, then an item ID and a count as
				// ints. A new object is created for every entry, so list elements never share an
				// instance.
				_temp_EventGacha_Result = new EventGacha_Result();
				_temp_EventGacha_Result.mItemSlot = r.readByte();
				_temp_EventGacha_Result.mItemType = r.readByte();
				_temp_EventGacha_Result.mItemID = r.readInt();
				_temp_EventGacha_Result.mItemCount = r.readInt();

				resp.mListGacha_Result.Add(_temp_EventGacha_Result);
			}

			_iCount = r.readInt();
			for (int _iLoop = 0; _iLoop < _iCount; _iLoop++)
			{
				// New-mask entries are plain ints, appended in the order received.
				resp.mNewMask.Add(r.readInt());
			}

			return resp;
		}

		/// <summary>
		/// Sends the purchased item ID, then the items to receive as a count followed by each
		/// entry. An empty list writes only the 0.
		/// </summary>
		public Res_Shop_ReceiveEventGachaItem fn_Shop_ReceiveEventGachaItem(Req_Shop_ReceiveEventGachaItem param)
		{
			if (!IsExistSessionKey())
			{
				return new Res_Shop_ReceiveEventGachaItem { mResult = (int)ERROR.INVALID_SESSION };
			}

			PacketStream w = new PacketStream();
			w.MakePacket((int)EGlobal_PacketID.SHOP_RECEIVEEVENTGACHAITEM);
			w.write(mUserIdx);
			w.write(mSessionKey);
			w.write(mPCID);

			w.write(param.mBuyItemID);
			w.write(param.mRecvItemList.Count);
			for (int i = 0; i < param.mRecvItemList.Count; i++)
			{
				w.write(param.mRecvItemList[i]);
			}

			PacketStream r = request_response(ref w, mUserIdx, true, false);
			if (r == null)
			{
				return null;
			}

			return Handle_Shop_ReceiveEventGachaItem(r);
		}

		/// <summary>
		/// On success, reads the remaining ticket count, the currencies and an item version, then a
		/// counted list of modified items, each an index and a short count.
		/// </summary>
		Res_Shop_ReceiveEventGachaItem Handle_Shop_ReceiveEventGachaItem(PacketStream r)
		{
			Res_Shop_ReceiveEventGachaItem resp = new Res_Shop_ReceiveEventGachaItem();
			resp.mResult = r.readInt();
			checkResponse(resp);
			if (resp.mResult != 0)
			{
				return resp;
			}

			resp.mRemainTicketCount = r.readInt();
			resp.mRemainRuby = r.readInt();
			resp.mRemainGold = r.readInt();
			resp.mRemainFP = r.readInt();
			resp.mRemainTopaz = r.readInt();
			resp.mRemainStamina = r.readInt();
			resp.mItemVersion = r.readLong();

			int _iCount = r.readInt();
			for (int _iLoop = 0; _iLoop < _iCount; _iLoop++)
			{
				ModifyItemInfo _item = new ModifyItemInfo();
				_item.mItemIdx = r.readLong();
				_item.mItemCount = r.readShort();

				resp.mListModifyItem.Add(_item);
			}

			return resp;
		}

		public Res_Event_GetAttendanceInfo fn_Event_GetAttendanceInfo(Req_Event_GetAttendanceInfo param)
		{
			if (!IsExistSessionKey())
			{
				return new Res_Event_GetAttendanceInfo { mResult = (int)ERROR.INVALID_SESSION };
			}

			PacketStream w = new PacketStream();
			w.MakePacket((int)EGlobal_PacketID.EVENT_GETATTENDANCEINFO);
			w.write(mUserIdx);
			w.write(mSessionKey);
			w.write(mPCID);

			PacketStream r = request_response(ref w, mUserIdx, true, false);
			if (r == null)
			{
				return null;
			}

			return Handle_Event_GetAttendanceInfo(r);
		}

		/// <summary>
		/// A successful reply carries only the next attendance ID and the next attend time, both as
		/// ints.
		/// </summary>
		Res_Event_GetAttendanceInfo Handle_Event_GetAttendanceInfo(PacketStream r)
		{
			Res_Event_GetAttendanceInfo resp = new Res_Event_GetAttendanceInfo();
			resp.mResult = r.readInt();
			checkResponse(resp);
			if (resp.mResult != 0)
			{
				return resp;
			}

			resp.mNextAttendanceID = r.readInt();
			resp.mNextAttendTime = r.readInt();

			return resp;
		}

		/// <summary>
		/// Sends the header only; a successful reply returns a single attendance ID.
		/// </summary>
		public Res_Event_AttendGame fn_Event_AttendGame(Req_Event_AttendGame param)
		{
			if (!IsExistSessionKey())
			{
				return new Res_Event_AttendGame { mResult = (int)ERROR.INVALID_SESSION };
			}

			PacketStream w = new PacketStream();
			w.MakePacket((int)EGlobal_PacketID.EVENT_ATTENDGAME);
			w.write(mUserIdx);
			w.write(mSessionKey);
			w.write(mPCID);

			PacketStream r = request_response(ref w, mUserIdx, true, false);
			if (r == null)
			{
				return null;
			}

			return Handle_Event_AttendGame(r);
		}

		Res_Event_AttendGame Handle_Event_AttendGame(PacketStream r)
		{
			Res_Event_AttendGame resp = new Res_Event_AttendGame();
			resp.mResult = r.readInt();
			checkResponse(resp);
			if (resp.mResult != 0)
			{
				return resp;
			}

			resp.mAttendanceID = r.readInt();

			return resp;
		}

		/// <summary>
		/// Unlike the other requests in these files, this header stops after mSessionKey and does
		/// not write mPCID.
		/// </summary>
		public Res_Tutorial_GetCompleteList fn_Tutorial_GetCompleteList(Req_Tutorial_GetCompleteList param)
		{
			if (!IsExistSessionKey())
			{
				return new Res_Tutorial_GetCompleteList { mResult = (int)ERROR.INVALID_SESSION };
			}

			PacketStream w = new PacketStream();
			w.MakePacket((int)EGlobal_PacketID.TUTORIAL_GETCOMPLETELIST);
			w.write(mUserIdx);
			w.write(mSessionKey);

			PacketStream r = request_response(ref w, mUserIdx, true, false);
			if (r == null)
			{
				return null;
			}

			return Handle_Tutorial_GetCompleteList(r);
		}

		/// <summary>
		/// Reads a count, then that many tutorial IDs as ints into mCompleteTutorialList.
		/// </summary>
		Res_Tutorial_GetCompleteList Handle_Tutorial_GetCompleteList(PacketStream r)
		{
			Res_Tutorial_GetCompleteList resp = new Res_Tutorial_GetCompleteList();
			resp.mResult = r.readInt();
			checkResponse(resp);
			if (resp.mResult != 0)
			{
				return resp;
			}

			int _iCount = r.readInt();
			for (int _iLoop = 0; _iLoop < _iCount; _iLoop++)
			{
				resp.mCompleteTutorialList.Add(r.readInt());
			}

			return resp;
		}

		/// <summary>
		/// The tutorial ID being cleared is the only field after the header.
		/// </summary>
		public Res_Tutorial_ClearStep fn_Tutorial_ClearStep(Req_Tutorial_ClearStep param)
		{
			if (!IsExistSessionKey())
			{
				return new Res_Tutorial_ClearStep { mResult = (int)ERROR.INVALID_SESSION };
			}

			PacketStream w = new PacketStream();
			w.MakePacket((int)EGlobal_PacketID.TUTORIAL_CLEARSTEP);
			w.write(mUserIdx);
			w.write(mSessionKey);
			w.write(mPCID);

			w.write(param.mClearTutorialID);

			PacketStream r = request_response(ref w, mUserIdx, true, false);
			if (r == null)
			{
				return null;
			}

			return Handle_Tutorial_ClearStep(r);
		}

		/// <summary>
		/// On success, reads an item version and then the same counted plain item, jewel, equipment
		/// and new-mask lists as the gacha purchase reply. There are no currencies and no gacha
		/// result list.
		/// </summary>
		Res_Tutorial_ClearStep Handle_Tutorial_ClearStep(PacketStream r)
		{
			Res_Tutorial_ClearStep resp = new Res_Tutorial_ClearStep();
			resp.mResult = r.readInt();
			checkResponse(resp);
			if (resp.mResult != 0)
			{
				return resp;
			}
			resp.mItemVersion = r.readLong();

			int _iCount = r.readInt();
			for (int _iLoop = 0; _iLoop < _iCount; _iLoop++)
			{
				ItemInfo _item = new ItemInfo();
				_item.mIdx = r.readLong();
				_item.mID = r.readInt();
				_item.mCnt = r.readShort();

				resp.mListAddItem.Add(_item);
			}

			_iCount = r.readInt();
			for (int _iLoop = 0; _iLoop < _iCount; _iLoop++)
			{
				ItemInfo_Jewel _item = new ItemInfo_Jewel();
				_item.mIdx = r.readLong();
				_item.mID = r.readInt();
				_item.mCnt = 1;
				_item.mForceBonus = r.readShort();

				resp.mListAddItem_Jewel.Add(_item);
			}

			_iCount = r.readInt();
			for (int _iLoop = 0; _iLoop < _iCount; _iLoop++)
			{
				ItemInfo_Equip _item = new ItemInfo_Equip();
				_item.mIdx = r.readLong();
				_item.mID = r.readInt();
				_item.mExp = r.readInt();
				_item.mLock = r.readByte();
				_item.mInstallPresetID = r.readByte();
				_item.mMainAbilityValue = r.readFloat();
				_item.mSubAbilityValue[0] = r.readFloat();
				_item.mSubAbilityValue[1] = r.readFloat();
				_item.mSubAbilityValue[2] = r.readFloat();
				_item.mRandomAbilityID[0] = r.readInt();
				_item.mRandomAbilityValue[0] = r.readFloat();
				_item.mRandomAbilityID[1] = r.readInt();
				_item.mRandomAbilityValue[1] = r.readFloat();
				_item.mRandomAbilityID[2] = r.readInt();
				_item.mRandomAbilityValue[2] = r.readFloat();
				_item.mReforgeID = r.readInt();
				_item.mSocketCnt = r.readByte();
				_item.mInstallJewelIdx[0] = r.readLong();
				_item.mInstallJewelIdx[1] = r.readLong();
				_item.mInstallJewelIdx[2] = r.readLong();

				resp.mListAddItem_Equip.Add(_item);
			}

			_iCount = r.readInt();
			for (int _iLoop = 0; _iLoop < _iCount; _iLoop++)
			{
				resp.mNewMask.Add(r.readInt());
			}

			return resp;
		}
	}
}
