using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GameServer;
using Play;
using UnityEngine;
using Xunit;

/// <summary>The inventory's equip items, consumables and masks, reached from the city's menu.</summary>
[Collection("Game")]
public class ItemsJobTests
{
	/// <summary>
	/// The tests rely on Sword1 upgrading to Sword2 and on two Greatsword2 composing into
	/// Greatsword3, as the star counts in the names say.
	/// </summary>
	const int Sword1 = 110011000, Sword2 = 110012000, Chest1 = 110211000;
	const int Greatsword2 = 110022000, Greatsword3 = 110023000, Greatsword4 = 110024000, Greatsword6 = 110026000;
	const int MeteorPowder = 1800000001, EnhanceStone = 1700000001, MaskShard = 600000001;
	const int PlainMask = 201001000, IronMask = 201002000;

	/// <summary>
	/// The city server's seed (StartTests.CityServer) with items for the Lambast the tests play:
	/// the jobs act on items, and new accounts own none.
	/// </summary>
	static GameServerHost ItemsServer()
	{
		AccountSeed seed = AccountSeed.Load(Path.Combine(AppContext.BaseDirectory, "account.json"));
		seed.Tutorials.Add(1001001);
		// 101 is the Lambast's character id, the same number GetPCData gives as the Lambast's
		// index.
		Character c = seed.Characters.Find(x => x.CharId == 101);
		c.Equips.Add(new Equip { Id = Sword1, MainAbility = 12, SubAbility = new float[] { 0.015f, 0, 0 }, RandomAbilityId = new[] { 1, 0, 0 }, RandomAbilityValue = new[] { 2f, 0, 0 } });
		c.Equips.Add(new Equip { Id = Sword2, MainAbility = 25, SubAbility = new float[] { 0.03f, 0, 0 }, RandomAbilityId = new[] { 1, 0, 0 }, RandomAbilityValue = new[] { 2f, 0, 0 } });
		c.Equips.Add(new Equip { Id = Chest1, MainAbility = 6, SubAbility = new float[] { 15, 0, 0 } });
		c.Equips.Add(new Equip { Id = Greatsword2, MainAbility = 22, SubAbility = new float[] { 0.03f, 0, 0 } });
		// The second Greatsword2 is needed: Compose takes one as its material, and AutoSell locks
		// one and sells the other.
		c.Equips.Add(new Equip { Id = Greatsword2, MainAbility = 24, SubAbility = new float[] { 0.03f, 0, 0 } });
		c.Equips.Add(new Equip { Id = Greatsword4, MainAbility = 50, SubAbility = new float[] { 0.05f, 0, 0 } });
		// ReforgeId 1 makes the reforge step to row 2.
		c.Equips.Add(new Equip { Id = Greatsword6, MainAbility = 70, SubAbility = new float[] { 0.08f, 0, 0 }, ReforgeId = 1 });
		// The asserts count down from these: powder 10 to 9 or 8, stones 3 to 1, shards 5 to 1 or
		// 2.
		c.Items.Add(new Item { Id = MeteorPowder, Count = 10 });
		c.Items.Add(new Item { Id = EnhanceStone, Count = 3 });
		c.Items.Add(new Item { Id = MaskShard, Count = 5 });
		c.Masks.Add(PlainMask);
		c.Masks.Add(IronMask);
		// The worn mask and the first preset's mask start equal; the mask test checks that both
		// move together.
		c.UseMaskId = c.Presets[0].MaskId = PlainMask;
		// Each server gets its own copy of the file in a new folder, so one test's changes don't
		// reach another test's seed.
		string file = Path.Combine(StartTests.NewFolder(), "account.json");
		File.WriteAllText(file, seed.ToJson());
		var server = new GameServerHost(accountFile: file) { Logger = null };
		server.Start();
		return server;
	}

	static Account AccountOf(GameServerHost server)
	{
		// Server state is read only under server.Sync, here and in every helper below.
		lock (server.Sync)
			return server.FindAccountByLoginId(HiveMgr.UserInfo.VID);
	}

	static Character Lambast(GameServerHost server) => AccountOf(server).FindCharacter(101);

	/// <summary>A copy of the account's first equip of the row (null when it owns none), read under the server's lock.</summary>
	static Equip EquipOf(GameServerHost server, int id)
	{
		lock (server.Sync)
			return Copy(Lambast(server).Equips.Find(x => x.Id == id));
	}

	static Equip EquipAt(GameServerHost server, long idx)
	{
		lock (server.Sync)
			return Copy(Lambast(server).FindEquip(idx));
	}

	/// <summary>
	/// The copy is a snapshot, so asserts see the item as it was when read. Only the listed fields
	/// are carried; MainAbility and SubAbility keep their defaults.
	/// </summary>
	static Equip Copy(Equip e)
	{
		return e == null ? null : new Equip { Idx = e.Idx, Id = e.Id, Exp = e.Exp, Lock = e.Lock, ReforgeId = e.ReforgeId,
			RandomAbilityId = (int[])e.RandomAbilityId.Clone(), RandomAbilityValue = (float[])e.RandomAbilityValue.Clone() };
	}

	static short CountOf(GameServerHost server, int id)
	{
		lock (server.Sync)
		{
			Item i = Lambast(server).Items.Find(x => x.Id == id);
			// A row the character has no stack of counts as 0.
			return i == null ? (short)0 : i.Count;
		}
	}

	static int Gold(GameServerHost server)
	{
		lock (server.Sync)
			return AccountOf(server).Data.GameMoney;
	}

	static UserInfo Me => ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo;

	static ItemMgr Items => Me.GetItemMgr();

	/// <summary>Runs frames (the driver answering what it answers) until the screen is shown and active.</summary>
	static T Shown<T>(Driver d, int frames = 60) where T : MonoBehaviour
	{
		// Returns null once the frames run out; every caller asserts on the result.
		for (int i = 0; i < frames; i++)
		{
			EngineHost.Frame();
			d.Update();
			T found = UnityEngine.Object.FindObjectOfType<T>();
			// An object that exists but is hidden doesn't count as shown.
			if (found != null && found.gameObject.activeInHierarchy)
				return found;
		}
		return null;
	}

	static void Run(Driver d, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			EngineHost.Frame();
			d.Update();
		}
	}

	/// <summary>The message box the handler just showed (before a frame lets the driver answer it).</summary>
	static UIMsgBox ShownBox()
	{
		UIMsgBox box = UnityEngine.Object.FindObjectOfType<UIMsgBox>();
		Assert.NotNull(box);
		return box;
	}

	/// <summary>The player answers yes to the question the handler just asked.</summary>
	static void AnswerYes()
	{
		// Called straight after the click and before any frame, so the test's answer comes ahead
		// of the driver's.
		ShownBox().OnButtonYes();
	}

	static UICityMenu CityMenu()
	{
		UICityMenu menu = UnityEngine.Object.FindObjectOfType<UICityMenu>();
		Assert.NotNull(menu);
		return menu;
	}

	static UIPopupInventory OpenInventory(Driver d)
	{
		CityMenu().SendMessage("OnClick_Sub_Inventory");
		UIPopupInventory inv = Shown<UIPopupInventory>(d);
		Assert.NotNull(inv);
		return inv;
	}

	/// <summary>A tap on an object: its button runs what the prefab wires to it.</summary>
	static void Tap(Component c)
	{
		c.SendMessage("OnClick");
	}

	/// <summary>The item's icon among the rows a list built and shows.</summary>
	static UIGameItemIconInfo IconIn(Component list, long idx)
	{
		// The null check skips rows of the recycled list that hold no item.
		UIGameItemIconInfo icon = list.GetComponentsInChildren<UIGameItemIconInfo>().FirstOrDefault(i => Driver.Field<BaseItem_Client>(i, "_itemBaseClient")?.ItemIdx == idx);
		Assert.NotNull(icon);
		return icon;
	}

	/// <summary>Taps the item's icon in the inventory's list (of the tab it is on) and waits for the detail popup.</summary>
	static T OpenDetail<T>(Driver d, UIPopupInventory inv, long idx) where T : MonoBehaviour
	{
		// Only the current tab's rows are built, so an armor item needs OnClick_Armor first, as
		// the Sell test does.
		Tap(IconIn(Driver.Field<UIDraggableRecyclePanel>(inv, "_dragPanelItem"), idx));
		T info = Shown<T>(d);
		Assert.NotNull(info);
		return info;
	}

	static UIPopupEquipItemDetailInfo OpenDetail(Driver d, UIPopupInventory inv, Equip e) => OpenDetail<UIPopupEquipItemDetailInfo>(d, inv, e.Idx);

	/// <summary>The item the result popup (UIPopupEquipItemSimpleInfo) shows in its icon.</summary>
	static ItemBaseData ShownResult(Driver d)
	{
		UIPopupEquipItemSimpleInfo result = Shown<UIPopupEquipItemSimpleInfo>(d);
		Assert.NotNull(result);
		return Driver.Field<ItemBaseData>(Driver.Field<UIBaseItemIconInfo>(result, "_equipItemIconInfo"), "_itemBaseData");
	}

	/// <summary>The material list of an enhance, compose, reroll or reforge popup.</summary>
	static UIDraggableRecyclePanel Materials(UIPopupInventoryModifyItemBase popup) => Driver.Field<UIDraggableRecyclePanel>(popup, "_dragPanelMaterialItems");

	[Fact]
	public void Equip_TheTappedWeaponIsWornInTheUsingPresetAndTakenOffAgain()
	{
		using (var server = ItemsServer())
		{
			Driver d = StartTests.ToCity(server);
			UIPopupInventory inv = OpenInventory(d);
			Equip sword = EquipOf(server, Sword1);

			OpenDetail(d, inv, sword).SendMessage("OnClick_EquipItem");
			Run(d, 5);
			lock (server.Sync)
				Assert.Equal(sword.Idx, Lambast(server).Presets[0].Equip[(int)MINORPARTS.WEAPON]);
			Assert.True(Items.GetEquipItemByItemIdx(sword.Idx).IsEquipped);

			// the worn sword's slot (its button calls OnClick_Icon)
			UIEquipmentSlot slot = Driver.Field<UIEquipmentSlot>(Driver.Field<UIEquipmentSlotList>(inv, "_equipSlotList"), "_slotWeapon");
			Assert.Equal(sword.Idx, Driver.Field<EquipItem_Client>(slot, "_equipItemClient").ItemIdx);
			Tap(slot);
			UIPopupEquipItemDetailInfo worn = Shown<UIPopupEquipItemDetailInfo>(d);
			Assert.True(Driver.Field<EquipItem_Client>(worn, "_equipItemClient").IsEquipped);
			worn.SendMessage("OnClick_UnequipItem");
			Run(d, 5);
			lock (server.Sync)
				Assert.Equal(0, Lambast(server).Presets[0].Equip[(int)MINORPARTS.WEAPON]);
			Assert.False(Items.GetEquipItemByItemIdx(sword.Idx).IsEquipped);
		}
	}

	[Fact]
	public void Sell_ALockedItemStaysAndOnceUnlockedSellsForItsPrice()
	{
		using (var server = ItemsServer())
		{
			Driver d = StartTests.ToCity(server);
			UIPopupInventory inv = OpenInventory(d);
			Equip chest = EquipOf(server, Chest1);
			int gold = Gold(server);

			inv.SendMessage("OnClick_Armor");
			UIPopupEquipItemDetailInfo info = OpenDetail(d, inv, chest);
			// No frames run before these checks, so the lock and unlock must reach the server
			// before SendMessage returns.
			info.SendMessage("OnClick_Lock");
			Assert.Equal(1, EquipOf(server, Chest1).Lock);
			info.SendMessage("OnClick_Sell");
			Run(d, 5);
			Assert.NotNull(EquipOf(server, Chest1));

			info.SendMessage("OnClick_Unlock");
			Assert.Equal(0, EquipOf(server, Chest1).Lock);
			info.SendMessage("OnClick_Sell");
			UIMsgBoxGoods confirm = Shown<UIMsgBoxGoods>(d);
			Assert.NotNull(confirm);
			confirm.SendMessage("OnClick_Yes");
			Run(d, 5);

			// the armor row sells for 10 gold
			Assert.Null(EquipOf(server, Chest1));
			Assert.Equal(gold + 10, Gold(server));
			Assert.Equal(gold + 10, Me.Gold);
			Assert.Null(Items.GetEquipItemByItemIdx(chest.Idx));
		}
	}

	[Fact]
	public void Enhance_TwoEnhanceStonesFedToTheSwordGiveItALevelForTheirCost()
	{
		using (var server = ItemsServer())
		{
			Driver d = StartTests.ToCity(server);
			UIPopupInventory inv = OpenInventory(d);
			Equip sword = EquipOf(server, Sword1);
			long stones;
			lock (server.Sync)
				stones = Lambast(server).Items.Find(x => x.Id == EnhanceStone).Idx;

			OpenDetail(d, inv, sword).SendMessage("OnClick_Enhance");
			UIPopupEquipItemEnhance enhance = Shown<UIPopupEquipItemEnhance>(d);
			Assert.NotNull(enhance);
			// The stones are listed under the consumable tab.
			enhance.SendMessage("OnClick_ConsumableTab");
			// Two taps pick two stones from the one stack: 3 - 2 = 1 left.
			Tap(IconIn(Materials(enhance), stones));
			Tap(IconIn(Materials(enhance), stones));
			enhance.SendMessage("OnClick_Enhance");
			Run(d, 120);

			// two ENHANCESTONEEXP_2 (50) exp, one EXPPER_LV_1 (100) level; the stone's id gives no star, so ENHANCECOST_1 (10) each
			Assert.Equal(100, EquipOf(server, Sword1).Exp);
			Assert.Equal(1, CountOf(server, EnhanceStone));
			// The tests take the seeded account's gold as 1000.
			Assert.Equal(1000 - 20, Gold(server));
			// Levels count from 1: 100 exp at EXPPER_LV_1 (100) is one level up, so the level is
			// 2.
			Assert.Equal(2, Items.GetEquipItemByItemIdx(sword.Idx).EnhanceLevel);
			Assert.Equal(1, Items.GetItemCount(ITEMTYPE.ENHANCESTONE, EnhanceStone));
		}
	}

	[Fact]
	public void Upgrade_TheSwordBecomesItsNextStarRowForMeteorPowder()
	{
		using (var server = ItemsServer())
		{
			Driver d = StartTests.ToCity(server);
			UIPopupInventory inv = OpenInventory(d);
			Equip sword = EquipOf(server, Sword1);

			OpenDetail(d, inv, sword).SendMessage("OnClick_Upgrade");
			UIPopupEquipItemUpgrade upgrade = Shown<UIPopupEquipItemUpgrade>(d);
			Assert.NotNull(upgrade);
			upgrade.SendMessage("OnClick_Upgrade");
			// The upgrade asks first; the answer goes in before any frame runs.
			AnswerYes();
			Run(d, 120);

			// the 1-star sword's NeedMeteorPowder (1) and STARUP_COST_FOREQUIP_2 (100)
			Assert.Null(EquipOf(server, Sword1));
			// The upgraded item keeps its Idx; only its row changes.
			Assert.Equal(Sword2, EquipAt(server, sword.Idx).Id);
			Assert.Equal(9, CountOf(server, MeteorPowder));
			Assert.Equal(1000 - 100, Gold(server));
			Assert.Equal(Sword2, Items.GetEquipItemByItemIdx(sword.Idx).ItemID);
			Assert.Equal(Sword2, ShownResult(d).Index);
		}
	}

	[Fact]
	public void Reforge_TheSixStarGreatswordTakesTheNextReforgeRow()
	{
		using (var server = ItemsServer())
		{
			Driver d = StartTests.ToCity(server);
			UIPopupInventory inv = OpenInventory(d);
			Equip greatsword = EquipOf(server, Greatsword6);

			OpenDetail(d, inv, greatsword).SendMessage("OnClick_Reforge");
			UIPopupEquipItemReforge reforge = Shown<UIPopupEquipItemReforge>(d);
			Assert.NotNull(reforge);
			reforge.SendMessage("OnClick_Reforge");
			Run(d, 120);

			// Reforge row 2: 200 gold and 2 meteor powder; the popup swaps in the reforged item 1 s into the 2 s effect
			Assert.Equal(2, EquipOf(server, Greatsword6).ReforgeId);
			Assert.Equal(8, CountOf(server, MeteorPowder));
			Assert.Equal(1000 - 200, Gold(server));
			Assert.Equal(1000 - 200, Me.Gold);
			Assert.Equal(2, Items.GetEquipItemByItemIdx(greatsword.Idx).ItemInfo.mReforgeID);
			Assert.Equal(8, Items.GetItemCount(ITEMTYPE.METEORPOWDER, MeteorPowder));
		}
	}

	[Fact]
	public void Compose_TwoTwoStarGreatswordsBecomeOneThreeStar()
	{
		using (var server = ItemsServer())
		{
			Driver d = StartTests.ToCity(server);
			UIPopupInventory inv = OpenInventory(d);
			Equip first, second;
			lock (server.Sync)
			{
				first = Copy(Lambast(server).Equips.Find(e => e.Id == Greatsword2));
				// Find and FindLast give the two separate Greatsword2: the first is composed from
				// its detail popup, and the second is the material.
				second = Copy(Lambast(server).Equips.FindLast(e => e.Id == Greatsword2));
			}

			OpenDetail(d, inv, first).SendMessage("OnClick_Compose");
			UIPopupEquipItemCompose compose = Shown<UIPopupEquipItemCompose>(d);
			Assert.NotNull(compose);
			Tap(IconIn(Materials(compose), second.Idx));
			compose.SendMessage("OnClick_Compose");
			AnswerYes();
			Run(d, 120);

			// the only 3-star Lambast weapon row; COMPOSECOST_2 (200)
			Equip made = EquipOf(server, Greatsword3);
			Assert.NotNull(made);
			Assert.Null(EquipOf(server, Greatsword2));
			Assert.Equal(1000 - 200, Gold(server));
			Assert.Null(Items.GetEquipItemByItemIdx(first.Idx));
			Assert.Null(Items.GetEquipItemByItemIdx(second.Idx));
			Assert.Equal(Greatsword3, Items.GetEquipItemByItemIdx(made.Idx).ItemID);
			Assert.Equal(Greatsword3, ShownResult(d).Index);
		}
	}

	[Fact]
	public void ChangeAbility_TheSwordsRandomOptionIsRerolledForAGreatswordAndRuby()
	{
		using (var server = ItemsServer())
		{
			Driver d = StartTests.ToCity(server);
			UIPopupInventory inv = OpenInventory(d);
			Equip sword = EquipOf(server, Sword2);
			Equip material = EquipOf(server, Greatsword4);

			OpenDetail(d, inv, sword).SendMessage("OnClick_ChangeAbility");
			UIPopupEquipItemSubAbilityChange change = Shown<UIPopupEquipItemSubAbilityChange>(d);
			Assert.NotNull(change);
			Tap(IconIn(Materials(change), material.Idx));
			// OnClick_Reset runs the reroll.
			change.SendMessage("OnClick_Reset");
			Run(d, 120);

			// CHANGEABILITY_BASECOST (100) ruby; the sword's one option slot drawn from the RandomOption rows
			Assert.Null(EquipOf(server, Greatsword4));
			lock (server.Sync)
				Assert.Equal(0, AccountOf(server).Data.Ruby);
			Equip rerolled = EquipOf(server, Sword2);
			RandomOptionData option = Singleton<DataMgr>.Inst.GetRandomOptionData(rerolled.RandomAbilityId[0]);
			Assert.NotNull(option);
			Assert.InRange(rerolled.RandomAbilityValue[0], option.Ability_MinValue, option.Ability_MaxValue);
			Assert.Equal(0, Me.Ruby);
			Assert.Equal(rerolled.RandomAbilityId[0], Items.GetEquipItemByItemIdx(sword.Idx).ItemInfo.mRandomAbilityID[0]);
			Assert.Null(Items.GetEquipItemByItemIdx(material.Idx));
			// the popup's option rows: the sword's one slot shown
			UIGameAbilitySimpleInfo[] rows = Driver.Field<UIGameAbilitySimpleInfo[]>(change, "_abilities");
			Assert.True(rows[0].gameObject.activeSelf);
			Assert.False(rows[1].gameObject.activeSelf);
		}
	}

	/// <summary>The mask's icon among the rows the mask screen's list built and shows.</summary>
	static UIGameMaskItemIconInfo MaskIcon(UIPopupMask masks, int id)
	{
		UIGameMaskItemIconInfo icon = Driver.Field<UIDraggableRecyclePanel>(masks, "_dragPanelMasks").GetComponentsInChildren<UIGameMaskItemIconInfo>()
			.FirstOrDefault(i => Driver.Field<MaskItem_Client>(i, "_maskItemClient").ItemID == id);
		Assert.NotNull(icon);
		return icon;
	}

	[Fact]
	public void Mask_TheIronMaskIsWornInsteadOfThePlainOneThenEnhancedTwiceForShards()
	{
		using (var server = ItemsServer())
		{
			Driver d = StartTests.ToCity(server);
			CityMenu().SendMessage("OnClick_Sub_Mask");
			UIPopupMask masks = Shown<UIPopupMask>(d);
			Assert.NotNull(masks);
			// This asserts that the plain mask is listed before the swap.
			MaskIcon(masks, PlainMask);

			Tap(MaskIcon(masks, IronMask));
			UIPopupMaskItemInfo info = Shown<UIPopupMaskItemInfo>(d);
			Assert.NotNull(info);
			info.SendMessage("OnClick_Equip");
			Run(d, 5);
			lock (server.Sync)
			{
				Assert.Equal(IronMask, Lambast(server).Presets[0].MaskId);
				Assert.Equal(IronMask, Lambast(server).UseMaskId);
			}
			Assert.Equal(IronMask, Me.UsingPresetInfo.mMaskID);

			Tap(MaskIcon(masks, IronMask));
			info = Shown<UIPopupMaskItemInfo>(d);
			Assert.NotNull(info);
			info.SendMessage("OnClick_Enhance");
			UIPopupMaskItemEnhance enhance = Shown<UIPopupMaskItemEnhance>(d);
			Assert.NotNull(enhance);
			enhance.SendMessage("OnClick_Enhance");
			// The 90 frames let the first enhance finish before the second press.
			Run(d, 90);
			enhance.SendMessage("OnClick_Enhance");
			Run(d, 90);

			// the iron mask's rows +0 and +1: 2 shards each, 200 and 250 gold; the worn mask follows to +2
			lock (server.Sync)
			{
				// An enhanced mask's id rises by one per level and keeps its place in the list.
				Assert.Equal(new[] { PlainMask, IronMask + 2 }, Lambast(server).Masks);
				Assert.Equal(IronMask + 2, Lambast(server).Presets[0].MaskId);
			}
			Assert.Equal(1000 - 450, Gold(server));
			// 5 shards less 2 + 2 leaves 1.
			Assert.Equal(1, CountOf(server, MaskShard));
			Assert.Equal(IronMask + 2, Me.UsingPresetInfo.mMaskID);
		}
	}

	[Fact]
	public void Sell_ThreeShardsOfTheStackPickedInTheMaskScreensPieceList()
	{
		using (var server = ItemsServer())
		{
			Driver d = StartTests.ToCity(server);
			int gold = Gold(server);
			CityMenu().SendMessage("OnClick_Sub_Mask");
			UIPopupMask masks = Shown<UIPopupMask>(d);
			Assert.NotNull(masks);
			masks.SendMessage("OnClick_Tab_MaskPiece");
			Tap(Driver.Field<UIDraggableRecyclePanel>(masks, "_dragPanelMaskPieces").GetComponentInChildren<UIGameMaskPieceItemIconInfo>());
			masks.SendMessage("OnClick_Sell_MaskPiece");
			UIPopupItemSell sell = Shown<UIPopupItemSell>(d);
			Assert.NotNull(sell);
			// The count starts at 1, and two adds make 3, so 5 - 3 = 2 shards stay and 3 × 5 = 15
			// gold come in.
			sell.SendMessage("OnClick_AddCount");
			sell.SendMessage("OnClick_AddCount");
			sell.SendMessage("OnClick_Sell");
			Run(d, 5);

			// 5 gold a shard
			Assert.Equal(2, CountOf(server, MaskShard));
			Assert.Equal(gold + 15, Gold(server));
			Assert.Equal(gold + 15, Me.Gold);
			Assert.Equal(2, Items.GetItemCount(ITEMTYPE.MASKPIECE, MaskShard));
		}
	}

	[Fact]
	public void AutoEquip_TheStrongestWeaponAndArmorAreWornOnBothSides()
	{
		using (var server = ItemsServer())
		{
			Driver d = StartTests.ToCity(server);
			UIPopupInventory inv = OpenInventory(d);
			Equip greatsword = EquipOf(server, Greatsword6), chest = EquipOf(server, Chest1);

			inv.SendMessage("OnClick_AutoEquip");
			UIPopupItemAutoChange change = Shown<UIPopupItemAutoChange>(d);
			Assert.NotNull(change);
			UIGameItemSimpleIconInfo[] icons = Driver.Field<UIGameItemSimpleIconInfo[]>(change, "_itemIcons");

			// the highest main ability of each part: the 6-star greatsword and the only armor
			lock (server.Sync)
			{
				long[] worn = Lambast(server).Presets[0].Equip;
				Assert.Equal(greatsword.Idx, worn[(int)MINORPARTS.WEAPON]);
				Assert.Equal(chest.Idx, worn[(int)MINORPARTS.CHEST]);
				// Only the weapon and chest are filled, because the seed has no item for any other
				// part.
				Assert.Equal(2, worn.Count(x => x != 0));
			}
			Assert.Equal(greatsword.Idx, Items.GetEquippedItemClientBy(MINORPARTS.WEAPON).ItemIdx);
			Assert.Equal(chest.Idx, Items.GetEquippedItemClientBy(MINORPARTS.CHEST).ItemIdx);
			// The popup's icons are indexed by part, and an unfilled part shows as empty.
			Assert.False(Driver.Field<bool>(icons[(int)MINORPARTS.WEAPON], "_empty"));
			Assert.True(Driver.Field<bool>(icons[(int)MINORPARTS.HEAD], "_empty"));
		}
	}

	[Fact]
	public void AutoSell_TheTickedGradesUnlockedWeaponsAreSoldAndTheLockedOneKept()
	{
		using (var server = ItemsServer())
		{
			Driver d = StartTests.ToCity(server);
			UIPopupInventory inv = OpenInventory(d);
			Equip locked, sword = EquipOf(server, Sword2), other;
			lock (server.Sync)
			{
				locked = Copy(Lambast(server).Equips.Find(e => e.Id == Greatsword2));
				other = Copy(Lambast(server).Equips.FindLast(e => e.Id == Greatsword2));
			}
			UIPopupEquipItemDetailInfo info = OpenDetail(d, inv, locked);
			info.SendMessage("OnClick_Lock");
			info.SendMessage("OnClick_Exit");
			int gold = Gold(server);

			inv.SendMessage("OnClick_AutoSell");
			UIPopupItemAutoSell sell = Shown<UIPopupItemAutoSell>(d);
			Assert.NotNull(sell);
			// a tap on the 2-star toggle flips it; its change calls OnClick_Star_2
			UIToggle star2 = ((UIToggle[])typeof(UIBaseItemAutoSelect).GetField("_toggleStars", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sell))[1];
			star2.SendMessage("OnClick");
			sell.SendMessage("OnClick_Sell");
			Run(d, 5);

			// the weapon tab's 2-star rows sell for 20 gold each; the locked greatsword stays
			Assert.Null(EquipOf(server, Sword2));
			Assert.Null(EquipAt(server, other.Idx));
			Assert.NotNull(EquipAt(server, locked.Idx));
			Assert.NotNull(EquipOf(server, Sword1));
			// Sword2 and the unlocked Greatsword2 sell for 2 × 20 = 40; Sword1 is 1-star and
			// stays.
			Assert.Equal(gold + 40, Gold(server));
			Assert.Equal(gold + 40, Me.Gold);
			Assert.Null(Items.GetEquipItemByItemIdx(sword.Idx));
			Assert.NotNull(Items.GetEquipItemByItemIdx(locked.Idx));
			// The reward popup shows that same 40.
			Assert.Equal("40", Driver.Field<UILabel>(Shown<UIPopupItemSellReward>(d), "_lblGold").text);
		}
	}

	[Fact]
	public void Compare_AnInspectedFriendsStrongerWeaponShowsAgainstTheBareCharacter()
	{
		using (var server = ItemsServer())
		{
			Driver d = StartTests.ToCity(server);
			lock (server.Sync)
			{
				// Accounts are edited directly, so this runs under the lock; Login makes this
				// account if it is absent.
				Account other = server.Login("Knight-id", out bool isNew), me = AccountOf(server);
				other.Data.Name = "Knight";
				// 101, the Lambast, gives the friend a character to carry the greatsword.
				other.ActivePCID = 101;
				Character c = other.ActiveCharacter;
				// Idx is set by hand, and the preset's weapon slot below points at the same 900.
				c.Equips.Add(new Equip { Idx = 900, Id = Greatsword6, MainAbility = 70, SubAbility = new float[] { 0.08f, 0, 0 } });
				other.ActivePreset.Equip[(int)MINORPARTS.WEAPON] = 900;
				// The friendship is added on both sides, so each account lists the other.
				me.Friends.Add(other.UserIdx);
				other.Friends.Add(me.UserIdx);
			}
			CityMenu().SendMessage("OnClick_Menu_Friend");
			UIPopupFriends friends = Shown<UIPopupFriends>(d);
			Assert.NotNull(friends);
			// the avatar of the friend's row
			friends.GetComponentsInChildren<UIScrollFriendGame>().Single(r => r.ListItem.Index == 0).SendMessage("OnClick_DetailInfo");
			UIPopupUserDetailInfo info = Shown<UIPopupUserDetailInfo>(d);
			Assert.NotNull(info);
			info.SendMessage("OnClick_Compare");
			UIPopupUserCompare compare = Shown<UIPopupUserCompare>(d);
			Assert.NotNull(compare);

			// the attack row (the first): the friend's against the player's, marked as higher
			UIGameAbilitySimpleInfo attack = Driver.Field<UIGameAbilitySimpleInfo[]>(compare, "_abilities")[0];
			// _value holds the friend's figure and _nextValue holds the player's.
			float theirs = float.Parse(Driver.Field<UILabel>(attack, "_value").text), mine = float.Parse(Driver.Field<UILabel>(attack, "_nextValue").text);
			Assert.True(theirs > mine);
			UISprite mark = Driver.Field<UISprite[]>(compare, "_compareImgs")[0];
			Assert.True(mark.gameObject.activeSelf);
			Assert.Equal("icon_small", mark.spriteName);
		}
	}
}
