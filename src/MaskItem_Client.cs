/// <summary>
/// Represents a mask through its table row plus two plain fields, MaskID and MaskPieceCount, where
/// a MaskID of 0 reports the mask as locked. The resource name comes from the row's
/// MaskResourceName. Equipped state compares the active preset's mask id with the row's Index and
/// is false when no preset is active.
/// </summary>
public class MaskItem_Client : BaseItem_Client
{
	public int MaskID;
	public MaskItemData ItemData;
	public int MaskPieceCount;

	public override int EnhanceMaxLevel { get { return ItemData.EnhanceLV_Max; } }
	public override bool IsLock { get { return MaskID == 0; } }

	public override int ItemID { get { return ItemData.Index; } }
	public override ITEMTYPE ItemType { get { return ITEMTYPE.MASK; } }
	public override string AtlasName { get { return ItemData.AtlasName; } }
	public override string ResourceName { get { return ItemData.MaskResourceName; } }
	public override string Name { get { return Singleton<DataMgr>.Inst.GetStringNameData(ItemData.StringIndex); } }

	public override bool IsEquipped
	{
		get
		{
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo == null)
			{
				return false;
			}

			return ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mMaskID == ItemID;
		}
	}
}
