/*
 * Fills a mine-plunder target panel from a PlunderMineInfo passed to Init: the owner's and the
 * defender's badge frame, character image and nickname, the defender's attack and armor, and the
 * gold and ruby to be plundered. Init also stores the info and mine index. OnClick_Plunder then
 * passes them to the UIPopupMinePlunderStart popup, either directly after inventory and currency
 * checks or later through deleCheckFullGoods.
 */
using UnityEngine;

using masquerade_netmodule;

public class UIMinePlunderTargetInfo : MonoBehaviour
{
	[SerializeField]
	UISprite _sprOwnerCharFrame = null;
	[SerializeField]
	UISprite _sprOwnerCharImg = null;
	public UILabel OwnerCharName = null;

	public UILabel GoldCount = null;
	public UILabel RubyCount = null;

	[SerializeField]
	UISprite _sprDefenderFrame = null;
	[SerializeField]
	UISprite _sprDefenderImg = null;
	public UILabel DefenderAttack = null;
	public UILabel DefenderArmor = null;
	public UILabel DefenderName = null;

	PlunderMineInfo _plunderMineInfo;
	long _mineIdx;

	void OnDestroy()
	{
		_sprOwnerCharFrame = null;
		_sprOwnerCharImg = null;
		OwnerCharName = null;

		GoldCount = null;
		RubyCount = null;

		_sprDefenderFrame = null;
		_sprDefenderImg = null;
		DefenderAttack = null;
		DefenderArmor = null;
		DefenderName = null;

		_plunderMineInfo = null;
	}

	public void Init(PlunderMineInfo plunderMineInfo, long mineIdx)
	{
		_plunderMineInfo = plunderMineInfo;
		_mineIdx = mineIdx;

		GameUIMgr.SetFrameAndFace(_plunderMineInfo.mOwnerBadgeID, ref _sprOwnerCharFrame);
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterID(ref _sprOwnerCharImg, _plunderMineInfo.mOwnerCharID);
		OwnerCharName.text = _plunderMineInfo.mOwnerNickname;

		GameUIMgr.SetFrameAndFace(_plunderMineInfo.mDefenseBadgeID, ref _sprDefenderFrame);
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterID(ref _sprDefenderImg, _plunderMineInfo.mDefenseCharID);
		DefenderName.text = _plunderMineInfo.mDefenseNickname;

		// Defender stats come from a separately cached character property looked up by user index.
		// When none is found the method stops here, so the attack, armor, gold and ruby labels
		// keep whatever text they had before.
		CharacterProperty charProp = ItemMgr.GetOtherUserCharProp(_plunderMineInfo.mDefenseUserIdx);

		if (charProp == null)
		{
			Debug.LogWarning("##[Warning] Not Find User... mDefenseUserIdx : " + _plunderMineInfo.mDefenseUserIdx);
			return;
		}

		DefenderAttack.text = charProp.GetAttackPower(false, false, false).ToString("#,0");
		DefenderArmor.text = charProp.GetBaseArmorPower(false, false, false).ToString("#,0");

		GoldCount.text = _plunderMineInfo.mPlunderGold.ToString("#,0");
		RubyCount.text = _plunderMineInfo.mPlunderRuby.ToString("#,0");
	}

	public void OnClick_Plunder()
	{
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
			return;

		// When this check reports true, the start popup is not opened here. Opening it is left to
		// deleCheckFullGoods, which receives the user's answer and proceeds only on YES.
		if (GlobalFunction.CheckFullGoodsByContentAction(deleCheckFullGoods, REWARDTYPE.GOLD, REWARDTYPE.RUBY))
			return;

		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMinePlunderStart", _plunderMineInfo, _mineIdx);
	}

    private void deleCheckFullGoods(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.YES)
        {
            // 재화가 가득 찼어도 진행을 선택한 경우 약탈 시작
            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMinePlunderStart", _plunderMineInfo, _mineIdx);
        }
    }
}
