/*
 * Shows the gold gained from a sale, received as a boxed int and formatted with digit grouping.
 */
using UnityEngine;

public class UIPopupItemSellReward : BasePopup
{
    [SerializeField]
    UILabel _lblGold = null;

    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);
        _lblGold.text = ((int)paramList[0]).ToString("#,0");
        return true;
    }
}
