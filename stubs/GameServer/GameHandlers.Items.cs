// Game server stand-in: the answers to the item jobs (equip, sell, lock, enhance, star-up, reforge, compose, reroll, masks).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using masquerade_netmodule;

namespace GameServer
{
	/// <summary>
	/// Item requests. Item rows, costs in materials and sale prices come from the same GameData.bytes
	/// the client reads (the server's own copy of the tables); gold and ruby paid are the amounts
	/// the request states, taken only when the account holds them.
	/// </summary>
	public partial class GameHandlers
	{
		readonly Random _itemRandom = new Random();

		partial void RegisterItems(PacketServer game)
		{
			game.Register(MSG_ID.CS_PRESET_INSTALL_EQUIP, PresetInstallEquip);
			game.Register(MSG_ID.CS_PRESET_INSTALL_MASK, PresetInstallMask);
			game.Register(PACKET.REQ_ITEM_SELL, ItemSell);
			game.Register(PACKET.REQ_ITEM_LOCK, ItemLock);
			game.Register((short)EGlobal_PacketID.EQUIP_REINFORCE, EquipReinforce);
			game.Register((short)EGlobal_PacketID.EQUIP_UPGRADESTAR, EquipUpgradeStar);
			game.Register((short)EGlobal_PacketID.EQUIP_REFORGE, EquipReforge);
			game.Register((short)EGlobal_PacketID.EQUIP_COMPOSE, EquipCompose);
			game.Register((short)EGlobal_PacketID.EQUIP_RESETSUBABILITY, EquipResetSubability);
			game.Register(PACKET.REQ_MASK_UPGRADE, MaskUpgrade);
		}

		// ---- presets ----

		void PresetInstallEquip(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_PRESET_INSTALL_EQUIP_NOT_EXIST_USER, ERR_ID.ERR_PRESET_INSTALL_EQUIP_NOT_EXIST_CHAR, out a, out c))
				return;
			byte presetId = q.Body.readByte();
			byte slot = q.Body.readByte();
			long equipIdx = q.Body.readLong();
			if (presetId >= c.Presets.Count || slot >= c.Presets[presetId].Equip.Length)
			{
				w.writeInt(ERR_ID.ERR_PRESET_INSTALL_EQUIP_OVERFLOW_PRESET_SLOT);
				return;
			}
			if (equipIdx != 0)
			{
				Equip e = c.FindEquip(equipIdx);
				if (e == null)
				{
					w.writeInt(ERR_ID.ERR_PRESET_INSTALL_EQUIP_NOT_EXIST_EQUIPMENT);
					return;
				}
				EquipItemData data = Tables.GetEquipItemData(e.Id);
				if (data == null)
				{
					w.writeInt(ERR_ID.ERR_PRESET_INSTALL_EQUIP_NOT_EXIST_EXCEL);
					return;
				}
				if ((int)data.MinorParts != slot)
				{
					w.writeInt(ERR_ID.ERR_PRESET_INSTALL_EQUIP_NOT_MATCH_SLOT);
					return;
				}
			}
			Preset p = c.Presets[presetId];
			long uninstalled = p.Equip[slot];
			p.Equip[slot] = equipIdx;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeByte(presetId);
			w.writeByte(slot);
			w.writeLong(equipIdx);
			w.writeLong(uninstalled);
		}

		void PresetInstallMask(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_PRESET_INSTALL_MASK_NOT_EXIST_USER, ERR_ID.ERR_PRESET_INSTALL_MASK_NOT_EXIST_CHAR, out a, out c))
				return;
			byte presetId = q.Body.readByte();
			int maskId = q.Body.readInt();
			if (presetId >= c.Presets.Count)
			{
				w.writeInt(ERR_ID.ERR_PRESET_INSTALL_MASK_OVERFLOW_PRESET_SLOT);
				return;
			}
			if (maskId != 0 && !c.Masks.Contains(maskId))
			{
				w.writeInt(ERR_ID.ERR_PRESET_INSTALL_MASK_NOT_EXIST_MASK);
				return;
			}
			c.Presets[presetId].MaskId = maskId;
			if (presetId == c.UsingPresetId)
				c.UseMaskId = maskId;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeByte(presetId);
			w.writeInt(maskId);
		}

		// ---- inventory ----

		/// <summary>Sells whole equips and counts of stacked items for their table price; nothing is sold if one entry is refused.</summary>
		void ItemSell(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_ITEM_SELL_NOT_EXIST_USER, ERR_ID.ERR_ITEM_SELL_NOT_EXIST_CHAR, out a, out c))
				return;
			int count = q.Body.readInt();
			var sold = new List<(long idx, short count)>();
			for (int i = 0; i < count; i++)
				sold.Add((q.Body.readLong(), q.Body.readShort()));
			if (sold.Count == 0)
			{
				w.writeInt(ERR_ID.ERR_ITEM_SELL_NO_SELL_ITEM);
				return;
			}

			long gold = 0;
			var held = new Dictionary<long, int>();
			foreach (var (idx, n) in sold)
			{
				if (n <= 0)
				{
					w.writeInt(ERR_ID.ERR_ITEM_SELL_OVER_ZERO_UNDER);
					return;
				}
				Equip e = c.FindEquip(idx);
				Item item = e == null ? c.FindItem(idx) : null;
				if (e == null && item == null)
				{
					w.writeInt(ERR_ID.ERR_ITEM_SELL_NOT_EXIST_SELLITEM);
					return;
				}
				bool isSell;
				int price;
				if (e != null)
				{
					EquipItemData data = Tables.GetEquipItemData(e.Id);
					isSell = data != null && data.IsSell;
					price = data != null ? data.SellingGold : 0;
					if (e.Lock != 0)
					{
						w.writeInt(ERR_ID.ERR_ITEM_SELL_LOCK);
						return;
					}
					if (c.IsInstalled(e.Idx))
					{
						w.writeInt(ERR_ID.ERR_ITEM_SELL_INSTALLED);
						return;
					}
				}
				else
				{
					MaterialItemData data = Tables.GetMaterialItemData(item.Id);
					isSell = data != null && data.IsSell;
					price = data != null ? data.SellingGold : 0;
					if (c.LockedItems.Contains(idx))
					{
						w.writeInt(ERR_ID.ERR_ITEM_SELL_LOCK);
						return;
					}
				}
				if (!isSell)
				{
					w.writeInt(ERR_ID.ERR_ITEM_SELL_NOT_SELL);
					return;
				}
				int total;
				held.TryGetValue(idx, out total);
				held[idx] = total + n;
				if (held[idx] > (e != null ? 1 : item.Count))
				{
					w.writeInt(ERR_ID.ERR_ITEM_SELL_OVER_COUNT);
					return;
				}
				gold += (long)price * n;
			}

			a.Data.GameMoney = (int)Math.Min(int.MaxValue, a.Data.GameMoney + gold);
			var changed = new List<(long idx, short left)>();
			foreach (var entry in held)
			{
				Equip e = c.FindEquip(entry.Key);
				if (e != null)
				{
					c.RemoveEquip(e);
					changed.Add((entry.Key, 0));
				}
				else
				{
					Item item = c.FindItem(entry.Key);
					c.UseItem(item, entry.Value);
					changed.Add((entry.Key, (short)Math.Max(0, (int)item.Count)));
				}
			}
			c.ItemVersion++;
			_host.Log("game: user idx " + a.UserIdx + " sold " + changed.Count + " item(s) for " + gold + " gold");
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.GameMoney);
			w.writeLong(c.ItemVersion);
			w.writeInt(changed.Count);
			foreach (var (idx, left) in changed)
			{
				w.writeLong(idx);
				w.writeShort(left);
			}
		}

		void ItemLock(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_ITEM_LOCK_NOT_EXIST_USER, ERR_ID.ERR_ITEM_LOCK_NOT_EXIST_CHAR, out a, out c))
				return;
			long idx = q.Body.readLong();
			byte isLock = q.Body.readByte() != 0 ? (byte)1 : (byte)0;
			Equip e = c.FindEquip(idx);
			if (e != null)
				e.Lock = isLock;
			else if (c.FindItem(idx) != null)
			{
				c.LockedItems.Remove(idx);
				if (isLock != 0)
					c.LockedItems.Add(idx);
			}
			else
			{
				w.writeInt(ERR_ID.ERR_ITEM_LOCK_NOT_EXIST_ITEM);
				return;
			}
			c.ItemVersion++;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeLong(c.ItemVersion);
			w.writeLong(idx);
			w.writeByte(isLock);
		}

		// ---- equip growth ----

		/// <summary>
		/// Each listed index is one material: a whole equip (same major part, not locked or worn) or
		/// one enhance stone of a stack (a stack may be listed as often as it has stones). The exp
		/// they give is the client's own reckoning (Formula EQUIPMENTEXP_n grown by EXPRATEPERENHANCELV,
		/// ENHANCESTONEEXP_n), held at the exp of the item's top enhance level.
		/// </summary>
		void EquipReinforce(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_EQUIP_REINFORCE_NOT_EXIST_USER, ERR_ID.ERR_EQUIP_REINFORCE_NOT_EXIST_CHAR, out a, out c))
				return;
			long itemIdx = q.Body.readLong();
			int money = q.Body.readInt();
			int count = q.Body.readInt();
			var materials = new List<long>();
			for (int i = 0; i < count; i++)
				materials.Add(q.Body.readLong());

			Equip target = c.FindEquip(itemIdx);
			if (target == null)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_REINFORCE_NOT_EXIST_EQUIP_ITEM);
				return;
			}
			EquipItemData data = Tables.GetEquipItemData(target.Id);
			if (data == null)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_REINFORCE_NOT_EXIST_EQUIP_DATA);
				return;
			}
			int maxExp = ExpPerLevel(data.StarLevel) * (data.EnhanceLV_Max - 1);
			if (target.Exp >= maxExp)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_REINFORCE_ALREADY_MAX_LEVEL);
				return;
			}
			if (materials.Count == 0)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_REINFORCE_NO_MATERIAL);
				return;
			}
			if (materials.Count > Tables.GetFormulaValue(FORMULA.ENHANCEMETERIALMAX))
			{
				w.writeInt(ERR_ID.ERR_EQUIP_REINFORCE_OVERFLOW_MATERIAL_ITEM);
				return;
			}
			if (money < 0 || a.Data.GameMoney < money)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_REINFORCE_NO_MONEY);
				return;
			}

			int exp = 0;
			var uses = new Dictionary<long, int>();
			foreach (long idx in materials)
			{
				int used;
				uses.TryGetValue(idx, out used);
				uses[idx] = used + 1;
				Equip e = c.FindEquip(idx);
				if (e != null)
				{
					EquipItemData md = Tables.GetEquipItemData(e.Id);
					if (idx == itemIdx || md == null || md.MajorParts != data.MajorParts || uses[idx] > 1)
					{
						w.writeInt(ERR_ID.ERR_EQUIP_REINFORCE_NO_EQUIPMENT_MATERIAL);
						return;
					}
					if (e.Lock != 0)
					{
						w.writeInt(ERR_ID.ERR_EQUIP_REINFORCE_MATERIAL_LOCKED);
						return;
					}
					if (c.IsInstalled(idx))
					{
						w.writeInt(ERR_ID.ERR_EQUIP_REINFORCE_USE_EQUIP_MATERIAL);
						return;
					}
					exp += EquipMaterialExp(md, e.Exp);
					continue;
				}
				Item stone = c.FindItem(idx);
				if (stone == null)
				{
					w.writeInt(ERR_ID.ERR_EQUIP_REINFORCE_NOT_EXIST_MATERIAL);
					return;
				}
				MaterialItemData sd = Tables.GetMaterialItemData(stone.Id);
				if (sd == null || sd.ItemType != ITEMTYPE.ENHANCESTONE)
				{
					w.writeInt(ERR_ID.ERR_EQUIP_REINFORCE_NO_REINFORCE_MATERIAL);
					return;
				}
				if (c.LockedItems.Contains(idx))
				{
					w.writeInt(ERR_ID.ERR_EQUIP_REINFORCE_MATERIAL_LOCKED);
					return;
				}
				if (uses[idx] > stone.Count)
				{
					w.writeInt(ERR_ID.ERR_EQUIP_REINFORCE_NOT_ENOUGH_MATERIAL);
					return;
				}
				exp += StoneExp(sd.StarLevel);
			}

			a.Data.GameMoney -= money;
			target.Exp = Math.Min(target.Exp + exp, maxExp);
			var touched = new List<(long idx, int id, short left)>();
			foreach (var use in uses)
			{
				Equip e = c.FindEquip(use.Key);
				if (e != null)
				{
					c.RemoveEquip(e);
					touched.Add((e.Idx, e.Id, 0));
				}
				else
				{
					Item stone = c.FindItem(use.Key);
					c.UseItem(stone, use.Value);
					touched.Add((stone.Idx, stone.Id, (short)Math.Max(0, (int)stone.Count)));
				}
			}
			c.ItemVersion++;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeLong(target.Idx);
			w.writeInt(target.Id);
			w.writeInt(target.Exp);
			w.writeInt(a.Data.GameMoney);
			w.writeInt(touched.Count);
			foreach (var (idx, id, left) in touched)
			{
				w.writeLong(idx);
				w.writeInt(id);
				w.writeShort(left);
			}
		}

		/// <summary>The item becomes the next star's row (its id + 1000), paying its meteor powder.</summary>
		void EquipUpgradeStar(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_EQUIP_UPGRADE_STAR_NOT_EXIST_USER, ERR_ID.ERR_EQUIP_UPGRADE_STAR_NOT_EXIST_CHAR, out a, out c))
				return;
			long itemIdx = q.Body.readLong();
			long materialIdx = q.Body.readLong();
			q.Body.readShort(); // material count: the row's NeedMeteorPowder is what is used
			int money = q.Body.readInt();

			Equip e = c.FindEquip(itemIdx);
			if (e == null)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_UPGRADE_STAR_NOT_EXIST_EQUIP_ITEM);
				return;
			}
			EquipItemData data = Tables.GetEquipItemData(e.Id);
			if (data == null)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_UPGRADE_STAR_NOT_EXIST_EXCEL_DATA);
				return;
			}
			if (data.StarGrade >= data.StarGrade_Max || Tables.GetEquipItemData(e.Id + 1000) == null)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_UPGRADE_STAR_MAX_STARGRADE);
				return;
			}
			if (money < 0 || a.Data.GameMoney < money)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_UPGRADE_STAR_NOT_ENOUNG_UPGRADE_MONEY);
				return;
			}
			int result = PowderCheck(c, materialIdx, data.MeteorPowderIndex, data.NeedMeteorPowder,
				ERR_ID.ERR_EQUIP_UPGRADE_STAR_NOT_EXIST_MATERIAL_ITEM, ERR_ID.ERR_EQUIP_UPGRADE_STAR_NOT_MATCH_MATERIAL_ITEM, ERR_ID.ERR_EQUIP_UPGRADE_STAR_NOT_ENOUGH_MATERIAL_ITEM);
			if (result != ERR_ID.ERR_OK)
			{
				w.writeInt(result);
				return;
			}

			a.Data.GameMoney -= money;
			e.Id += 1000;
			Item powder = c.FindItem(materialIdx);
			c.UseItem(powder, data.NeedMeteorPowder);
			c.ItemVersion++;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.GameMoney);
			WriteEquip(w, e);
			WriteItemLeft(w, powder);
		}

		/// <summary>The item takes the next Reforge row (its reforge id + 1, from the row's ReforgeIndex when not reforged yet), paying that row's powder.</summary>
		void EquipReforge(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_EQUIP_REFORGE_NOT_EXIST_USER, ERR_ID.ERR_EQUIP_REFORGE_NOT_EXIST_CHAR, out a, out c))
				return;
			long itemIdx = q.Body.readLong();
			long materialIdx = q.Body.readLong();
			q.Body.readShort(); // material count: the next row's NeedMeteorPowder is what is used
			int money = q.Body.readInt();

			Equip e = c.FindEquip(itemIdx);
			if (e == null)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_REFORGE_NOT_EXIST_EQUIP_ITEM);
				return;
			}
			EquipItemData data = Tables.GetEquipItemData(e.Id);
			if (data == null)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_REFORGE_NOT_EXIST_EXCEL_DATA);
				return;
			}
			ReforgeData next = Tables.GetReforgeData((e.ReforgeId != 0 ? e.ReforgeId : data.ReforgeIndex) + 1);
			if (next == null)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_REFORGE_NO_MORE_REFORGE);
				return;
			}
			if (money < 0 || a.Data.GameMoney < money)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_REFORGE_NOT_ENOUGH_GAMEMONEY);
				return;
			}
			int result = PowderCheck(c, materialIdx, next.MeteorPowderIndex, next.NeedMeteorPowder,
				ERR_ID.ERR_EQUIP_REFORGE_NOT_EXIST_MATERIAL, ERR_ID.ERR_EQUIP_REFORGE_NO_MATCH_MATERIAL, ERR_ID.ERR_EQUIP_REFORGE_NOT_ENOUGH_MATERIAL);
			if (result != ERR_ID.ERR_OK)
			{
				w.writeInt(result);
				return;
			}

			a.Data.GameMoney -= money;
			e.ReforgeId = next.Index;
			Item powder = c.FindItem(materialIdx);
			c.UseItem(powder, next.NeedMeteorPowder);
			c.ItemVersion++;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.GameMoney);
			WriteEquip(w, e);
			WriteItemLeft(w, powder);
		}

		/// <summary>
		/// Two equips of one major part and star grade become one new equip of the next grade, a row
		/// of the same class and major part picked by Compose_Probability. The first may be worn
		/// (the client wears the new one in its place); the second may not.
		/// </summary>
		void EquipCompose(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_EQUIP_COMPOSE_NOT_EXIST_USER, ERR_ID.ERR_EQUIP_COMPOSE_NOT_EXIST_CHAR, out a, out c))
				return;
			long idx1 = q.Body.readLong();
			long idx2 = q.Body.readLong();
			int money = q.Body.readInt();

			if (idx1 == idx2)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_COMPOSE_INPUTDATA);
				return;
			}
			Equip e1 = c.FindEquip(idx1), e2 = c.FindEquip(idx2);
			if (e1 == null || e2 == null)
			{
				w.writeInt(e1 == null ? ERR_ID.ERR_EQUIP_COMPOSE_NOT_EXIST_ITEM1 : ERR_ID.ERR_EQUIP_COMPOSE_NOT_EXIST_ITEM2);
				return;
			}
			EquipItemData d1 = Tables.GetEquipItemData(e1.Id), d2 = Tables.GetEquipItemData(e2.Id);
			if (d1 == null || d2 == null)
			{
				w.writeInt(d1 == null ? ERR_ID.ERR_EQUIP_COMPOSE_NOT_EXIST_EXCEL_DATA1 : ERR_ID.ERR_EQUIP_COMPOSE_NOT_EXIST_EXCEL_DATA2);
				return;
			}
			if (d1.StarGrade != d2.StarGrade)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_COMPOSE_NO_MATCH_STAR_LEVEL);
				return;
			}
			if (d1.MajorParts != d2.MajorParts)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_COMPOSE_NO_MATCH_PARTS);
				return;
			}
			if (e1.Lock != 0 || e2.Lock != 0)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_COMPOSE_LOCK_ITEM);
				return;
			}
			if (c.IsInstalled(idx2))
			{
				w.writeInt(ERR_ID.ERR_EQUIP_COMPOSE_USE_ITEM);
				return;
			}
			if (money < 0 || a.Data.GameMoney < money)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_COMPOSE_NOT_ENOUGH_MONEY);
				return;
			}
			EquipItemData picked = PickComposeResult(d1);
			if (picked == null)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_COMPOSE_NO_PEEK_NEW_ITEM);
				return;
			}

			a.Data.GameMoney -= money;
			c.RemoveEquip(e1);
			c.RemoveEquip(e2);
			Equip made = NewEquip(a, picked);
			c.Equips.Add(made);
			c.ItemVersion++;
			_host.Log("game: user idx " + a.UserIdx + " composed " + e1.Id + " + " + e2.Id + " into " + made.Id);
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.GameMoney);
			WriteEquip(w, made);
			w.writeLong(idx1);
			w.writeLong(idx2);
		}

		/// <summary>
		/// New random options (RandomOption rows of the item's class or COMMON, by Probability) in
		/// the item's NoOfRandomOption slots that are not locked. The material is an equip of the
		/// same major part or one stacked option ticket.
		/// </summary>
		void EquipResetSubability(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_EQUIP_RESET_RANDOM_ABILITY_NOT_EXIST_USER, ERR_ID.ERR_EQUIP_RESET_RANDOM_ABILITY_NOT_EXIST_CHAR, out a, out c))
				return;
			long itemIdx = q.Body.readLong();
			long materialIdx = q.Body.readLong();
			int ruby = q.Body.readInt();
			int lockCount = q.Body.readInt();
			var locked = new List<int>();
			for (int i = 0; i < lockCount; i++)
				locked.Add(q.Body.readByte());

			Equip e = c.FindEquip(itemIdx);
			if (e == null)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_RESET_RANDOM_ABILITY_NOT_EXIST_EQUIP_ITEM);
				return;
			}
			EquipItemData data = Tables.GetEquipItemData(e.Id);
			if (data == null)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_RESET_RANDOM_ABILITY_NOT_EXIST_EXCEL_DATA);
				return;
			}
			if (locked.Exists(s => s >= e.RandomAbilityId.Length) || locked.Count >= e.RandomAbilityId.Length)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_RESET_RANDOM_ABILITY_OVER_HOLD_RANDOM_ABILITY);
				return;
			}
			Equip materialEquip = c.FindEquip(materialIdx);
			Item ticket = materialEquip == null ? c.FindItem(materialIdx) : null;
			if (materialEquip == null && ticket == null)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_RESET_RANDOM_ABILITY_NOT_EXIST_MATERIAL_ITEM);
				return;
			}
			if (materialEquip != null)
			{
				EquipItemData md = Tables.GetEquipItemData(materialEquip.Id);
				if (materialIdx == itemIdx || md == null || md.MajorParts != data.MajorParts || materialEquip.Lock != 0 || c.IsInstalled(materialIdx))
				{
					w.writeInt(ERR_ID.ERR_EQUIP_RESET_RANDOM_ABILITY_NO_RESET_MATERIAL);
					return;
				}
			}
			else
			{
				MaterialItemData md = Tables.GetMaterialItemData(ticket.Id);
				if (md == null || md.ItemType != ITEMTYPE.OPTIONTICKET || c.LockedItems.Contains(materialIdx))
				{
					w.writeInt(ERR_ID.ERR_EQUIP_RESET_RANDOM_ABILITY_NO_RESET_MATERIAL2);
					return;
				}
			}
			if (ruby < 0 || a.Data.Ruby < ruby)
			{
				w.writeInt(ERR_ID.ERR_EQUIP_RESET_RANDOM_ABILITY_NOT_ENOUGH_MONEY);
				return;
			}

			a.Data.Ruby -= ruby;
			for (int i = 0; i < Math.Min(data.NoOfRandomOption, e.RandomAbilityId.Length); i++)
			{
				if (locked.Contains(i))
					continue;
				RandomOptionData option = PickRandomOption(data.CharacterClass);
				e.RandomAbilityId[i] = option != null ? option.Index : 0;
				e.RandomAbilityValue[i] = option != null ? Roll(option.Ability_MinValue, option.Ability_MaxValue) : 0;
			}
			int materialId;
			short left;
			if (materialEquip != null)
			{
				c.RemoveEquip(materialEquip);
				materialId = materialEquip.Id;
				left = 0;
			}
			else
			{
				c.UseItem(ticket, 1);
				materialId = ticket.Id;
				left = (short)Math.Max(0, (int)ticket.Count);
			}
			c.ItemVersion++;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(a.Data.Ruby);
			WriteEquip(w, e);
			w.writeLong(materialIdx);
			w.writeInt(materialId);
			w.writeShort(left);
		}

		// ---- masks ----

		/// <summary>The owned mask becomes the next level's row (its id + 1), paying that mask's pieces; presets wearing it follow.</summary>
		void MaskUpgrade(PacketRequest q, PacketStream w)
		{
			Account a;
			Character c;
			if (!SessionChar(q, w, ERR_ID.ERR_MASK_UPGRADE_NOT_EXIST_USER, ERR_ID.ERR_MASK_UPGRADE_NOT_EXIST_CHAR, out a, out c))
				return;
			int maskId = q.Body.readInt();
			long pieceIdx = q.Body.readLong();
			short pieceCount = q.Body.readShort();
			int gold = q.Body.readInt();

			if (!c.Masks.Contains(maskId))
			{
				w.writeInt(ERR_ID.ERR_MASK_UPGRADE_NOT_EXIST_MASK);
				return;
			}
			MaskItemData data = Tables.GetMaskItemData(maskId);
			if (data == null)
			{
				w.writeInt(ERR_ID.ERR_MASK_UPGRADE_NOT_EXIST_MASK_INFO);
				return;
			}
			if (Tables.GetMaskItemData(maskId + 1) == null)
			{
				w.writeInt(ERR_ID.ERR_MASK_UPGRADE_MAX_LEVEL_UP);
				return;
			}
			Item piece = c.FindItem(pieceIdx);
			if (piece == null || piece.Id != data.MaterialIndex)
			{
				w.writeInt(ERR_ID.ERR_MASK_UPGRADE_NOT_EXIST_SPRITE);
				return;
			}
			if (pieceCount < data.NoOfMaterial || piece.Count < pieceCount)
			{
				w.writeInt(ERR_ID.ERR_MASK_UPGRADE_NOT_ENOUGH_SPRITE);
				return;
			}
			if (gold < 0 || a.Data.GameMoney < gold)
			{
				w.writeInt(ERR_ID.ERR_MASK_UPGRADE_NOT_EXIST_GOLD);
				return;
			}

			int newId = maskId + 1;
			a.Data.GameMoney -= gold;
			c.UseItem(piece, pieceCount);
			c.Masks[c.Masks.IndexOf(maskId)] = newId;
			foreach (Preset p in c.Presets)
				if (p.MaskId == maskId)
					p.MaskId = newId;
			if (c.UseMaskId == maskId)
				c.UseMaskId = newId;
			c.ItemVersion++;
			w.writeInt(ERR_ID.ERR_OK);
			w.writeInt(maskId);
			w.writeInt(newId);
			w.writeInt(a.Data.GameMoney);
			w.writeLong(pieceIdx);
			w.writeShort((short)Math.Max(0, (int)piece.Count));
		}

		// ---- helpers ----

		/// <summary>The equip record as Handle_Equip_GetList and the equip replies read it.</summary>
		static void WriteEquip(PacketStream w, Equip e)
		{
			w.writeLong(e.Idx);
			w.writeInt(e.Id);
			w.writeInt(e.Exp);
			w.writeByte(e.Lock);
			w.writeByte(e.InstallPresetId);
			w.writeFloat(e.MainAbility);
			for (int i = 0; i < 3; i++)
				w.writeFloat(At(e.SubAbility, i));
			for (int i = 0; i < 3; i++)
			{
				w.writeInt(At(e.RandomAbilityId, i));
				w.writeFloat(At(e.RandomAbilityValue, i));
			}
			w.writeInt(e.ReforgeId);
			w.writeByte(e.SocketCount);
			for (int i = 0; i < 3; i++)
				w.writeLong(At(e.Jewels, i));
		}

		static void WriteItemLeft(PacketStream w, Item item)
		{
			w.writeLong(item.Idx);
			w.writeInt(item.Id);
			w.writeShort((short)Math.Max(0, (int)item.Count));
		}

		/// <summary>The meteor powder stack paid for a star-up or reforge: the row's powder, enough of it.</summary>
		static int PowderCheck(Character c, long idx, int powderId, int need, int notExist, int noMatch, int notEnough)
		{
			Item powder = c.FindItem(idx);
			if (powder == null)
				return notExist;
			if (powder.Id != powderId)
				return noMatch;
			if (powder.Count < need)
				return notEnough;
			return ERR_ID.ERR_OK;
		}

		int ExpPerLevel(int starGrade)
		{
			return (int)Tables.GetFormulaValue(StarFormula("EXPPER_LV_", starGrade, 1));
		}

		int EquipMaterialExp(EquipItemData material, int materialExp)
		{
			float exp = (float)Tables.GetFormulaValue(StarFormula("EQUIPMENTEXP_", material.StarLevel, 1));
			int level = Math.Min(Math.Max(materialExp, 0) / ExpPerLevel(material.StarLevel) + 1, material.EnhanceLV_Max);
			exp *= 1f + (float)Tables.GetFormulaValue(FORMULA.EXPRATEPERENHANCELV) * (level - 1f);
			return (int)exp;
		}

		int StoneExp(int starGrade)
		{
			return (int)Tables.GetFormulaValue(StarFormula("ENHANCESTONEEXP_", starGrade, 2));
		}

		/// <summary>The FORMULA member of a star grade 1-7 (prefix + grade); other grades take the fallback grade's.</summary>
		static FORMULA StarFormula(string prefix, int starGrade, int fallback)
		{
			FORMULA f;
			if (starGrade >= fallback && starGrade <= 7 && Enum.TryParse(prefix + starGrade, out f))
				return f;
			return (FORMULA)Enum.Parse(typeof(FORMULA), prefix + fallback);
		}

		EquipItemData PickComposeResult(EquipItemData from)
		{
			List<EquipItemData> rows = Tables.Equips.FindAll(d => d.CharacterClass == from.CharacterClass && d.MajorParts == from.MajorParts && d.StarGrade == from.StarGrade + 1);
			return Pick(rows, d => d.Compose_Probability);
		}

		RandomOptionData PickRandomOption(CHARACTERCLASS cls)
		{
			return Pick(Tables.RandomOptions.FindAll(o => o.CharacterClass == cls || o.CharacterClass == CHARACTERCLASS.COMMON), o => o.Probability);
		}

		/// <summary>One of the rows, each as likely as its weight (all alike when no weight is given).</summary>
		T Pick<T>(List<T> rows, Func<T, int> weight) where T : class
		{
			int total = 0;
			foreach (T row in rows)
				total += Math.Max(0, weight(row));
			if (rows.Count == 0)
				return null;
			if (total == 0)
				return rows[_itemRandom.Next(rows.Count)];
			int n = _itemRandom.Next(total);
			foreach (T row in rows)
			{
				n -= Math.Max(0, weight(row));
				if (n < 0)
					return row;
			}
			return rows[rows.Count - 1];
		}

		float Roll(float min, float max)
		{
			return min + (float)_itemRandom.NextDouble() * (max - min);
		}

		/// <summary>A new equip of the row: main and fixed sub abilities rolled in the row's ranges, its random options rolled.</summary>
		Equip NewEquip(Account a, EquipItemData data)
		{
			var e = new Equip { Idx = a.NewItemIdx(), Id = data.Index, MainAbility = Roll(data.MainAbility_Value_Min, data.MainAbility_Value_Max) };
			for (int i = 0; data.StructSUBABILITY != null && i < data.StructSUBABILITY.Length && i < e.SubAbility.Length; i++)
				e.SubAbility[i] = Roll(data.StructSUBABILITY[i].SubAbility_Value_Min, data.StructSUBABILITY[i].SubAbility_Value_Max);
			for (int i = 0; i < data.NoOfRandomOption && i < e.RandomAbilityId.Length; i++)
			{
				RandomOptionData option = PickRandomOption(data.CharacterClass);
				if (option == null)
					break;
				e.RandomAbilityId[i] = option.Index;
				e.RandomAbilityValue[i] = Roll(option.Ability_MinValue, option.Ability_MaxValue);
			}
			return e;
		}
	}
}
