/*
 * Shows the board's featured item and a list of the other products for the active character class,
 * with duplicates removed. The board info response arrives as the first Init parameter, and both
 * refresh methods read from it.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using masquerade_netmodule;

public class UIShopRandomBoardProductListInfo : BasePopup 
{
	[SerializeField]
	private UIShopRandomBoardItemIconInfo _itemIconInfo;
	[SerializeField]
	private UILabel _lblItemName;

	[SerializeField]
	private UILabel _lblProductList;

	private Res_Shop_GetPersonGachaInfo _res_Shop_GetPersonGachaInfo;

	void OnDestroy()
	{
		_itemIconInfo = null;
		_lblItemName = null;
		_lblProductList = null;
		_res_Shop_GetPersonGachaInfo = null;
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);

		try
		{
			_isFakePage = false;

			// A missing or wrongly typed parameter throws here. The exception is logged and Init
			// returns false.
			_res_Shop_GetPersonGachaInfo = (Res_Shop_GetPersonGachaInfo)paramList[0];

			refreshBestOneProduct();
			refreshOtherProduct();

			return true;
		}
		catch (System.Exception exception)
		{
			CrashReportToolWrapper.LogHandledException(exception);
		}

		return false;
	}

	private void refreshBestOneProduct()
	{
		_itemIconInfo.InitData(_res_Shop_GetPersonGachaInfo.mFirstItemType, 
																_res_Shop_GetPersonGachaInfo.mFirstItemID, 
																_res_Shop_GetPersonGachaInfo.mFirstItemCount);

		_lblItemName.text = _itemIconInfo.GetItemName();
	}

	private void refreshOtherProduct()
	{
		List<ShopRandomBoardData> listCheck = new List<ShopRandomBoardData>();
		List<ShopRandomBoardData> listOther = Singleton<DataMgr>.Inst.GetRandomBoardOtherData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass);
		// 중복 아이템 제거
		for (int i = 0 ; i < listOther.Count ; ++i)
		{
			// Two entries are duplicates when both ProductType and ProductIndex match. The first
			// one is kept and order is preserved: for example, A, B, A becomes A, B.
			int index = listCheck.FindIndex(data => (data.ProductType == listOther[i].ProductType) && (data.ProductIndex == listOther[i].ProductIndex));
			if (index == -1)
				listCheck.Add(listOther[i]);
		}

		// Set Product name
		StringBuilder sb = new StringBuilder();
		for (int i = 0 ; i < listCheck.Count ; ++i)
		{
			// Each product takes one line, with its name looked up by ProductIndex in the string
			// table.
			sb.AppendLine(Singleton<DataMgr>.Inst.GetStringNameData(listCheck[i].ProductIndex));
		}

		_lblProductList.text = sb.ToString();
	}
}
