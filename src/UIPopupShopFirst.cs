/*
 * Fills one label per product in a configured package. Ruby, gold and action-point products use a
 * format string with the amount; any other product shows its item name, then x, then the amount.
 * Init fails only when the package is not found.
 */
using masquerade_netmodule;
using UnityEngine;

public class UIPopupShopFirst : BasePopup
{
    [SerializeField] int _shopPackageID;
    [SerializeField] UILabel[] _lblNames;

    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);
        _isFakePage = false;
        _isShowBackImage = false;

        ShopPackageData shopPackageData = Singleton<DataMgr>.Inst.GetShopPackageData(_shopPackageID);
        if (shopPackageData == null)
            return false;

        // Labels are matched by position, so _lblNames needs at least as many entries as the
        // package has products.
        for (int i = 0; i < shopPackageData.StructPRODUCTGROUP.Length; ++i)
        {
            switch (shopPackageData.StructPRODUCTGROUP[i].ProductType)
            {
                case PRODUCTTYPE.RUBY:
                    _lblNames[i].text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102348), shopPackageData.StructPRODUCTGROUP[i].Amount.ToString("#,0"));
                    break;
                case PRODUCTTYPE.GOLD:
                    _lblNames[i].text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102347), shopPackageData.StructPRODUCTGROUP[i].Amount.ToString("#,0"));
                    break;
                case PRODUCTTYPE.ACTIONPOINT:
                    _lblNames[i].text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102346), shopPackageData.StructPRODUCTGROUP[i].Amount.ToString("#,0"));
                    break;
                default:
                    // Amounts use group separators, e.g. 1500 becomes 1,500.
                    _lblNames[i].text = Text.Str(Singleton<DataMgr>.Inst.GetStringNameData(shopPackageData.StructPRODUCTGROUP[i].Index), " x", shopPackageData.StructPRODUCTGROUP[i].Amount.ToString("#,0"));
                    break;
            }
        }
        

        return true;
    }
}
