using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace masquerade_netmodule
{
	public class Res_Shop_GetMonthlyItemInfo : ResBase
	{
		public Int32 mRemainNextRecvTime;
		public Int32 mAddRuby;
		public Int32 mRemainNextBuyTime;
	}

	public class Res_Shop_BuyMonthlyItem : ResBase
	{
		/// <summary>
		/// The ruby balance after the receipt is registered.
		/// </summary>
		public Int32 mRemainRuby; // register_receipt
		public Int32 mRemainNextRecvTime;
		public Int32 mAddRuby;
		/// <summary>
		/// The number of items delivered to the mailbox rather than added directly.
		/// </summary>
		public Int32 mAddPostCount;

		public Int32 mRemainNextBuyItem;
		/// <summary>
		/// 1 means this was the first in-app purchase. It may unlock first-purchase rewards.
		/// </summary>
		public byte mFirstInAppPurchase;	//1이면 첫 결제
	}

	public class Res_Shop_RecvMonthlyItem : ResBase
	{
		public Int32 mRemainRuby;
		public Int32 mRemainNextRecvTime;
		public Int32 mAddRuby;
		public Int32 mAddPostCount;
	}

	//-------------------------------

	//단품[패키지 아이템 구매 목록]
	public class Shop_PackageInfo
	{
		public Int32 mShopID;
		public Int16 mMaxStockCnt;
		public Int16 mBuyCanCnt; // '구매가능 횟수 / 금액_재고증가 횟수(극단적인 경우 제외할 것이니) /몰라도 됨
	}

	//응답. 루비로 구매.
	public class Res_Shop_GetPackageItemInfo_Money : ResBase
	{
		public List<Shop_PackageInfo> mPackageList = new List<Shop_PackageInfo>();
	}

	//응답.
	public class Res_Shop_BuyPackageItem_Money : ResBase //루비로 구매
	{
		public Int32 mBuyShopID;
		public Int16 mMaxBuyCount;
		public Int16 mBuyCanCount;
        /// <summary>
        /// The number of purchase rewards sent to the mailbox.
        /// </summary>
        public Int32 mAddPostCount;	// 918 추가되었음.
		public byte mFirstInAppPurchase;	//1이면 첫 결제
	}
	//---------------------------------------

	//단품[패키지 아이템 구매 목록]
	public class ShopItemInfo
	{
		public Int32 mShopItemID;	//리스트에 표시 되는 아이디 인듯
		/// <summary>
		/// Values 0-3 cover gold, ruby, topaz and real money. ShopItem uses only 0 and 1.
		/// </summary>
		public byte mMoneyType;                 //money type(0: gold, 1:ruby, 2:topaz, 3:real money)
		public Int32 mOriginalPrice;                 //원가
		/// <summary>
		/// mRealPrice equals mOriginalPrice when there is no discount. For example, 100 and 100
		/// means nothing is discounted, and 100 and 80 means 20% off.
		/// </summary>
		public Int32 mRealPrice;			   //할인 적용된 가격 단, 할인이 전혀 없으면 원가가 들어간다.
		/// <summary>
		/// 0 means a one-time purchase, and 1-99 means that many purchases per period.
		/// mRemainResetTime gives the seconds until the count resets.
		/// </summary>
		public Int16 mMaxBuyCnt;                 //0이면 1회용, 1~99로 설정된 상품은 월정된 횟수 구매 가능
		public Int16 mCanBuyCnt;                    // '구매가능 횟수 / 금액_재고증가 횟수(극단적인 경우 제외할 것이니) /몰라도 됨
		public Int32 mRemainResetTime;          // 초 단위
	}

	//응답.
	public class Res_Shop_GetPackageItemInfo : ResBase
	{
		public List<ShopItemInfo> mPackageList = new List<ShopItemInfo>();
	}

	//응답.
	public class Res_Shop_BuyPackageItem : ResBase
	{
		public Int32 mRemainRuby;
		public Int32 mRemainGold;

		public Int32 mRemainFP;
		public Int32 mRemainStamina;

		public Int32 mRemainTopaz;    // 자유민 이상만
		public Int32 mChangeVIPExp;

		public List<ItemInfo> mListAddItem = new List<ItemInfo>();
		public List<ItemInfo_Jewel> mListAddItem_Jewel = new List<ItemInfo_Jewel>();
		public List<ItemInfo_Equip> mListAddItem_Equip = new List<ItemInfo_Equip>();
		public long mItemVersion;
	}

	//---------------------------------------

	// 뽑기 권 정보
	public class GachaItemInfo
	{
		public Int32 mGachaItemID;
		public byte mMoneyType;                 //money type(0: gold, 1:ruby, 2:topaz, 3:real money)
		public Int32 mOriginalPrice;                 //원가
		public Int32 mRealPrice;			   //할인 적용된 가격 단, 할인이 전혀 없으면 원가가 들어간다.
		/// <summary>
		/// Seconds until a free pull. 0 presumably means a free pull is available now.
		/// </summary>
		public Int32 mRemainFreeTime;          // 초 단위
	}

	//응답.
	public class Res_Shop_GetGachaItemInfo : ResBase
	{
		public List<GachaItemInfo> mGachaList = new List<GachaItemInfo>();
	}

	// 뽑기
	public class Gacha_Result
	{
		public byte mItemType;
		public Int32 mItemID;
		/// <summary>
		/// Int32 here, while most item counts elsewhere are Int16.
		/// </summary>
		public Int32 mItemCount;
		public byte mFixType;
	}
}
