/*
 * Builds chat and shop requests for a NetSession and turns each server reply into a typed result
 * object. Each public fn_ method writes a packet ID, then mUserIdx and mSessionKey, then its own
 * fields into a PacketStream and hands it to request_response. The matching private Handle_ method
 * reads the reply in the same fixed order. Each handler reads a result code, passes it to
 * checkResponse and returns early on anything but ERROR.SUCCESS, so the remaining fields are read
 * only on success. Fetching chat messages is the one exception: it runs as a Unity coroutine over
 * request_response_async and appends to the shared mChatGetMessage_Coroutine list instead of
 * returning a result.
 */
using System;
using System.Net.Sockets;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NetResult = System.Int32;

namespace masquerade_netmodule
{
	#region NetSession
	public partial class NetSession : MonoBehaviour
	{
		#region ˭۲
		/// <summary>
		/// Driven by StartCoroutine, so it returns no result and fills the shared
		/// mChatGetMessage_Coroutine instead; the caller reads that object after the coroutine
		/// ends. Nothing here clears mChatList beforehand, so each run appends to whatever the list
		/// already holds.
		/// </summary>
		public IEnumerator fn_Chat_GetMessage(Req_Chat_GetMessage param)
		{			
			// Yields once before doing any work, so the request starts on a later frame rather
			// than inside the caller's StartCoroutine call.
			yield return null;
			
			// With no network the coroutine ends at once: nothing is sent, and the shared result
			// object is left exactly as it was.
			if(!isNetwork())
			{
				yield break;		
			}
			
			// Without a session key the shared result is set to ERROR.SUCCESS and nothing is sent,
			// so the caller sees success together with the list it already had.
			if(!IsExistSessionKey())
			{
				mChatGetMessage_Coroutine.mResult = ERROR.SUCCESS;
				yield break;
			}
			
			// MakePacket is given the packet ID before any field is written; every write after it
			// adds to the body in the order the reader on the other side consumes it.
			PacketStream sp = new PacketStream();
			sp.MakePacket( (int)PacketID.NtoS_Chat_GetMessage ); 	// ȣϴ ID 
			
			// User index and session key lead the body of every request in this file, ahead of the
			// request's own fields.
			sp.write(mUserIdx);	
			sp.write(mSessionKey);	
			
			// The language list goes out as a count followed by each entry, so an empty list sends
			// only a zero. A null list throws on Count before anything is sent.
			int nCount = param.mLanguage.Count;
			
			sp.write(nCount);
			
			for(int i=0; i<nCount; ++i)
			{
				sp.write(param.mLanguage[i]);
			}
			
			// Waits for the async exchange to finish. The reply is not returned but left in
			// mReceivePacket_Async, which the next lines read.
			yield return StartCoroutine(request_response_async(sp, mNetInfo_Chat_GetMessage_Coroutine, false));	
			
			// A null shared reply means nothing came back to parse, so the coroutine stops without
			// touching the chat list.
			if(mReceivePacket_Async == null)
			{
				yield break;
			}
		
			// The handler catches parse exceptions and still returns res, so res may hold a
			// partial list. Entries are copied out only when the result code is ERROR.SUCCESS.
			Res_Chat_GetMessage res  = Handle_Chat_GetMessage(mReceivePacket_Async);
			
			if(res != null && res.mResult == ERROR.SUCCESS)
			{
				// Appends one by one in server order. For example, three received messages added
				// to a list that already holds two leave it with five.
				for(int i=0; i<res.mChatList.Count; ++i)
				{
					mChatGetMessage_Coroutine.mChatList.Add(res.mChatList[i]);
				}
			}
			
			yield break;
		}
		
		/// <summary>
		/// Unlike the other handlers, parsing runs inside a try block. If a read fails partway,
		/// entries already parsed stay in res.mChatList and res is still returned.
		/// </summary>
		private Res_Chat_GetMessage Handle_Chat_GetMessage(PacketStream r)
		{
			ChatInfo chatInfo = null;
			Res_Chat_GetMessage res = new Res_Chat_GetMessage();
			
			try 
			{
				// residn I4, mReasonCode I4
				res.mResult = (NetResult)r.readInt();		
				// checkResponse runs before the early return, so it sees both success and failure
				// codes.
				checkResponse(res);
				
				if(res.mResult != ERROR.SUCCESS) 
				{
					return res;
				}
	
				// Count prefix for the chat list. Each entry is a short, two longs and two
				// strings, in exactly this order, and must match the server's layout.
				int tcnt = r.readInt(); // mChatList I4				
				for(int arridx = 0; arridx < tcnt; ++arridx) 
				{
					chatInfo = new ChatInfo();
				
					chatInfo.mChatType = r.readShort();			
					chatInfo.mChatSeqID = r.readLong();	
					chatInfo.mUserIdx = r.readLong();
					chatInfo.mUserName = r.readString();
					chatInfo.mMessage = r.readString();
				
					res.mChatList.Add(chatInfo);
				}
			}
			catch (System.Exception e)
			{
				string strLog = e.Message;
			}
			return res;
		}
		#endregion
		
		#region ° Ƿ 
		/// <summary>
		/// Sends one chat message synchronously. On success the reply carries only a result code.
		/// </summary>
		public Res_Chat_SendMessage fn_Chat_SendMessage(Req_Chat_SendMessage param)
		{			
			if(!IsExistSessionKey())
			{
				return (new Res_Chat_SendMessage(){mResult = ERROR.INVALID_SESSION});	
			}	
			
			PacketStream sp = new PacketStream();
			sp.MakePacket( (int)PacketID.NtoS_Chat_SendMessage ); 	// ȣϴ ID 
			
			sp.write(mUserIdx);	
			sp.write(mSessionKey);	
			
			// Type, language, message and whisper target name are written in this order. The
			// whisper name is written whatever the type, so a request always carries all four
			// fields.
			sp.write(param.mType);
			sp.write(param.mLanguage);				
			sp.write(param.mMessage);		
			sp.write(param.mWhisperUserName);				
			
			// Synchronous exchange. A null reply is passed straight back, so callers must handle a
			// null return as well as a result code.
			PacketStream rp = request_response(ref sp, mUserIdx, true);	

			if(rp == null)
			{
				return null;
			}					

			return Handle_Chat_SendMessage(rp);
		}
		
		/// <summary>
		/// Only the result code is parsed. Both branches return the same object, so success and
		/// failure differ only in mResult.
		/// </summary>
		private Res_Chat_SendMessage	Handle_Chat_SendMessage(PacketStream r)
		{
			Res_Chat_SendMessage	res = new Res_Chat_SendMessage();
			
			// residn I4, mReasonCode I4
			res.mResult = (NetResult)r.readInt();	
			checkResponse(res);
			
			if(res.mResult != ERROR.SUCCESS) 
			{
				return res;
			}			

			return res;
		}
		#endregion
		
		#region ä  ũ ̵
		/// <summary>
		/// Requests entry to the channel in mEnterChannelID.
		/// </summary>
		public Res_Chat_EnterChannel fn_Chat_EnterChannel(Req_Chat_EnterChannel param)
		{			
			if(!IsExistSessionKey())
			{
				return (new Res_Chat_EnterChannel(){mResult = ERROR.INVALID_SESSION});	
			}	
			
			PacketStream sp = new PacketStream();
			sp.MakePacket( (int)PacketID.NtoS_Chat_EnterChannel ); 	// ȣϴ ID     

			
			sp.write(mUserIdx);	
			sp.write(mSessionKey);	
			
			// The only request field after the header.
			sp.write(param.mEnterChannelID);	
			
			PacketStream rp = request_response(ref sp, mUserIdx, true);	

			if(rp == null)
			{
				return null;
			}					

			return Handle_Chat_EnterChannel(rp);
		}
		
		private Res_Chat_EnterChannel	Handle_Chat_EnterChannel(PacketStream r)
		{
			Res_Chat_EnterChannel	res = new Res_Chat_EnterChannel();
			
			// residn I4, mReasonCode I4
			res.mResult = (NetResult)r.readInt();	
			checkResponse(res);
			
			if(res.mResult != ERROR.SUCCESS) 
			{
				return res;
			}		
			
			// Read from the reply on success, not copied from the request. On failure it keeps
			// whatever a new Res_Chat_EnterChannel starts with.
			res.mEnterChannelID = r.readLong();		

			return res;
		}
		#endregion
		
		#region ޽ ޱ		
		/// <summary>
		/// Fetches notice messages for a single language value, whereas the chat fetch sends a
		/// counted list of languages.
		/// </summary>
		public Res_Chat_GetNoticeMessage fn_Chat_GetNoticeMessage(Req_Chat_GetNoticeMessage param)
		{			
			if(!IsExistSessionKey())
			{
				return (new Res_Chat_GetNoticeMessage(){mResult = ERROR.INVALID_SESSION});	
			}	
			
			PacketStream sp = new PacketStream();
			sp.MakePacket( (int)PacketID.NtoS_Chat_GetNoticeMessage ); 	// ȣϴ ID 
			
			sp.write(mUserIdx);	
			sp.write(mSessionKey);	
			
			sp.write(param.mLanguage);			

			PacketStream rp = request_response(ref sp, mUserIdx, true);	

			if(rp == null)
			{
				return null;
			}		

			return Handle_Chat_GetNoticeMessage(rp);
		}
		
		private Res_Chat_GetNoticeMessage	Handle_Chat_GetNoticeMessage(PacketStream r)
		{
			Chat_Notice noticeInfo = null;
			Res_Chat_GetNoticeMessage	res = new Res_Chat_GetNoticeMessage();
			
			// residn I4, mReasonCode I4
			res.mResult = (NetResult)r.readInt();		
			checkResponse(res);
			
			if(res.mResult != ERROR.SUCCESS) 
			{
				return res;
			}

			// Each notice is a short type followed by a string. A zero count leaves mNotice empty.
			int tcnt = r.readInt(); // mNotice I4				
			for(int arridx = 0; arridx < tcnt; ++arridx) 
			{
				noticeInfo = new Chat_Notice();
				
				noticeInfo.mType = r.readShort();
				noticeInfo.mMessage = r.readString();
				
				res.mNotice.Add(noticeInfo);
			}

			return res;
		}
		#endregion
		
		#region  ȸ 
		/// <summary>
		/// Queries the monthly item's status. The request carries only the user index and session
		/// key.
		/// </summary>
		public Res_Shop_GetMonthlyItemInfo fn_Shop_GetMonthlyItemInfo(Req_Shop_GetMonthlyItemInfo param)
		{			
			if(!IsExistSessionKey())
			{
				return (new Res_Shop_GetMonthlyItemInfo(){mResult = ERROR.INVALID_SESSION});	
			}	
			
			PacketStream sp = new PacketStream();
			sp.MakePacket( (int)PacketID.NtoS_Shop_GetMonthlyItemInfo ); 	// ȣϴ ID 
			
			sp.write(mUserIdx);	
			sp.write(mSessionKey);	
			
			PacketStream rp = request_response(ref sp, mUserIdx, true);	

			if(rp == null)
			{
				return null;
			}		

			return Handle_Shop_GetMonthlyItemInfo(rp);
		}
		
		private Res_Shop_GetMonthlyItemInfo	Handle_Shop_GetMonthlyItemInfo(PacketStream r)
		{
			Res_Shop_GetMonthlyItemInfo	res = new Res_Shop_GetMonthlyItemInfo();
			
			// residn I4, mReasonCode I4
			res.mResult = (NetResult)r.readInt();	
			checkResponse(res);
			
			if(res.mResult != ERROR.SUCCESS) 
			{
				return res;
			}			

			// Three ints in fixed order. All are the same size, so swapping two would mix up the
			// fields without any read failing.
			res.mRemainNextRecvTime = r.readInt();		// mRemainNextRecvTime I4		
			res.mAddRuby = r.readInt();		 			// mAddRuby I4		
			res.mRemainNextBuyTime = r.readInt();		// mRemainNextBuyTime I4		

			return res;
		}
		#endregion

		#region  ȸ 
		/// <summary>
		/// Buys the monthly item by sending the item ID followed by the purchase record, field by
		/// field.
		/// </summary>
		public Res_Shop_BuyMonthlyItem fn_Shop_BuyMonthlyItem(Req_Shop_BuyMonthlyItem param)
		{			
			if(!IsExistSessionKey())
			{
				return (new Res_Shop_BuyMonthlyItem(){mResult = ERROR.INVALID_SESSION});	
			}	
			
			PacketStream sp = new PacketStream();
			sp.MakePacket( (int)PacketID.NtoS_Shop_BuyMonthlyItem ); 	// ȣϴ ID 
			
			sp.write(mUserIdx);	
			sp.write(mSessionKey);	
			
			sp.write(param.mBuyItemID);	
			
			// The seventeen purchase-record fields are written in the same order as in
			// fn_Shop_BuyPackageItem_Money. The reader consumes them by position, so adding,
			// dropping or reordering one shifts every field after it.
			sp.write(param.mPerchaseInfo.mPID);			
			sp.write(param.mPerchaseInfo.mQuantity);			
			sp.write(param.mPerchaseInfo.mReceipt);			
			sp.write(param.mPerchaseInfo.mMarket);			
			sp.write(param.mPerchaseInfo.mAppID);			
			sp.write(param.mPerchaseInfo.mAppVersion);			
			sp.write(param.mPerchaseInfo.mDevice);			
			sp.write(param.mPerchaseInfo.mOSVersion);			
			sp.write(param.mPerchaseInfo.mCountry);			
			sp.write(param.mPerchaseInfo.mLanguage);			
			sp.write(param.mPerchaseInfo.mMac);			
			sp.write(param.mPerchaseInfo.mMdn);			
			sp.write(param.mPerchaseInfo.mAndroidID);			
			sp.write(param.mPerchaseInfo.mUdid);			
			sp.write(param.mPerchaseInfo.mSignature);			
			sp.write(param.mPerchaseInfo.mCurrency);			
			sp.write(param.mPerchaseInfo.mPrice);			
			
			PacketStream rp = request_response(ref sp, mUserIdx, true);	

			if(rp == null)
			{
				return null;
			}		

			return Handle_Shop_BuyMonthlyItem(rp);
		}
		
		private Res_Shop_BuyMonthlyItem	Handle_Shop_BuyMonthlyItem(PacketStream r)
		{
			Res_Shop_BuyMonthlyItem	res = new Res_Shop_BuyMonthlyItem();
			
			// residn I4, mReasonCode I4
			res.mResult = (NetResult)r.readInt();		
			checkResponse(res);
			
			if(res.mResult != ERROR.SUCCESS) 
			{
				return res;
			}			

			// Five ints followed by one byte for mFirstInAppPurchase, in this order.
			res.mRemainRuby = r.readInt();				// mRemainRuby I4	
			res.mRemainNextRecvTime = r.readInt();		// mRemainNextRecvTime I4		
			res.mAddRuby = r.readInt();		 			// mAddRuby I4		
			res.mAddPostCount = r.readInt();		 	// mAddPostCount I4			
			res.mRemainNextBuyItem = r.readInt();		// mRemainNextBuyItem I4			
			res.mFirstInAppPurchase = r.readByte();		// mFirstInAppPurchase I1		

			return res;
		}
		#endregion
		
		#region  ȸ  
		/// <summary>
		/// Claims the monthly reward. Like the status query, it sends only the user index and
		/// session key.
		/// </summary>
		public Res_Shop_RecvMonthlyItem fn_Shop_RecvMonthlyItem(Req_Shop_RecvMonthlyItem param)
		{			
			if(!IsExistSessionKey())
			{
				return (new Res_Shop_RecvMonthlyItem(){mResult = ERROR.INVALID_SESSION});	
			}	
			
			PacketStream sp = new PacketStream();
			sp.MakePacket( (int)PacketID.NtoS_Shop_RecvMonthlyItem ); 	// ȣϴ ID 
			
			sp.write(mUserIdx);	
			sp.write(mSessionKey);	
			
			PacketStream rp = request_response(ref sp, mUserIdx, true);	

			if(rp == null)
			{
				return null;
			}		

			return Handle_Shop_RecvMonthlyItem(rp);
		}
		
		private Res_Shop_RecvMonthlyItem Handle_Shop_RecvMonthlyItem(PacketStream r)
		{
			Res_Shop_RecvMonthlyItem	res = new Res_Shop_RecvMonthlyItem();
			
			// residn I4, mReasonCode I4
			res.mResult = (NetResult)r.readInt();		
			checkResponse(res);
			
			if(res.mResult != ERROR.SUCCESS) 
			{
				return res;
			}			

			// Four ints. Unlike the buy reply, there is no mRemainNextBuyItem and no
			// mFirstInAppPurchase byte.
			res.mRemainRuby = r.readInt();				// mRemainRuby I4	
			res.mRemainNextRecvTime = r.readInt();		// mRemainNextRecvTime I4		
			res.mAddRuby = r.readInt();		 			// mAddRuby I4		
			
			res.mAddPostCount = r.readInt();		 	// AddPostCount I4				

			return res;
		}
		#endregion

		

		#region ޴ / ȭ ƼŬ Ű ü 
		/// <summary>
		/// Lists money-bought packages. From here on, every shop request writes mPCID as a third
		/// header field after the session key.
		/// </summary>
		public Res_Shop_GetPackageItemInfo_Money fn_Shop_GetPackageItemInfo_Money(Req_Shop_GetPackageItemInfo_Money param)
		{			
			if(!IsExistSessionKey())
			{
				return (new Res_Shop_GetPackageItemInfo_Money(){mResult = ERROR.INVALID_SESSION});	
			}	
			
			PacketStream sp = new PacketStream();
			sp.MakePacket( (int)PacketID.NtoS_Shop_GetPackageItemInfo_Money ); 	// ȣϴ ID 
			
			sp.write(mUserIdx);	
			sp.write(mSessionKey);
			sp.write(mPCID);	
			
			PacketStream rp = request_response(ref sp, mUserIdx, true);	

			if(rp == null)
			{
				return null;
			}		

			return Handle_Shop_GetPackageItemInfo_Money(rp);
		}
		
		private Res_Shop_GetPackageItemInfo_Money	Handle_Shop_GetPackageItemInfo_Money(PacketStream r)
		{
			Shop_PackageInfo info = null;
			Res_Shop_GetPackageItemInfo_Money	res = new Res_Shop_GetPackageItemInfo_Money();
			
			// residn I4, mReasonCode I4
			res.mResult = (NetResult)r.readInt();		
			checkResponse(res);
			
			if(res.mResult != ERROR.SUCCESS) 
			{
				return res;
			}

			// Each entry is an int shop ID followed by two shorts. A zero count leaves
			// mPackageList empty.
			int tcnt = r.readInt(); // mPackageList I4				
			for(int arridx = 0; arridx < tcnt; ++arridx) 
			{
				info = new Shop_PackageInfo();
				
				info.mShopID = r.readInt();		
				info.mMaxStockCnt = r.readShort();			
				info.mBuyCanCnt = r.readShort();		
				
				res.mPackageList.Add(info);
			}			

			return res;
		}
		#endregion
		
		#region ޴ / ȭ ƼŬ 
		/// <summary>
		/// Buys a money package. Unlike fn_Shop_BuyMonthlyItem, it writes mPCID before the item ID
		/// and the purchase record.
		/// </summary>
		public Res_Shop_BuyPackageItem_Money fn_Shop_BuyPackageItem_Money(Req_Shop_BuyPackageItem_Money param)
		{			
			if(!IsExistSessionKey())
			{
				return (new Res_Shop_BuyPackageItem_Money(){mResult = ERROR.INVALID_SESSION});	
			}	
			
			PacketStream sp = new PacketStream();
			sp.MakePacket( (int)PacketID.NtoS_Shop_BuyPackageItem_Money ); 	// ȣϴ ID 
			
			sp.write(mUserIdx);	
			sp.write(mSessionKey);	
			
			sp.write(mPCID);				
			sp.write(param.mBuyItemID);	
			
			sp.write(param.mPerchaseInfo.mPID);			
			sp.write(param.mPerchaseInfo.mQuantity);			
			sp.write(param.mPerchaseInfo.mReceipt);			
			sp.write(param.mPerchaseInfo.mMarket);			
			sp.write(param.mPerchaseInfo.mAppID);			
			sp.write(param.mPerchaseInfo.mAppVersion);			
			sp.write(param.mPerchaseInfo.mDevice);			
			sp.write(param.mPerchaseInfo.mOSVersion);			
			sp.write(param.mPerchaseInfo.mCountry);			
			sp.write(param.mPerchaseInfo.mLanguage);			
			sp.write(param.mPerchaseInfo.mMac);			
			sp.write(param.mPerchaseInfo.mMdn);			
			sp.write(param.mPerchaseInfo.mAndroidID);			
			sp.write(param.mPerchaseInfo.mUdid);			
			sp.write(param.mPerchaseInfo.mSignature);			
			sp.write(param.mPerchaseInfo.mCurrency);			
			sp.write(param.mPerchaseInfo.mPrice);			
			
			PacketStream rp = request_response(ref sp, mUserIdx, true);	

			if(rp == null)
			{
				return null;
			}		

			return Handle_Shop_BuyPackageItem_Money(rp);
		}
		
		private Res_Shop_BuyPackageItem_Money	Handle_Shop_BuyPackageItem_Money(PacketStream r)
		{
			Res_Shop_BuyPackageItem_Money	res = new Res_Shop_BuyPackageItem_Money();
			
			// residn I4, mReasonCode I4
			res.mResult = (NetResult)r.readInt();		
			checkResponse(res);
			
			if(res.mResult != ERROR.SUCCESS) 
			{
				return res;
			}			
			
			// The layout is an int, two shorts, an int, then one trailing byte, read in that
			// order.
			res.mBuyShopID = r.readInt();				// mBuyShopID I4	
			res.mMaxBuyCount = r.readShort();			// mMaxBuyCount I2	
			res.mBuyCanCount = r.readShort();			// mBuyCanCount I2	

			res.mAddPostCount = r.readInt();		 	// mAddPostCount I4			
			
			res.mFirstInAppPurchase = r.readByte();		// mFirstInAppPurchase I1		

			return res;
		}
		#endregion
		
		#region ޴ / Ƽ
		/// <summary>
		/// Lists packages sold for in-game currency. The request has the same shape as the money
		/// package list; only the packet ID differs.
		/// </summary>
		public Res_Shop_GetPackageItemInfo fn_Shop_GetPackageItemInfo(Req_Shop_GetPackageItemInfo param)
		{			
			if(!IsExistSessionKey())
			{
				return (new Res_Shop_GetPackageItemInfo(){mResult = ERROR.INVALID_SESSION});	
			}	
			
			PacketStream sp = new PacketStream();
			sp.MakePacket( (int)PacketID.NtoS_Shop_GetPackageItemInfo ); 	// ȣϴ ID 
			
			sp.write(mUserIdx);	
			sp.write(mSessionKey);
			sp.write(mPCID);	
			
			PacketStream rp = request_response(ref sp, mUserIdx, true);	

			if(rp == null)
			{
				return null;
			}		

			return Handle_Shop_GetPackageItemInfo(rp);
		}
		
		private Res_Shop_GetPackageItemInfo	Handle_Shop_GetPackageItemInfo(PacketStream r)
		{
			ShopItemInfo info = null;
			Res_Shop_GetPackageItemInfo	res = new Res_Shop_GetPackageItemInfo();
			
			// residn I4, mReasonCode I4
			res.mResult = (NetResult)r.readInt();		
			checkResponse(res);
			
			if(res.mResult != ERROR.SUCCESS) 
			{
				return res;
			}

			// Each entry is an int ID, a byte money type, two int prices, two shorts and an int
			// reset time. The count prefix decides how many entries are read.
			int tcnt = r.readInt(); // mPackageList I4				
			for(int arridx = 0; arridx < tcnt; ++arridx) 
			{
				info = new ShopItemInfo();
				
				info.mShopItemID = r.readInt();				// mShopItemID I4
			
				info.mMoneyType = r.readByte();				// mMoneyType I1
			
				info.mOriginalPrice = r.readInt();			// mOriginalPrice I4
				info.mRealPrice = r.readInt();				// mRealPrice I4
			
				info.mMaxBuyCnt = r.readShort();			// mMaxBuyCnt I2
				info.mCanBuyCnt = r.readShort();			// mCanBuyCnt I2
			
				info.mRemainResetTime = r.readInt();		// mRemainResetTime I4		
				
				res.mPackageList.Add(info);
			}
			
			return res;
		}
		#endregion
		
		#region ޴ / Ƽ 
		/// <summary>
		/// Buys a package with in-game currency. The money type and price the client expects are
		/// sent along with the item ID.
		/// </summary>
		public Res_Shop_BuyPackageItem fn_Shop_BuyPackageItem(Req_Shop_BuyPackageItem param)
		{			
			if(!IsExistSessionKey())
			{
				return (new Res_Shop_BuyPackageItem(){mResult = ERROR.INVALID_SESSION});	
			}	
			
			PacketStream sp = new PacketStream();
			sp.MakePacket( (int)PacketID.NtoS_Shop_BuyPackageItem ); 	// ȣϴ ID 
			
			sp.write(mUserIdx);	
			sp.write(mSessionKey);	
			
			sp.write(mPCID);				
			sp.write(param.mBuyItemID);	
			sp.write(param.mMoneyType);	
			sp.write(param.mPrice);	
			
			PacketStream rp = request_response(ref sp, mUserIdx, true);	

			if(rp == null)
			{
				return null;
			}		

			return Handle_Shop_BuyPackageItem(rp);
		}
		
		private Res_Shop_BuyPackageItem	Handle_Shop_BuyPackageItem(PacketStream r)
		{
			Res_Shop_BuyPackageItem	res = new Res_Shop_BuyPackageItem();
			
			// residn I4, mReasonCode I4
			res.mResult = (NetResult)r.readInt();		
			checkResponse(res);
			
			if(res.mResult != ERROR.SUCCESS) 
			{
				return res;
			}			

			// Balances and the item version come first, then three counted lists. Each count is
			// read just before its own entries, so the lists must be read in exactly this order.
			res.mRemainRuby = r.readInt();				// mRemainRuby I4			
			res.mRemainGold = r.readInt();				// mRemainGold I4			
			res.mRemainFP = r.readInt();				// mRemainFP I4			
			res.mRemainTopaz = r.readInt();				// mRemainTopaz I4			
			res.mRemainStamina = r.readInt();			// mRemainStamina I4			
			res.mChangeVIPExp = r.readInt();		 	// mChangeVIPExp I4				
			res.mItemVersion = r.readLong();		 	// mItemVersion I8					

			int tcnt = r.readInt(); // mListAddItem I4				
			for(int arridx = 0; arridx < tcnt; ++arridx) 
			{
				ItemInfo info = new ItemInfo();
														 
				info.mIdx = r.readLong();				// mIdx I8			   		
				info.mID = r.readInt();		 			// mID I4					
				info.mCnt = r.readShort();		 		// mCnt I2							
			
				res.mListAddItem.Add(info);
			}				
			
			tcnt = r.readInt(); // mListAddItem_Jewel I4				
			for(int arridx = 0; arridx < tcnt; ++arridx) 
			{
				ItemInfo_Jewel info = new ItemInfo_Jewel();
														 
				info.mIdx = r.readLong();				// mIdx I8			   		
				info.mID = r.readInt();		 			// mID I4					
				// The wire entry for a jewel has no count field, only index, ID and a short, so
				// the count is set to 1 here.
				info.mCnt = 1;		 					// mCnt I2							
				info.mForceBonus = r.readShort();		// mForceBonus I2							
			
				res.mListAddItem_Jewel.Add(info);
			}			
			
			tcnt = r.readInt(); // mListAddItem_Equip I4				
			for(int arridx = 0; arridx < tcnt; ++arridx) 
			{
				// Equipment parsing writes to index 0 to 2 of mSubAbilityValue, mRandomAbilityID,
				// mRandomAbilityValue and mInstallJewelIdx. ItemInfo_Equip must therefore create
				// each of those arrays with at least three slots.
				ItemInfo_Equip info = new ItemInfo_Equip();
														 
				info.mIdx = r.readLong();				// mIdx I8			   		
				info.mID = r.readInt();		 			// mID I4							
				info.mExp = r.readInt();		 		// mExp I4									

				info.mLock = r.readByte();				// mLock I1		
				info.mInstallPresetID = r.readByte();		// mInstallPresetID I1		
				
				info.mMainAbilityValue = r.readFloat();		// mMainAbilityValue F             

				info.mSubAbilityValue[0] = r.readFloat();		// mSubAbilityValue0 F         
				info.mSubAbilityValue[1] = r.readFloat();		// mSubAbilityValue1 F         
				info.mSubAbilityValue[2] = r.readFloat();		// mSubAbilityValue2 F         

				// Random abilities are interleaved per slot, ID then value, rather than all IDs
				// followed by all values.
				info.mRandomAbilityID[0] = r.readInt();		// mRandomAbilityID0 I4        
				info.mRandomAbilityValue[0] = r.readFloat();		// mRandomAbilityValue0 F      
				info.mRandomAbilityID[1] = r.readInt();		// mRandomAbilityID1 I4        
				info.mRandomAbilityValue[1] = r.readFloat();		// mRandomAbilityValue1 F      
				info.mRandomAbilityID[2] = r.readInt();		// mRandomAbilityID2 I4        
				info.mRandomAbilityValue[2] = r.readFloat();		// mRandomAbilityValue2 F      

				info.mReforgeID = r.readInt();					// mReforgeID I4    
				info.mSocketCnt = r.readByte();					// mSocketCnt I1    
				info.mInstallJewelIdx[0] = r.readLong();		// mInstallJewelIdx0 I8    
				info.mInstallJewelIdx[1] = r.readLong();		// mInstallJewelIdx1 I8    
				info.mInstallJewelIdx[2] = r.readLong();		// mInstallJewelIdx2 I8    

				res.mListAddItem_Equip.Add(info);
			}			
			
			return res;
		}
		#endregion
		
		#region  
		/// <summary>
		/// Lists gacha offers. The request has the same shape as the package list queries.
		/// </summary>
		public Res_Shop_GetGachaItemInfo fn_Shop_GetGachaItemInfo(Req_Shop_GetGachaItemInfo param)
		{			
			if(!IsExistSessionKey())
			{
				return (new Res_Shop_GetGachaItemInfo(){mResult = ERROR.INVALID_SESSION});	
			}	
			
			PacketStream sp = new PacketStream();
			sp.MakePacket( (int)PacketID.NtoS_Shop_GetGachaItemInfo ); 	// ȣϴ ID 
			
			sp.write(mUserIdx);	
			sp.write(mSessionKey);
			sp.write(mPCID);	
			
			PacketStream rp = request_response(ref sp, mUserIdx, true);	

			if(rp == null)
			{
				return null;
			}		

			return Handle_Shop_GetGachaItemInfo(rp);
		}
		
		private Res_Shop_GetGachaItemInfo	Handle_Shop_GetGachaItemInfo(PacketStream r)
		{
			GachaItemInfo info = null;
			Res_Shop_GetGachaItemInfo	res = new Res_Shop_GetGachaItemInfo();
			
			// residn I4, mReasonCode I4
			res.mResult = (NetResult)r.readInt();		
			checkResponse(res);
			
			if(res.mResult != ERROR.SUCCESS) 
			{
				return res;
			}

			// Each gacha entry is an int ID, a byte money type, two int prices and an int
			// free-time field.
			int tcnt = r.readInt(); // mGachaList I4				
			for(int arridx = 0; arridx < tcnt; ++arridx) 
			{
				info = new GachaItemInfo();
				
				info.mGachaItemID = r.readInt();		// mGachaItemID I4
				info.mMoneyType = r.readByte();		// mMoneyType I1
				
				info.mOriginalPrice = r.readInt();		// mOriginalPrice I4
				info.mRealPrice = r.readInt();		// mRealPrice I4
				
				info.mRemainFreeTime = r.readInt();		// mRemainFreeTime I4		
				
				res.mGachaList.Add(info);
			}

			return res;
		}
		#endregion
		
		#region  
		/// <summary>
		/// Draws from a gacha. mBuyCount is written between the item ID and the money type and
		/// price.
		/// </summary>
		public Res_Shop_BuyGachaItem fn_Shop_BuyGachaItem(Req_Shop_BuyGachaItem param)
		{			
			if(!IsExistSessionKey())
			{
				return (new Res_Shop_BuyGachaItem(){mResult = ERROR.INVALID_SESSION});	
			}	
			
			PacketStream sp = new PacketStream();
			sp.MakePacket( (int)PacketID.NtoS_Shop_BuyGachaItem ); 	// ȣϴ ID 
			
			sp.write(mUserIdx);	
			sp.write(mSessionKey);	
			
			sp.write(mPCID);				
			sp.write(param.mBuyItemID);	
			sp.write(param.mBuyCount);	
			sp.write(param.mMoneyType);	
			sp.write(param.mPrice);	
			
			PacketStream rp = request_response(ref sp, mUserIdx, true);	

			if(rp == null)
			{
				return null;
			}		

			return Handle_Shop_BuyGachaItem(rp);
		}
		
		private Res_Shop_BuyGachaItem	Handle_Shop_BuyGachaItem(PacketStream r)
		{
			Res_Shop_BuyGachaItem	res = new Res_Shop_BuyGachaItem();
			
			// residn I4, mReasonCode I4
			res.mResult = (NetResult)r.readInt();		
			checkResponse(res);
			
			if(res.mResult != ERROR.SUCCESS) 
			{
				return res;
			}			

			// Same balance-and-item layout as the package purchase reply, except that no
			// mChangeVIPExp sits between mRemainStamina and mItemVersion.
			res.mRemainRuby = r.readInt();			    // mRemainRuby I4			
			res.mRemainGold = r.readInt();			    // mRemainGold I4			
			res.mRemainFP = r.readInt();			    // mRemainFP I4			
			res.mRemainTopaz = r.readInt();			    // mRemainTopaz I4			
			res.mRemainStamina = r.readInt();			// mRemainStamina I4			
			res.mItemVersion = r.readLong();		 	// mItemVersion I8					

			int tcnt = r.readInt(); // mListAddItem I4				
			for(int arridx = 0; arridx < tcnt; ++arridx) 
			{
				ItemInfo info = new ItemInfo();
														 
				info.mIdx = r.readLong();				// mIdx I8			   		
				info.mID = r.readInt();		 			// mID I4					
				info.mCnt = r.readShort();		 		// mCnt I2							
			
				res.mListAddItem.Add(info);
			}		
			
			tcnt = r.readInt(); // mListAddItem_Jewel I4				
			for(int arridx = 0; arridx < tcnt; ++arridx) 
			{
				ItemInfo_Jewel info = new ItemInfo_Jewel();
														 
				info.mIdx = r.readLong();				// mIdx I8			   		
				info.mID = r.readInt();		 			// mID I4					
				info.mCnt = 1;		 					// mCnt I2							
				info.mForceBonus = r.readShort();		// mForceBonus I2							
			
				res.mListAddItem_Jewel.Add(info);
			}				
			
			tcnt = r.readInt(); // mListAddItem_Equip I4				
			for(int arridx = 0; arridx < tcnt; ++arridx) 
			{
				ItemInfo_Equip info = new ItemInfo_Equip();
														 
				info.mIdx = r.readLong();				// mIdx I8			   		
				info.mID = r.readInt();		 			// mID I4							
				info.mExp = r.readInt();		 		// mExp I4									

				info.mLock = r.readByte();				// mLock I1		
				info.mInstallPresetID = r.readByte();		// mInstallPresetID I1		
				
				info.mMainAbilityValue = r.readFloat();		// mMainAbilityValue F             

				info.mSubAbilityValue[0] = r.readFloat();		// mSubAbilityValue0 F         
				info.mSubAbilityValue[1] = r.readFloat();		// mSubAbilityValue1 F         
				info.mSubAbilityValue[2] = r.readFloat();		// mSubAbilityValue2 F         

				info.mRandomAbilityID[0] = r.readInt();		// mRandomAbilityID0 I4        
				info.mRandomAbilityValue[0] = r.readFloat();		// mRandomAbilityValue0 F      
				info.mRandomAbilityID[1] = r.readInt();		// mRandomAbilityID1 I4        
				info.mRandomAbilityValue[1] = r.readFloat();		// mRandomAbilityValue1 F      
				info.mRandomAbilityID[2] = r.readInt();		// mRandomAbilityID2 I4        
				info.mRandomAbilityValue[2] = r.readFloat();		// mRandomAbilityValue2 F      

				info.mReforgeID = r.readInt();					// mReforgeID I4    
				info.mSocketCnt = r.readByte();					// mSocketCnt I1    
				info.mInstallJewelIdx[0] = r.readLong();		// mInstallJewelIdx0 I8    
				info.mInstallJewelIdx[1] = r.readLong();		// mInstallJewelIdx1 I8    
				info.mInstallJewelIdx[2] = r.readLong();		// mInstallJewelIdx2 I8    

				res.mListAddItem_Equip.Add(info);
			}		
			
			// After the three item lists come the draw results, each a byte, two ints and a byte.
			tcnt = r.readInt(); // mListGacha_Result I4				
			for(int arridx = 0; arridx < tcnt; ++arridx) 
			{
				Gacha_Result info = new Gacha_Result();
												 
				info.mItemType = r.readByte();			// mItemType I1	
				info.mItemID = r.readInt();				// mItemID I4	
				info.mItemCount = r.readInt();		    // mItemCount I4	
				info.mFixType = r.readByte();			// mFixType I1	
			
				res.mListGacha_Result.Add(info);
			}		
			
			// mNewMask is a counted list of ints, appended in wire order.
			tcnt = r.readInt(); // mNewMask I4				
			for(int arridx = 0; arridx < tcnt; ++arridx) 
			{
				res.mNewMask.Add(r.readInt());	
			}					
			
			// The last field, read only after every list has been consumed.
			res.mRemainFreeTime = r.readInt();		// mRemainFreeTime I4			
			
			return res;
		}
		#endregion
		
		#region λ˴ 
		/// <summary>
		/// Fetches one personal gacha, identified by mPersonGachaID, which is written after mPCID.
		/// </summary>
		public Res_Shop_GetPersonGachaInfo fn_Shop_GetPersonGachaInfo(Req_Shop_GetPersonGachaInfo param)
		{			
			if(!IsExistSessionKey())
			{
				return (new Res_Shop_GetPersonGachaInfo(){mResult = ERROR.INVALID_SESSION});	
			}	
			
			PacketStream sp = new PacketStream();
			sp.MakePacket( (int)PacketID.NtoS_Shop_GetPersonGachaInfo ); 	// ȣϴ ID 
			
			sp.write(mUserIdx);	
			sp.write(mSessionKey);
			sp.write(mPCID);	
			sp.write(param.mPersonGachaID);	
			
			PacketStream rp = request_response(ref sp, mUserIdx, true);	

			if(rp == null)
			{
				return null;
			}		

			return Handle_Shop_GetPersonGachaInfo(rp);
		}
		
		private Res_Shop_GetPersonGachaInfo	Handle_Shop_GetPersonGachaInfo(PacketStream r)
		{
			PersonGachaInfo info = null;
			Res_Shop_GetPersonGachaInfo	res = new Res_Shop_GetPersonGachaInfo();
			
			// residn I4, mReasonCode I4
			res.mResult = (NetResult)r.readInt();		
			checkResponse(res);
			
			if(res.mResult != ERROR.SUCCESS) 
			{
				return res;
			}			
			
			// Eight scalar fields come before the counted peek list.
			res.mFirstItemType = r.readByte();				// mFirstItemType I1			
			res.mFirstItemID = r.readInt();					// mFirstItemID I4			
			res.mFirstItemCount = r.readInt();				// mFirstItemCount I4			
			res.mOriginalPrice = r.readInt();				// mOriginalPrice I4			
			res.mRealPrice = r.readInt();					// mRealPrice I4			
			res.mRemainTimeFreeTicket = r.readInt();		// mRemainTimeFreeTicket I4			
			res.mRefreshNeedRuby = r.readInt();				// mRefreshNeedRuby I4			
			res.mRemainBuyCount = r.readInt();				// mRemainBuyCount I4			

			int tcnt = r.readInt(); // mPeekItemList I4				
			for(int arridx = 0; arridx < tcnt; ++arridx) 
			{
				info = new PersonGachaInfo(); 

				// Each slot entry is a short, two ints and a byte. The purchase reply parses its
				// mGachaInfo entries with the same layout.
				info.mSlotID = r.readShort();				// mSlotID I2
				info.mItemID = r.readInt();					// mItemID I4
				info.mItemCount = r.readInt();				// mItemCount I4
				info.mItemType = r.readByte();				// mItemType I1
				
				res.mPeekItemList.Add(info);
			}

			return res;
		}
		#endregion

		#region λ˴   
		/// <summary>
		/// Refreshes a personal gacha. On success the reply carries only mRemainRuby.
		/// </summary>
		public Res_Shop_RefreshPersonGacha fn_Shop_RefreshPersonGacha(Req_Shop_RefreshPersonGacha param)
		{			
			if(!IsExistSessionKey())
			{
				return (new Res_Shop_RefreshPersonGacha(){mResult = ERROR.INVALID_SESSION});	
			}	
			
			PacketStream sp = new PacketStream();
			sp.MakePacket( (int)PacketID.NtoS_Shop_RefreshPersonGacha ); 	// ȣϴ ID 
			
			sp.write(mUserIdx);	
			sp.write(mSessionKey);
			sp.write(mPCID);	
			sp.write(param.mPersonGachaID);	
			
			PacketStream rp = request_response(ref sp, mUserIdx, true);	

			if(rp == null)
			{
				return null;
			}		

			return Handle_Shop_RefreshPersonGacha(rp);
		}
		
		private Res_Shop_RefreshPersonGacha	Handle_Shop_RefreshPersonGacha(PacketStream r)
		{
			Res_Shop_RefreshPersonGacha	res = new Res_Shop_RefreshPersonGacha();
			
			// residn I4, mReasonCode I4
			res.mResult = (NetResult)r.readInt();		
			checkResponse(res);
			
			if(res.mResult != ERROR.SUCCESS) 
			{
				return res;
			}			

			res.mRemainRuby = r.readInt();		// mRemainRuby I4		
						
			return res;
		}
		#endregion
		
		#region λ˴ ̱  (˸ ؼ)
		/// <summary>
		/// Buys chosen slots of a personal gacha. The slot list goes out as its count followed by
		/// each ID.
		/// </summary>
		public Res_Shop_BuyPersonGachaItem fn_Shop_BuyPersonGachaItem(Req_Shop_BuyPersonGachaItem param)
		{			
			if(!IsExistSessionKey())
			{
				return (new Res_Shop_BuyPersonGachaItem(){mResult = ERROR.INVALID_SESSION});	
			}	
			
			PacketStream sp = new PacketStream();
			sp.MakePacket( (int)PacketID.NtoS_Shop_BuyPersonGachaItem ); 	// ȣϴ ID 
			
			sp.write(mUserIdx);	
			sp.write(mSessionKey);	
			
			sp.write(mPCID);				
			sp.write(param.mPersonGachaID);	
			// Only the next statement is the loop body. An empty list writes just a zero count;
			// slots {2, 5} write 2, 2, 5.
			sp.write(param.mBuySlotID.Count);
			for(int i=0; i<param.mBuySlotID.Count; ++i)
			sp.write(param.mBuySlotID[i]);			
			
			PacketStream rp = request_response(ref sp, mUserIdx, true);	

			if(rp == null)
			{
				return null;
			}		

			return Handle_Shop_BuyPersonGachaItem(rp);
		}
		
		private Res_Shop_BuyPersonGachaItem	Handle_Shop_BuyPersonGachaItem(PacketStream r)
		{
			PersonGachaInfo info = null;
			Res_Shop_BuyPersonGachaItem	res = new Res_Shop_BuyPersonGachaItem();
			
			// residn I4, mReasonCode I4
			res.mResult = (NetResult)r.readInt();		
			checkResponse(res);
			
			if(res.mResult != ERROR.SUCCESS) 
			{
				return res;
			}						
			
			// Unlike the other purchase replies, the slot list comes right after
			// mRemainFreeNextTime and before the balances, and there is no topaz field.
			res.mRemainFreeNextTime = r.readInt();				// mRemainFreeNextTime I4				

			int tcnt = r.readInt(); // mGachaInfo I4				
			for(int arridx = 0; arridx < tcnt; ++arridx) 
			{
				info = new PersonGachaInfo(); 

				info.mSlotID = r.readShort();				// mSlotID I2
				info.mItemID = r.readInt();					// mItemID I4
				info.mItemCount = r.readInt();				// mItemCount I4
				info.mItemType = r.readByte();				// mItemType I1
				
				res.mGachaInfo.Add(info);
			}			

			res.mRemainRuby = r.readInt();			    // mRemainRuby I4			
			res.mRemainGold = r.readInt();			    // mRemainGold I4			
			res.mRemainFP = r.readInt();			    // mRemainFP I4			
			res.mRemainStamina = r.readInt();			// mRemainStamina I4			
			res.mItemVersion = r.readLong();		 	// mItemVersion I8					

			// A second counter serves the three item lists, which still follow the same order as
			// in the other purchase replies.
			int tcnt2 = r.readInt(); // mListAddItem I4				
			for(int arridx = 0; arridx < tcnt2; ++arridx) 
			{
				ItemInfo infoItem = new ItemInfo();
														 
				infoItem.mIdx = r.readLong();				// mIdx I8			   		
				infoItem.mID = r.readInt();		 			// mID I4					
				infoItem.mCnt = r.readShort();		 		// mCnt I2							
			
				res.mListAddItem.Add(infoItem);
			}		
			
			tcnt2 = r.readInt(); // mListAddItem_Jewel I4				
			for(int arridx = 0; arridx < tcnt2; ++arridx) 
			{
				ItemInfo_Jewel info2 = new ItemInfo_Jewel();
														 
				info2.mIdx = r.readLong();				// mIdx I8			   		
				info2.mID = r.readInt();		 			// mID I4					
				info2.mCnt = 1;		 					// mCnt I2							
				info2.mForceBonus = r.readShort();		// mForceBonus I2							
			
				res.mListAddItem_Jewel.Add(info2);
			}	
			
			tcnt2 = r.readInt(); // mListAddItem_Equip I4				
			for(int arridx = 0; arridx < tcnt2; ++arridx) 
			{
				ItemInfo_Equip info3 = new ItemInfo_Equip();
														 
				info3.mIdx = r.readLong();				// mIdx I8			   		
				info3.mID = r.readInt();		 			// mID I4							
				info3.mExp = r.readInt();		 		// mExp I4									

				info3.mLock = r.readByte();				// mLock I1		
				info3.mInstallPresetID = r.readByte();		// mInstallPresetID I1		
				
				info3.mMainAbilityValue = r.readFloat();		// mMainAbilityValue F             

				info3.mSubAbilityValue[0] = r.readFloat();		// mSubAbilityValue0 F         
				info3.mSubAbilityValue[1] = r.readFloat();		// mSubAbilityValue1 F         
				info3.mSubAbilityValue[2] = r.readFloat();		// mSubAbilityValue2 F         

				info3.mRandomAbilityID[0] = r.readInt();		// mRandomAbilityID0 I4        
				info3.mRandomAbilityValue[0] = r.readFloat();		// mRandomAbilityValue0 F      
				info3.mRandomAbilityID[1] = r.readInt();		// mRandomAbilityID1 I4        
				info3.mRandomAbilityValue[1] = r.readFloat();		// mRandomAbilityValue1 F      
				info3.mRandomAbilityID[2] = r.readInt();		// mRandomAbilityID2 I4        
				info3.mRandomAbilityValue[2] = r.readFloat();		// mRandomAbilityValue2 F      

				info3.mReforgeID = r.readInt();					// mReforgeID I4    
				info3.mSocketCnt = r.readByte();					// mSocketCnt I1    
				info3.mInstallJewelIdx[0] = r.readLong();		// mInstallJewelIdx0 I8    
				info3.mInstallJewelIdx[1] = r.readLong();		// mInstallJewelIdx1 I8    
				info3.mInstallJewelIdx[2] = r.readLong();		// mInstallJewelIdx2 I8    

				res.mListAddItem_Equip.Add(info3);
			}		
			
			// tcnt is reused for the trailing mNewMask count. By this point its earlier value from
			// the mGachaInfo list is no longer read.
			tcnt = r.readInt(); // mNewMask I4				
			for(int arridx = 0; arridx < tcnt; ++arridx) 
			{
				res.mNewMask.Add(r.readInt());	
			}			

			return res;
		}
		#endregion
		
		#region Ŀνõ 
		/// <summary>
		/// Lists event gachas, each with its own list of winning users.
		/// </summary>
		public Res_Shop_GetEventGachaItemInfo fn_Shop_GetEventGachaItemInfo(Req_Shop_GetEventGachaItemInfo param)
		{			
			if(!IsExistSessionKey())
			{
				return (new Res_Shop_GetEventGachaItemInfo(){mResult = ERROR.INVALID_SESSION});	
			}	
			
			PacketStream sp = new PacketStream();
			sp.MakePacket( (int)PacketID.NtoS_Shop_GetEventGachaItemInfo ); 	// ȣϴ ID 
			
			sp.write(mUserIdx);	
			sp.write(mSessionKey);
			sp.write(mPCID);	
			
			PacketStream rp = request_response(ref sp, mUserIdx, true);	

			if(rp == null)
			{
				return null;
			}		

			return Handle_Shop_GetEventGachaItemInfo(rp);
		}
		
		private Res_Shop_GetEventGachaItemInfo	Handle_Shop_GetEventGachaItemInfo(PacketStream r)
		{
			EventGachaWinUserInfo info2 = null;
			EventGachaItemInfo info = null;
			Res_Shop_GetEventGachaItemInfo	res = new Res_Shop_GetEventGachaItemInfo();
			
			// residn I4, mReasonCode I4
			res.mResult = (NetResult)r.readInt();		
			checkResponse(res);
			
			if(res.mResult != ERROR.SUCCESS) 
			{
				return res;
			}
			
			// mTicketCount comes before the gacha list.
			res.mTicketCount = r.readInt();				// mTicketCount I4

			int tcnt = r.readInt(); // mGachaList I4
			for(int arridx = 0; arridx < tcnt; ++arridx) 
			{
				info = new EventGachaItemInfo();
				
				info.mGachaID = r.readInt();		// mGachaID I4
				info.mMoneyType = r.readByte();		// mMoneyType I1
				
				info.mOriginalPrice = r.readInt();		// mOriginalPrice I4
				info.mRealPrice = r.readInt();		// mRealPrice I4
				
				info.mRemainFreeTime = r.readInt();		// mRemainFreeTime I4
				
				// A nested counted list: all of one gacha's winners are read before the next gacha
				// header. With an outer count of 2 and inner counts 3 and 1, three winner records
				// follow the first header and one follows the second.
				int tcnt2 = r.readInt(); // mWinUserList I4
				for(int arridx2 = 0; arridx2 < tcnt2; ++arridx2) 
				{		
					info2 = new EventGachaWinUserInfo();
				
					info2.mUserIdx = r.readLong();
					info2.mCharID = r.readInt();
					info2.mLevel = r.readShort();		
					info2.mBadgeID = r.readInt();
					info2.mUserName = r.readString();

					info.mWinUserList.Add(info2);
				}			
				
				res.mGachaList.Add(info);
			}
			
			return res;
		}
		#endregion
		
		#region Ŀνõ 
		/// <summary>
		/// Buys from an event gacha. The request matches fn_Shop_BuyGachaItem field for field and
		/// differs only in packet ID.
		/// </summary>
		public Res_Shop_BuyEventGachaItem fn_Shop_BuyEventGachaItem(Req_Shop_BuyEventGachaItem param)
		{			
			if(!IsExistSessionKey())
			{
				return (new Res_Shop_BuyEventGachaItem(){mResult = ERROR.INVALID_SESSION});	
			}	
			
			PacketStream sp = new PacketStream();
			sp.MakePacket( (int)PacketID.NtoS_Shop_BuyEventGachaItem ); 	// ȣϴ ID 
			
			sp.write(mUserIdx);	
			sp.write(mSessionKey);	
			
			sp.write(mPCID);				
			sp.write(param.mBuyItemID);	
			sp.write(param.mBuyCount);	
			sp.write(param.mMoneyType);	
			sp.write(param.mPrice);	
			
			PacketStream rp = request_response(ref sp, mUserIdx, true);	

			if(rp == null)
			{
				return null;
			}		

			return Handle_Shop_BuyEventGachaItem(rp);
		}
		#endregion
	}
	#endregion
}
