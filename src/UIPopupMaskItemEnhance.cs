/*
 * Runs a mask enhancement screen. It shows the mask, its required piece with owned and needed
 * counts, the current and next level, each ability's current and next value, and the gold cost,
 * and it lists owned mask pieces in a recycled panel. OnClick_Enhance checks level, gold and
 * pieces, then sends an upgrade request whose response is returned directly. On success an
 * animation calls onResultEnhance, which applies the server's values, redraws and shows a success
 * effect. _isProcessing stays set from the click until onFinishEffObj, blocking repeat clicks and
 * closing. On exit, UIPopupMask is told to refresh if the mask changed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using masquerade_netmodule;

/// <summary>
/// 마스크 아이템 강화
/// </summary>
public class UIPopupMaskItemEnhance : BasePopup
{
    #region SerializeField 변수
    [SerializeField]
    private UIGameMaskItemIconInfo _maskItemIconInfo;				// 마스크 아이템 아이콘

    [SerializeField]
    private UISprite _sprMaskPiece;									// 강화 소재 아이콘
    [SerializeField]
    private UILabel _lblMaskPieceName;								// 강화 소재 이름
    [SerializeField]
    private UILabel _lblMaskPieceCount;								// 강화 소재 적용 개수 / 소지 개수

    [SerializeField]
    private UILabel _lblCurLevel;									// 현재 강화 레벨
    [SerializeField]
    private UILabel _lblNextLevel;									// 강화 후 레벨

    [SerializeField]
    private UIGameAbilityContainer _abilityContainer;				// 강화 어빌리티

    [SerializeField]
    private UILabel _lblCost;										// 강화 비용

    [SerializeField]
    private UIDraggableRecyclePanel _dragPanelMaskPieces;            // 소재 목록

    [SerializeField]
    private UIAnimEffContainer _animEffContainer;					// 강화 연출

    [SerializeField]
    private GameObject _goSuccess;                                  // 강화 성공 텍스트
    [SerializeField]
    private NSUIEffect _effSuccess;                                 // 강화 성공 이펙트
    #endregion

    #region 멤버 변수
    private List<MaterialItem_Client> _listMaskPieces;      // 강화 가능 소재 목록
    private MaskItem_Client _maskItemClient;                // 강화할 마스크
    /// <summary>
    /// _oldResourceName and _oldMaskID are captured in Init and compared in OnClick_Exit to decide
    /// which refresh messages the parent mask popup receives.
    /// </summary>
    private string _oldResourceName = string.Empty;
    private int _oldMaskID;
    private bool _isProcessing;                             // 강화 중인지 여부
    /// <summary>
    /// Keeps the last upgrade response so onResultEnhance, which runs later from the animation
    /// callback, can read it.
    /// </summary>
    private Res_Mask_Upgrade _res_Mask_Upgrade;				// 강화 응답 스크립트
    #endregion

    /// <summary>
    /// paramList[0] : 마스크 아이템
    /// </summary>
    public override bool Init(params object[] paramList)
    {
        bool result = base.Init(paramList);

        if (_animEffContainer != null)
            _animEffContainer.Init();

        if (_goSuccess != null)
            _goSuccess.SetActive(false);

        if (_effSuccess != null)
            _effSuccess.Stop();

        // paramList[0] must be a MaskItem_Client; another type throws an InvalidCastException, and
        // an empty list throws an IndexOutOfRangeException.
        _maskItemClient = (MaskItem_Client)paramList[0];
        _oldMaskID = _maskItemClient.ItemID;
        _oldResourceName = _maskItemClient.ResourceName;

        // refreshUI returns false when the material data or the next level's mask data is missing,
        // and Init then fails before the piece list is built.
        if (refreshUI() == false)
            return false;

        // 강화에 쓰이는 소재를 가장 앞에 두고 나머지는 ID 순으로 정렬한다
        _listMaskPieces = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaterialItemList(ITEMTYPE.MASKPIECE, 0, 7);
        int mterialIndex = _listMaskPieces.FindIndex((mp) => { return mp.ItemID == _maskItemClient.ItemData.MaterialIndex; });
        // If the required material is not owned, the list keeps the item manager's order and no ID
        // sort happens. Otherwise, for example, owned IDs 30, 10, 20 with 20 required become 20,
        // 10, 30.
        if (mterialIndex != -1)
        {
            MaterialItem_Client mp = _listMaskPieces[mterialIndex];
            _listMaskPieces.RemoveAt(mterialIndex);

            _listMaskPieces.Sort((mp1, mp2) => { return mp1.ItemID.CompareTo(mp2.ItemID); });

            _listMaskPieces.Insert(0, mp);
        }

        _dragPanelMaskPieces.Init(_listMaskPieces.Count, callbackMaskPieceInfo);

        return result;
    }

    // 재료 아이콘 생성 delegate 함수
    private void callbackMaskPieceInfo(UIListItem item, int index)
    {
        // Out-of-range indexes return before the slot is hidden, so such a slot keeps its previous
        // visibility.
        if (index < 0 || index >= _listMaskPieces.Count)
            return;

        // 슬롯 감추기
        item.Target.SetActive(false);

        UIGameMaskPieceItemIconInfo iconInfo = item.Target.GetComponent<UIGameMaskPieceItemIconInfo>();

        if (iconInfo == null)
            return;

        // The last argument flags the slot holding the material this mask needs; if the icon fails
        // to initialise, the slot stays hidden.
        if (iconInfo.Init(this, _listMaskPieces[index], _listMaskPieces[index].ItemID == _maskItemClient.ItemData.MaterialIndex) == false)
            return;

        // 슬롯 보여주기
        item.Target.SetActive(true);
    }

    // 갱신
    private bool refreshUI()
    {
        // 강화할 마스크 갱신
        _maskItemIconInfo.Init(this, _maskItemClient, null, false, false, true);

        // 강화 소재
        MaterialItemData materialItem = Singleton<DataMgr>.Inst.GetMaterialItemData(_maskItemClient.ItemData.MaterialIndex);
        if(materialItem == null) {
            Debug.LogFormat("##[error] invalid MaskPiece index : {0}", _maskItemClient.ItemData.MaterialIndex);
            return false;
        }
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(materialItem.AtlasName, materialItem.ResourceName, ref _sprMaskPiece);
        _lblMaskPieceName.text = Singleton<DataMgr>.Inst.GetStringNameData(materialItem.StringIndex);
        int itemCount = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount(ITEMTYPE.MASKPIECE, _maskItemClient.ItemData.MaterialIndex);
        // Shows owned over required, e.g. 3 owned and 5 needed gives "3/5"; owned may exceed
        // required.
        _lblMaskPieceCount.text = string.Concat(itemCount, "/", _maskItemClient.ItemData.NoOfMaterial);

        // 현재 레벨
        MaskItemData nextLevelMaskItem = Singleton<DataMgr>.Inst.GetMaskItemData(_maskItemClient.ItemID + 1);
        // Next-level data is looked up as ItemID + 1, so the rows for consecutive levels must have
        // consecutive IDs; a mask with no such row makes refreshUI fail.
        if(nextLevelMaskItem == null) {
            Debug.LogWarningFormat("##[Warning] not found next level maskItem : {0}", _maskItemClient.ItemID);
            return false;
        }
        _lblCurLevel.text = string.Concat(_maskItemClient.EnhanceLevel, "/", _maskItemClient.EnhanceMaxLevel);
        // The next level number is the last three decimal digits of its data index, e.g. index
        // 2006 shows 6, followed by that row's maximum level.
        _lblNextLevel.text = string.Concat(nextLevelMaskItem.Index % 1000, "/", nextLevelMaskItem.EnhanceLV_Max);

        _abilityContainer.Init();

        // Main abilities are read from the next level's array with the same ix, so the next level
        // must have at least as many entries as the current one or this indexing throws.
        for (int ix = 0; ix < _maskItemClient.ItemData.StructMAINABILITYGROUP.Length; ++ix)
        {
            _abilityContainer.SetMainAbility(ix,
                                            _maskItemClient.ItemData.StructMAINABILITYGROUP[ix].MainAbility_Type,
                                            _maskItemClient.ItemData.StructMAINABILITYGROUP[ix].MainAbility_Value,
                                            Color.white,
                                            nextLevelMaskItem.StructMAINABILITYGROUP[ix].MainAbility_Value,
                                            Color.white);
        }

        _abilityContainer.SetSubAbility(0,
                                            _maskItemClient.ItemData.StructSUBABILITYGROUP.SubAbility_Type,
                                            _maskItemClient.ItemData.StructSUBABILITYGROUP.SubAbility_Value,
                                            Color.white,
                                            nextLevelMaskItem.StructSUBABILITYGROUP.SubAbility_Value,
                                            Color.white);

        // Abilities are sorted once all are set. Below, the cost is wrapped in NGUI colour tags to
        // show red when it exceeds current gold, e.g. cost 12000 with 9000 gold; OnClick_Enhance
        // checks gold again independently.
        _abilityContainer.Sort();

        // 강화 비용        
        if (_maskItemClient.ItemData.CostOfMaskUp > ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold)
            _lblCost.text = string.Concat("[FF0000]", _maskItemClient.ItemData.CostOfMaskUp.ToString("#,0"), "[-]");
        else
            _lblCost.text = _maskItemClient.ItemData.CostOfMaskUp.ToString("#,0");

        return true;
    }

    // 강화 버튼
    public void OnClick_Enhance()
    {
        // 중복 클릭 방지
        if (_isProcessing)
            return;

        // The flag is raised before validation, so every early return below clears it. After a
        // successful request it stays raised until onFinishEffObj.
        _isProcessing = true;

        // 최대 단계라면
        if (_maskItemClient.EnhanceLevel == _maskItemClient.EnhanceMaxLevel)
        {
            _isProcessing = false;
            return;
        }

        // 비용 부족
        if (_maskItemClient.ItemData.CostOfMaskUp > ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold)
        {
            _isProcessing = false;
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxGoldInSufficient();
            return;
        }

        // 소재 개수 부족
        int itemCount = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount(ITEMTYPE.MASKPIECE, _maskItemClient.ItemData.MaterialIndex);
        if (itemCount < _maskItemClient.ItemData.NoOfMaterial)
        {
            _isProcessing = false;
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(102202, MODAL_TYPE.OK, null);
            return;
        }

        // 강화 소재가 강화할 아이템인 경우 대비
        MaterialItem_Client mi = _listMaskPieces.Find((data) => { return data.ItemID == _maskItemClient.ItemData.MaterialIndex; });
        // The request needs the piece's instance index (ItemIdx), so the entry is looked up in the
        // displayed list; if it is absent the click ends with no request.
        if (mi == null)
        {
            _isProcessing = false;
            return;
        }

        // 강화 요청
        _res_Mask_Upgrade = NetModule.Mask_Upgrade(_maskItemClient.ItemID, mi.ItemIdx, (short)_maskItemClient.ItemData.NoOfMaterial, _maskItemClient.ItemData.CostOfMaskUp);

        // 강화 실패
        if (_res_Mask_Upgrade == null)
        {
            // A null response is treated as a lost connection; a non-null response with a failing
            // result code is reported separately below.
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            _isProcessing = false;
        }
        else if (_res_Mask_Upgrade.mResult != (int)ERROR.SUCCESS)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Mask_Upgrade.mResult);
            _isProcessing = false;
        }
        else
        {
            // Without an animation container the result is applied at once; either way
            // onResultEnhance runs with _isProcessing still set.
            if (_animEffContainer != null)
                _animEffContainer.Play("mask_enhance", onResultEnhance, true);
            else
                onResultEnhance();
        }
    }

    // 강화 응답 처리
    private void onResultEnhance()
    {
        // 강화 성공
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = _res_Mask_Upgrade.mRemainGameMoney;                                                                                // 재료 및 골드 소모
        // Gold and material counts are overwritten with the server's remaining values rather than
        // subtracted locally.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(_res_Mask_Upgrade.mSpriteItemIdx, _res_Mask_Upgrade.mRemainSpriteItemCount, true);                // 로컬 재료 소모
        // The worn-mask test uses the MaskID from before the upgrade, so it must run before MaskID
        // is overwritten below. Both the active slot and the using preset get the new ID so they
        // stay in step.
        if (_maskItemClient.MaskID == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskID)                                                        // 착용중인 마스크 강화인 경우
        {                                                                                                                                           // mUseMaskID & mMaskID 갱신
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskID = _res_Mask_Upgrade.mNewMaskID;
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mMaskID = _res_Mask_Upgrade.mNewMaskID;
        }

        // 강화된만큼 Info 반영
        _maskItemClient.MaskID = _res_Mask_Upgrade.mNewMaskID;
        // ItemData is reloaded for the new mask ID, and the piece count is then read for the new
        // data's material index, which may differ from the piece just consumed.
        _maskItemClient.ItemData = Singleton<DataMgr>.Inst.GetMaskItemData(_res_Mask_Upgrade.mNewMaskID);              // Info
        _maskItemClient.MaskPieceCount = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount(ITEMTYPE.MASKPIECE, _maskItemClient.ItemData.MaterialIndex);  // MaskPieceCount

        // 강화한 Info로 갱신
        refreshUI();

        // 떼운 재료가 소지량 0이 되었을 수 있으므로 소재 리스트 재등록
        if (_res_Mask_Upgrade.mRemainSpriteItemCount > 0)
        {
            // With pieces left, the existing slots are redrawn in place. At zero, the consumed
            // entry is gone, so the list is fetched again and the panel rebuilt in the item
            // manager's order, without Init's material-first reordering.
            _dragPanelMaskPieces.Refresh();
        } 
        else
        {
            // 소지량 0이라면 목록을 갱신한다
            _listMaskPieces = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaterialItemList(ITEMTYPE.MASKPIECE, 0, 7);
            _dragPanelMaskPieces.Init(_listMaskPieces.Count, callbackMaskPieceInfo);
        }

        // 강화 성공 이펙트 처리
        if (_goSuccess != null)
        {
            // The success effect's finish callback ends the chain; with no success object
            // assigned, the chain ends immediately.
            _goSuccess.gameObject.SetActive(true);
            _effSuccess.Play(onFinishEffObj);
        }
        else
            onFinishEffObj();
    }

    // 강화 성공 텍스트,이펙트 애니메이션 종료 처리
    private void onFinishEffObj()
    {
        if (_goSuccess != null)
            _goSuccess.gameObject.SetActive(false);

        // Clearing the flag re-enables clicking and closing. If the mask is now at its maximum
        // level, the popup closes itself, which OnClick_Exit allows only because the flag is
        // already false.
        _isProcessing = false;

        // 이미 만렙이면 나가기
        if (_maskItemClient.EnhanceLevel == _maskItemClient.EnhanceMaxLevel)
            OnClick_Exit();
    }

    // 나가기
    public override void OnClick_Exit()
    {
        // 연출 중에 닫기 방지
        if (_isProcessing)
            return;

        // 단계가 변경되었다면 마스크 팝업 갱신
        if (_oldMaskID != _maskItemClient.ItemID)
        {
            // 이미지가 변경된 경우 마네킹 갱신
            if (_oldResourceName.CompareTo(_maskItemClient.ResourceName) != 0)
                MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupMask", "refreshMaskMannequin");

            // The info refresh is sent whenever the ID changed; the mannequin refresh is sent only
            // when the resource name also differs.
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupMask", "refreshMaskInfoToChild");
        }

        base.OnClick_Exit();
    }
}
