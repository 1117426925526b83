/*
 * Shows one equipment item's album details and lets the user step its enhance level. Init sets the
 * mask icon from mask data and then refreshEquipItemInfo draws the item: icon, name, visible jewel
 * sockets and random option count. The level controls read the level from the label, clamp it to
 * 0.._maxEnhancedLevel and map the base id plus that level to another item id through
 * GlobalFunction.GetChangedItemEnhanceLevel. They then redraw with that id. Init must run first,
 * since only a refresh sets the maximum level.
 */
using UnityEngine;
using System;

public class UIAlbumEquipDetailInfo : MonoBehaviour
{
#pragma warning disable 649
	[SerializeField] UISprite _sprMask;
	[SerializeField] UILabel _itemName;
	[SerializeField] UIBaseItemIconInfo _itemIconInfo;
	[SerializeField] UILabel _lblMetaInfo;
	[SerializeField] UIGameAbilitySimpleInfo[] _mainAbilityInfos;
	[SerializeField] UISprite[] _jewelHoles;
	
	[SerializeField] GameObject _goRandomAbility;
	[SerializeField] UILabel _randomAbilityCountLabel;

	[SerializeField] UIInput _enhancedLevelInput;
	[SerializeField] UILabel _enhancedLevelLabel;
	[SerializeField] UIButton _EnhancedLevelDownButton;
	[SerializeField] UIButton _EnhancedLevelUpButton;
#pragma warning restore 649
	
	/// <summary>
	/// Base item id from Init; every level change derives its display id from this, and
	/// OnClick_Find opens navigation for it.
	/// </summary>
	int _equipItemId;
	/// <summary>
	/// Upper bound for level stepping; it stays 0 until a refresh finds item data, so the up button
	/// does nothing before then.
	/// </summary>
	int _maxEnhancedLevel;
	
	void OnDestroy()
	{
		_sprMask = null;
		_itemName = null;
		_itemIconInfo = null;
		_lblMetaInfo = null;
		if(_mainAbilityInfos != null)
			for(int i = 0; i < _mainAbilityInfos.Length; ++i)
				_mainAbilityInfos[i] = null;
		_mainAbilityInfos = null;
		if(_jewelHoles != null)
			for(int i = 0; i < _jewelHoles.Length; ++i)
				_jewelHoles[i] = null;
		_jewelHoles = null;
		_goRandomAbility = null;
		_randomAbilityCountLabel = null;
		_enhancedLevelInput = null;
		_enhancedLevelLabel = null;
		_EnhancedLevelDownButton = null;
		_EnhancedLevelUpButton = null;
	}

	/// <summary>
	/// 초기화.
	/// </summary>
	public void Init(int maskId, int equipItemId)
	{
		_equipItemId = equipItemId;
		
		MaskItemData maskData = Singleton<DataMgr>.Inst.GetMaskItemData(maskId);
		// Missing mask data ends Init before any refresh, so no item info is drawn and the maximum
		// level stays 0.
		if(maskData == null) return;
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(maskData.AtlasName, maskData.ResourceName, ref _sprMask);
		
		refreshEquipItemInfo(_equipItemId);
	}
	
	public void OnClick_EnhancedLevelDown()
	{
		// The label text must hold an integer, or Convert.ToInt32 throws.
		int enhancedLevel = Convert.ToInt32(_enhancedLevelLabel.text);
		if(enhancedLevel <= 0)
			return;
		--enhancedLevel;
		
		_enhancedLevelLabel.text = enhancedLevel.ToString();
		
		OnChanged_EnhancedLevel();
	}
	
	public void OnClick_EnhancedLevelUp()
	{
		int enhancedLevel = Convert.ToInt32(_enhancedLevelLabel.text);
		if(enhancedLevel >= _maxEnhancedLevel)
			return;
		++enhancedLevel;
		_enhancedLevelLabel.text = enhancedLevel.ToString();
		// Disables the up button when the new level reaches the maximum, e.g. max 15: 14 becomes
		// 15 and the button turns off.
		_EnhancedLevelUpButton.enabled = enhancedLevel < _maxEnhancedLevel;
		
		OnChanged_EnhancedLevel();
	}
	
	public void OnChanged_EnhancedLevel()
	{
		int enhancedLevel = Convert.ToInt32(_enhancedLevelLabel.text);
		// Clamps into 0..max, e.g. with max 10 a label of "12" becomes 10 and "-3" becomes 0.
		enhancedLevel = Math.Max(0, enhancedLevel);
		enhancedLevel = Math.Min(enhancedLevel, _maxEnhancedLevel);
		
		// The clamped value goes into the input field, while the steppers read and write the
		// label.
		_enhancedLevelInput.value = enhancedLevel.ToString();

		_EnhancedLevelDownButton.enabled = enhancedLevel > 0;
		_EnhancedLevelUpButton.enabled = enhancedLevel < _maxEnhancedLevel;
		
		// The shown item becomes the item id for the base item at this level, and
		// refreshEquipItemInfo redraws with it.
		int changeItemId = GlobalFunction.GetChangedItemEnhanceLevel(_equipItemId, enhancedLevel);
		refreshEquipItemInfo(changeItemId);
	}
	
	public void OnClick_Find()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupItemNavi", _equipItemId, false);
	}

	void refreshEquipItemInfo(int equipItemId)
	{
		EquipItemData equipItemData = Singleton<DataMgr>.Inst.GetEquipItemData(equipItemId);
		if(equipItemData == null) return;

		_itemIconInfo.InitByDataID(equipItemId, false, true);
		_itemName.text = Singleton<DataMgr>.Inst.GetStringNameData(equipItemData.StringIndex) + " +";
		
		
		// 기본 능력치
		for(int i = 0; i < _mainAbilityInfos.Length; ++i)
		{
		}
		
		//젬 소켓
		for(int i = 0; i < _jewelHoles.Length; ++i)
		{
			// Only the first NoOfSocket_Max socket sprites stay visible, e.g. 2 of 4 when the
			// maximum is 2.
			_jewelHoles[i].gameObject.SetActive(i < equipItemData.NoOfSocket_Max);
		}
		
		// 랜덤 능력치 
		_goRandomAbility.SetActive(equipItemData.NoOfRandomOption > 0);
		// The count label is only written when there are random options; otherwise its container
		// is hidden.
		if(equipItemData.NoOfRandomOption > 0)
			_randomAbilityCountLabel.text = equipItemData.NoOfRandomOption.ToString();

		// The maximum comes from the item just drawn, so after a level change it is read from the
		// changed item's data.
		_maxEnhancedLevel = equipItemData.EnhanceLV_Max;
	}
}
