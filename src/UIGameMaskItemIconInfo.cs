/*
 * Icon cell for a mask item in a list. Init stores the item, the equipped mask used for
 * comparison, and the selection and ownership flags, then fills the icon, name, enhance level,
 * lock badge and new badge. checkLevelUP shows a level-up marker when the owner holds enough
 * pieces for a mask below max enhance. checkMetaData marks each main ability as up, same or down
 * against the equipped mask. OnClick_Select notifies the parent popup and opens the mask info
 * popup with flags chosen by lock state and by whether this is the active character's mask.
 */
using UnityEngine;

public class UIGameMaskItemIconInfo : UIBaseItemIconInfo 
{
	[SerializeField]
	private GameObject _goLevel;
    [SerializeField]
    private UILabel _labelLevel;
	[SerializeField]
	private UISprite _iconLevelUp;
    [SerializeField]
    private GameObject[] _goMeta;
    [SerializeField]
    private UILabel[] _labelMeta;
	[SerializeField]
	private GameObject _goLock;
	[SerializeField]
	private GameObject _goNew;
	private BasePopup _parentUI;
  	private MaskItem_Client _maskItemClient;
    private MaskItem_Client _equipMaskItemClient;
    private bool _selected;
    private bool _isMine;
  
	/// <summary>
	/// Returns true on every path. isMine gates the level-up marker, and isSelect hides the
	/// comparison arrows.
	/// </summary>
	public bool Init(BasePopup parentUI, MaskItem_Client maskitemClient, MaskItem_Client equipMaskItemClient, bool isSelect = false, bool isNew = false, bool isMine = true)
    {
		_parentUI = parentUI;
		_maskItemClient = maskitemClient;
        _equipMaskItemClient = equipMaskItemClient;
        _selected = isSelect;
        _isMine = isMine;

        SetIconAsItem(maskitemClient.ItemData.AtlasName, maskitemClient.ItemData.ResourceName);
        SetItemName(Singleton<DataMgr>.Inst.GetStringNameData(maskitemClient.ItemData.StringIndex));
        
		// The level display is hidden for locked masks, though the level label is still filled in.
		if(_goLevel != null)
			_goLevel.SetActive ( !maskitemClient.IsLock );

		_labelLevel.text = Text.Str( maskitemClient.EnhanceLevel );

		// Both checks read the fields assigned above, so they must run after those assignments.
		checkLevelUP();
		checkMetaData ();

		if(_goLock != null)
			_goLock.SetActive( maskitemClient.IsLock); 

		if(_goNew != null)
			_goNew.SetActive( isNew ); 

        SetItemSelected(isSelect);
        
		return true;
    }

    /// <summary>
    /// For a bare mask id, 0 clears the level label and returns. Otherwise the label shows maskID %
    /// 100, so id 30512 shows 12. The level-up marker stays hidden on this path.
    /// </summary>
    public override void InitByMaskID(int maskID)
    {
        // 마스크가 없는 경우
        if(maskID == 0)
        {
            _labelLevel.text = string.Empty;
            _iconLevelUp.gameObject.SetActive(false);
            return;
        }

        _labelLevel.text = Text.Str(maskID % 100);
        SetIconAsItem(Singleton<DataMgr>.Inst.GetMaskItemData(maskID).AtlasName, Singleton<DataMgr>.Inst.GetMaskItemData(maskID).ResourceName);
        _iconLevelUp.gameObject.SetActive(false);
    }
  
	private void checkLevelUP()
	{
		if(_iconLevelUp == null)
			return;

		// The marker needs a real mask (MaskID not 0) owned by the viewer, with an enhance level
		// other than max. It then shows when NoOfMaterial <= MaskPieceCount; for example, 5 needed
		// and 5 held shows it.
		if(_maskItemClient.MaskID != 0 && _isMine)
		{
			if( _maskItemClient.ItemData.EnhanceLV_Max != _maskItemClient.EnhanceLevel )
            {
				_iconLevelUp.gameObject.SetActive(_maskItemClient.ItemData.NoOfMaterial <= _maskItemClient.MaskPieceCount);
            }
			else
            {
				_iconLevelUp.gameObject.SetActive(false);
            }
		}
		else
			_iconLevelUp.gameObject.SetActive(false);
	}

	private void checkMetaData()
	{
		// Locked or selected masks hide every arrow. With no equipped mask, every slot shows a
		// green up arrow.
		if(_maskItemClient.IsLock || _selected)
        {
			for( int i = 0; i < _goMeta.Length; i++ )
            {
				_goMeta[i].SetActive(false);
            }
        }
        else if(_equipMaskItemClient == null)
        {
            for( int i = 0; i < _goMeta.Length; i++ )
            {
                _goMeta[i].SetActive(true);
                _labelMeta[i].text = "▲";
                _labelMeta[i].color = Color.green;
            }
        }
        else
        {
            // Compares MainAbility_Value slot by slot, so index i must line up across _goMeta,
            // _labelMeta and both ability arrays. For example, equipped 40 against this mask's 55
            // gives a green up arrow, equal values give a white dash, and a lower value gives a
            // red down arrow.
            for( int i = 0; i < _goMeta.Length; i++ )
            {
                _goMeta[i].SetActive(true);

                if(_equipMaskItemClient.ItemData.StructMAINABILITYGROUP[i].MainAbility_Value < _maskItemClient.ItemData.StructMAINABILITYGROUP[i].MainAbility_Value)
                {
                    _labelMeta[i].text = "▲";
                    _labelMeta[i].color = Color.green;
                }
                else if(_equipMaskItemClient.ItemData.StructMAINABILITYGROUP[i].MainAbility_Value == _maskItemClient.ItemData.StructMAINABILITYGROUP[i].MainAbility_Value)
                {
                    _labelMeta[i].text = "-";
                    _labelMeta[i].color = Color.white;
                }
                else if(_equipMaskItemClient.ItemData.StructMAINABILITYGROUP[i].MainAbility_Value > _maskItemClient.ItemData.StructMAINABILITYGROUP[i].MainAbility_Value)
                {
                    _labelMeta[i].text = "▼";
                    _labelMeta[i].color = Color.red;
                }

            }
        }
	}

    /// <summary>
    /// Does nothing without a parent popup. An unlocked mask other than the active character's
    /// mUseMaskID notifies the parent and opens the popup with its last flag true. The equipped
    /// mask skips the notice and passes false. A locked mask notifies the parent and passes false
    /// for both flags.
    /// </summary>
    public void OnClick_Select()
    {
        if(_parentUI == null)
            return;

		if(!_maskItemClient.IsLock)
        {
			if( _maskItemClient.MaskID != ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskID )
			{
				// DontRequireReceiver means a parent with no selectedMaskItem handler is skipped
				// without error.
				_parentUI.gameObject.SendMessage("selectedMaskItem", ListItem.Index, SendMessageOptions.DontRequireReceiver);
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopupAsChild(_parentUI, "UIPopupMaskItemInfo", _maskItemClient, true, true);
			}
			else
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopupAsChild(_parentUI, "UIPopupMaskItemInfo", _maskItemClient, true, false);
			}
        }
        else
        {
			_parentUI.gameObject.SendMessage("selectedMaskItem", ListItem.Index, SendMessageOptions.DontRequireReceiver);
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopupAsChild(_parentUI, "UIPopupMaskItemInfo", _maskItemClient, false, false);
        }
    }
}
