/*
 * Wraps a spirit item in the same way as materials: the instance record holds index and stack
 * count, and the table row gives id, name index, type, sale flag, gold price and art names.
 */
using masquerade_netmodule;

public class SpiritItem_Client : BaseItem_Client
{
	public ItemInfo ItemInfo;
	public SpiritItemData ItemData;

	public override int ItemID { get { return ItemData.Index; } set { ItemInfo.mID = value; } }
	public override long ItemIdx { get { return ItemInfo.mIdx; } set { ItemInfo.mIdx = value; } }

	public override string Name { get { return Singleton<DataMgr>.Inst.GetStringNameData(ItemData.StringIndex); } }

	public override bool IsSell { get { return ItemData.IsSell; } }
	public override ITEMTYPE ItemType { get { return ItemData.ItemType; } }
	/// <summary>
	/// The stack count lives in ItemInfo, and setting it changes that record directly.
	/// </summary>
	public override short ItemCnt { get { return ItemInfo.mCnt; } set { ItemInfo.mCnt = value; } }
	public override int SellingPrice { get { return ItemData.SellingGold; } }
	public override string AtlasName { get { return ItemData.AtlasName; } }
	public override string ResourceName { get { return ItemData.ResourceName; } }
}
