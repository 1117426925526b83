/*
 * Builds a comparison popup for two equipment pieces: paramList[0] is named in the left label and
 * paramList[1] in the right, each colored by its type and star level. It then equips paramList[1],
 * fills a fresh CharacterProperty with the equipped items applied, equips paramList[0] again, and
 * passes the slot's CharProp and that snapshot to SetInfo.
 */
using Log;
using UnityEngine;

public class UIPopupEquipItemCompare : UICharacterDetailInfo
{
	[SerializeField]
	private UILabel _leftEquipLabel;

	[SerializeField]
	private UILabel _rightEquipLabel;

	public override bool	Init(params object[] paramList)
	{
		base.Init(paramList);
		try
		{
			_isFakePage = false;
			EquipItem_Client right = (EquipItem_Client)paramList[0];
			EquipItem_Client left = (EquipItem_Client)paramList[1];


			string rgb = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorHexBy(right.ItemType, right.StarLevel);
			// Level 0 or below shows the name alone; level 3 appends " + 3" before the closing
			// "[-]".
			if (right.EnhanceLevel <= 0)
			{
				_leftEquipLabel.text = Text.Str(rgb, Singleton<DataMgr>.Inst.GetStringNameData(right.ItemData.StringIndex), "[-]");
			}
			else
			{
				_leftEquipLabel.text = Text.Str(rgb, Singleton<DataMgr>.Inst.GetStringNameData(right.ItemData.StringIndex), " + ", right.EnhanceLevel, "[-]");
			}

			rgb = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorHexBy(left.ItemType, left.StarLevel);
			if (left.EnhanceLevel <= 0)
			{
				_rightEquipLabel.text = Text.Str(rgb, Singleton<DataMgr>.Inst.GetStringNameData(left.ItemData.StringIndex), "[-]");
			}
			else
			{
				_rightEquipLabel.text = Text.Str(rgb, Singleton<DataMgr>.Inst.GetStringNameData(left.ItemData.StringIndex), " + ", left.EnhanceLevel, "[-]");
			}

			// Order matters: compare is filled right after the second item is equipped, and the
			// first item is equipped again only afterwards.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().EquipEquipment(left.ItemIdx);
			CharacterProperty compare = new CharacterProperty(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data, (int)ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mLevel);
			ItemMgr.ApplyEquippedItemsToCharProp(compare, -1, null, null);

			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().EquipEquipment(right.ItemIdx);
			ItemMgr.ApplyEquippedItemsToCharProp(null, -1, null, null);

			SetInfo(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp, compare);
			return true;
		}
		catch (System.Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
			return false;
		}
	}

	private void	OnDestroy()
	{
		destroy();
		_leftEquipLabel = null;
		_rightEquipLabel = null;
	}
}
