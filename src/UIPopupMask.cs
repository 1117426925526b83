using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UIPopupMask : BasePopup
{
    public static MaskItem_Client SelectedMaskItemClient = null;

    int _selectedMaskPieceIndex = -1;
    int _selectedMaskListIndex = -1;	

	#region[Variables] 
	[SerializeField]
	GameObject				_renderTextureCharDisplay;	// 캐릭터 렌더러 텍스쳐 전용.
	
	[SerializeField]
	ManneguinChar			_skinPreviewChar;			// 미리보이는 캐릭터 모형.
	
	[SerializeField]
	UILabel					_labelNameAndLevel;			// 유저의 이름과 레벨.
	
	[SerializeField]
	UILabel					_labelAP;					// 전투력 AP.
	
	[SerializeField]
	UILabel					_labelDP;					// 방어력 DP.
	
	[SerializeField]
	UILabel					_labelHP;					// 생명력 HP.

	[SerializeField]
	UILabel					_labelCompareAP;			// 전투력 AP전후 비교.
	
	[SerializeField]
	UILabel					_labelCompareDP;			// 방어력 DP전후 비교.
	
	[SerializeField]
	UILabel					_labelCompareHP;			// 생명력 HP전후 비교.
	
	[SerializeField]
	GameObject				_goEquipMaskInfo;			// 장착 마스크 정보.
	
	[SerializeField]
	UISprite				_sprEquipMask;				// 마스크 아이콘.

	[SerializeField]
	UILabel					_labelEquipMaskLevel;		// 마스크 레벨.
	
	[SerializeField]
	UISprite				_sprEquipMaskLevelUp;		// 마스크 강화 가능 UI
	
	[SerializeField]
	NSUIEffect              _goEff;                     // 마스크강화이펙트.

	[SerializeField]
	UIDraggableRecyclePanel	_dragPanelMasks;			// 마스크

	[SerializeField]
	UIDraggableRecyclePanel	_dragPanelMaskPieces;		// 마스크 조각.

	[SerializeField]
	UILabel					_labelMaskCount;			// 마스크 오픈 한 개수 / 마스크 전체 개수

	[SerializeField]
	UIToggle				_toggleMask;				// 마스크 토글.

	[SerializeField]
	UIToggle				_toggleMaskPiece;			// 마스크 재료 조각 토글.

	[SerializeField]
	NSUIBadgeButton			_tabButtonMaskPiece;		// 마스크 조각 탭 버튼 UI. New 뱃지 용

	[SerializeField]
	NSUIBadgeButton			_tabButtonMask;				// 마스크 탭 버튼 UI. New 뱃지 용

	[SerializeField]
	GameObject				_goBtnSell;					// 마스크 조각 판매 버튼

	List<MaskItem_Client>		_listMask = null;			// 마스크 아이템 목록 리스트.
	List<MaterialItem_Client>	_listMaskPiece = null;	// 마스크 조각 아이템 목록 리스트.	


	MaskItem_Client	_curMaskItemClient;				// 장착하고 있는 마스크 아이템.

	bool			_isShowingCinematic;			// 마스크 보여주기 연출 보이는 중인가?
	int				_oldMaskID;						// 이전의 마스크 아이디.
    
	#endregion[Variables]
	
	#region[Interface]
	public override bool Init(params object[] paramList)
	{
		bool result = base.Init(paramList);

		// 마스크 보여주기 연출
		_isShowingCinematic		= false;
		if (_goEff != null)
		{
			_goEff.Stop();
		}

		// 마스크 변신 전 마스크 아이디.
		_oldMaskID = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskID;

		// 렌더러 텍스쳐가 보이게.
		_renderTextureCharDisplay.SetActive(true);
        
		// 리스트 처리 관련.

		// 마스크 리스트.
		_listMask	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaskItemList();

		// 마스크 조각 리스트.
		for( int index=0; index<_listMask.Count; ++index )
		{
			// MaskPieceCount must be filled before the list panels are built, because the icons
			// read it. refreshMaskPieceList repeats this after the piece inventory changes.
			_listMask[index].MaskPieceCount = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().
				GetItemCount( ITEMTYPE.MASKPIECE, _listMask[index].ItemData.MaterialIndex );
		}
		
		// 마스크 리스트.
		// Lock 되어 있는 아이템을 뒤로 보낸다.

		_listMask.Sort((a, b) => {
			if(a.IsLock && !b.IsLock)
				return 1;

			if (a.IsLock && b.IsLock)
				return a.ItemID.CompareTo(b.ItemID);

			if (!a.IsLock && b.IsLock)
				return -1;

			return a.ItemID.CompareTo(b.ItemID);
		});

		// 마스크 조각 리스트.
		// 마스크 조각 리스트 정렬, 인덱스 순.
		_listMaskPiece = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaterialItemList( ITEMTYPE.MASKPIECE, 0, (int)MaterialUseArea.MASKPIECE );
		_listMaskPiece.Sort((maskPiece1, maskPiece2)=>{
			return maskPiece1.ItemData.Index.CompareTo(maskPiece2.ItemData.Index);
		});

		// 유저 이름 및 레벨.
		_labelNameAndLevel.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel("Lv.", 
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel().ToString(), 
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetName() );

		// 마스크 캐릭터 업데이트.
		refreshMannequinChar( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass, 
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskID,
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.DefaultSkinName);

		// 장착하고 있는 마스크 설정.
		refreshCurMaskInfo();

		// 메타 정보 관련 초기화.
		refreshCurMetaInfo( null );

		// 기본적으로 마스크일 때 보여주고.
		_toggleMask.Set(true);

		// 탭을 세팅한다. 현재 마스크 상태 상관없이 마스크 리스트 default로
		OnClick_Tab_Mask();

		// 현재 마스크 수.
		refreshMaskCount();

		// New badge 달아주기
		_tabButtonMask.ShowBadegeNew( Singleton<UIBadgeMgr>.Inst.GetNewMaskCount() > 0 );

		return result;
	}

	#endregion[Interface]

	#region[Method]
	
	// 마네킹 업데이트.
	void refreshMannequinChar( CHARACTERCLASS charClass, int maskID, string defaultSkinName = "" )
	{
        // 마스크 업데이트 초기화.
        _skinPreviewChar.InitDataByMask( charClass, maskID, defaultSkinName );

		// 마네킹 처음 보여준다.
		_skinPreviewChar.Show( true );

		// 대기 모션.
		_skinPreviewChar.PlayIdleAnim();
	}

	// 장착하고 마스크들.
	void refreshCurMaskInfo()
	{
		CharacterSlot gameMgrActiveCharSlot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot;

		// 마스크 중 현재 사용중인 마스크 찾음.
		_curMaskItemClient = _listMask.Find( (maskInfo) =>
			{
				return maskInfo.ItemData.Index == gameMgrActiveCharSlot.Info.mUseMaskID;
			} );

		// 장착하고 있으면 보여줌.
		if (gameMgrActiveCharSlot.Info.mUseMaskID != 0)
		{
			// 장착하고 있지 마스크가 리스트에 없으면 오류.
			if( _curMaskItemClient == null )
			{
				// 안 보여줌.
				_goEquipMaskInfo.SetActive( false );
				return;
			}

			// 마스크 정보 보여줌.
			_goEquipMaskInfo.SetActive( true );
			
			// 아이콘 출력.
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon( _curMaskItemClient.ItemData.AtlasName,
				_curMaskItemClient.ItemData.ResourceName, ref _sprEquipMask );

			// 마스크 현재 레벨 출력.
			int levelNow	= _curMaskItemClient.EnhanceLevel;
			_labelEquipMaskLevel.text	= Text.Str(levelNow);

			// 마스크 최고 레벨이 아니면 강화 가능한지 표시.
			if (levelNow == _curMaskItemClient.EnhanceMaxLevel)
			{
				_sprEquipMaskLevelUp.gameObject.SetActive(false);
			}
			else
			{
				// 마스크 재료
				int maskPieceCount = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().
					GetItemCount( ITEMTYPE.MASKPIECE, _curMaskItemClient.ItemData.MaterialIndex );

				// 강화 아이콘에 표시.
				_sprEquipMaskLevelUp.gameObject.SetActive( maskPieceCount >= _curMaskItemClient.ItemData.NoOfMaterial );
			}
		}
		else
		{
			// 안 보여줌.
			_goEquipMaskInfo.SetActive(false);
		}
	}

	// 메타 정보 갱신.
	void refreshCurMetaInfo( MaskItem_Client targetMaskItemClient = null )
	{
		if( targetMaskItemClient == null )
		{
			// 현재 캐릭터의 능력 정보.
			_labelAP.text	= GlobalFunction.ChangeAbilityToString(ABILITY.INC_ATTACK,
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAttackPower() );

			_labelDP.text	= GlobalFunction.ChangeAbilityToString(ABILITY.INC_ARMOR, 
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetBaseArmorPower() );

			_labelHP.text	= GlobalFunction.ChangeAbilityToString(ABILITY.INC_LIFE, 
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetLife() );
			
			_labelCompareAP.text	= string.Empty;
			_labelCompareDP.text	= string.Empty;
			_labelCompareHP.text	= string.Empty;
		}
		else
		{
			// 장착된 아이템은 보여줄 필요 없음.
			_labelCompareAP.text	= string.Empty;
			_labelCompareDP.text	= string.Empty;
			_labelCompareHP.text	= string.Empty;

			// 장착된 마스크는 없으면.
			if( _curMaskItemClient == null )
			{	
				// 현재 캐릭터의 능력 정보.
				_labelAP.text	= GlobalFunction.ChangeAbilityToString(ABILITY.INC_ATTACK,
					ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAttackPower() );

				// With no mask equipped, the target's full ability value is the gain. Index 0 is
				// treated as attack, 1 as armor and 2 as life, so the group must hold at least
				// three entries.
				_labelCompareAP.text	= "[00FF00](▲" + GlobalFunction.ChangeAbilityToString(ABILITY.INC_ATTACK,
					targetMaskItemClient.ItemData.StructMAINABILITYGROUP[0].MainAbility_Value) + ")[-]";

				_labelDP.text	= GlobalFunction.ChangeAbilityToString(ABILITY.INC_ARMOR,
					ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetBaseArmorPower() );

				_labelCompareDP.text	= "[00FF00](▲" + GlobalFunction.ChangeAbilityToString(ABILITY.INC_ARMOR,
					targetMaskItemClient.ItemData.StructMAINABILITYGROUP[1].MainAbility_Value) + ")[-]";

				_labelHP.text	= GlobalFunction.ChangeAbilityToString(ABILITY.INC_LIFE,
					ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetLife() );

				_labelCompareHP.text	= "[00FF00](▲" + GlobalFunction.ChangeAbilityToString(ABILITY.INC_LIFE,
					targetMaskItemClient.ItemData.StructMAINABILITYGROUP[2].MainAbility_Value) + ")[-]";
			}
			else
			{
				// 장착된 마스크와 현재 마스크와 비교함.
				// 현재 캐릭터의 능력 정보.
				_labelAP.text	= GlobalFunction.ChangeAbilityToString(ABILITY.INC_ATTACK,
					ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAttackPower() );

				// Each stat delta is shown as a positive amount with a direction marker: green ▲
				// when the previewed mask is higher, red ▼ when lower. Equal values leave the
				// label empty, as cleared above. Example: equipped AP 120, target 150 shows ▲30;
				// equipped 150, target 120 shows ▼30.
				if( _curMaskItemClient.ItemData.StructMAINABILITYGROUP[0].MainAbility_Value < 
					targetMaskItemClient.ItemData.StructMAINABILITYGROUP[0].MainAbility_Value )
				{
					_labelCompareAP.text	= "[00FF00](▲" + GlobalFunction.ChangeAbilityToString(ABILITY.INC_ATTACK,
						targetMaskItemClient.ItemData.StructMAINABILITYGROUP[0].MainAbility_Value - _curMaskItemClient.ItemData.StructMAINABILITYGROUP[0].MainAbility_Value) + ")[-]";
				}
				else if( _curMaskItemClient.ItemData.StructMAINABILITYGROUP[0].MainAbility_Value > 
					targetMaskItemClient.ItemData.StructMAINABILITYGROUP[0].MainAbility_Value )
				{
					_labelCompareAP.text	= "[FF0000](▼" + GlobalFunction.ChangeAbilityToString(ABILITY.INC_ATTACK,
						_curMaskItemClient.ItemData.StructMAINABILITYGROUP[0].MainAbility_Value - 
						targetMaskItemClient.ItemData.StructMAINABILITYGROUP[0].MainAbility_Value) + ")[-]";
				}

				_labelDP.text	= GlobalFunction.ChangeAbilityToString(ABILITY.INC_ARMOR,
					ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetBaseArmorPower() );
				
				if( _curMaskItemClient.ItemData.StructMAINABILITYGROUP[1].MainAbility_Value < 
				    targetMaskItemClient.ItemData.StructMAINABILITYGROUP[1].MainAbility_Value )
				{
					_labelCompareDP.text	= "[00FF00](▲" + GlobalFunction.ChangeAbilityToString(ABILITY.INC_ARMOR,
						targetMaskItemClient.ItemData.StructMAINABILITYGROUP[1].MainAbility_Value - 
						_curMaskItemClient.ItemData.StructMAINABILITYGROUP[1].MainAbility_Value) + ")[-]";
				}
				else if( _curMaskItemClient.ItemData.StructMAINABILITYGROUP[1].MainAbility_Value > 
				        targetMaskItemClient.ItemData.StructMAINABILITYGROUP[1].MainAbility_Value )
				{
					_labelCompareDP.text	= "[FF0000](▼" + GlobalFunction.ChangeAbilityToString(ABILITY.INC_ARMOR,
						_curMaskItemClient.ItemData.StructMAINABILITYGROUP[1].MainAbility_Value - 
					                                                    targetMaskItemClient.ItemData.StructMAINABILITYGROUP[1].MainAbility_Value) + ")[-]";
				}

				_labelHP.text	= GlobalFunction.ChangeAbilityToString(ABILITY.INC_LIFE,
					ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetLife() );
				
				if( _curMaskItemClient.ItemData.StructMAINABILITYGROUP[2].MainAbility_Value < 
				   targetMaskItemClient.ItemData.StructMAINABILITYGROUP[2].MainAbility_Value )
				{
					_labelCompareHP.text	= "[00FF00](▲" + GlobalFunction.ChangeAbilityToString(ABILITY.INC_LIFE,
						targetMaskItemClient.ItemData.StructMAINABILITYGROUP[2].MainAbility_Value - 
						_curMaskItemClient.ItemData.StructMAINABILITYGROUP[2].MainAbility_Value) + ")[-]";
				}
				else if( _curMaskItemClient.ItemData.StructMAINABILITYGROUP[2].MainAbility_Value > 
				        targetMaskItemClient.ItemData.StructMAINABILITYGROUP[2].MainAbility_Value )
				{
					_labelCompareHP.text	= "[FF0000](▼" + GlobalFunction.ChangeAbilityToString(ABILITY.INC_LIFE,
						_curMaskItemClient.ItemData.StructMAINABILITYGROUP[2].MainAbility_Value - 
						                                                      targetMaskItemClient.ItemData.StructMAINABILITYGROUP[2].MainAbility_Value) + ")[-]";
				}
			}
		}
	}

	// 마스크 개수 갱신.
	void refreshMaskCount()
	{
		int	cntUnLock	= 0;
		for( int index=0; index<_listMask.Count; ++index )
		{
			if( _listMask[index].IsLock == false )
			{
				++cntUnLock;
			}
			
		}

		// 표시.
		_labelMaskCount.text		= Text.Str(cntUnLock) + "/" + _listMask.Count;
	}

	// 최신 정보로 자식들에게 전해줌.
	void refreshMaskInfoToChild()
	{
		// 장착하고 있는 마스크를 새로 갱신.
		refreshCurMaskInfo();

		// 마스크 리스트 새로 갱신.
		refreshMaskList();

		// 마스크 조각 리스트 새로 갱신.
		refreshMaskPieceList();

		// 메타 정보도 갱신.
		if( _selectedMaskListIndex == -1 )
		{
			refreshCurMetaInfo( null );
		}
		else
		{
			// _selectedMaskListIndex still points into _listMask, which is not re-fetched or
			// re-sorted here, so the same index refers to the same mask.
			refreshCurMetaInfo( _listMask[ _selectedMaskListIndex ] );
		}

		// 모두 다 최신정보로 갱신함.
		SendMessageToChildAll("refreshUI");
	}

	void refreshMaskMannequin()
	{
		// 현재 선택된 마스크와 메타 정보 갱신.
		selectedMaskItem(_selectedMaskListIndex);
	}

	void refreshMaskList()
	{
		// 마스크 리스트 정보는 프로필에 있으므로. 갱신만 시킴.
		_dragPanelMasks.Refresh();
	}

    void refreshMaskPieceList()
	{
		// 마스크 조각 리스트.
		_listMaskPiece = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaterialItemList( ITEMTYPE.MASKPIECE, 0, (int)MaterialUseArea.MASKPIECE );
		_listMaskPiece.Sort((maskPiece1, maskPiece2)=>{
			return maskPiece1.ItemData.Index.CompareTo(maskPiece2.ItemData.Index);
		});

		// The piece list is re-fetched and re-sorted by index, so _selectedMaskPieceIndex is
		// cleared and Sell does nothing until a piece is chosen again.
		_selectedMaskPieceIndex = -1;
		_dragPanelMaskPieces.Init( _listMaskPiece.Count, callbackMaskPieceInfo );


		// 각 마스크 옆의 개수 표시되게 갱신.
		for( int index=0; index<_listMask.Count; ++index )
		{
			_listMask[index].MaskPieceCount = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().
				GetItemCount( ITEMTYPE.MASKPIECE, _listMask[index].ItemData.MaterialIndex );
		}


	}
#endregion[Method]

#region[Callback]

	// 장착중인 마스크 정보에서 상세보기 클릭.
	public void OnClick_CurMask_DetailInfo()
	{
		if (_curMaskItemClient == null)
		{
			return;
		}

		// 이전으로 돌아 올 수 있게.
		LobbyMgr.Inst.OpenUIPopupAsChild( this, "UIPopupMaskItemInfoEquip", _curMaskItemClient, true, true );
	}

	// 캐릭터 장착물 상세보기.
	public void OnClick_Char_DetailInfo()
	{
		// 장착물 이펙트 없이.
		ItemMgr.ApplyEquippedItemsToCharProp(null, -1, null, null);

		// 케릭터 상세보기.
		LobbyMgr.Inst.OpenUIPopup( "UIPopupCharDetailInfo", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot, 
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName );
	}

	// 마스크 경우.
	public void OnClick_Tab_Mask()
	{
		_dragPanelMasks.gameObject.SetActive( true );
		_dragPanelMasks.Init( _listMask.Count, callbackMaskInfo );

		_dragPanelMaskPieces.gameObject.SetActive( false );

		// 개수 표시.
		_labelMaskCount.gameObject.SetActive( true );

		// 판매버튼 UI
		_goBtnSell.SetActive( false );
	}
	
	// 마스크 조각 경우.
	public void OnClick_Tab_MaskPiece()
	{
		// The piece selection is cleared each time this tab opens, so Sell does nothing until a
		// piece is chosen again.
		_selectedMaskPieceIndex = -1;

		_dragPanelMasks.gameObject.SetActive( false );

		_dragPanelMaskPieces.gameObject.SetActive( true );
		_dragPanelMaskPieces.Init( _listMaskPiece.Count, callbackMaskPieceInfo );
		
		// 마스크 개수.
		_labelMaskCount.gameObject.SetActive( false );

		// 판매버튼 UI
		_goBtnSell.SetActive( true );
	}
		
	// 마스크 리스트에서 해당 아이템.
	void callbackMaskInfo( UIListItem item, int index )
	{
		// 적합한 인덱스가 아니면 취소.
		if(index < 0 || index >= _listMask.Count)
			return;

		// The row stays hidden unless the icon exists and its Init succeeds. Recycled rows are
		// reused, so a failed row must not keep an earlier item's visuals.
		item.Target.SetActive(false);

		UIGameMaskItemIconInfo iconMask = item.Target.GetComponent<UIGameMaskItemIconInfo>();
		if(iconMask == null)
			return;

		if(!iconMask.Init( this, _listMask[ index ], _curMaskItemClient,
		                  _listMask[ index ].ItemData.Index == ImmortalMonoBehaviourSingleton<GameMgr>.
		                  Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskID, 
		                   Singleton<UIBadgeMgr>.Inst.CheckNewMaskId( _listMask[ index ].ItemData.Index ), true ))
			return;

		item.Target.SetActive(true);
	}

	// 마스크 조각 리스트에서 해당 아이템.
	void callbackMaskPieceInfo( UIListItem item, int index )
	{
		// 적합한 인덱스가 아니면 취소.
		if(index < 0 || index >= _listMaskPiece.Count)
			return;

		item.Target.SetActive(false);

		UIGameMaskPieceItemIconInfo iconMaskPiece = item.Target.GetComponent<UIGameMaskPieceItemIconInfo>();
		if(iconMaskPiece == null)
			return;
		
		// The highlight is decided by matching the row index with _selectedMaskPieceIndex, so
		// selectedMaskPieceItem must refresh the panel to move it.
		if(!iconMaskPiece.Init( this, _listMaskPiece[ index ], _selectedMaskPieceIndex == index ))
			return;
		
		item.Target.SetActive(true);
	}

	// 마스크 버튼 클릭.
	void selectedMaskItem( int index )
	{
		_selectedMaskListIndex	= index;

		// index를 벗어난 경우, 현재 장착중인 마스크를 보여줌.
		// NONE이 선택되면 그런 경우라고 판단함.
		if (index < 0 || index >= _listMask.Count)
		{
			if (_goEff != null)
			{
				_goEff.Stop();
			}

			// This cancels a running processShowMask so its delayed refreshMannequinChar cannot
			// overwrite the equipped-mask view restored below.
			StopAllCoroutines();	// 마스크 처리하는 코루틴 사용하는 이들 중지.
            
			// 마네킹 업데이트.
			refreshMannequinChar(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass, 
                                 ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskID,
                                 ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Data.DefaultSkinName );

			// 기본적인 메타 정보 업데이트.
			refreshCurMetaInfo(null);

			SelectedMaskItemClient = _curMaskItemClient;	// 현재 장착하고 있는 마스크 넘겨줌.

			return;
		}

        // SelectedMaskItemClient is static, so it outlives this popup and is shared with any other
        // code that reads it.
        SelectedMaskItemClient = _listMask[_selectedMaskListIndex];	// 선택된 마스크 넘겨줌.

        // 메타 정보 갱신.
        refreshCurMetaInfo( _listMask[ index ] );

		StartCoroutine(processShowMask(_listMask[index]));
	}

    // 마스크 보여주기.
    IEnumerator processShowMask( MaskItem_Client maskItemClient )
    {
        // 마스크 메쉬 얻음.
        GameObject goMaskMesh = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadMask(maskItemClient.ItemData.ResourceName);

        // 마네킹에 붙여주기.
        _skinPreviewChar.PlayMaskChange(maskItemClient.ItemData.Limit_CharacterClass, goMaskMesh);

		if (_goEff != null)
		{
			_goEff.Play(null);
		}

        // 기다림.
        yield return new WaitForSeconds(2f);

		// 마스크 하고 있는 것 연출.
		_skinPreviewChar.RemoveMaskFromFace();

		// A locked mask is previewed by its item data index, an unlocked one by its MaskID. The
		// class comes from the mask's Limit_CharacterClass, not the active character, and no
		// default skin is passed.
		refreshMannequinChar(maskItemClient.ItemData.Limit_CharacterClass,
			     (maskItemClient.IsLock ? maskItemClient.ItemData.Index : maskItemClient.MaskID), "");

	}

	// 마스크 조각 버튼 클릭.
	void selectedMaskPieceItem( int index )
	{
		_selectedMaskPieceIndex	= index;

		// 선택한 마스크 조각 바뀐거 강제로쒸우기.
		_dragPanelMaskPieces.Refresh();
	}

	// 마스크 조각 팔기.
	public void OnClick_Sell_MaskPiece()
	{
		// 선택된 마스크 조각이 없으면 안됨.
		if(_selectedMaskPieceIndex == -1)
			return;

		// 팔지 의사 물어보기.
		LobbyMgr.Inst.OpenUIPopup( "UIPopupItemSell", _listMaskPiece[ _selectedMaskPieceIndex ] );

	}

	// 마스크 뒤로 가기.
	public override void OnClick_Exit()
	{
		// Exit is ignored while _isShowingCinematic is set. Init sets it to false, and nothing in
		// this popup sets it to true.
		if (_isShowingCinematic)
		{
			return;
		}

		// 마스크가 이전과 바뀌었다면 필드의 캐릭터를 갱신한다.
		if( _oldMaskID != ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskID )
		{
			// 필드 맵에서 각 캐릭터에 마스크 달린 모습 보여주고 있어야함.
			LobbyMgr.Inst.SendMessageToPage("UICity", "showMyCharacters");
		}

		// 마스크 new뱃지는 다 지움.
		Singleton<UIBadgeMgr>.Inst.ClearNewMaskAll();

		// 칭호, 마스크 장착 상태 갱신
		LobbyMgr.Inst.SendMessageToPage("UICityMenu", "onRefreshCharacter");

		// 마스크 컨텐츠해제로 new뱃지 업데이트
		LobbyMgr.Inst.SendMessageToPage("UIFieldMapMenu", "onRefreshNewBadge");


		// 팝업 처리.
		base.OnClick_Exit();
	}

#endregion[Callback]
}
