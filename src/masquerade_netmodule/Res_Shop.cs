using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace masquerade_netmodule
{
	//유동상점 아이템 정보
	public class ShopItem
	{
		public Int64 mShopItemIdx;
		/// <summary>
		/// Slot IDs run 0-3, so a listing holds at most four items. mBuySlotID in the buy replies
		/// uses the same indexes.
		/// </summary>
		public byte mSlotID;                //상점 배열 순서(0~3)
		public Int32 mItemID;
		public Int16 mItemCount;            //아이템 갯수
		public byte mMoneyType;             //구매 화폐(0:gold. 1: ruby)
		public Int32 mPrice;
	}

	public class ResViewWanderShop : ResBase
	{
		public Int32 mRemainTime;			//다음 무료 갱신까지 남은 시간
		/// <summary>
		/// A byte, so it holds at most 255 paid refreshes.
		/// </summary>
		public byte mRefreshCount;          //추가 갱신한 횟수(캐쉬갱신)
		public List<ShopItem> mListShopItem = new List<ShopItem>();
	}

	//상점 아이템 리스트 갱신
	public class ResRefreshWanderShop : ResBase
	{
		public Int32 mRemainTime;
		/// <summary>
		/// The refresh costs rubies. This is the balance after paying, not the cost.
		/// </summary>
		public Int32 mRemainRuby;
		public List<ShopItem> mListShopItem = new List<ShopItem>();
	}

	//구매
	public class ResBuyWanderShopItem : ResBase
	{
		public byte mBuySlotID;                 //구매한 아이템의 슬롯 id
		public byte mMoneyType;             //구매 화폐(0:gold. 1: ruby)
		/// <summary>
		/// Which currency this balance belongs to depends on mMoneyType: 0 means gold, 1 means
		/// ruby. Update only that balance.
		/// </summary>
		public Int32 mRemainMoney;
		public long mItemVersion;
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
	}

	//----------------------------------

	//상점 정보 받기
	public class Res_WanderShop_ViewStatusInfo : ResBase
	{
		public Int32 mRemainTime;			//다음 무료 갱신까지 남은 시간
		public byte mRefreshCount;          //추가 갱신한 횟수(캐쉬갱신)
		public List<ShopItem> mListShopItem = new List<ShopItem>();
	}

	// 상점 아이템 리스트 갱신(루비 소모 발생)
	public class Res_WanderShop_RefreshItemList : ResBase
	{
		public Int32 mRemainTime;
		public Int32 mRemainRuby;
		public List<ShopItem> mListShopItem = new List<ShopItem>();
	}

	//상점 아이템 구매
	public class Res_WanderShop_BuyItem : ResBase
	{
		public byte mBuySlotID;                 //구매한 아이템의 슬롯 id
		public byte mMoneyType;             //구매 화폐(0:gold. 1: ruby)
		public Int32 mRemainMoney;
		public long mItemVersion;
		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
		/// <summary>
		/// Present only in the newer buy reply. The older ResBuyWanderShopItem has no mNewMask.
		/// </summary>
		public List<int> mNewMask = new List<int>();
	}

}
