/*
 * Client-side request and reply code for the mailbox, the endless tower, the weekly dungeon,
 * missions and the chat channel lookup, written as members of the shared NetSession class. Each
 * public fn_ method first checks for a session key, then writes the user index, the session key,
 * usually mPCID, and its own fields into a new PacketStream. It sends the stream through
 * request_response and hands the reply to a matching private Handle_ method. Each handler reads
 * the result code, calls checkResponse, and stops there unless the code is 0; otherwise it reads
 * the remaining fields in the exact order they arrive on the wire. The item, jewel and equipment
 * record layouts repeat verbatim in several handlers, so a layout change has to be made in every
 * copy.
 */
using System;
using masquerade_netmodule;
using UnityEngine;
using FSocket;

namespace masquerade_netmodule
{
	public partial class NetSession : MonoBehaviour
	{
		/// <summary>
		/// Parses a system-mail list reply into Post_SystemGift entries. Its record is a superset
		/// of the user-mail record read by Handle_Post_GetListUser, so the two loops cannot share
		/// one reader.
		/// </summary>
		private Res_Post_GetListSystem Handle_Post_GetListSystem(PacketStream r)
		{
			Post_SystemGift data = null;
			Res_Post_GetListSystem res = new Res_Post_GetListSystem();
			
			// The result code is always the first field of a reply. On a nonzero code the caller
			// gets a result whose list stays empty, because nothing past the code is read.
			res.mResult = r.readInt();
			checkResponse(res);
			if(res.mResult != 0)
				return res;

			// A count prefix precedes the records. A count of 0 or a negative count runs the loop
			// zero times and returns an empty list.
			int length = r.readInt();
			for(int i=0; i<length; ++i)
			{
				// A fresh object is needed on every pass, because reusing one instance would make
				// every list entry reference the same record holding the last values read.
				data = new Post_SystemGift();
				
				data.mPostIdx    = r.readLong();
				data.mUserIdx    = r.readLong();
				data.mCharID     = r.readInt();
				data.mBadgeID    = r.readInt();
				data.mUserName   = r.readString();
				data.mTitle      = r.readString();
				// mTitleStringID comes right after the title string here but does not exist in the
				// user-mail record, so the two layouts diverge from this field on.
				data.mTitleStringID = r.readInt();
				data.mIsMessage  = r.readByte();
				data.mRemainExpireTime = r.readInt();
				data.mReadPost   = r.readByte();
				data.mType       = r.readByte();
				// These five trailing fields (notice type, take-item flag, gift type, item index,
				// amount) exist only in system mail, and every record must consume all of them for
				// the next record to start at the right place.
				data.mNoticeType = r.readByte();
				data.mTakeItem   = r.readByte();
				data.mGiftType   = r.readByte();
				data.mItemIndex  = r.readInt();
				data.mAmount     = r.readInt();
				
				// res.mListPost must already be created by the Res_Post_GetListSystem constructor,
				// since Add is called on it without a null check.
				res.mListPost.Add(data);
			}

			return res;
		}
		
		
		/// <summary>
		/// Requests the user-mail list for the type in param.mType; unlike most requests in this
		/// file it sends no mPCID.
		/// </summary>
		public Res_Post_GetListUser fn_Post_GetListUser(Req_Post_GetListUser param)
		{
			// Without a session key the request is never sent, and the caller gets result code
			// 10004 as if the server had replied with it.
			if(!IsExistSessionKey())
				return new Res_Post_GetListUser() {mResult = 10004};
			
			PacketStream w = new PacketStream();

			// MakePacket is called before any field is written; the fields after it must follow in
			// the order the server expects, since the stream carries no field names.
			w.MakePacket(2705);
			// userindex
			w.write(mUserIdx);
			// sesionkey
			w.write(mSessionKey);
			// type
			w.write(param.mType);

			// The same mUserIdx written into the body is also passed to request_response.
			PacketStream r = request_response(ref w, mUserIdx, true, false);
			
			// A null return here is distinct from a server error: callers must check for null
			// before reading mResult, while errors arrive as a non-null result with a nonzero
			// mResult.
			if(r == null)
				return null;
			
			return Handle_Post_GetListUser(r);
		}
		
		/// <summary>
		/// The user-mail record stops after mType and has no title string ID, so it reads ten
		/// fields per entry against sixteen for system mail.
		/// </summary>
		private Res_Post_GetListUser Handle_Post_GetListUser(PacketStream r)
		{
			Post_Info data = null;
			Res_Post_GetListUser res = new Res_Post_GetListUser();
			
			res.mResult = r.readInt();
			// checkResponse is called before the result is tested, so it sees every reply, failed
			// or not.
			checkResponse(res);
			if(res.mResult != 0)
				return res;
			
			int length = r.readInt();
			for(int i=0; i<length; ++i)
			{
				data = new Post_Info();
				
				data.mPostIdx    = r.readLong();
				data.mUserIdx    = r.readLong();
				data.mCharID     = r.readInt();
				data.mBadgeID    = r.readInt();
				data.mUserName   = r.readString();
				data.mTitle      = r.readString();
				data.mIsMessage  = r.readByte();
				data.mRemainExpireTime = r.readInt();
				data.mReadPost   = r.readByte();
				data.mType       = r.readByte();
				
				res.mListPost.Add(data);
			}
			
			return res;
		}
		
		/// <summary>
		/// Opens one mail by its index and returns its message body.
		/// </summary>
		public Res_Post_Read fn_Post_Read(Req_Post_Read param)
		{
			if(!IsExistSessionKey())
				return new Res_Post_Read() {mResult = 10004};
			
			PacketStream w = new PacketStream();

			w.MakePacket(2707);
			// userindex
			w.write(mUserIdx);
			// sesionkey
			w.write(mSessionKey);
			// PostListIdx
			w.write(param.mPostIdx);
			
			PacketStream r = request_response(ref w, mUserIdx, true, false);
			
			if(r == null)
				return null;
			
			return Handle_Post_Read(r);
		}
		
		/// <summary>
		/// A successful read carries a single string after the result code.
		/// </summary>
		private Res_Post_Read Handle_Post_Read(PacketStream r)
		{
			Res_Post_Read res = new Res_Post_Read();
			
			res.mResult = r.readInt();
			checkResponse(res);
			if(res.mResult != 0)
				return res;
			
			res.mMessage      = r.readString();
			
			return res;
		}
		
		/// <summary>
		/// Asks the server to delete one mail by index and reads back which index it deleted.
		/// </summary>
		public Res_Post_Delete fn_Post_Delete(Req_Post_Delete param)
		{
			if(!IsExistSessionKey())
				return new Res_Post_Delete() {mResult = 10004};
			
			PacketStream w = new PacketStream();
			
			w.MakePacket(2709);
			// userindex
			w.write(mUserIdx);
			// sesionkey
			w.write(mSessionKey);
			// PostListIdx
			w.write(param.mPostIdx);
			
			PacketStream r = request_response(ref w, mUserIdx, true, false);
			
			if(r == null)
				return null;
			
			return Handle_Post_Delete(r);
		}
		
		private Res_Post_Delete Handle_Post_Delete(PacketStream r)
		{
			Res_Post_Delete res = new Res_Post_Delete();
			
			res.mResult = r.readInt();
			checkResponse(res);
			if(res.mResult != 0)
				return res;
			
			// The deleted index comes from the reply, not from the request, so the caller can
			// confirm which mail the server removed.
			res.mDeletePostIdx = r.readLong();
			
			return res;
		}
		
		/// <summary>
		/// Sends a mail with a title and message to a list of receivers. param.mReceiverUserList
		/// must not be null, since its Count is read without a check.
		/// </summary>
		public Res_Post_Send fn_Post_Send(Req_Post_Send param)
		{
			if(!IsExistSessionKey())
				return new Res_Post_Send() {mResult = 10004};
			
			PacketStream w = new PacketStream();
			
			w.MakePacket(2713);
			// userindex
			w.write(mUserIdx);
			// sesionkey
			w.write(mSessionKey);
			// title
			w.write(param.mTitle);
			// message
			w.write(param.mMessage);
			
			// Length
			w.write(param.mReceiverUserList.Count);
			// The count is written first and the indices follow, e.g. receivers [7, 9] put 2, 7, 9
			// on the wire; an empty list writes only 0.
			for(int i=0; i<param.mReceiverUserList.Count; ++i)
			{
				// UserIdx
				w.write(param.mReceiverUserList[i]);
			}

			PacketStream r = request_response(ref w, mUserIdx, true, false);
			
			if(r == null)
				return null;
			
			return Handle_Post_Send(r);
		}
		
		/// <summary>
		/// The reply lists one long per mail the server created; its length is read from the stream
		/// and need not match the number of receivers sent.
		/// </summary>
		private Res_Post_Send Handle_Post_Send(PacketStream r)
		{
			Res_Post_Send res = new Res_Post_Send();
			
			res.mResult = r.readInt();
			checkResponse(res);
			if(res.mResult != 0)
				return res;
			
			int length = r.readInt();
			for(int i=0; i<length; ++i)
			{
				res.mSendPostList.Add(r.readLong());
			}

			return res;
		}

		/// <summary>
		/// Claims the attachments of several mails at once. The stream holds the count of
		/// param.mPostListIdx and then each index, so two mails write 2 followed by both indices.
		/// </summary>
		public Res_Post_ReceiveGift fn_Post_ReceiveGift(Req_Post_ReceiveGift param)
		{
			if(!IsExistSessionKey())
				return new Res_Post_ReceiveGift() {mResult = 10004};

			PacketStream w = new PacketStream();

			w.MakePacket(2711);
			// UserIdx
			w.write(mUserIdx);
			// SessionKey
			w.write(mSessionKey);
			// PCID
			w.write(mPCID);
			// Length
			w.write(param.mPostListIdx.Count);
			for(int i=0; i<param.mPostListIdx.Count; ++i)
			{
				// PostListIdx
				w.write(param.mPostListIdx[i]);
			}
			
			PacketStream r = request_response(ref w, mUserIdx, true, false);
			
			if(r == null)
				return null;
			
			return Handle_Post_ReceiveGift(r);
		}
		
		/// <summary>
		/// The reply has five sections in fixed order: currency and item-version header, plain
		/// items, jewels, equipment, gacha results, then the new-mask list. Each section is
		/// count-prefixed and must be read in full before the next one.
		/// </summary>
		Res_Post_ReceiveGift Handle_Post_ReceiveGift(PacketStream r)
		{
			Res_Post_ReceiveGift res = new Res_Post_ReceiveGift();
			
			res.mResult = r.readInt();
			checkResponse(res);
			if(res.mResult != 0)
				return res;
			
			// Stamina is read as a short while the other balances are ints; swapping these reads
			// would shift every later field.
			res.mRemainGold    = r.readInt();
			res.mRemainRuby    = r.readInt();
			res.mRemainFP      = r.readInt();
			res.mRemainTopaz   = r.readInt();
			res.mRemainStamina = r.readShort();
			res.mItemVersion   = r.readLong();

			// One variable is reused as the count for the plain, jewel and equipment sections;
			// each section reads its own count just before its loop.
			int rListAddItem = r.readInt();
			for(int i=0; i<rListAddItem; ++i)
			{
				ItemInfo item_info = new ItemInfo();
				
				item_info.mIdx = r.readLong();
				item_info.mID  = r.readInt();
				item_info.mCnt = r.readShort();
				
				res.mListAddItem.Add(item_info);
			}
			
			rListAddItem = r.readInt();
			for(int i=0; i<rListAddItem; ++i)
			{
				ItemInfo_Jewel item_info = new ItemInfo_Jewel();
				
				item_info.mIdx = r.readLong();
				item_info.mID  = r.readInt();
				// Jewel counts are not sent: every jewel record is fixed at 1 locally and only
				// index, ID and force bonus are read.
				item_info.mCnt = 1;
				item_info.mForceBonus  = r.readShort();
				
				res.mListAddItem_Jewel.Add(item_info);
			}
			
			rListAddItem = r.readInt();
			for(int i=0; i<rListAddItem; ++i)
			{
				// Equipment records have a fixed layout of five scalars, three sub-ability values,
				// three ID/value pairs of random abilities, a reforge ID, a socket count and three
				// jewel indices.
				ItemInfo_Equip item_info = new ItemInfo_Equip();
				
				item_info.mIdx = r.readLong();				
				item_info.mID  = r.readInt();				
				item_info.mExp = r.readInt();				
				item_info.mLock                              = r.readByte();		
				item_info.mInstallPresetID                   = r.readByte();		
				item_info.mMainAbilityValue                  = r.readFloat();		
				// These indexed writes require ItemInfo_Equip to create mSubAbilityValue,
				// mRandomAbilityID, mRandomAbilityValue and mInstallJewelIdx with at least three
				// slots each; otherwise they throw.
				item_info.mSubAbilityValue[0]                = r.readFloat();
				item_info.mSubAbilityValue[1]                = r.readFloat();
				item_info.mSubAbilityValue[2]                = r.readFloat();
				item_info.mRandomAbilityID[0]                = r.readInt();		
				item_info.mRandomAbilityValue[0]             = r.readFloat();		
				item_info.mRandomAbilityID[1]                = r.readInt();		
				item_info.mRandomAbilityValue[1]             = r.readFloat();		
				item_info.mRandomAbilityID[2]                = r.readInt();		
				item_info.mRandomAbilityValue[2]             = r.readFloat();
				
				item_info.mReforgeID                         = r.readInt();
				
				// All three jewel slots are read whatever mSocketCnt holds, so a record with one
				// socket still consumes three longs.
				item_info.mSocketCnt                         = r.readByte();
				item_info.mInstallJewelIdx[0]                = r.readLong();		
				item_info.mInstallJewelIdx[1]                = r.readLong();
				item_info.mInstallJewelIdx[2]                = r.readLong();
				
				res.mListAddItem_Equip.Add(item_info);
			}

			// Here each gacha result is read as item ID, count, then a type byte;
			// Handle_Mission_Reward reads the same three fields in a different order, and each
			// must match its own reply.
			int sizeGachaResultList = r.readInt();
			for(int index=0; index<sizeGachaResultList; ++index)
			{
				Gacha_Result gacha_result = new Gacha_Result();
				
				gacha_result.mItemID    = r.readInt();		
				gacha_result.mItemCount = r.readInt();		
				gacha_result.mItemType  = r.readByte();
				
				res.mListGacha_Result.Add(gacha_result);
			}		

			// The new-mask ints are the last section of the reply.
			int rNewMask = r.readInt();
			for(int i=0; i<rNewMask; ++i)
			{
				res.mNewMask.Add(r.readInt());
			}
			
			return res;
		}

		/// <summary>
		/// Fetches the player's endless-tower state; the request carries only the identity fields.
		/// </summary>
		public Res_InfiniteTop_GetMyInfo fn_InfiniteTop_GetMyInfo()
		{
			if(!IsExistSessionKey())
				return new Res_InfiniteTop_GetMyInfo() {mResult = 10004};
			
			PacketStream w = new PacketStream();

			w.MakePacket(2801);			
			// userindex
			w.write(mUserIdx);
			// sesionkey
			w.write(mSessionKey);
			// PCID
			w.write(mPCID);
			
			PacketStream r = request_response(ref w, mUserIdx, true, false);
			
			if(r == null)
				return null;
			
			return Handle_InfiniteTop_GetMyInfo(r);
		}
		
		
		private Res_InfiniteTop_GetMyInfo Handle_InfiniteTop_GetMyInfo(PacketStream r)
		{
			Res_InfiniteTop_GetMyInfo res = new Res_InfiniteTop_GetMyInfo();
			
			res.mResult      = r.readInt();
			checkResponse(res);

			if(res.mResult != 0)
				return res;
			
			// Position stage, ticket count and the time remaining until the next ticket follow the
			// result code in that order.
			res.mPositionStageID = r.readInt();
			res.mTicketCount = r.readInt();
			res.mRemainTimeAddTicket = r.readInt();
			
			return res;
		}

		/// <summary>
		/// Fetches friends' endless-tower positions using the same identity-only request shape.
		/// </summary>
		public Res_InfiniteTop_GetFriendsInfo fn_InfiniteTop_GetFriendsInfo()
		{
			if(!IsExistSessionKey())
				return new Res_InfiniteTop_GetFriendsInfo() {mResult = 10004};
			
			PacketStream w = new PacketStream();

			w.MakePacket(2803);			
			// userindex
			w.write(mUserIdx);
			// sesionkey
			w.write(mSessionKey);
			// PCID
			w.write(mPCID);
			
			PacketStream r = request_response(ref w, mUserIdx, true, false);
			
			if(r == null)
				return null;
			
			return Handle_InfiniteTop_GetFriendsInfo(r);
		}
		
		
		private Res_InfiniteTop_GetFriendsInfo Handle_InfiniteTop_GetFriendsInfo(PacketStream r)
		{
			Infinite_FriendInfo data = null;
			Res_InfiniteTop_GetFriendsInfo res = new Res_InfiniteTop_GetFriendsInfo();
			
			res.mResult = r.readInt();
			checkResponse(res);
			if(res.mResult != 0)
				return res;
			
			// Each friend record reads a long, an int, a string and an int, in that order.
			int length = r.readInt();
			for(int i=0; i<length; ++i)
			{
				data = new Infinite_FriendInfo();
				
				data.mUserIdx = r.readLong();
				data.mCharID  = r.readInt();
				data.mUserName = r.readString();
				data.mPositionStageID = r.readInt();
				
				res.mFriendList.Add(data);
			}
			
			return res;
		}

		/// <summary>
		/// Spends a gold box in the endless tower; the reply gives the updated gold, tickets and
		/// ticket timer.
		/// </summary>
		public Res_InfiniteTop_UseGoldbox fn_InfiniteTop_UseGoldbox()
		{
			if(!IsExistSessionKey())
				return new Res_InfiniteTop_UseGoldbox() {mResult = 10004};
			
			PacketStream w = new PacketStream();

			w.MakePacket(2805);			
			// userindex
			w.write(mUserIdx);
			// sesionkey
			w.write(mSessionKey);
			// PCID
			w.write(mPCID);
			
			PacketStream r = request_response(ref w, mUserIdx, true, false);
			
			if(r == null)
				return null;
			
			return Handle_InfiniteTop_UseGoldbox(r);
		}
		
		
		/// <summary>
		/// Three ints follow a success code; a failure leaves all three at their default values.
		/// </summary>
		private Res_InfiniteTop_UseGoldbox Handle_InfiniteTop_UseGoldbox(PacketStream r)
		{
			Res_InfiniteTop_UseGoldbox res = new Res_InfiniteTop_UseGoldbox();
			
			res.mResult = r.readInt();
			checkResponse(res);
			if(res.mResult != 0)
				return res;
			
			res.mRemainGold = r.readInt();
			res.mRemainTicket = r.readInt();
			res.mRemainTimeAddTicket = r.readInt();			
			
			return res;
		}
		
		/// <summary>
		/// Starts an endless-tower stage and receives the play session key that EndStage and
		/// ContinueStage later send back.
		/// </summary>
		public Res_InfiniteTop_StartStage fn_InfiniteTop_StartStage()
		{
			if(!IsExistSessionKey())
				return new Res_InfiniteTop_StartStage() {mResult = 10004};
			
			PacketStream w = new PacketStream();

			w.MakePacket(2807);			
			// userindex
			w.write(mUserIdx);
			// sesionkey
			w.write(mSessionKey);
			// PCID
			w.write(mPCID);
			
			PacketStream r = request_response(ref w, mUserIdx, true, false);
			
			if(r == null)
				return null;
			
			return Handle_InfiniteTop_StartStage(r);
		}
		
		
		private Res_InfiniteTop_StartStage Handle_InfiniteTop_StartStage(PacketStream r)
		{
			Res_InfiniteTop_StartStage res = new Res_InfiniteTop_StartStage();
			
			res.mResult = r.readInt();
			checkResponse(res);
			if(res.mResult != 0)
				return res;
			
			// The play session key is a string and comes before the ticket and cost ints.
			res.mPlaySessionKey = r.readString();
			res.mRemainTicket = r.readInt();
			res.mRemainTimeAddTicket = r.readInt();	
			res.mContinueNeedRuby = r.readInt();	
			
			return res;
		}
		
		/// <summary>
		/// Reports the outcome of an endless-tower stage. param.mPlaySessionKey should be the key
		/// returned by StartStage for the same run.
		/// </summary>
		public Res_InfiniteTop_EndStage fn_InfiniteTop_EndStage(Req_InfiniteTop_EndStage param)
		{
			if(!IsExistSessionKey())
				return new Res_InfiniteTop_EndStage() {mResult = 10004};
			
			PacketStream w = new PacketStream();

			// After the identity fields, stage ID, session key, win flag, clear time, combo count
			// and kill count are written in this fixed order.
			w.MakePacket(2809);			
			// userindex
			w.write(mUserIdx);
			// sesionkey
			w.write(mSessionKey);
			// PCID
			w.write(mPCID);
			// PlayStageID
			w.write(param.mPlayStageID);
			// PlaySessionKey
			w.write(param.mPlaySessionKey);
			// Win
			w.write(param.mWin);
			// ClearTime
			w.write(param.mClearTime);
			// ComboCount
			w.write(param.mComboCount);
			// KillNPCCount
			w.write(param.mKillNPCCount);
			
			PacketStream r = request_response(ref w, mUserIdx, true, false);
			
			if(r == null)
				return null;
			
			return Handle_InfiniteTop_EndStage(r);
		}
		
		
		/// <summary>
		/// Unlike the gift-claim reply, this one has no gacha section: the new-mask list follows
		/// the equipment list directly.
		/// </summary>
		private Res_InfiniteTop_EndStage Handle_InfiniteTop_EndStage(PacketStream r)
		{
			Res_InfiniteTop_EndStage res = new Res_InfiniteTop_EndStage();
			
			res.mResult = r.readInt();
			checkResponse(res);
			if(res.mResult != 0)
				return res;
			
			// mGivePostbox is a single byte read between the gold balance and the item version.
			res.mNextOpenSpotID     = r.readInt();
			res.mRemainRuby = r.readInt();
			res.mRemainGold = r.readInt();
			res.mGivePostbox = r.readByte();
			res.mItemVersion   = r.readLong();			
			
			int rListAddItem = r.readInt();
			for(int i=0; i<rListAddItem; ++i)
			{
				ItemInfo item_info = new ItemInfo();
				
				item_info.mIdx = r.readLong();
				item_info.mID  = r.readInt();
				item_info.mCnt = r.readShort();
				
				res.mListAddItem.Add(item_info);
			}
			
			rListAddItem = r.readInt();
			for(int i=0; i<rListAddItem; ++i)
			{
				ItemInfo_Jewel item_info = new ItemInfo_Jewel();
				
				item_info.mIdx = r.readLong();
				item_info.mID  = r.readInt();
				item_info.mCnt = 1;
				item_info.mForceBonus  = r.readShort();
				
				res.mListAddItem_Jewel.Add(item_info);
			}
			
			rListAddItem = r.readInt();
			for(int i=0; i<rListAddItem; ++i)
			{
				ItemInfo_Equip item_info = new ItemInfo_Equip();
				
				item_info.mIdx = r.readLong();				
				item_info.mID  = r.readInt();				
				item_info.mExp = r.readInt();				
				item_info.mLock                              = r.readByte();		
				item_info.mInstallPresetID                   = r.readByte();		
				item_info.mMainAbilityValue                  = r.readFloat();		
				item_info.mSubAbilityValue[0]                = r.readFloat();
				item_info.mSubAbilityValue[1]                = r.readFloat();
				item_info.mSubAbilityValue[2]                = r.readFloat();
				item_info.mRandomAbilityID[0]                = r.readInt();		
				item_info.mRandomAbilityValue[0]             = r.readFloat();		
				item_info.mRandomAbilityID[1]                = r.readInt();		
				item_info.mRandomAbilityValue[1]             = r.readFloat();		
				item_info.mRandomAbilityID[2]                = r.readInt();		
				item_info.mRandomAbilityValue[2]             = r.readFloat();
				
				item_info.mReforgeID                         = r.readInt();
				
				item_info.mSocketCnt                         = r.readByte();
				item_info.mInstallJewelIdx[0]                = r.readLong();		
				item_info.mInstallJewelIdx[1]                = r.readLong();
				item_info.mInstallJewelIdx[2]                = r.readLong();
				
				res.mListAddItem_Equip.Add(item_info);
			}

			// The new-mask list closes the reply; its count is read just before the loop.
			int sizeNewMask = r.readInt();
			for(int i=0; i<sizeNewMask; ++i)
			{
				res.mNewMask.Add(r.readInt());
			}
			return res;
		}
		
		/// <summary>
		/// Pays to continue an endless-tower stage, identified by stage ID and play session key.
		/// </summary>
		public Res_InfiniteTop_ContinueStage fn_InfiniteTop_ContinueStage(Req_InfiniteTop_ContinueStage param)
		{
			if(!IsExistSessionKey())
				return new Res_InfiniteTop_ContinueStage() {mResult = 10004};
			
			PacketStream w = new PacketStream();

			w.MakePacket(2811);			
			// userindex
			w.write(mUserIdx);
			// sesionkey
			w.write(mSessionKey);
			// PCID
			w.write(mPCID);
			// PlayStageID
			w.write(param.mPlayStageID);
			// PlaySessionKey
			w.write(param.mPlaySessionKey);

			PacketStream r = request_response(ref w, mUserIdx, true, false);
			
			if(r == null)
				return null;
			
			return Handle_InfiniteTop_ContinueStage(r);
		}
		
		
		/// <summary>
		/// The reply gives the ruby balance after paying and the price of the next continue.
		/// </summary>
		private Res_InfiniteTop_ContinueStage Handle_InfiniteTop_ContinueStage(PacketStream r)
		{
			Res_InfiniteTop_ContinueStage res = new Res_InfiniteTop_ContinueStage();
			
			res.mResult = r.readInt();
			checkResponse(res);
			if(res.mResult != 0)
				return res;
			
			res.mRemainRuby = r.readInt();
			res.mNextContinueNeedRuby = r.readInt();
			
			return res;
		}

		/// <summary>
		/// Fetches weekly-dungeon state: tickets, time until the next opening, open dungeon type
		/// and last played dungeon.
		/// </summary>
		public Res_WeekDungeon_GetMyInfo fn_WeekDungeon_GetMyInfo()
		{
			if(!IsExistSessionKey())
				return new Res_WeekDungeon_GetMyInfo() {mResult = 10004};
			
			PacketStream w = new PacketStream();

			w.MakePacket(2901);			
			// userindex
			w.write(mUserIdx);
			// sesionkey
			w.write(mSessionKey);
			// PCID
			w.write(mPCID);
			
			PacketStream r = request_response(ref w, mUserIdx, true, false);
			
			if(r == null)
				return null;
			
			return Handle_WeekDungeon_GetMyInfo(r);
		}
		
		
		private Res_WeekDungeon_GetMyInfo Handle_WeekDungeon_GetMyInfo(PacketStream r)
		{
			Res_WeekDungeon_GetMyInfo res = new Res_WeekDungeon_GetMyInfo();
			
			res.mResult      = r.readInt();
			checkResponse(res);
			if(res.mResult != 0)
				return res;
			
			res.mRemainTicket = r.readInt();
			res.mNextOpenRemainTime = r.readInt();
			// The open dungeon type is one byte between two ints, so it must be read as a byte to
			// keep the later int aligned.
			res.mOpenDungeonType = r.readByte();
			res.mPlayedDungeonID = r.readInt();
			return res;
		}
		
		/// <summary>
		/// Starts a weekly-dungeon stage at param.mLevel, which is written after the identity
		/// fields.
		/// </summary>
		public Res_WeekDungeon_StartStage fn_WeekDungeon_StartStage(Req_WeekDungeon_StartStage param)
		{
			if(!IsExistSessionKey())
				return new Res_WeekDungeon_StartStage() {mResult = 10004};
			
			PacketStream w = new PacketStream();

			w.MakePacket(2903);			
			// userindex
			w.write(mUserIdx);
			// sesionkey
			w.write(mSessionKey);
			// PCID
			w.write(mPCID);

			w.write(param.mLevel);

			PacketStream r = request_response(ref w, mUserIdx, true, false);
			
			if(r == null)
				return null;
			
			return Handle_WeekDungeon_StartStage(r);
		}
		
		
		/// <summary>
		/// The play session key arrives first, then tickets, a one-byte remaining continue count,
		/// and the next continue price.
		/// </summary>
		private Res_WeekDungeon_StartStage Handle_WeekDungeon_StartStage(PacketStream r)
		{
			Res_WeekDungeon_StartStage res = new Res_WeekDungeon_StartStage();
			
			res.mResult = r.readInt();
			checkResponse(res);
			if(res.mResult != 0)
				return res;
			
			res.mPlaySessionKey = r.readString();
			res.mRemainTicket = r.readInt();
			res.mRemainContinueCount = r.readByte();
			res.mNextContinueNeedRuby = r.readInt();
			return res;
		}
		
		/// <summary>
		/// Reports a weekly-dungeon result followed by a play log whose entries are sent one by
		/// one.
		/// </summary>
		public Res_WeekDungeon_EndStage fn_WeekDungeon_EndStage(Req_WeekDungeon_EndStage param)
		{
			if(!IsExistSessionKey())
				return new Res_WeekDungeon_EndStage() {mResult = 10004};
			
			PacketStream w = new PacketStream();

			w.MakePacket(2905);			
			// userindex
			w.write(mUserIdx);
			// sesionkey
			w.write(mSessionKey);
			// PCID
			w.write(mPCID);
			// PlaySessionKey
			w.write(param.mPlaySessionKey);
			// Clear
			w.write(param.mClear);
			// ClearTime
			w.write(param.mClearTime);
			// ComboCount
			w.write(param.mComboCount);
			// KillNPCCount
			w.write(param.mKillNPCCount);
			
			// PlayLog
			w.write(param.mPlayLog.Count);
			// Each log entry writes six values in order, so a log of two entries writes the count
			// 2 followed by twelve values; param.mPlayLog must not be null.
			for(int i = 0; i < param.mPlayLog.Count; ++i)
			{
				PlayLog log = param.mPlayLog[i];
				w.write(log.mOwnerPosX);
				w.write(log.mOwnerPosZ);
				w.write(log.mDefensePosX);
				w.write(log.mDefensePosZ);
				w.write(log.mAttckType);
				w.write(log.mDamage);
			}

			PacketStream r = request_response(ref w, mUserIdx, true, false);
			
			if(r == null)
				return null;
			
			return Handle_WeekDungeon_EndStage(r);
		}
		
		
		/// <summary>
		/// The reply has the same item, jewel, equipment and new-mask sections as the endless-tower
		/// EndStage, after a shorter header of ruby, gold and item version.
		/// </summary>
		private Res_WeekDungeon_EndStage Handle_WeekDungeon_EndStage(PacketStream r)
		{
			Res_WeekDungeon_EndStage res = new Res_WeekDungeon_EndStage();
			
			res.mResult = r.readInt();
			checkResponse(res);
			if(res.mResult != 0)
				return res;
				
			res.mRemainRuby = r.readInt();
			res.mRemainGold = r.readInt();
			res.mItemVersion = r.readLong();			
			
			int rListAddItem = r.readInt();
			for(int i=0; i<rListAddItem; ++i)
			{
				ItemInfo item_info = new ItemInfo();
				
				item_info.mIdx = r.readLong();
				item_info.mID  = r.readInt();
				item_info.mCnt = r.readShort();
				
				res.mListAddItem.Add(item_info);
			}
			
			rListAddItem = r.readInt();
			for(int i=0; i<rListAddItem; ++i)
			{
				ItemInfo_Jewel item_info = new ItemInfo_Jewel();
				
				item_info.mIdx = r.readLong();
				item_info.mID  = r.readInt();
				item_info.mCnt = 1;
				item_info.mForceBonus  = r.readShort();
				
				res.mListAddItem_Jewel.Add(item_info);
			}
			
			rListAddItem = r.readInt();
			for(int i=0; i<rListAddItem; ++i)
			{
				ItemInfo_Equip item_info = new ItemInfo_Equip();
				
				item_info.mIdx = r.readLong();				
				item_info.mID  = r.readInt();				
				item_info.mExp = r.readInt();				
				item_info.mLock                              = r.readByte();		
				item_info.mInstallPresetID                   = r.readByte();		
				item_info.mMainAbilityValue                  = r.readFloat();		
				item_info.mSubAbilityValue[0]                = r.readFloat();
				item_info.mSubAbilityValue[1]                = r.readFloat();
				item_info.mSubAbilityValue[2]                = r.readFloat();
				item_info.mRandomAbilityID[0]                = r.readInt();		
				item_info.mRandomAbilityValue[0]             = r.readFloat();		
				item_info.mRandomAbilityID[1]                = r.readInt();		
				item_info.mRandomAbilityValue[1]             = r.readFloat();		
				item_info.mRandomAbilityID[2]                = r.readInt();		
				item_info.mRandomAbilityValue[2]             = r.readFloat();
				
				item_info.mReforgeID                         = r.readInt();
				
				item_info.mSocketCnt                         = r.readByte();
				item_info.mInstallJewelIdx[0]                = r.readLong();		
				item_info.mInstallJewelIdx[1]                = r.readLong();
				item_info.mInstallJewelIdx[2]                = r.readLong();
				
				res.mListAddItem_Equip.Add(item_info);
			}

			// The new-mask list is the last section of the reply.
			int sizeNewMask = r.readInt();
			for(int i=0; i<sizeNewMask; ++i)
			{
				res.mNewMask.Add(r.readInt());
			}
			return res;
		}
		
		/// <summary>
		/// Pays to continue a weekly-dungeon stage identified only by its play session key.
		/// </summary>
		public Res_WeekDungeon_ContinueStage fn_WeekDungeon_ContinueStage(Req_WeekDungeon_ContinueStage param)
		{
			if(!IsExistSessionKey())
				return new Res_WeekDungeon_ContinueStage() {mResult = 10004};
			
			PacketStream w = new PacketStream();

			w.MakePacket(2907);			
			// userindex
			w.write(mUserIdx);
			// sesionkey
			w.write(mSessionKey);
			// PCID
			w.write(mPCID);
			// PlaySessionKey
			w.write(param.mPlaySessionKey);

			PacketStream r = request_response(ref w, mUserIdx, true, false);
			
			if(r == null)
				return null;
			
			return Handle_WeekDungeon_ContinueStage(r);
		}
		
		
		/// <summary>
		/// The remaining continue count is a byte between the ruby balance and the next price.
		/// </summary>
		private Res_WeekDungeon_ContinueStage Handle_WeekDungeon_ContinueStage(PacketStream r)
		{
			Res_WeekDungeon_ContinueStage res = new Res_WeekDungeon_ContinueStage();
			
			res.mResult = r.readInt();
			checkResponse(res);
			if(res.mResult != 0)
				return res;
			
			res.mRemainRuby = r.readInt();
			res.mRemainContinueCount = r.readByte();
			res.mNextContinueNeedRuby = r.readInt();
			return res;
		}

		/// <summary>
		/// Lists missions of the type in param.mType together with the three reset timers.
		/// </summary>
		public Res_Mission_GetList fn_Mission_GetList(Req_Mission_GetList param)
		{
			if(!IsExistSessionKey())
				return new Res_Mission_GetList() {mResult = 10004};
			
			PacketStream w = new PacketStream();

			w.MakePacket(3001);			
			// userindex
			w.write(mUserIdx);
			// sesionkey
			w.write(mSessionKey);
			// PCID
			w.write(mPCID);
			// Type
			w.write(param.mType);
			
			PacketStream r = request_response(ref w, mUserIdx, true, false);
			
			if(r == null)
				return null;
			
			return Handle_Mission_GetList(r);
		}
		
		
		/// <summary>
		/// Each mission record is an ID, a point value and a reward byte.
		/// </summary>
		private Res_Mission_GetList Handle_Mission_GetList(PacketStream r)
		{
			Mission_Info data = null;
			Res_Mission_GetList res = new Res_Mission_GetList();
			
			res.mResult     = r.readInt();
			checkResponse(res);
			if(res.mResult != 0)
				return res;
			
			int length = r.readInt();
			for(int i=0; i<length; ++i)
			{
				data = new Mission_Info();
				
				data.mMissionID = r.readInt();
				data.mPoint = r.readInt();
				data.mReward = r.readByte();
				
				res.mMissionList.Add(data);
			}
			
			// The three reset timers come after the full mission list, so the loop must consume
			// every record before these ints are read.
			res.mRemainDailyReset = r.readInt();
			res.mRemainWeeklyReset = r.readInt();
			res.mRemainMonthlyReset = r.readInt();
			
			return res;
		}
		
		/// <summary>
		/// Asks which missions are now complete; the reply is a plain list of mission IDs.
		/// </summary>
		public Res_Mission_CheckComplete fn_Mission_CheckComplete()
		{
			if(!IsExistSessionKey())
				return new Res_Mission_CheckComplete() {mResult = 10004};
			
			PacketStream w = new PacketStream();

			w.MakePacket(3003);			
			// userindex
			w.write(mUserIdx);
			// sesionkey
			w.write(mSessionKey);
			// PCID
			w.write(mPCID);
			
			PacketStream r = request_response(ref w, mUserIdx, true, false);
			
			if(r == null)
				return null;
			
			return Handle_Mission_CheckComplete(r);
		}
		
		
		/// <summary>
		/// A success code is followed by a count and that many int IDs.
		/// </summary>
		private Res_Mission_CheckComplete Handle_Mission_CheckComplete(PacketStream r)
		{
			Res_Mission_CheckComplete res = new Res_Mission_CheckComplete();
			
			res.mResult     = r.readInt();
			checkResponse(res);
			if(res.mResult != 0)
				return res;
			
			int length = r.readInt();
			for(int i=0; i<length; ++i)
			{
				res.mCompleteMissionList.Add(r.readInt());
			}

			return res;
		}
		
		/// <summary>
		/// Claims rewards for several missions; the count of param.mListMissionID precedes the IDs.
		/// </summary>
		public Res_Mission_Reward fn_Mission_Reward(Req_Mission_Reward param)
		{
			if(!IsExistSessionKey())
				return new Res_Mission_Reward() {mResult = 10004};
			
			PacketStream w = new PacketStream();

			w.MakePacket(3005);			
			// userindex
			w.write(mUserIdx);
			// sesionkey
			w.write(mSessionKey);
			// PCID
			w.write(mPCID);
			// Length
			w.write(param.mListMissionID.Count);
			// ListMissionID
			for(int i=0; i<param.mListMissionID.Count; ++i)
			{
				// IDs are written in list order, so three missions write 3 followed by the three
				// IDs.
				w.write(param.mListMissionID[i]);
			}
			
			PacketStream r = request_response(ref w, mUserIdx, true, false);
			
			if(r == null)
				return null;
			
			return Handle_Mission_Reward(r);
		}
		
		
		/// <summary>
		/// The header mixes ints and shorts (stamina and VIP level are shorts), then the rewarded
		/// mission IDs, then the item version and the item sections.
		/// </summary>
		private Res_Mission_Reward Handle_Mission_Reward(PacketStream r)
		{
			Res_Mission_Reward res = new Res_Mission_Reward();
			
			res.mResult     = r.readInt();
			checkResponse(res);
			if(res.mResult != 0)
				return res;
			
			res.mRemainGold    = r.readInt();
			res.mRemainRuby    = r.readInt();
			res.mRemainTopaz   = r.readInt();
			res.mRemainStamina = r.readShort();
			res.mChangeVIPExp  = r.readInt();
			res.mVIPLevel      = r.readShort();
			
			// The echoed mission ID list sits between the header and the item version, so the item
			// version is read only after this loop ends.
			int rListMission = r.readInt();
			for(int i=0; i<rListMission; ++i)
			{
				res.mListMissionID.Add(r.readInt());
			}
			
			// The item version comes here, after the mission list, unlike the gift-claim reply
			// where it closes the header.
			res.mItemVersion   = r.readLong();			
			
			int rListAddItem = r.readInt();
			for(int i=0; i<rListAddItem; ++i)
			{
				ItemInfo item_info = new ItemInfo();
				
				item_info.mIdx = r.readLong();
				item_info.mID  = r.readInt();
				item_info.mCnt = r.readShort();
				
				res.mListAddItem.Add(item_info);
			}
			
			rListAddItem = r.readInt();
			for(int i=0; i<rListAddItem; ++i)
			{
				ItemInfo_Jewel item_info = new ItemInfo_Jewel();
				
				item_info.mIdx = r.readLong();
				item_info.mID  = r.readInt();
				item_info.mCnt = 1;
				item_info.mForceBonus  = r.readShort();
				
				res.mListAddItem_Jewel.Add(item_info);
			}
			
			rListAddItem = r.readInt();
			for(int i=0; i<rListAddItem; ++i)
			{
				ItemInfo_Equip item_info = new ItemInfo_Equip();
				
				item_info.mIdx = r.readLong();				
				item_info.mID  = r.readInt();				
				item_info.mExp = r.readInt();				
				item_info.mLock                              = r.readByte();		
				item_info.mInstallPresetID                   = r.readByte();		
				item_info.mMainAbilityValue                  = r.readFloat();		
				item_info.mSubAbilityValue[0]                = r.readFloat();
				item_info.mSubAbilityValue[1]                = r.readFloat();
				item_info.mSubAbilityValue[2]                = r.readFloat();
				item_info.mRandomAbilityID[0]                = r.readInt();		
				item_info.mRandomAbilityValue[0]             = r.readFloat();		
				item_info.mRandomAbilityID[1]                = r.readInt();		
				item_info.mRandomAbilityValue[1]             = r.readFloat();		
				item_info.mRandomAbilityID[2]                = r.readInt();		
				item_info.mRandomAbilityValue[2]             = r.readFloat();
				
				item_info.mReforgeID                         = r.readInt();
				
				item_info.mSocketCnt                         = r.readByte();
				item_info.mInstallJewelIdx[0]                = r.readLong();		
				item_info.mInstallJewelIdx[1]                = r.readLong();
				item_info.mInstallJewelIdx[2]                = r.readLong();
				
				res.mListAddItem_Equip.Add(item_info);
			}

			int sizeGachaResultList = r.readInt();
			for(int index=0; index<sizeGachaResultList; ++index)
			{
				Gacha_Result gacha_result = new Gacha_Result();
				
				// In this reply the type byte comes first, before the item ID and count.
				gacha_result.mItemType  = r.readByte();
				gacha_result.mItemID    = r.readInt();		
				gacha_result.mItemCount = r.readInt();		
				
				res.mListGacha_Result.Add(gacha_result);
			}	

			int sizeNewMask = r.readInt();
			for(int i=0; i<sizeNewMask; ++i)
			{
				res.mNewMask.Add(r.readInt());
			}
			return res;
		}		

		/// <summary>
		/// Asks for the chat channel ID using only the user index and session key.
		/// </summary>
		public Res_Chat_GetChannelID fn_Chat_GetChannelID()
		{
			if(!IsExistSessionKey())
				return new Res_Chat_GetChannelID() {mResult = 10004};
			
			PacketStream w = new PacketStream();			
			w.MakePacket(3109);			
			// userindex
			w.write(mUserIdx);
			// sesionkey
			w.write(mSessionKey);

			PacketStream r = request_response(ref w, mUserIdx, true, false);
			
			if(r == null)
				return null;
			
			return Handle_Chat_GetChannelID(r);
		}
		
		
		private Res_Chat_GetChannelID Handle_Chat_GetChannelID(PacketStream r)
		{
			Res_Chat_GetChannelID res = new Res_Chat_GetChannelID();
			
			res.mResult      = r.readInt();			
			checkResponse(res);
			if(res.mResult != 0)
				return res;
			
			// The channel ID is read as a long after a success code; on failure it stays at its
			// default value.
			res.mChannelID      = r.readLong();       	
			return res;
		}
	}	
}
