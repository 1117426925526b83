using UnityEngine;
using masquerade_netmodule;

/// <summary>
/// 마스크 아이템 정보
/// </summary>
public class UIPopupMaskItemInfo : BasePopup
{
    #region SerializeField 변수
    [SerializeField]
    private UIGameMaskItemIconInfo _maskItemIconInfo;		// 마스크 아이템 정보

    [SerializeField]
    private UILabel _maskLevel;								// 마스크 레벨
    [SerializeField]
    private GameObject _goMaterial;							// 강화 소재 영역
    [SerializeField]
    private UISprite _sprMaskUpMaterial;					// 강화 소재 이미지
    [SerializeField]
    private UILabel _lblMaterialCount;						// 강화 소재 적용 개수 / 소지 개수

    [SerializeField]
    private UIGameAbilityContainer _abilityContainer;		// 스킬 컨테이너

    [SerializeField]
    private GameObject _btnEnhance;							// 강화 버튼
    [SerializeField]
    private GameObject _btnEquip;							// 장착하기 버튼

    [SerializeField]
    private GameObject _goEquipMsg;							// 착용중메시지 영역
    #endregion

    protected MaskItem_Client _maskItemClient;											// 보유중인 마스크 데이타 : 상속받는 자식에서 사용 
    private bool _isMine;												// 보유중인 마스크 여부
    private bool _isProcessing;											// 장착 진행 여부
    private bool _isShowEquip = true;									// 장착 기능 표시(UIPicker)등의 이유로 숨김 처리 가능

    /// <summary>
    /// paramList[0] is required. [1] (owned) and [2] (show equip) are optional and default to false
    /// and true.
    /// </summary>
    public override bool Init(params object[] paramList)
    {
        bool result = base.Init(paramList);

        _isShowEquip = true;

        _isMine = false;

        // paramList[0] : 마스크 정보
        _maskItemClient = (MaskItem_Client)paramList[0];

        // paramList[1] : 보유중인 마스크 여부
        if (paramList.Length > 1)
            _isMine = (bool)paramList[1];

        // paramList[2] : 보유중일 경우 장착 기능 표시 여부
        if (paramList.Length > 2)
            _isShowEquip = (bool)paramList[2];

        subRefreshUI();

        return result;
    }

    // 갱신
    private void refreshUI()
    {
        subRefreshUI();
	}

    // 서브 갱신
    private void subRefreshUI()
    {
        // 마스크
        _maskItemIconInfo.Init(this, _maskItemClient, null, false, false, _isMine);
        // String 102193 is a format string that takes the "level/max" text. The level is Index %
        // 1000.
        _maskLevel.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102193), string.Concat(_maskItemClient.ItemData.Index % 1000, "/", _maskItemClient.ItemData.EnhanceLV_Max));

        // 재료, 갯수는 소유 중일때만 표시
        _goMaterial.gameObject.SetActive(_isMine);
        if (_isMine == true)
        {
            MaterialItemData mid = Singleton<DataMgr>.Inst.GetMaterialItemData(_maskItemClient.ItemData.MaterialIndex);
            if (mid != null)
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(mid.AtlasName, mid.ResourceName, ref _sprMaskUpMaterial);

            // 강화 최대 레벨에 도달하면 적용량 "/-"으로 표기
            if (_maskItemClient.EnhanceLevel < _maskItemClient.EnhanceMaxLevel)
                _lblMaterialCount.text = string.Concat(_maskItemClient.MaskPieceCount, "/", _maskItemClient.ItemData.NoOfMaterial);
            else
                _lblMaterialCount.text = string.Concat(_maskItemClient.MaskPieceCount, "/-");
        }

        // 어빌리티
        _abilityContainer.Init();

        for (int ix = 0; ix < _maskItemClient.ItemData.StructMAINABILITYGROUP.Length; ++ix)
        {
            _abilityContainer.SetMainAbility(ix,
                                                _maskItemClient.ItemData.StructMAINABILITYGROUP[ix].MainAbility_Type,
                                                _maskItemClient.ItemData.StructMAINABILITYGROUP[ix].MainAbility_Value,
                                                false);
        }
        _abilityContainer.SetFixedSubAbility(0, _maskItemClient.ItemData.StructSUBABILITYGROUP.SubAbility_Type,
                                                _maskItemClient.ItemData.StructSUBABILITYGROUP.SubAbility_Value, false);
        _abilityContainer.Sort();

        // 강화 버튼, 장착하기 버튼 처리
        if (_btnEnhance != null)
            _btnEnhance.SetActive(_isMine && _maskItemClient.EnhanceLevel < _maskItemClient.EnhanceMaxLevel);

        bool isWorn = _isMine && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskID == _maskItemClient.ItemID;

        if (_btnEquip != null)
            _btnEquip.SetActive(_isShowEquip && _isMine && !isWorn);

        if (_goEquipMsg != null)
            _goEquipMsg.SetActive(_isShowEquip && isWorn);
    }

    /// <summary>
    /// 실제 나가기
    /// </summary>
    public override void OnClick_Exit()
    {
        // 우측 마스크 정보 리스트 포커싱 해제
        if (ParentPopup != null)
            ParentPopup.gameObject.SendMessage("selectedMaskItem", -1, SendMessageOptions.DontRequireReceiver);

        base.OnClick_Exit();
    }

    /// <summary>
    /// 강화 버튼 클릭
    /// </summary>
    public void OnClick_Enhance()
    {
        // 마스크 강화 UI
        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMaskItemEnhance", _maskItemClient);
    }

    /// <summary>
    /// 마스크 장착
    /// </summary>
    public void OnClick_Equip()
    {
        // 중복 클릭 방지
        if (_isProcessing == true)
            return;
        _isProcessing = true;

        // 서버와 통신
        Res_Preset_InstallMask result = NetModule.Preset_InstallMask(_maskItemClient.ItemID, 0);

        // 통신 오류 처리
        if (result == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            _isProcessing = false;
        }
        // 실패 처리
        else if (result.mResult != (int)ERROR.SUCCESS)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(result.mResult);
            _isProcessing = false;
        }
        // 성공 처리
        else
        {
            CharacterSlot characterSlot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot;

            // 기존 마스크 어빌리티 버리기 및 신규 마스크 장착
            characterSlot.CharProp.GetAbilityMgr().AddMaskAbility(characterSlot.Info.mUseMaskID, false);     // 기존
            characterSlot.Info.mUseMaskID = result.mMaskID;
            characterSlot.CharProp.GetAbilityMgr().AddMaskAbility(characterSlot.Info.mUseMaskID, true);      // 신규
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mMaskID = result.mMaskID;

            _isProcessing = false;

            // 공유된 데이터 갱신
            OnClick_Exit();
            if(_parentPopup != null) {
                _parentPopup.gameObject.SendMessage("refreshCurMaskInfo", SendMessageOptions.DontRequireReceiver);
                _parentPopup.gameObject.SendMessage("refreshMaskList", SendMessageOptions.DontRequireReceiver);
                _parentPopup.CloseChildPopupAll(); // 해제 후 알림에서 착용 없이 강화하면 정보 유지되는 버그로 선제적 닫기 추가 
            }
        }
    }
}
