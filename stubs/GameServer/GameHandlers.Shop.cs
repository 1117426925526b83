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
			game.Register((short)PacketID.NtoS_Shop_BuyMonthlyItem, ShopBuyMonthlyItem);
			game.Register((short)PacketID.NtoS_Shop_RecvMonthlyItem, ShopRecvMonthlyItem);
			game.Register((short)PACKET.REQ_GENERAL_SET_BADGEID, GeneralSetBadgeID);
			game.Register((short)PACKET.REQ_GENERAL_SETPUSHSETTING, GeneralSetPushSetting);
		}

		DataMgr _shopTables;

		/// <summary>The game's tables as the server reads them: its own copy of the data file the client is given.</summary>
		DataMgr ShopTables
		{
			get
			{
				if (_shopTables == null)
				{
					var tables = new DataMgr();
					byte[] bytes = File.ReadAllBytes(Path.Combine(_host.DataDir, "GameData.bytes"));
					typeof(DataMgr).GetMethod("readGameData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tables, new object[] { bytes, null });
					_shopTables = tables;
				}
				return _shopTables;
			}
		}

		/// <summary>The shop rows of a category kind that the character's class may buy.</summary>
		List<ShopData> ShopRows(Character c, Predicate<ShopData> kind)
		{
			var rows = new List<ShopData>();
			PCData pc = ShopTables.GetPCData(c.CharId);
			foreach (SHOPCATEGORY category in Enum.GetValues(typeof(SHOPCATEGORY)))
				foreach (ShopData s in ShopTables.GetShopDataBy(category))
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

		/// <summary>
		/// A store purchase handed on by the client. The stand-in checks only what the request
		/// carries: the product id is the one the shop row is sold under, a receipt and signature
		/// came with it and the receipt wasn't taken before. Then the package goes to the account.
		/// </summary>
		void ShopBuyPackageItemMoney(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_NOT_EXIST_USER, ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_NOT_EXIST_CHAR, out a, out c))
				return;
			int shopId = q.Body.readInt();
			PerchaseInfo p = ReadPurchase(q.Body);

			ShopData s = ShopTables.GetShopData(shopId);
			int refused = CheckPurchase(a, s, p, ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_INPUTDATA, ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_NO_MACTH_PID,
				ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_CHECK_RECEIPT, ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_DB_DUAL_USE);
			if (refused == ERR_ID.ERR_OK && (s.SellingType == SELLINGTYPE.DAILYRUBY || IsGacha(s)))
				refused = ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_NOT_MATCH_CURRENCY_INFO;
			if (refused == ERR_ID.ERR_OK && s.MaxStock > 0 && a.ShopBoughtCount(s.Index) >= s.MaxStock)
				refused = ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_NOT_BUY_ITEM;
			ShopPackageData package = refused == ERR_ID.ERR_OK ? ShopTables.GetShopPackageData(s.Index_Min) : null;
			if (refused == ERR_ID.ERR_OK && package == null)
				refused = ERR_ID.ERR_SHOP_BUY_PACKAGE_ITEM_MONEY_NOT_EXIST_PACKAGE_INFO;
			if (refused != ERR_ID.ERR_OK)
			{
				_host.Log("game: user idx " + a.UserIdx + " purchase of shop " + shopId + " (" + p.mPID + ") refused: " + refused);
				w.writeInt(refused);
				return;
			}

			byte first = TakePurchase(a, s, p);
			foreach (ShopPackageData.PRODUCTGROUP g in package.StructPRODUCTGROUP)
				GiveProduct(a, c, g.ProductType, g.Index, g.Amount);
			_host.Log("game: user idx " + a.UserIdx + " bought shop " + shopId + " (" + p.mPID + ")");

			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(s.Index);
			w.writeShort((short)s.MaxStock);
			w.writeShort(CanBuyCount(a, s));
			w.writeInt(0); // the package goes straight to the account, none by post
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
			if (string.IsNullOrEmpty(p.mPID) || p.mPID != ShopTables.GetProductID(s.PriceValue))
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

			ShopData s = ShopTables.GetShopData(shopId);
			int refused = CheckPurchase(a, s, p, ERR_ID.ERR_SHOP_BUY_MONTHLY_ITEM_INPUTDATA, ERR_ID.ERR_SHOP_BUY_MONTHLY_ITEM_MONEY_NO_MACTH_PID,
				ERR_ID.ERR_SHOP_BUY_MONTHLY_ITEM_MONEY_CHECK_RECEIPT, ERR_ID.ERR_SHOP_BUY_MONTHLY_ITEM_MONEY_DB_DUAL_USE);
			if (refused == ERR_ID.ERR_OK && s.SellingType != SELLINGTYPE.DAILYRUBY)
				refused = ERR_ID.ERR_SHOP_BUY_MONTHLY_ITEM_INPUTDATA;
			if (refused == ERR_ID.ERR_OK && a.Data.MonthlyDaysLeft > 0)
				refused = ERR_ID.ERR_SHOP_BUY_MONTHLY_ITEM_ALREADY_BUY;
			ShopPackageData package = refused == ERR_ID.ERR_OK ? ShopTables.GetShopPackageData(s.Index_Min) : null;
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
			if (ShopTables.GetFaceData(badgeId / 1000 * 1000) == null)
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
	}
}
