// Game server stand-in: the shop's and the settings' requests, answered from the account and the game's shop tables.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using masquerade_netmodule;

namespace GameServer
{
	public partial class GameHandlers
	{
		partial void RegisterShop(PacketServer game)
		{
			game.Register((short)PacketID.NtoS_Shop_GetPackageItemInfo_Money, ShopGetPackageItemInfoMoney);
			game.Register((short)PacketID.NtoS_Shop_BuyPackageItem_Money, ShopBuyPackageItemMoney);
			game.Register((short)PacketID.NtoS_Shop_GetPackageItemInfo, ShopGetPackageItemInfo);
			game.Register((short)PacketID.NtoS_Shop_BuyPackageItem, ShopBuyPackageItem);
			game.Register((short)PacketID.NtoS_Shop_BuyGachaItem, ShopBuyGachaItem);
			game.Register((short)PacketID.NtoS_Shop_BuyMonthlyItem, ShopBuyMonthlyItem);
			game.Register((short)PacketID.NtoS_Shop_RecvMonthlyItem, ShopRecvMonthlyItem);
			game.Register((short)PACKET.REQ_GENERAL_SET_BADGEID, GeneralSetBadgeID);
			game.Register((short)PACKET.REQ_GENERAL_SETPUSHSETTING, GeneralSetPushSetting);
			game.Register((short)PacketID.NtoS_Shop_GetEventGachaItemInfo, ShopGetEventGachaItemInfo);
			game.Register((short)PacketID.NtoS_Shop_BuyEventGachaItem, ShopBuyEventGachaItem);
			game.Register((short)EGlobal_PacketID.SHOP_RECEIVEEVENTGACHAITEM, ShopReceiveEventGachaItem);
			game.Register((short)PacketID.NtoS_Shop_GetPersonGachaInfo, ShopGetPersonGachaInfo);
			game.Register((short)PacketID.NtoS_Shop_RefreshPersonGacha, ShopRefreshPersonGacha);
			game.Register((short)PacketID.NtoS_Shop_BuyPersonGachaItem, ShopBuyPersonGachaItem);
		}

		/// <summary>The shop rows of a category kind that the character's class may buy.</summary>
		List<ShopData> ShopRows(Character c, Predicate<ShopData> kind)
		{
			var rows = new List<ShopData>();
			PCData pc = Tables.GetPCData(c.CharId);
			foreach (SHOPCATEGORY category in Enum.GetValues(typeof(SHOPCATEGORY)))
				foreach (ShopData s in Tables.GetShopDataBy(category))
					if (kind(s) && !rows.Contains(s) && (s.CharacterClass == CHARACTERCLASS.COMMON || pc == null || s.CharacterClass == pc.CharacterClass))
						rows.Add(s);
			return rows;
		}

		static bool IsGacha(ShopData s)
		{
			return s.SellingType == SELLINGTYPE.RANDOMBOX || s.SellingType == SELLINGTYPE.FREERANDOMBOX;
		}

		short CanBuyCount(Account a, ShopData s)
		{
			return (short)(s.MaxStock > 0 ? Math.Max(0, s.MaxStock - a.ShopBoughtCount(s.Index)) : 0);
		}

		// ---- cash packages ----

		/// <summary>The cash packages on sale: shop id, the account's limit and what is left of it.</summary>
		void ShopGetPackageItemInfoMoney(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_SHOP_GET_PACKAGE_ITEM_INFO_MONEY_NOT_EXIST_USER, ERR_ID.ERR_SHOP_GET_PACKAGE_ITEM_INFO_MONEY_NOT_EXIST_CHAR, out a, out c))
				return;
			List<ShopData> rows = ShopRows(c, s => s.Currency == CURRENCY.CASH && !IsGacha(s));
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(rows.Count);
			foreach (ShopData s in rows)
			{
				w.writeInt(s.Index);
				w.writeShort((short)s.MaxStock);
				w.writeShort(CanBuyCount(a, s));
			}
		}

		/// <summary>The REWARDTYPE a cash package's PRODUCTTYPE is posted as (NONE: not posted).</summary>
		static readonly REWARDTYPE[] ProductRewardTypes = { REWARDTYPE.NONE, REWARDTYPE.RUBY, REWARDTYPE.GOLD, REWARDTYPE.ITEM, REWARDTYPE.NONE, REWARDTYPE.NONE, REWARDTYPE.ACTIONPOINT, REWARDTYPE.GACHA };

		/// <summary>
		/// A store purchase handed on by the client. The stand-in checks only what the request
		/// carries: the product id is the one the shop row is sold under, a receipt and signature
		/// came with it and the receipt wasn't taken before. Then the package goes to the post box,
		/// a gift post for each product, as the client counts them on its post badge.
		/// </summary>
		void ShopBuyPackageItemMoney(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_NOT_EXIST_USER, ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_NOT_EXIST_CHAR, out a, out c))
				return;
			int shopId = q.Body.readInt();
			PerchaseInfo p = ReadPurchase(q.Body);

			ShopData s = Tables.GetShopData(shopId);
			int refused = CheckPurchase(a, s, p, ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_INPUTDATA, ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_NO_MACTH_PID,
				ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_CHECK_RECEIPT, ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_DB_DUAL_USE);
			if (refused == ERR_ID.ERR_OK && (s.SellingType == SELLINGTYPE.DAILYRUBY || IsGacha(s)))
				refused = ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_NOT_MATCH_CURRENCY_INFO;
			if (refused == ERR_ID.ERR_OK && s.MaxStock > 0 && a.ShopBoughtCount(s.Index) >= s.MaxStock)
				refused = ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_NOT_BUY_ITEM;
			ShopPackageData package = refused == ERR_ID.ERR_OK ? Tables.GetShopPackageData(s.Index_Min) : null;
			if (refused == ERR_ID.ERR_OK && package == null)
				refused = ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_NOT_EXIST_PACKAGE_INFO;
			if (refused != ERR_ID.ERR_OK)
			{
				_host.Log("game: user idx " + a.UserIdx + " purchase of shop " + shopId + " (" + p.mPID + ") refused: " + refused);
				w.writeInt(refused);
				return;
			}

			byte first = TakePurchase(a, s, p);
			int posts = a.Posts.Count;
			foreach (ShopPackageData.PRODUCTGROUP g in package.StructPRODUCTGROUP)
				PostReward(a, ProductRewardTypes[(int)g.ProductType], g.Index, g.Amount, s.StringIndex);
			_host.Log("game: user idx " + a.UserIdx + " bought shop " + shopId + " (" + p.mPID + ")");

			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(s.Index);
			w.writeShort((short)s.MaxStock);
			w.writeShort(CanBuyCount(a, s));
			w.writeInt(a.Posts.Count - posts); // the package comes by post: the client adds this to its post badge
			w.writeByte(first);
		}

		static PerchaseInfo ReadPurchase(PacketStream r)
		{
			var p = new PerchaseInfo();
			p.mPID = r.readString();
			p.mQuantity = r.readInt();
			p.mReceipt = r.readString();
			p.mMarket = r.readString();
			p.mAppID = r.readString();
			p.mAppVersion = r.readString();
			p.mDevice = r.readString();
			p.mOSVersion = r.readString();
			p.mCountry = r.readString();
			p.mLanguage = r.readString();
			p.mMac = r.readString();
			p.mMdn = r.readString();
			p.mAndroidID = r.readString();
			p.mUdid = r.readString();
			p.mSignature = r.readString();
			p.mCurrency = r.readString();
			p.mPrice = r.readFloat();
			return p;
		}

		/// <summary>ERR_OK when the request names a cash row, its product id and a receipt not taken before.</summary>
		int CheckPurchase(Account a, ShopData s, PerchaseInfo p, int badShop, int badPid, int noReceipt, int usedReceipt)
		{
			if (s == null || s.Currency != CURRENCY.CASH)
				return badShop;
			if (string.IsNullOrEmpty(p.mPID) || p.mPID != Tables.GetProductID(s.PriceValue))
				return badPid;
			if (string.IsNullOrEmpty(p.mReceipt) || string.IsNullOrEmpty(p.mSignature))
				return noReceipt;
			if (a.Data.ShopReceipts.Contains(p.mReceipt))
				return usedReceipt;
			return ERR_ID.ERR_OK;
		}

		/// <summary>Records the purchase; 1 when it is the account's first store purchase.</summary>
		byte TakePurchase(Account a, ShopData s, PerchaseInfo p)
		{
			byte first = (byte)(a.Data.ShopReceipts.Count == 0 ? 1 : 0);
			a.Data.ShopReceipts.Add(p.mReceipt);
			a.Data.ShopBought[s.Index] = a.ShopBoughtCount(s.Index) + 1;
			return first;
		}

		void GiveProduct(Account a, Character c, PRODUCTTYPE type, int index, int amount)
		{
			switch (type)
			{
			case PRODUCTTYPE.RUBY: a.Data.Ruby += amount; break;
			case PRODUCTTYPE.GOLD: a.Data.GameMoney += amount; break;
			case PRODUCTTYPE.ACTIONPOINT: a.Data.Stamina = (short)(a.Data.Stamina + amount); break;
			case PRODUCTTYPE.ITEM:
			case PRODUCTTYPE.GACHA:
				Item held = c.Items.Find(i => i.Id == index);
				if (held != null)
					held.Count = (short)(held.Count + amount);
				else
					c.Items.Add(new Item { Idx = a.NewItemIdx(), Id = index, Count = (short)amount });
				c.ItemVersion++;
				break;
			}
		}

		// ---- monthly pass ----

		/// <summary>Days of daily ruby a monthly pass holds.</summary>
		public const int MonthlyPassDays = 30;
		/// <summary>Seconds from one daily ruby to the next (the stand-in runs no clock: the wait stays as set).</summary>
		public const int SecondsPerDay = 24 * 60 * 60;

		/// <summary>
		/// A monthly pass bought through the store (checked as a cash package is). The pass gives its
		/// package's ruby once a day for MonthlyPassDays days, the first day's at once; it can't be
		/// bought again while it runs.
		/// </summary>
		void ShopBuyMonthlyItem(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_SHOP_BUY_MONTHLY_ITEM_NOT_EXIST_USER, out a))
				return;
			int shopId = q.Body.readInt();
			PerchaseInfo p = ReadPurchase(q.Body);

			ShopData s = Tables.GetShopData(shopId);
			int refused = CheckPurchase(a, s, p, ERR_ID.ERR_SHOP_BUY_MONTHLY_ITEM_INPUTDATA, ERR_ID.ERR_SHOP_BUY_MONTHLY_ITEM_MONEY_NO_MACTH_PID,
				ERR_ID.ERR_SHOP_BUY_MONTHLY_ITEM_MONEY_CHECK_RECEIPT, ERR_ID.ERR_SHOP_BUY_MONTHLY_ITEM_MONEY_DB_DUAL_USE);
			if (refused == ERR_ID.ERR_OK && s.SellingType != SELLINGTYPE.DAILYRUBY)
				refused = ERR_ID.ERR_SHOP_BUY_MONTHLY_ITEM_INPUTDATA;
			if (refused == ERR_ID.ERR_OK && a.Data.MonthlyDaysLeft > 0)
				refused = ERR_ID.ERR_SHOP_BUY_MONTHLY_ITEM_ALREADY_BUY;
			ShopPackageData package = refused == ERR_ID.ERR_OK ? Tables.GetShopPackageData(s.Index_Min) : null;
			if (refused == ERR_ID.ERR_OK && package == null)
				refused = ERR_ID.ERR_SHOP_BUY_MONTHLY_ITEM_PAY_INFO_WRONG;
			if (refused != ERR_ID.ERR_OK)
			{
				_host.Log("game: user idx " + a.UserIdx + " monthly pass " + shopId + " (" + p.mPID + ") refused: " + refused);
				w.writeInt(refused);
				return;
			}

			byte first = TakePurchase(a, s, p);
			int daily = 0;
			foreach (ShopPackageData.PRODUCTGROUP g in package.StructPRODUCTGROUP)
				if (g.ProductType == PRODUCTTYPE.RUBY)
					daily += g.Amount;
			a.Data.MonthlyDaysLeft = MonthlyPassDays;
			a.Data.MonthlyAddRuby = daily;
			a.Data.MonthlyNextRecvTime = 0;
			a.Data.MonthlyNextBuyTime = MonthlyPassDays * SecondsPerDay;
			_host.Log("game: user idx " + a.UserIdx + " bought monthly pass " + shopId + " (" + p.mPID + ")");

			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.Ruby);
			w.writeInt(a.Data.MonthlyNextRecvTime);
			w.writeInt(a.Data.MonthlyAddRuby);
			w.writeInt(0); // the rubies are taken in the city, none by post
			w.writeInt(a.Data.MonthlyNextBuyTime);
			w.writeByte(first);
		}

		/// <summary>The day's ruby of the monthly pass; the next one waits a day, the last one ends the pass.</summary>
		void ShopRecvMonthlyItem(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_SHOP_RECV_MONTHLY_ITEM_NOT_EXIST_USER, out a))
				return;
			if (a.Data.MonthlyDaysLeft <= 0)
			{
				w.writeInt(ERR_ID.ERR_SHOP_RECV_MONTHLY_ITEM_NO_BUY_ITEM);
				return;
			}
			if (a.Data.MonthlyNextRecvTime != 0)
			{
				w.writeInt(ERR_ID.ERR_SHOP_RECV_MONTHLY_ITEM_NOT_COMPLETE_COUNTDOWN);
				return;
			}
			int taken = a.Data.MonthlyAddRuby;
			a.Data.Ruby += taken;
			a.Data.MonthlyDaysLeft--;
			if (a.Data.MonthlyDaysLeft > 0)
			{
				a.Data.MonthlyNextRecvTime = SecondsPerDay;
				a.Data.MonthlyNextBuyTime = a.Data.MonthlyDaysLeft * SecondsPerDay;
			}
			else
			{
				a.Data.MonthlyNextRecvTime = -1;
				a.Data.MonthlyAddRuby = 0;
				a.Data.MonthlyNextBuyTime = 0;
			}
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.Ruby);
			w.writeInt(a.Data.MonthlyNextRecvTime);
			w.writeInt(taken);
			w.writeInt(0); // given straight to the account, none by post
		}

		// ---- packages for game money ----

		/// <summary>The rows sold for game money (not cash, not gacha): price, limit and what is left of it.</summary>
		void ShopGetPackageItemInfo(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_SHOP_GET_PACKAGE_ITEM_INFO_NOT_EXIST_USER, ERR_ID.ERR_SHOP_GET_PACKAGE_ITEM_INFO_NOT_EXIST_CHAR, out a, out c))
				return;
			List<ShopData> rows = ShopRows(c, s => s.Currency != CURRENCY.CASH && !IsGacha(s));
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(rows.Count);
			foreach (ShopData s in rows)
			{
				w.writeInt(s.Index);
				w.writeByte((byte)s.Currency);
				w.writeInt(s.PriceValue);
				w.writeInt(RealPrice(s));
				w.writeShort((short)s.MaxStock);
				w.writeShort(CanBuyCount(a, s));
				w.writeInt(0); // no reset time: the stand-in's limits don't reset
			}
		}

		/// <summary>
		/// A row sold for game money: the request's money type and price must be the row's, the
		/// account must hold the price and the row's limit must not be reached. The row's package
		/// goes to the account.
		/// </summary>
		void ShopBuyPackageItem(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_NOT_EXIST_USER, ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_NOT_EXIST_CHAR, out a, out c))
				return;
			int shopId = q.Body.readInt();
			byte moneyType = q.Body.readByte();
			int price = q.Body.readInt();

			ShopData s = Tables.GetShopData(shopId);
			ShopPackageData package = s == null ? null : Tables.GetShopPackageData(s.Index_Min);
			int refused = ERR_ID.ERR_OK;
			if (s == null || s.Currency == CURRENCY.CASH || IsGacha(s) || !ClassMayHave(c, s.CharacterClass))
				refused = ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_INPUTDATA;
			else if (moneyType != (byte)s.Currency)
				refused = ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_NOT_MATCH_CURRENCY_INFO;
			else if (price != RealPrice(s))
				refused = ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_NOT_MATCH_PRICE_INFO;
			else if ((Balance(a, s.Currency) ?? -1) < price || (s.MaxStock > 0 && CanBuyCount(a, s) <= 0))
				refused = ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_NOT_BUY_ITEM;
			else if (package == null)
				refused = ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_NOT_EXIST_PACKAGE_INFO;
			if (refused != ERR_ID.ERR_OK)
			{
				w.writeInt(refused);
				return;
			}

			Pay(a, s.Currency, price);
			a.Data.ShopBought[s.Index] = a.ShopBoughtCount(s.Index) + 1;
			var added = new List<Item>();
			var equips = new List<Equip>();
			foreach (ShopPackageData.PRODUCTGROUP g in package.StructPRODUCTGROUP)
				GiveBought(a, c, g.ProductType, g.Index, g.Amount, added, equips);
			_host.Log("game: user idx " + a.UserIdx + " bought shop " + shopId + " for " + price + " " + s.Currency);

			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.Ruby);
			w.writeInt(a.Data.GameMoney);
			w.writeInt(a.Data.FriendPoint);
			w.writeInt(a.Data.Topaz);
			w.writeInt(a.Data.Stamina);
			w.writeInt(0); // no VIP experience for game money
			w.writeLong(c.ItemVersion);
			WriteAddedItems(w, added, equips);
		}

		/// <summary>
		/// Draws of a shop random box: one box for the row's price in its money, or free while the
		/// row's free draw is ready. Each box is a row of the box's RandomBox rows, given at once.
		/// </summary>
		void ShopBuyGachaItem(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_SHOP_BUY_GACHA_ITEM_NOT_EXIST_USER, ERR_ID.ERR_SHOP_BUY_GACHA_ITEM_NOT_EXIST_CHAR, out a, out c))
				return;
			int shopId = q.Body.readInt();
			short count = q.Body.readShort();
			byte moneyType = q.Body.readByte();
			int price = q.Body.readInt();

			ShopData s = Tables.GetShopData(shopId);
			List<ShopRandomBoxData> table = s == null ? null : Tables.GetRandomBoxDataBy(s.Index_Min, s.Index_Max).FindAll(r => ClassMayHave(c, r.CharacterClass));
			bool free = s != null && s.SellingType == SELLINGTYPE.FREERANDOMBOX;
			int refused = ERR_ID.ERR_OK;
			if (s == null)
				refused = ERR_ID.ERR_SHOP_BUY_GACHA_ITEM_NOT_EXIST_SHOP_ITEM;
			else if (!IsGacha(s))
				refused = ERR_ID.ERR_SHOP_BUY_GACHA_ITEM_NOT_RANDOM_BOX_ITEM;
			else if (IsEventGacha(s))
				refused = ERR_ID.ERR_SHOP_BUY_GACHA_ITEM_NOT_NORMAL_RANDOM_BOX_ITEM;
			else if (count <= 0 || moneyType != (byte)s.Currency || price != (free ? 0 : RealPrice(s) * count))
				refused = ERR_ID.ERR_SHOP_BUY_GACHA_ITEM_INPUTDATA;
			else if (free && a.BoardOf(s.Index).FreeTicketTime > 0)
				refused = ERR_ID.ERR_SHOP_BUY_GACHA_ITEM_NOT_ENOUGH_FREETICKET;
			else if (!free && (Balance(a, s.Currency) ?? -1) < price)
				refused = ERR_ID.ERR_SHOP_BUY_GACHA_ITEM_NOT_ENOUGH_MONEY;
			else if (table.Count == 0)
				refused = ERR_ID.ERR_SHOP_BUY_GACHA_ITEM_NOT_EXIST_RANDOM_INFO;
			if (refused != ERR_ID.ERR_OK)
			{
				w.writeInt(refused);
				return;
			}

			if (free)
				a.BoardOf(s.Index).FreeTicketTime = s.PurchaseFree_ResetCycle * 60 * 60;
			else
				Pay(a, s.Currency, price);
			var added = new List<Item>();
			var equips = new List<Equip>();
			var drawn = new List<ShopRandomBoxData>();
			for (int i = 0; i < count; i++)
			{
				ShopRandomBoxData r = PickWeighted(table, x => x.Probability);
				GiveBought(a, c, r.ProductType, r.ProductIndex, r.Amount, added, equips);
				drawn.Add(r);
			}
			_host.Log("game: user idx " + a.UserIdx + " drew " + count + " of random box " + shopId);

			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.Ruby);
			w.writeInt(a.Data.GameMoney);
			w.writeInt(a.Data.FriendPoint);
			w.writeInt(a.Data.Topaz);
			w.writeInt(a.Data.Stamina);
			w.writeLong(c.ItemVersion);
			WriteAddedItems(w, added, equips);
			w.writeInt(drawn.Count);
			foreach (ShopRandomBoxData r in drawn)
			{
				w.writeByte((byte)r.ProductType);
				w.writeInt(r.ProductIndex);
				w.writeInt(r.Amount);
				w.writeByte((byte)(r.FixProduct ? 1 : 0));
			}
			w.writeInt(0); // masks
			w.writeInt(free ? a.BoardOf(s.Index).FreeTicketTime : 0);
		}

		/// <summary>Gives a bought product: an equipment row's item as new equips, the rest as GiveDrawn does.</summary>
		void GiveBought(Account a, Character c, PRODUCTTYPE type, int index, int amount, List<Item> added, List<Equip> equips)
		{
			EquipItemData equip = type == PRODUCTTYPE.ITEM ? Tables.GetEquipItemData(index) : null;
			if (equip == null)
			{
				GiveDrawn(a, c, type, index, amount, added);
				return;
			}
			for (int i = 0; i < amount; i++)
			{
				Equip e = NewEquip(a, equip);
				c.Equips.Add(e);
				equips.Add(e);
			}
			c.ItemVersion++;
		}

		/// <summary>The price after the row's discount rate (a percentage).</summary>
		static int RealPrice(ShopData s)
		{
			int rate;
			int.TryParse(s.DiscountRate, out rate);
			return s.PriceValue - s.PriceValue * rate / 100;
		}

		// ---- settings ----

		/// <summary>The character's badge: a frame (thousands) of the Face table plus its emblem.</summary>
		void GeneralSetBadgeID(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_GENERAL_SET_BADGE_ID_NOT_EXIST_USER, ERR_ID.ERR_GENERAL_SET_BADGE_ID_NOT_SET_CHAR, out a, out c))
				return;
			int badgeId = q.Body.readInt();
			if (Tables.GetFaceData(badgeId / 1000 * 1000) == null)
			{
				w.writeInt(ERR_ID.ERR_GENERAL_SET_BADGE_ID_NOT_EXIST_BADGE);
				return;
			}
			c.BadgeId = badgeId;
			w.writeInt(ERR_ID.ERR_OK);
		}

		void GeneralSetPushSetting(PacketRequest q, PacketStream w)
		{
			Account a;
			if (!Session(q, w, ERR_ID.ERR_GENERAL_SET_PUSH_SETTING_NOT_EXIST_USER, out a))
				return;
			PushSetting p = a.Data.Push;
			p.PushAll = q.Body.readByte();
			p.Notice = q.Body.readByte();
			p.Search = q.Body.readByte();
			p.CorpsBattle = q.Body.readByte();
			p.NightPush = q.Body.readByte();
			w.writeInt(ERR_ID.ERR_OK);
		}

		// ---- city offers and the shop's gacha tab ----

		/// <summary>The city's shop id list: the cash packages on sale (growth, action and monthly limited packs) the account may still buy.</summary>
		void WriteCityShopIds(Account a, Character c, PacketStream w)
		{
			List<ShopData> rows = ShopRows(c, s => s.Currency == CURRENCY.CASH
				&& (s.SellingType == SELLINGTYPE.GROWTHPACK || s.SellingType == SELLINGTYPE.ACTIONPACK || s.SellingType == SELLINGTYPE.FIRSTPURCHASEMONTHLY)
				&& (s.MaxStock <= 0 || CanBuyCount(a, s) > 0));
			w.writeInt(rows.Count);
			foreach (ShopData s in rows)
				w.writeInt(s.Index);
		}

		/// <summary>The gacha rows of the shop's tabs (not the event box): price and, for the free draw, the time to the next one.</summary>
		void WriteGachaList(Account a, Character c, PacketStream w)
		{
			List<ShopData> rows = ShopRows(c, s => IsGacha(s) && !IsEventGacha(s));
			w.writeInt(rows.Count);
			foreach (ShopData s in rows)
			{
				w.writeInt(s.Index);
				w.writeByte((byte)s.Currency);
				w.writeInt(s.PriceValue);
				w.writeInt(RealPrice(s));
				w.writeInt(s.SellingType == SELLINGTYPE.FREERANDOMBOX ? a.BoardOf(s.Index).FreeTicketTime : 0);
			}
		}

		static bool IsEventGacha(ShopData s)
		{
			return s.SellingType == SELLINGTYPE.RANDOMBOX && s.EnableEventGachaTicket;
		}

		List<ShopData> EventGachaRows(Character c)
		{
			return ShopRows(c, IsEventGacha);
		}

		/// <summary>Draws of the stand-in: seeded, so a run repeats; picks are weighted by the rows' Probability.</summary>
		readonly Random _gachaRandom = new Random(37);

		T PickWeighted<T>(List<T> rows, Func<T, int> weight)
		{
			int total = 0;
			foreach (T r in rows)
				total += Math.Max(0, weight(r));
			int roll = _gachaRandom.Next(Math.Max(1, total));
			foreach (T r in rows)
			{
				roll -= Math.Max(0, weight(r));
				if (roll < 0)
					return r;
			}
			return rows[rows.Count - 1];
		}

		bool ClassMayHave(Character c, CHARACTERCLASS rowClass)
		{
			PCData pc = Tables.GetPCData(c.CharId);
			return rowClass == CHARACTERCLASS.COMMON || pc == null || rowClass == pc.CharacterClass;
		}

		/// <summary>The account's balance in a shop currency; null for a currency the account doesn't keep.</summary>
		static int? Balance(Account a, CURRENCY currency)
		{
			switch (currency)
			{
			case CURRENCY.GOLD: return a.Data.GameMoney;
			case CURRENCY.RUBY: return a.Data.Ruby;
			case CURRENCY.TOPAZ: return a.Data.Topaz;
			case CURRENCY.FRIENDSHIPPOINT: return a.Data.FriendPoint;
			}
			return null;
		}

		static void Pay(Account a, CURRENCY currency, int amount)
		{
			switch (currency)
			{
			case CURRENCY.GOLD: a.Data.GameMoney -= amount; break;
			case CURRENCY.RUBY: a.Data.Ruby -= amount; break;
			case CURRENCY.TOPAZ: a.Data.Topaz -= amount; break;
			case CURRENCY.FRIENDSHIPPOINT: a.Data.FriendPoint -= amount; break;
			}
		}

		/// <summary>Gives a drawn product; an item given is added to <paramref name="added"/> as the account now holds it.</summary>
		void GiveDrawn(Account a, Character c, PRODUCTTYPE type, int index, int amount, List<Item> added)
		{
			GiveProduct(a, c, type, index, amount);
			Item held = (type == PRODUCTTYPE.ITEM || type == PRODUCTTYPE.GACHA) ? c.Items.Find(i => i.Id == index) : null;
			if (held != null && !added.Contains(held))
				added.Add(held);
		}

		/// <summary>Takes back a drawn product (an event box turned into ticket scraps); the item's count left is returned, -1 for no item.</summary>
		int TakeDrawn(Account a, Character c, PRODUCTTYPE type, int index, int amount)
		{
			switch (type)
			{
			case PRODUCTTYPE.RUBY: a.Data.Ruby -= amount; return -1;
			case PRODUCTTYPE.GOLD: a.Data.GameMoney -= amount; return -1;
			case PRODUCTTYPE.ACTIONPOINT: a.Data.Stamina = (short)(a.Data.Stamina - amount); return -1;
			}
			Item held = c.Items.Find(i => i.Id == index);
			if (held == null)
				return -1;
			held.Count = (short)Math.Max(0, held.Count - amount);
			if (held.Count == 0)
				c.Items.Remove(held);
			c.ItemVersion++;
			return held.Count;
		}

		/// <summary>The three added-item lists of a shop reply: items, jewels (none in the stand-in's tables) and equipment.</summary>
		static void WriteAddedItems(PacketStream w, List<Item> added, List<Equip> equips = null)
		{
			w.writeInt(added.Count);
			foreach (Item i in added)
			{
				w.writeLong(i.Idx);
				w.writeInt(i.Id);
				w.writeShort(i.Count);
			}
			w.writeInt(0); // jewels
			w.writeInt(equips == null ? 0 : equips.Count);
			if (equips != null)
				foreach (Equip e in equips)
					WriteEquip(w, e);
		}

		// ---- event random box ----

		/// <summary>The event random boxes on sale and the account's ticket scraps; no other player wins here, so no winner list.</summary>
		void ShopGetEventGachaItemInfo(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_SHOP_GET_EVENT_GACHA_ITEM_INFO_NOT_EXIST_USER, ERR_ID.ERR_SHOP_GET_EVENT_GACHA_ITEM_INFO_NOT_EXIST_CHAR, out a, out c))
				return;
			List<ShopData> rows = EventGachaRows(c);
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.GachaTicket);
			w.writeInt(rows.Count);
			foreach (ShopData s in rows)
			{
				w.writeInt(s.Index);
				w.writeByte((byte)s.Currency);
				w.writeInt(s.PriceValue);
				w.writeInt(RealPrice(s));
				w.writeInt(0);
				w.writeInt(0); // winners
			}
		}

		/// <summary>
		/// Buys event boxes: paid in the row's currency (a count above one pays one box less) or with
		/// one ticket's worth of scraps. The drawn products go to the account at once and wait, slot
		/// by slot, for the player to keep them or turn them into ticket scraps.
		/// </summary>
		void ShopBuyEventGachaItem(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_SHOP_BUY_EVENT_GACHA_ITEM_NOT_EXIST_USER, ERR_ID.ERR_SHOP_BUY_EVENT_GACHA_ITEM_NOT_EXIST_CHAR, out a, out c))
				return;
			int shopId = q.Body.readInt();
			short count = q.Body.readShort();
			byte moneyType = q.Body.readByte();
			int price = q.Body.readInt();

			ShopData s = Tables.GetShopData(shopId);
			bool byTicket = moneyType == (byte)MONEY_EXCHANGE.SCRAPOFTICKET;
			int ticketPrice = (int)Tables.GetFormulaValue(FORMULA.SCRAPOFTICKET_MAX);
			List<ShopRandomBoxData> table = s == null ? null : Tables.GetRandomBoxDataBy(s.Index_Min, s.Index_Max).FindAll(r => ClassMayHave(c, r.CharacterClass));
			int refused = ERR_ID.ERR_OK;
			if (s == null)
				refused = ERR_ID.ERR_SHOP_BUY_EVENT_GACHA_ITEM_NOT_EXIST_SHOP_ITEM;
			else if (!IsEventGacha(s))
				refused = ERR_ID.ERR_SHOP_BUY_EVENT_GACHA_ITEM_NOT_RANDOM_BOX_ITEM;
			else if (count <= 0 || (byTicket ? count != 1 || price != ticketPrice : moneyType != (byte)s.Currency || price != RealPrice(s) * (count > 1 ? count - 1 : count)))
				refused = ERR_ID.ERR_SHOP_BUY_EVENT_GACHA_ITEM_INPUTDATA;
			else if (byTicket ? a.Data.GachaTicket < price : (Balance(a, s.Currency) ?? -1) < price)
				refused = ERR_ID.ERR_SHOP_BUY_EVENT_GACHA_ITEM_NOT_ENOUGH_MONEY;
			else if (table.Count == 0)
				refused = ERR_ID.ERR_SHOP_BUY_EVENT_GACHA_ITEM_NOT_EXIST_RANDOM_INFO;
			if (refused != ERR_ID.ERR_OK)
			{
				w.writeInt(refused);
				return;
			}

			if (byTicket)
				a.Data.GachaTicket -= price;
			else
				Pay(a, s.Currency, price);
			var added = new List<Item>();
			a.Data.EventGachaDrawn = new List<GachaDraw>();
			for (int slot = 0; slot < count; slot++)
			{
				ShopRandomBoxData r = PickWeighted(table, x => x.Probability);
				GiveDrawn(a, c, r.ProductType, r.ProductIndex, r.Amount, added);
				a.Data.EventGachaDrawn.Add(new GachaDraw { ShopId = s.Index, Slot = (short)slot, Type = r.ProductType, Id = r.ProductIndex, Count = r.Amount });
			}
			_host.Log("game: user idx " + a.UserIdx + " drew " + count + " of event box " + shopId);

			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.Ruby);
			w.writeInt(a.Data.GameMoney);
			w.writeInt(a.Data.FriendPoint);
			w.writeInt(a.Data.Topaz);
			w.writeInt(a.Data.GachaTicket);
			w.writeInt(a.Data.Stamina);
			w.writeLong(c.ItemVersion);
			WriteAddedItems(w, added);
			w.writeInt(a.Data.EventGachaDrawn.Count);
			foreach (GachaDraw d in a.Data.EventGachaDrawn)
			{
				w.writeByte((byte)d.Slot);
				w.writeByte((byte)d.Type);
				w.writeInt(d.Id);
				w.writeInt(d.Count);
			}
			w.writeInt(0); // masks
		}

		/// <summary>The player keeps the listed slots of the last draw; every other slot is taken back for the row's ticket scraps.</summary>
		void ShopReceiveEventGachaItem(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_SHOP_RECEIVE_EVENT_GACHA_ITEM_NOT_EXIST_USER, ERR_ID.ERR_SHOP_RECEIVE_EVENT_GACHA_ITEM_NOT_EXIST_CHAR, out a, out c))
				return;
			int shopId = q.Body.readInt();
			var kept = new List<byte>();
			int n = q.Body.readInt();
			for (int i = 0; i < n; i++)
				kept.Add(q.Body.readByte());

			List<GachaDraw> drawn = a.Data.EventGachaDrawn;
			if (drawn.Count == 0 || drawn[0].ShopId != shopId)
			{
				w.writeInt(ERR_ID.ERR_SHOP_RECEIVE_EVENT_GACHA_NO_BUY_GACHA);
				return;
			}
			if (kept.Exists(slot => !drawn.Exists(d => d.Slot == slot)))
			{
				w.writeInt(ERR_ID.ERR_SHOP_RECEIVE_EVENT_GACHA_ITEM_NOT_EXIST_SLOT);
				return;
			}
			ShopData s = Tables.GetShopData(shopId);
			var modified = new Dictionary<long, short>();
			foreach (GachaDraw d in drawn)
			{
				if (kept.Contains((byte)d.Slot))
					continue;
				Item held = c.Items.Find(i => i.Id == d.Id);
				int left = TakeDrawn(a, c, d.Type, d.Id, d.Count);
				if (held != null && left >= 0)
					modified[held.Idx] = (short)left;
				a.Data.GachaTicket += s.EventGachaTicket;
			}
			a.Data.EventGachaDrawn = new List<GachaDraw>();

			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.GachaTicket);
			w.writeInt(a.Data.Ruby);
			w.writeInt(a.Data.GameMoney);
			w.writeInt(a.Data.FriendPoint);
			w.writeInt(a.Data.Topaz);
			w.writeInt(a.Data.Stamina);
			w.writeLong(c.ItemVersion);
			w.writeInt(modified.Count);
			foreach (KeyValuePair<long, short> m in modified)
			{
				w.writeLong(m.Key);
				w.writeShort(m.Value);
			}
		}

		// ---- personal random board ----

		/// <summary>Boxes on a board (the client's board holds this many).</summary>
		public const int BoardBoxes = 100;

		/// <summary>The board's best product: its row of importance 1 (the data keeps the others apart: GetRandomBoardOtherData).</summary>
		ShopRandomBoardData BoardFirstProduct(Character c)
		{
			var all = (List<ShopRandomBoardData>)typeof(DataMgr).GetField("_shopRandomBoardDataTable", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Tables);
			return all.Find(r => r.Importance == 1 && ClassMayHave(c, r.CharacterClass));
		}

		/// <summary>The board's row: a free-draw gacha row of the shop.</summary>
		ShopData BoardRow(int shopId)
		{
			ShopData s = Tables.GetShopData(shopId);
			return s != null && s.SellingType == SELLINGTYPE.FREERANDOMBOX ? s : null;
		}

		int BoardPrice()
		{
			return (int)Tables.GetFormulaValue(FORMULA.RANDOMBOARD_PURCHASE);
		}

		/// <summary>The account's board: its best product, price, free draw time and the boxes opened so far.</summary>
		void ShopGetPersonGachaInfo(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_SHOP_GET_PERSON_GACHA_ITEM_INFO_NOT_EXIST_USER, ERR_ID.ERR_SHOP_GET_PERSON_GACHA_ITEM_INFO_NOT_EXIST_CHAR, out a, out c))
				return;
			int shopId = q.Body.readInt();
			ShopRandomBoardData first = BoardFirstProduct(c);
			if (BoardRow(shopId) == null || first == null)
			{
				w.writeInt(ERR_ID.ERR_SHOP_GET_PERSON_GACHA_ITEM_INFO_NOT_EXIST_SHOP);
				return;
			}
			RandomBoard board = a.BoardOf(shopId);
			w.writeInt(ERR_ID.ERR_OK);
			w.writeByte((byte)first.ProductType);
			w.writeInt(first.ProductIndex);
			w.writeInt(first.Amount);
			w.writeInt(BoardPrice());
			w.writeInt(BoardPrice());
			w.writeInt(board.FreeTicketTime);
			w.writeInt((int)Tables.GetFormulaValue(FORMULA.RANDOMBOARD_REFRESHRUBY));
			w.writeInt(BoardBoxes - board.Opened.Count);
			WriteBoardBoxes(w, board.Opened);
		}

		static void WriteBoardBoxes(PacketStream w, List<GachaDraw> boxes)
		{
			w.writeInt(boxes.Count);
			foreach (GachaDraw d in boxes)
			{
				w.writeShort(d.Slot);
				w.writeInt(d.Id);
				w.writeInt(d.Count);
				w.writeByte((byte)d.Type);
			}
		}

		/// <summary>A new board for the refresh price in ruby: every box closed again.</summary>
		void ShopRefreshPersonGacha(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_SHOP_REFRESH_PERSON_GACHA_NOT_EXIST_USER, ERR_ID.ERR_SHOP_REFRESH_PERSON_GACHA_NOT_EXIST_CHAR, out a, out c))
				return;
			int shopId = q.Body.readInt();
			int cost = (int)Tables.GetFormulaValue(FORMULA.RANDOMBOARD_REFRESHRUBY);
			if (BoardRow(shopId) == null)
			{
				w.writeInt(ERR_ID.ERR_SHOP_REFRESH_PERSON_GACHA_NOT_EXIST_SHOP);
				return;
			}
			RandomBoard board = a.BoardOf(shopId);
			// an emptied board is renewed free (the client asks for it without a price)
			if (board.Opened.Count < BoardBoxes)
			{
				if (a.Data.Ruby < cost)
				{
					w.writeInt(ERR_ID.ERR_SHOP_REFRESH_PERSON_GACHA_NOT_ENOUGH_MONEY);
					return;
				}
				a.Data.Ruby -= cost;
			}
			board.Opened.Clear();
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.Ruby);
		}

		/// <summary>
		/// Opens the chosen boxes: the first is free while the free draw is ready, the others cost the
		/// board price in ruby. A box holds the best product with the odds of one in the boxes still
		/// closed until it is found, else a product of the other rows by their Probability.
		/// </summary>
		void ShopBuyPersonGachaItem(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_SHOP_BUY_PERSON_GACHA_ITEM_NOT_EXIST_USER, ERR_ID.ERR_SHOP_BUY_PERSON_GACHA_ITEM_NOT_EXIST_CHAR, out a, out c))
				return;
			int shopId = q.Body.readInt();
			var slots = new List<short>();
			int n = q.Body.readInt();
			for (int i = 0; i < n; i++)
				slots.Add(q.Body.readShort());

			ShopData s = BoardRow(shopId);
			ShopRandomBoardData first = BoardFirstProduct(c);
			List<ShopRandomBoardData> others = Tables.GetRandomBoardOtherData(Tables.GetPCData(c.CharId) != null ? Tables.GetPCData(c.CharId).CharacterClass : CHARACTERCLASS.COMMON);
			RandomBoard board = s == null ? null : a.BoardOf(shopId);
			bool free = board != null && board.FreeTicketTime == 0;
			int cost = BoardPrice() * (free ? slots.Count - 1 : slots.Count);
			int refused = ERR_ID.ERR_OK;
			if (s == null || first == null || others.Count == 0)
				refused = ERR_ID.ERR_SHOP_BUY_PERSON_GACHA_ITEM_NO_SHOP_INFO;
			else if (slots.Count == 0 || slots.Exists(x => x < 0 || x >= BoardBoxes) || new HashSet<short>(slots).Count != slots.Count)
				refused = ERR_ID.ERR_SHOP_BUY_PERSON_GACHA_ITEM_INPUTDATA;
			else if (slots.Exists(x => board.Opened.Exists(d => d.Slot == x)))
				refused = ERR_ID.ERR_SHOP_BUY_PERSON_GACHA_ITEM_ALREADY_OPEN;
			else if (a.Data.Ruby < cost)
				refused = ERR_ID.ERR_SHOP_BUY_PERSON_GACHA_ITEM_NOT_ENOUGH_MONEY;
			if (refused != ERR_ID.ERR_OK)
			{
				w.writeInt(refused);
				return;
			}

			a.Data.Ruby -= cost;
			if (free)
				board.FreeTicketTime = s.PurchaseFree_ResetCycle * 60 * 60;
			var added = new List<Item>();
			var opened = new List<GachaDraw>();
			foreach (short slot in slots)
			{
				bool firstFound = board.Opened.Exists(d => d.Type == first.ProductType && d.Id == first.ProductIndex && d.Count == first.Amount);
				int closed = BoardBoxes - board.Opened.Count;
				GachaDraw d;
				if (!firstFound && _gachaRandom.Next(closed) == 0)
					d = new GachaDraw { ShopId = shopId, Slot = slot, Type = first.ProductType, Id = first.ProductIndex, Count = first.Amount };
				else
				{
					ShopRandomBoardData r = PickWeighted(others, x => x.Probability);
					d = new GachaDraw { ShopId = shopId, Slot = slot, Type = r.ProductType, Id = r.ProductIndex, Count = r.Amount };
				}
				GiveDrawn(a, c, d.Type, d.Id, d.Count, added);
				board.Opened.Add(d);
				opened.Add(d);
			}
			_host.Log("game: user idx " + a.UserIdx + " opened " + slots.Count + " box(es) of board " + shopId);

			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(board.FreeTicketTime);
			WriteBoardBoxes(w, opened);
			w.writeInt(a.Data.Ruby);
			w.writeInt(a.Data.GameMoney);
			w.writeInt(a.Data.FriendPoint);
			w.writeInt(a.Data.Stamina);
			w.writeLong(c.ItemVersion);
			WriteAddedItems(w, added);
			w.writeInt(0); // masks
		}
	}
}
