/*
 * Response payloads for chat: channel lookup and entry, fetching messages as ChatInfo records,
 * fetching notices, and an empty send acknowledgement.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace masquerade_netmodule
{
	public class ChatInfo
	{
		public short mChatType;
		public long mChatSeqID;
		public long mUserIdx;
		public string mUserName;
		public string mMessage;
	}

	public class Res_Chat_GetChannelID : ResBase
	{
		public long mChannelID;
	}

	public class Res_Chat_GetMessage : ResBase
	{
		public List<ChatInfo> mChatList = new List<ChatInfo>();
	}

	/// <summary>
	/// Has no fields of its own; whatever it reports comes from ResBase.
	/// </summary>
	public class Res_Chat_SendMessage : ResBase
	{
		
	}

	public class Res_Chat_EnterChannel : ResBase
	{
		public long mEnterChannelID;
	}

	public class Chat_Notice
	{
		public Int16 mType;
		public string mMessage;
	}

	public class Res_Chat_GetNoticeMessage : ResBase
	{
		public List<Chat_Notice> mNotice = new List<Chat_Notice>();
	}
}
