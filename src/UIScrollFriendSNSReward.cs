/*
 * One row in the invite reward list. Init writes the reward's title and description from the
 * string table, places a reward icon under _goParentRewardItem through
 * GlobalFunction.ShowRewardItem, and shows the completed marker when isTakeReward is true.
 */
using UnityEngine;

public class UIScrollFriendSNSReward : UIScrollListBase
{
	[SerializeField]
	private UILabel _lblInviteRewardCount;

	[SerializeField]
	private UILabel _lblInviteRewardContent;

	[SerializeField]
	private GameObject _goInviteRewardComplete;

	[SerializeField]
	private GameObject _goParentRewardItem;

	private UIGameItemSimpleIconInfo _rewardItem;

	private void OnDestroy()
	{
		_lblInviteRewardCount = null;
		_lblInviteRewardContent = null;
		_goInviteRewardComplete = null;
		_goParentRewardItem = null;
		_rewardItem = null;
	}

	public void Init(GameObject parent, InviteRewardData friendSNSInviteData, bool isTakeReward)
	{
		_lblInviteRewardCount.text = Singleton<DataMgr>.Inst.GetStringNameData(friendSNSInviteData.StringIndex);
		// Item and gacha rewards are named from their item data and pass the reward index to the
		// icon. Other goods are named by GlobalFunction.GetStringByGoods and pass index 0.
		if (friendSNSInviteData.Reward_Type == REWARDTYPE.ITEM || friendSNSInviteData.Reward_Type == REWARDTYPE.GACHA)
		{
			ItemBaseData itemData = Singleton<DataMgr>.Inst.GetItemData(friendSNSInviteData.Reward_Index);
			// If no item data is found, the description label keeps its previous text, but the
			// icon is still placed.
			if (itemData != null)
			{
				_lblInviteRewardContent.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(friendSNSInviteData.Reward_StringIndex), Singleton<DataMgr>.Inst.GetStringNameData(itemData.StringIndex), friendSNSInviteData.Reward_Amount);
			}
			GlobalFunction.ShowRewardItem(_goParentRewardItem.transform, ref _rewardItem, friendSNSInviteData.Reward_Type, 1, 0L, friendSNSInviteData.Reward_Index);
		}
		else
		{
			_lblInviteRewardContent.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(friendSNSInviteData.Reward_StringIndex), GlobalFunction.GetStringByGoods(friendSNSInviteData.Reward_Type), friendSNSInviteData.Reward_Amount);
			GlobalFunction.ShowRewardItem(_goParentRewardItem.transform, ref _rewardItem, friendSNSInviteData.Reward_Type, 0, 0L, 0);
		}
		_goInviteRewardComplete.SetActive(isTakeReward);
	}
}
