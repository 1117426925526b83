using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GameServer;
using Play;
using UnityEngine;
using Xunit;

/// <summary>Jobs 7-14: the inventory's equip items, consumables and masks, reached from the city's menu.</summary>
[Collection("Game")]
public class ItemsJobTests
{
	const int Sword1 = 110011000, Sword2 = 110012000, Chest1 = 110211000;
	const int MeteorPowder = 1800000001, EnhanceStone = 1700000001, MaskShard = 600000001;
	const int PlainMask = 201001000;

	/// <summary>
	/// The city server's seed (StartTests.CityServer) with items for the Lambast the tests play:
	/// the jobs act on items, and new accounts own none.
	/// </summary>
	static GameServerHost ItemsServer()
	{
		AccountSeed seed = AccountSeed.Load(Path.Combine(AppContext.BaseDirectory, "account.json"));
		seed.Tutorials.Add(1001001);
		Character c = seed.Characters.Find(x => x.CharId == 101);
		c.Equips.Add(new Equip { Id = Sword1, MainAbility = 12, SubAbility = new float[] { 0.015f, 0, 0 } });
		c.Equips.Add(new Equip { Id = Sword1, MainAbility = 11, SubAbility = new float[] { 0.012f, 0, 0 } });
		c.Equips.Add(new Equip { Id = Sword2, MainAbility = 25, SubAbility = new float[] { 0.03f, 0, 0 } });
		c.Equips.Add(new Equip { Id = Chest1, MainAbility = 6, SubAbility = new float[] { 15, 0, 0 } });
		c.Items.Add(new Item { Id = MeteorPowder, Count = 10 });
		c.Items.Add(new Item { Id = EnhanceStone, Count = 5 });
		c.Items.Add(new Item { Id = MaskShard, Count = 5 });
		c.Masks.Add(PlainMask);
		string file = Path.Combine(StartTests.NewFolder(), "account.json");
		File.WriteAllText(file, seed.ToJson());
		var server = new GameServerHost(accountFile: file) { Logger = null };
		server.Start();
		return server;
	}

	static Account AccountOf(GameServerHost server)
	{
		lock (server.Sync)
			return server.FindAccountByLoginId(HiveMgr.UserInfo.VID);
	}

	/// <summary>Runs frames (answering message boxes) until the screen is shown and active.</summary>
	static T Frames<T>(Driver d, int frames = 60) where T : MonoBehaviour
	{
		for (int i = 0; i < frames; i++)
		{
			EngineHost.Frame();
			d.Update();
			T found = UnityEngine.Object.FindObjectOfType<T>();
			if (found != null && found.gameObject.activeInHierarchy)
				return found;
		}
		return null;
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
		UIPopupInventory inv = Frames<UIPopupInventory>(d);
		Assert.NotNull(inv);
		return inv;
	}

	/// <summary>Taps an item's icon in the inventory (the icon's OnClickItemIcon is the inventory's onClick_ItemIcon).</summary>
	static void TapIcon(UIPopupInventory inv, long idx, int id)
	{
		typeof(UIPopupInventory).GetMethod("onClick_ItemIcon", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(inv, new object[] { idx, id });
	}

	static ItemMgr Items => ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr();

	[Fact]
	public void Explore()
	{
		using (var server = ItemsServer())
		{
			Driver d = StartTests.ToCity(server);
			foreach (MonoBehaviour m in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
				if (m is BasePage || m is BasePopup) Console.WriteLine("[T] active " + m.GetType().Name + " " + m.gameObject.name);
			var all = typeof(UnityEngine.Object).Assembly.GetType("UnityEngine.Engine");
			BasePage mp = Play.Driver.Field<BasePage>(MonoBehaviourSingleton<LobbyMgr>.Inst, "_uiPageCityMenu");
			Console.WriteLine("[T] menu page: " + mp + " self " + mp.gameObject.activeSelf + " hier " + mp.gameObject.activeInHierarchy + " enabled " + mp.enabled + " parent " + mp.transform.parent);
			UIPopupInventory inv = OpenInventory(d);
			Account a = AccountOf(server);
			Equip sword;
			lock (server.Sync)
				sword = a.FindCharacter(101).Equips[0];
			TapIcon(inv, sword.Idx, sword.Id);
			UIPopupEquipItemDetailInfo info = Frames<UIPopupEquipItemDetailInfo>(d);
			Assert.NotNull(info);
			info.SendMessage("OnClick_EquipItem");
			for (int i = 0; i < 10; i++) { EngineHost.Frame(); d.Update(); }
			lock (server.Sync)
				Assert.Equal(sword.Idx, a.FindCharacter(101).Presets[0].Equip[(int)MINORPARTS.WEAPON]);
		}
	}
}
