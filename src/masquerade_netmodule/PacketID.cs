/*
 * Names the chat and shop requests by binding each to a constant MSG_ID request code, so each
 * member's numeric value is that code. Member names are unrelated to their values: reordering,
 * adding or removing members leaves the other codes as they are.
 */
namespace masquerade_netmodule
{
	/// <summary>
	/// Request ids of the chat and shop calls; each value is the MSG_ID request code, and its reply is that code plus one.
	/// </summary>
	public enum PacketID
	{
		/// <summary>
		/// A new request needs its own MSG_ID code, because two members given the same code would
		/// be indistinguishable by value.
		/// </summary>
		NtoS_Chat_GetMessage = MSG_ID.CS_CHAT_GET_MESSAGE,
		NtoS_Chat_SendMessage = MSG_ID.CS_CHAT_SEND_MESSAGE,
		NtoS_Chat_EnterChannel = MSG_ID.CS_CHAT_ENTER_CHANNEL,
		NtoS_Chat_GetNoticeMessage = MSG_ID.CS_CHAT_GET_NOTICE_MESSAGE,
		NtoS_Shop_GetMonthlyItemInfo = MSG_ID.CS_SHOP_GET_MONTHLY_ITEM_INFO,
		NtoS_Shop_BuyMonthlyItem = MSG_ID.CS_SHOP_BUY_MONTHLY_ITEM,
		NtoS_Shop_RecvMonthlyItem = MSG_ID.CS_SHOP_RECV_MONTHLY_ITEM,
		/// <summary>
		/// The Money package requests have their own MSG_ID codes, separate from the plain package
		/// requests below.
		/// </summary>
		NtoS_Shop_GetPackageItemInfo_Money = MSG_ID.CS_SHOP_GET_PACKAGE_ITEM_INFO_MONEY,
		NtoS_Shop_BuyPackageItem_Money = MSG_ID.CS_SHOP_BUY_PACKAGE_ITEM_MONEY,
		NtoS_Shop_GetPackageItemInfo = MSG_ID.CS_SHOP_GET_PACKAGE_ITEM_INFO,
		NtoS_Shop_BuyPackageItem = MSG_ID.CS_SHOP_BUY_PACKAGE_ITEM,
		NtoS_Shop_GetGachaItemInfo = MSG_ID.CS_SHOP_GET_GACHA_ITEM_INFO,
		NtoS_Shop_BuyGachaItem = MSG_ID.CS_SHOP_BUY_GACHA_ITEM,
		NtoS_Shop_GetPersonGachaInfo = MSG_ID.CS_SHOP_GET_PERSON_GACHA_INFO,
		NtoS_Shop_RefreshPersonGacha = MSG_ID.CS_SHOP_REFRESH_PERSON_GACHA,
		NtoS_Shop_BuyPersonGachaItem = MSG_ID.CS_SHOP_BUY_PERSON_GACHA_ITEM,
		NtoS_Shop_GetEventGachaItemInfo = MSG_ID.CS_SHOP_GET_EVENT_GACHA_ITEM_INFO,
		NtoS_Shop_BuyEventGachaItem = MSG_ID.CS_SHOP_BUY_EVENT_GACHA_ITEM,
	}
}
