using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 게임 데이터 테이블 관리 클래스
/// </summary>
public class DataMgr : Singleton<DataMgr>
{
    #region Variables : Factor

    //======================================
    // 자동 계산
    // 방어구 마스터리 Defnece mastery
    public float Factor_Armor;

    // PvP 방어구 마스터리 PvP Defence mastery
    public float Factor_Armor_PvP;

    // 속성 마스터리 Atribute Master
    public float Factor_Element;

    // PvP 보정 PvP Modificaitons
    public float Factor_PvP;

    // 월드 보스 보정 World Boss Factors
    public float Factor_WB;

    public float CriticalHitChance_Max;
    public float CriticalHitChance_Min;
    public float CriticalDamage_Min;

    #endregion Variables

    #region Variables : Data List

    protected List<StringData> _stringDataTable = new List<StringData>();
    protected List<AbilityData> _abilityDataTable = new List<AbilityData>();
    protected List<EquipItemData> _equipItemDataTable = new List<EquipItemData>();
    protected List<MaterialItemData> _materialItemDataTable = new List<MaterialItemData>();
    protected List<GoodsItemData> _goodsItemDataTable = new List<GoodsItemData>();
    protected List<SpiritItemData> _spiritItemDataTable = new List<SpiritItemData>();
    protected List<MaskItemData> _maskDataTable = new List<MaskItemData>();
    protected List<SetData> _setDataTable = new List<SetData>();
    protected List<ItemPocketData> _itemPocketDataTable = new List<ItemPocketData>();
    protected List<ReforgeData> _reforgeDataTable = new List<ReforgeData>();
    protected List<NPCData> _npcDataTable = new List<NPCData>();
    protected List<PCData> _pcDataTable = new List<PCData>();
    protected List<ActiveSkillData> _activeSkillDataTable = new List<ActiveSkillData>();
    protected List<SkillObjectData> _skillObjectDataTable = new List<SkillObjectData>();
    protected List<PassiveSkillData> _passiveSkillDataTable = new List<PassiveSkillData>();
    protected List<SpotData> _spotDataTable = new List<SpotData>();
    protected List<StageData> _stageDataTable = new List<StageData>();
    protected List<RandomOptionData> _randomOptionDataTable = new List<RandomOptionData>();
    protected List<EXPData> _expDataTable = new List<EXPData>();
    protected List<QuestData> _questDataTable = new List<QuestData>();
    protected List<QuestRewardData> _questRewardDataTable = new List<QuestRewardData>();
    protected List<CityNPCData> _cityNPCDataTable = new List<CityNPCData>();
    protected List<MineData> _mineDataTable = new List<MineData>();
    protected List<ChestItemData> _chestItemDataTable = new List<ChestItemData>();
    protected List<ChestRewardData> _chestRewardDataTable = new List<ChestRewardData>();
    protected List<SearchData> _searchDataTable = new List<SearchData>();
    protected List<CorpsBattleData> _corpsBattleDataTable = new List<CorpsBattleData>();
    protected List<CorpsBattleRankData> _corpsBattleRankDataTable = new List<CorpsBattleRankData>();
    protected List<MerchantData> _merchantDataTable = new List<MerchantData>();
    protected List<ArenaData> _arenaDataTable = new List<ArenaData>();
    protected List<InfiniteTowerData> _infiniteTowerDataTable = new List<InfiniteTowerData>();
    protected List<DungeonData> _dungeonDataTable = new List<DungeonData>();
    protected List<VIPData> _vipDataTable = new List<VIPData>();
    protected List<FaceData> _faceDataTable = new List<FaceData>();
    protected List<BOTData> _botDataTable = new List<BOTData>();
    protected List<LoadingTipData> _loadingTipDataTable = new List<LoadingTipData>();

    protected List<CashData> _cashDataTable = new List<CashData>();
    protected List<ShopData> _shopDataTable = new List<ShopData>();
    protected List<ShopPackageData> _shopPackageDataTable = new List<ShopPackageData>();
    protected List<ShopRandomBoardData> _shopRandomBoardDataTable = new List<ShopRandomBoardData>();
    protected List<ShopRandomBoxData> _shopRandomBoxDataTable = new List<ShopRandomBoxData>();

    protected List<TutorialData> _tutorialDataTable = new List<TutorialData>();
    protected List<TutorialPCData> _tutorialPCDataTable = new List<TutorialPCData>();

    protected List<EventData> _eventDataTable = new List<EventData>();

    protected List<PushData> _pushDataTable = new List<PushData>();

    protected List<MissionData> _missionDataTable = new List<MissionData>();
    protected List<AchievementData> _achievementDataTable = new List<AchievementData>();
    protected List<InviteRewardData> _inviteRewardDataTable = new List<InviteRewardData>();
    protected List<StageStarRewardData> _stageStarRewardDataTable = new List<StageStarRewardData>();

    protected List<WorldBossData> _worldBossDataTable = new List<WorldBossData>();
    protected List<WorldBossRewardData> _worldBossRewardDataTable = new List<WorldBossRewardData>();

    // 금칙어
    BannedWords _bannedWords = new BannedWords();
    public BannedWords BannedWords { get { return _bannedWords; } }

    // 거의 안건드리는 FormulaData
    protected Dictionary<FORMULA, List<FormulaData>> _formulaDic = new Dictionary<FORMULA, List<FormulaData>>();

    #endregion Variables

    #region Methods

    #region StringData

    public string GetStringNameData(int stringID)
    {
        StringData stringData = _stringDataTable.Find(delegate (StringData data) { return data.Index == stringID; });

        if (null == stringData)
            return null;

        switch (Singleton<LocalizeMgr>.Inst.LocalizeLanguage)
        {
            case SystemLanguage.Korean: return stringData.NameKR;
            case SystemLanguage.English: return stringData.NameUS;
            case SystemLanguage.Japanese: return stringData.NameJP;
            case SystemLanguage.ChineseSimplified: return stringData.NameCN;
            case SystemLanguage.ChineseTraditional: return stringData.NameTW;
            case SystemLanguage.French: return stringData.NameFR;
            case SystemLanguage.German: return stringData.NameDE;
            case SystemLanguage.Spanish: return stringData.NameES;
            case SystemLanguage.Vietnamese: return stringData.NameVN;
            case SystemLanguage.Indonesian: return stringData.NameID;
            case SystemLanguage.Russian: return stringData.NameRU;
            case SystemLanguage.Portuguese: return stringData.NamePT;
            case SystemLanguage.Thai: return stringData.NameTH;
        }

        return stringData.NameUS;
    }

    public string GetStringDescData(int stringID)
    {
        StringData stringData = _stringDataTable.Find(delegate (StringData data) { return data.Index == stringID; });

        if (null == stringData)
            return null;

        switch (Singleton<LocalizeMgr>.Inst.LocalizeLanguage)
        {
            case SystemLanguage.Korean: return stringData.DescriptionKR;
            case SystemLanguage.English: return stringData.DescriptionUS;
            case SystemLanguage.Japanese: return stringData.DescriptionJP;
            case SystemLanguage.ChineseSimplified: return stringData.DescriptionCN;
            case SystemLanguage.ChineseTraditional: return stringData.DescriptionTW;
            case SystemLanguage.French: return stringData.DescriptionFR;
            case SystemLanguage.German: return stringData.DescriptionDE;
            case SystemLanguage.Spanish: return stringData.DescriptionES;
            case SystemLanguage.Vietnamese: return stringData.DescriptionVN;
            case SystemLanguage.Indonesian: return stringData.DescriptionID;
            case SystemLanguage.Russian: return stringData.DescriptionRU;
            case SystemLanguage.Portuguese: return stringData.DescriptionPT;
            case SystemLanguage.Thai: return stringData.DescriptionTH;
        }

        return stringData.DescriptionUS;
    }

    #endregion StringData

    #region ItemData

    public ItemBaseData GetItemData(int dataID, ref int upgradeMaxLv)
    {
        upgradeMaxLv = 0;

        ITEMTYPE Type = GlobalFunction.GetItemType(dataID);
        switch (Type)
        {
            case ITEMTYPE.EQUIPMENT:
                {
                    EquipItemData itemData = GetEquipItemData(dataID);
                    upgradeMaxLv = (itemData != null)? itemData.EnhanceLV_Max : 0;
                    return itemData;
                }
            case ITEMTYPE.MASK:
                return GetMaskItemData(dataID);

            case ITEMTYPE.SPIRIT:
                { return GetSpiritItemData(dataID); }

            case ITEMTYPE.MATERIAL:
                { return GetMaterialItemData(dataID); }

            case ITEMTYPE.GOODS:
                { return GetGoodsItemData(dataID); }

            case ITEMTYPE.CHEST:
                { return GetChestItemData(dataID); }
        }

        return null;
    }

    public ItemBaseData GetItemData(int dataID)
    {
        ITEMTYPE Type = GlobalFunction.GetItemType(dataID);
        switch (Type)
        {
            case ITEMTYPE.EQUIPMENT:
                {
                    EquipItemData itemData = GetEquipItemData(dataID);
                    return itemData;
                }
            case ITEMTYPE.MASK:
                return GetMaskItemData(dataID);

            case ITEMTYPE.SPIRIT:
                { return GetSpiritItemData(dataID); }

            case ITEMTYPE.DRILLINGTOOL:
            case ITEMTYPE.MASKPIECE:
            case ITEMTYPE.ENHANCESTONE:
            case ITEMTYPE.METEORPOWDER:
            case ITEMTYPE.MATERIAL:
                { return GetMaterialItemData(dataID); }

            case ITEMTYPE.GOODS:
                { return GetGoodsItemData(dataID); }

            case ITEMTYPE.CHEST:
                { return GetChestItemData(dataID); }
        }

        return null;
    }

    public EquipItemData GetEquipItemData(int dataID)
    {
        return _equipItemDataTable.Find(delegate (EquipItemData data) { return data.Index == dataID; });
    }

    public List<EquipItemData> GetEquipItemDataSameSlot(int dataID)
    {
        List<EquipItemData> list = new List<EquipItemData>();

        int item_Slot = dataID / 10000;

        for(int i = 0; i < _equipItemDataTable.Count; i++)
        {
            if (_equipItemDataTable[i].Index / 10000 == item_Slot)
                list.Add(_equipItemDataTable[i]);
        }

        return list;
    }

    public MaterialItemData GetMaterialItemData(int dataID)
    {
        return _materialItemDataTable.Find(delegate (MaterialItemData data) { return data.Index == dataID; });
    }

    public GoodsItemData GetGoodsItemData(int dataID)
    {
        return _goodsItemDataTable.Find(delegate (GoodsItemData data) { return data.Index == dataID; });
    }

    public SpiritItemData GetSpiritItemData(int dataID)
    {
        return _spiritItemDataTable.Find(delegate (SpiritItemData data) { return data.Index == dataID; });
    }

    #region PocketData

    public ItemPocketData GetItemPocketData(int dataID)
    {
        return _itemPocketDataTable.Find(delegate (ItemPocketData data) { return data.Index == dataID; });
    }

    #endregion

    #region ReforgeData

    public ReforgeData GetReforgeData(int dataID)
    {
        return _reforgeDataTable.Find(delegate (ReforgeData data) { return data.Index == dataID; });
    }

    #endregion

    #region SetData

    public SetData GetSetData(int dataID)
    {
        return _setDataTable.Find(delegate (SetData data) { return data.Index == dataID; });
    }

    public List<SetData> GetSetDataList()
    {
        return _setDataTable;
    }

    public List<SetData> GetAlbumSetDataList()
    {
        return _setDataTable.FindAll(delegate (SetData data) {
            bool bValue = true;
            return data.ShowAlbum == bValue;
        });
    }

    #endregion

    #endregion ItemData

    #region Common

    public string GetItemName(int itemID)
    {
        EquipItemData equipItemData = GetEquipItemData(itemID);
        if (null != equipItemData)
        {
            return Singleton<DataMgr>.Inst.GetStringNameData(equipItemData.StringIndex);
        }

        MaterialItemData materialItemData = GetMaterialItemData(itemID);
        if (null != materialItemData)
        {
            return Singleton<DataMgr>.Inst.GetStringNameData(materialItemData.StringIndex);
        }

        GoodsItemData goodsItemData = GetGoodsItemData(itemID);
        if (null != goodsItemData)
        {
            return Singleton<DataMgr>.Inst.GetStringNameData(goodsItemData.StringIndex);
        }

        SpiritItemData spiritItemData = GetSpiritItemData(itemID);
        if (null != spiritItemData)
        {
            return Singleton<DataMgr>.Inst.GetStringNameData(spiritItemData.StringIndex);
        }

        return string.Empty;
    }

    public string GetItemNameNImg(int itemID, ref string resourceName)
    {
        EquipItemData equipItemData = GetEquipItemData(itemID);
        if (null != equipItemData)
        {
            resourceName = equipItemData.ResourceName;
            return Singleton<DataMgr>.Inst.GetStringNameData(equipItemData.StringIndex);
        }

        MaterialItemData materialItemData = GetMaterialItemData(itemID);
        if (null != materialItemData)
        {
            resourceName = materialItemData.ResourceName;
            return Singleton<DataMgr>.Inst.GetStringNameData(materialItemData.StringIndex);
        }

        GoodsItemData goodsItemData = GetGoodsItemData(itemID);
        if (null != goodsItemData)
        {
            resourceName = goodsItemData.ResourceName;
            return Singleton<DataMgr>.Inst.GetStringNameData(goodsItemData.StringIndex);
        }

        SpiritItemData spiritItemData = GetSpiritItemData(itemID);
        if (null != spiritItemData)
        {
            resourceName = spiritItemData.ResourceName;
            return Singleton<DataMgr>.Inst.GetStringNameData(spiritItemData.StringIndex);
        }

        return string.Empty;
    }

    public ITEMTYPE GetItemType(int itemID)
    {
        EquipItemData equipItemData = Singleton<DataMgr>.Inst.GetEquipItemData(itemID);
        if (null != equipItemData)
        {
            return equipItemData.ItemType;
        }

        MaterialItemData materialItemData = Singleton<DataMgr>.Inst.GetMaterialItemData(itemID);
        if (null != materialItemData)
        {
            return materialItemData.ItemType;
        }

        GoodsItemData goodsItemData = Singleton<DataMgr>.Inst.GetGoodsItemData(itemID);
        if (null != goodsItemData)
        {
            return goodsItemData.ItemType;
        }

        SpiritItemData spiritItemData = Singleton<DataMgr>.Inst.GetSpiritItemData(itemID);
        if (null != spiritItemData)
        {
            return spiritItemData.ItemType;
        }

        return ITEMTYPE.NONE;
    }

    #endregion Common

    #region NPCData

    public NPCData GetNPCData(int dataID)
    {
        return _npcDataTable.Find(delegate (NPCData data) { return data.Index == dataID; });
    }

    #endregion NPCData

    #region PCData

    public PCData GetPCData(int dataID)
    {
        return _pcDataTable.Find(delegate (PCData data) { return data.Index == dataID; });
    }

    public PCData GetPCData(CHARACTERCLASS charClass)
    {
        return _pcDataTable.Find(delegate (PCData data) { return data.CharacterClass == charClass; });
    }

    #endregion PCData

    #region MaskData

    public MaskItemData GetMaskItemData(int dataID)
    {
        return _maskDataTable.Find(delegate (MaskItemData data) { return data.Index == dataID; });
    }

    public List<MaskItemData> GetMaskItemDataList()
    {
        return _maskDataTable;
    }

    #endregion MaskData

    #region SkillData

    public ActiveSkillData GetActiveSkillData(int dataID)
    {
        return _activeSkillDataTable.Find(delegate (ActiveSkillData data) { return data.Index == dataID; });
    }

    public bool IsActiveSkillData(int dataID)
    {
        ActiveSkillData itemInfo = _activeSkillDataTable.Find(delegate (ActiveSkillData data) { return data.Index == dataID; });
        if (null == itemInfo)
            return false;

        return true;
    }

    public List<ActiveSkillData> GetAllActiveSkillData(CHARACTERCLASS charClass, SKILLTYPE skillType, bool unique = false)
    {
        return _activeSkillDataTable.FindAll(delegate (ActiveSkillData data)
        {
            return (data.CharacterClass == charClass) 
                && (data.SkillType == skillType)
                && (data.DisplayUI)
                && (unique ? GlobalFunction.GetSkillStack(data.Index) == 0 && GlobalFunction.GetSkillLevel(data.Index) == 1 : true);
        });
    }

    public SkillObjectData GetSkillObjectData(int dataID)
    {
        return _skillObjectDataTable.Find(delegate (SkillObjectData data) { return data.Index == dataID; });
    }

    public bool IsSkillObjectData(int dataID)
    {
        return (null != GetSkillObjectData(dataID));
    }

    public PassiveSkillData GetPassiveSkillData(int dataID)
    {
        return _passiveSkillDataTable.Find(delegate (PassiveSkillData data) { return data.Index == dataID; });
    }

    public bool IsPassiveSkillData(int dataID)
    {
        PassiveSkillData itemInfo = _passiveSkillDataTable.Find(delegate (PassiveSkillData data) { return data.Index == dataID; });
        if (null == itemInfo)
            return false;

        return true;
    }

    public List<PassiveSkillData> GetAllPassiveSkillData(CHARACTERCLASS charClass, SKILLTYPE skillType, bool unique = false)
    {
        return _passiveSkillDataTable.FindAll(delegate (PassiveSkillData data) {
            return (data.CharacterClass == charClass || data.CharacterClass == CHARACTERCLASS.COMMON)
            && (data.SkillType == skillType)
            && (data.DisplayUI)
            && (unique ? GlobalFunction.GetSkillStack(data.Index) == 0 && GlobalFunction.GetSkillLevel(data.Index) == 1 : true);
            });
    }

    public string GetSkillNameBySpirit(int spirtIndex)
    {
        ActiveSkillData findeData = _activeSkillDataTable.Find(delegate (ActiveSkillData data) { return data.SpiritIndex == spirtIndex; });
        if (null != findeData)
        {
            return GetStringNameData(findeData.StringIndex);
        }

        PassiveSkillData passiveSkillData =  _passiveSkillDataTable.Find(delegate (PassiveSkillData data) { return data.SpiritIndex == spirtIndex; });
        if (null != passiveSkillData)
        {
            return GetStringNameData(passiveSkillData.StringIndex);
        }

        return string.Empty;
    }
    
    #endregion SkillData

    #region SpotData

    public SpotData GetSpotData(int dataID)
    {
        return _spotDataTable.Find(delegate (SpotData data) { return data.Index == dataID; });
    }

    public SpotData GetNextSpotDataByIndex(int dataID)
    {
        int findIndex = _spotDataTable.FindIndex(delegate (SpotData data) { return data.Index == dataID; });
        if (findIndex == -1)
        {
            return null;
        }

        findIndex++;

        if (_spotDataTable.Count <= findIndex)
        {
            return null;
        }

        return _spotDataTable[findIndex];
    }

    public SpotData GetCitySpotData(THEME theme)
    {
        return _spotDataTable.Find(delegate (SpotData data) { return (data.Theme == theme && data.SpotType == SPOTTYPE.CITY); });
    }

    public List<SpotData> GetListSpotDataBySpotType(SPOTTYPE spotType)
    {
        return _spotDataTable.FindAll(delegate (SpotData data) { return (data.SpotType == spotType); });
    }

    public SpotData GetSpotDataByStage(int stageIndex)
    {
        return _spotDataTable.Find(delegate (SpotData data) { return (data.MainStageIndex == stageIndex); });
    }

    /// <summary>
    /// 같은 Stage 1,2를 가진 Spot중 가장 앞의 Spot을 불러온다.
    /// 1005xxxx = 5000, 1008xxxx = 8000 이런 형태로 간다.
    /// </summary>
    /// <param name="stageNo1">Spot 인덱스로 갖는 Stage 숫자 1 : 1만단위</param>
    /// <param name="stageNo2">Spot 인덱스로 갖는 Stage 숫자 2 : 1천단위</param>
    /// <returns></returns>
    public SpotData GetSpotDataByStageNo(int stageNo1, int stageNo2)
    {
        int listCount = _spotDataTable.Count;
        for (int i = 0; i < listCount; ++i)
        {
            int firstElementIndex = Util.GetDigitVaule(_spotDataTable[i].Index, Mathf.RoundToInt((float)Mathf.Pow(10, 6)), 100);
            int secondElementIndex = Util.GetDigitVaule(_spotDataTable[i].Index, Mathf.RoundToInt((float)Mathf.Pow(10, 4)), 100);

            if (firstElementIndex != stageNo1)
                continue;

            if (secondElementIndex != stageNo2)
                continue;

            return _spotDataTable[i];
        }

        return null;
    }

    public List<SpotData> GetSpotDataList()
    {
        return _spotDataTable;
    }

    #endregion SpotData

    #region StageData

    public StageData GetStageData(int dataID)
    {
        return _stageDataTable.Find(delegate (StageData data) { return data.Index == dataID; });
    }

    public StageData GetStageDataBySearchRegion(int searchIndex)
    {
        return _stageDataTable.Find(delegate (StageData data) { return (data.Open_SearchRegion_Index == searchIndex); });
    }

    public List<StageData> GetStageDataByStageType(STAGETYPE type)
    {
        return _stageDataTable.FindAll(data => data.StageType == type);
    }

    public StageData GetNextStageDataByIndex(int dataID)
    {
        int findIndex = _stageDataTable.FindIndex(delegate (StageData data) { return data.Index == dataID; });
        if (findIndex == -1)
        {
            return null;
        }

        findIndex++;

        if (_stageDataTable.Count <= findIndex)
        {
            return null;
        }

        return _stageDataTable[findIndex];
    }

    #endregion StageData

    #region RandomOption

    public RandomOptionData GetRandomOptionDataByType(ABILITY abilType, int starGrade)
    {
        return _randomOptionDataTable.Find(delegate (RandomOptionData data) { return (data.Ability_Type == abilType && data.StarGrade == starGrade); });
    }

    public RandomOptionData GetRandomOptionData(int dataID)
    {
        return _randomOptionDataTable.Find(delegate (RandomOptionData data) { return data.Index == dataID; });
    }

    public RandomOptionData GetRandomOptionDatatoRandom()
    {
        return _randomOptionDataTable[Singleton<RandomNumber>.Inst.Next(0, _randomOptionDataTable.Count - 1)];
    }

    public RandomOptionData GetRandomOptionDatatoRandom(CHARACTERCLASS charclass)
    {
        RandomOptionData data = _randomOptionDataTable[Singleton<RandomNumber>.Inst.Next(0, _randomOptionDataTable.Count - 1)];
        while (data.CharacterClass != charclass && data.CharacterClass != CHARACTERCLASS.COMMON)
            data = _randomOptionDataTable[Singleton<RandomNumber>.Inst.Next(0, _randomOptionDataTable.Count - 1)];

        return data;
    }

    #endregion RandomOption

    #region UserData

    public EXPData GetExpData(int level)
    {
        return _expDataTable.Find(delegate (EXPData data) { return data.Index == level; });
    }

	//Exp table에 입력된 제일 큰 레벨의 정보
    public EXPData GetExpDataLast()
    {
        return _expDataTable[_expDataTable.Count - 1];
    }

    public EXPData GetExpDataByExp(int exp)
    {
        for (int i = 0; i < _expDataTable.Count; ++i)
        {
            if (_expDataTable[i].Accumulate_EXP > exp)
            {
                return _expDataTable[i - 1];
            }
        }

        return (_expDataTable.Count > 0) ? _expDataTable[_expDataTable.Count - 1] : null;
    }

    public int GetExpDataLevel(int exp)
    {
        for (int i = 0; i < _expDataTable.Count; ++i)
        {
            if (_expDataTable[i].Accumulate_EXP > exp)
            {
                return _expDataTable[i - 1].Index;
            }
        }

        return (_expDataTable.Count > 0) ? _expDataTable[_expDataTable.Count - 1].Index : 0;
    }

    public int GetExpDataPureExp(int exp)
    {
        for (int i = 0; i < _expDataTable.Count; ++i)
        {
            if (_expDataTable[i].Accumulate_EXP > exp)
            {
                return exp - _expDataTable[i - 1].Accumulate_EXP;
            }
        }

        return 0;
    }

    public int GetExpDataPureMaxExp(int exp)
    {
        for (int i = 0; i < _expDataTable.Count; ++i)
        {
            if (_expDataTable[i].Accumulate_EXP > exp)
            {
                return _expDataTable[i].Accumulate_EXP - _expDataTable[i - 1].Accumulate_EXP;
            }
        }

        return 0;
    }

    public EXPData GetExpDataByGetSkill(CHARACTERCLASS charClass, int skillid)
    {
        for (int i = 0; i < _expDataTable.Count; ++i)
        {
            for (int j = 0; j < _expDataTable[i].StructCLASSSTATGROUP.Length; ++j)
            {
                if (_expDataTable[i].StructCLASSSTATGROUP[j].CharacterClass != charClass)
                {
                    continue;
                }
                if (0 == _expDataTable[i].StructCLASSSTATGROUP[j].GetSkill)
                {
                    continue;
                }
                if (_expDataTable[i].StructCLASSSTATGROUP[j].GetSkill / 10000 == skillid / 10000)
                {
                    return _expDataTable[i];
                }
            }
        }

        return null;
    }

    public int GetBaseCPByLevel(int level)
    {
        return 0;
    }

    #endregion UserData

    #region Quest


    /// <summary>
    /// 퀘스트 데이터를 불러온다.
    /// </summary>
    /// <returns></returns>
    public List<QuestData> GetQuestData()
    {
        return _questDataTable;
    }

    /// <summary>
    /// 인덱스 번호로 퀘스트를 호출한다.
    /// </summary>
    /// <returns></returns>
    public QuestData GetQuestData(int Index)
    {
        return _questDataTable.Find(delegate (QuestData data) { return data.Index == Index; });
    }

    /// <summary>
    /// 퀘스트 리워드 정보
    /// </summary>
    /// <param name="Index"></param>
    /// <returns></returns>
    public QuestRewardData GetQuestRewardData(int Index)
    {
        return _questRewardDataTable.Find(delegate (QuestRewardData data) { return data.Index == Index; });
    }

    #endregion

    #region CityNPC

    public CityNPCData GetCityNPCData(int Index)
    {
        return _cityNPCDataTable.Find(delegate (CityNPCData data) { return data.Index == Index; });
    }

    #endregion

    #region Mine

    public MineData GetMineData(int Index)
    {
        return _mineDataTable.Find(delegate (MineData data) { return data.Index == Index; });
    }

    #endregion Mine

    #region Chest

    public ChestItemData GetChestItemData(int Index)
    {
        return _chestItemDataTable.Find(delegate (ChestItemData data) { return data.Index == Index; });
    }

    public ChestRewardData GetChestRewardData(int Index)
    {
        return _chestRewardDataTable.Find(delegate (ChestRewardData data) { return data.Index == Index; });
    }

    #endregion Chest

    #region Search

    public SearchData GetSearchData(int Index)
    {
        return _searchDataTable.Find(delegate (SearchData data) { return data.Index == Index; });
    }

    public SearchData GetSearchDataByRegion(THEME region)
    {
        return _searchDataTable.Find(delegate (SearchData data) { return data.Region == region; });
    }

    public List<SearchData> GetListSearchData()
    {
        return _searchDataTable;
    }

    #endregion

    #region CropsBattle

    public CorpsBattleData GetCorpsBattleData(int Index)
    {
        return _corpsBattleDataTable.Find(delegate (CorpsBattleData data) { return data.Index == Index; });
    }

    public CorpsBattleRankData GetCropsBattleRankData(int Index)
    {
        return _corpsBattleRankDataTable.Find(delegate (CorpsBattleRankData data) { return data.Index == Index; });
    }

    public CorpsBattleRankData GetCorpsBattleRankData(CORPSBATTLERANK rank)
    {
        return _corpsBattleRankDataTable.Find(delegate (CorpsBattleRankData data) { return (data.Rank == rank); });
    }

    public CorpsBattleRankData GetCorpsBattleRankDataByLevel(int level)
    {
        return _corpsBattleRankDataTable.Find(delegate (CorpsBattleRankData data) { return (data.Level == level); });
    }

    public List<CorpsBattleRankData> GetListCorpsBattleRankData()
    {
        return _corpsBattleRankDataTable;
    }
    #endregion CropsBattle

    #region Merchant
    public MerchantData GetMerchantData(int Index)
    {
        return _merchantDataTable.Find(delegate (MerchantData data) { return data.Index == Index; });
    }

    #endregion Merchant

    #region Arena

    public ArenaData GetArenaData(int dataID)
    {
        return _arenaDataTable.Find(delegate (ArenaData data) { return data.Index == dataID; });
    }

    public ArenaData GetArenaData(PVPTYPE type)
    {
        return _arenaDataTable.Find(delegate (ArenaData data) { return data.PVP_Type == type; });
    }
    #endregion

    #region InfiniteTower

    public InfiniteTowerData GetInfiniteTowerData(int Index)
    {
        return _infiniteTowerDataTable.Find(delegate (InfiniteTowerData data) { return data.Index == Index; });
    }

    public List<InfiniteTowerData> InfiniteTowerDataList
    {
        get { return _infiniteTowerDataTable; }
    }

    #endregion

    #region Dungeon

    public DungeonData GetDungeonData(int Index)
    {
        return _dungeonDataTable.Find(delegate (DungeonData data) { return data.Index == Index; });
    }

    public DungeonData GetDungeonData(DAYTYPE dayType, int level)
    {
        return _dungeonDataTable.Find(delegate (DungeonData data) { return data.Day_Type == dayType && data.Level == level; });
    }

    #endregion

    #region VIP

    public VIPData GetVIPData(int dataID)
    {
        return _vipDataTable.Find(delegate (VIPData data) { return data.Index == dataID; });
    }

    public List<VIPData> GetVIPDataList()
    {
        return _vipDataTable;
    }

    public VIPData GetVIPDataByFrameIndex(int frameIndex)
    {
        for (int i = 0; i < _vipDataTable.Count; ++i)
        {
            for (int j = 0; j < _vipDataTable[i].StructREWARDGROUP.Length; ++j)
            {
                if (_vipDataTable[i].StructREWARDGROUP[j].Reward_Type == VIPREWARD.PC_FRAME
                    && _vipDataTable[i].StructREWARDGROUP[j].Reward_Index == frameIndex)
                {
                    return _vipDataTable[i];
                }
            }
        }

        return null;
    }

    #endregion

    #region FaceBook

    public FaceData GetFaceData(int dataID)
    {
        return _faceDataTable.Find(delegate (FaceData data) { return data.Index == dataID; });
    }

    public List<FaceData> GetFaceDataBy(FACECATEGORY category, FACEREWARDTYPE rewardType = FACEREWARDTYPE.NORMAL,
        CHARACTERCLASS charClass = CHARACTERCLASS.COMMON)
    {
        return _faceDataTable.FindAll(delegate(FaceData data) { return data.Category == category && data.Reward_Type == rewardType
            && (data.CharacterClass == CHARACTERCLASS.COMMON || data.CharacterClass == charClass); });
    }

    #endregion

    #region BOT

    public BOTData GetBOTData(int Index)
    {
        return _botDataTable.Find(delegate (BOTData data) { return data.Index == Index; });
    }

    public BOTData GetRandomBOTData()
    {
        return _botDataTable[UnityEngine.Random.Range(0, _botDataTable.Count)];
    }
    #endregion

    #region LoadingTip

    public List<LoadingTipData> GetLoadingTipList()
    {
        return _loadingTipDataTable;
    }

    public List<LoadingTipData> GetAllLoadingTipByOperationPoint(OPERATIONPOINT opreationPoint)
    {
        return _loadingTipDataTable.FindAll(delegate (LoadingTipData data) { return data.o == opreationPoint; });
    }

    public LoadingTipData GetLoadingTipByIndex(int index)
    {
        return _loadingTipDataTable.Find(delegate (LoadingTipData data) { return data.Index == index; });
    }

    #endregion

    #region FormulaData

    public double GetFormulaValueByLevel(FORMULA formula, int level)
    {
        if (!_formulaDic.ContainsKey(formula))
        {
            return 0;
        }

        FormulaData formulaData = _formulaDic[formula].Find(delegate (FormulaData data) { return data.MinLv <= level && level <= data.MaxLv; });

        if (null != formulaData)
        {
            return formulaData.Value;
        }

        return 0;
    }

    public double GetFormulaValue(FORMULA formula)
    {
        if (!_formulaDic.ContainsKey(formula))
        {
            return 0;
        }

        return _formulaDic[formula][0].Value;
    }

    public float GetFormulaMinLv(FORMULA formula)
    {
        if (!_formulaDic.ContainsKey(formula))
        {
            return 0;
        }

        return _formulaDic[formula][0].MinLv;
    }

    public float GetFormulaMaxLv(FORMULA formula)
    {
        if (!_formulaDic.ContainsKey(formula))
        {
            return 0;
        }

        return _formulaDic[formula][0].MaxLv;
    }

    #endregion FormulaData

    #region ShopData

    public string GetCashData(int dataID)
    {
        string strCashRuby = GetStringNameData(102250);
        CashData cashData = _cashDataTable.Find(delegate (CashData data) { return data.Index == dataID; });
        if (null == cashData)
        {
            return Text.Str(strCashRuby, " 0");
        }

        int index = InAppProductList.ProductList.FindIndex(delegate(ProductInfo product) { bool result = true; return product.PID.Equals(cashData.marketid_google) == result; });
        if (-1 == index)
        {
            return Text.Str(strCashRuby, " 0");
        }

        return InAppProductList.ProductList[index].FormattedString;
    }

    public string GetProductID(int dataID)
    {
        CashData cashData = _cashDataTable.Find(delegate (CashData data) { return data.Index == dataID; });
        if (null == cashData)
        {
            return string.Empty;
        }

        return cashData.marketid_google;
    }

    public int GetShopIDBy(string pid)
    {
        CashData cashData = _cashDataTable.Find(delegate (CashData data) { return data.marketid_google.Equals(pid); });
        if (null == cashData)
        {
            return -1;
        }

        ShopData shopData = _shopDataTable.Find(delegate (ShopData data) { return data.Currency == CURRENCY.CASH && data.PriceValue == cashData.Index; });
        if (null == shopData)
        {
            return -1;
        }

        return shopData.Index;                
    }

    public List<ShopData> GetShopDataBy(SHOPCATEGORY shopCategory, SELLINGTYPE sellingType = SELLINGTYPE.NONE)
    {
        if (SHOPCATEGORY.HOTEVENT == shopCategory)
            return _shopDataTable.FindAll(delegate (ShopData data) {
                return data.ShopCategory == shopCategory && ((SELLINGTYPE.NONE == sellingType) ? true : (data.SellingType == sellingType || data.SellingType == SELLINGTYPE.FIRSTPURCHASEMONTHLY)); });
        else
            return _shopDataTable.FindAll(delegate (ShopData data) { return data.ShopCategory == shopCategory && ((SELLINGTYPE.NONE == sellingType)?true : data.SellingType == sellingType); });
    }

    public ShopData GetShopDataByDailyRuby()
    {
        return _shopDataTable.Find(delegate (ShopData data) { return data.SellingType == SELLINGTYPE.DAILYRUBY; });
    }

    public ShopData GetShopData(int dataID)
    {
        return _shopDataTable.Find(delegate (ShopData data) { return data.Index == dataID; });
    }

    public List<ShopRandomBoardData> GetRandomBoardOtherData(CHARACTERCLASS charClass)
    {
        return _shopRandomBoardDataTable.FindAll(delegate (ShopRandomBoardData data)
        { return (data.Importance != 1) && (data.CharacterClass == CHARACTERCLASS.COMMON || data.CharacterClass == charClass); });
    }

    public List<ShopRandomBoxData> GetRandomBoxDataBy(int min, int max)
    {
        return _shopRandomBoxDataTable.FindAll(delegate (ShopRandomBoxData data)
        { return (min <= data.Index) && (data.Index <= max); });
    }

    public List<ShopRandomBoxData> GetRandomBoxDataBy(int min, int max, int importance, CHARACTERCLASS charClass, PRODUCTTYPE productType)
    {
        return _shopRandomBoxDataTable.FindAll(delegate (ShopRandomBoxData data)
        { return (min <= data.Index) && (data.Index <= max) && data.Importance == importance && data.CharacterClass == charClass && data.ProductType == productType; });
    }

    public ShopPackageData GetShopPackageData(int dataID)
    {
        return _shopPackageDataTable.Find(delegate (ShopPackageData data) { return data.Index == dataID; });
    }
    #endregion ShopData

    #region Tutorial

    public TutorialData GetTutorialData(int Index)
    {
        return _tutorialDataTable.Find(delegate (TutorialData data) { return data.Index == Index; });
    }

    public TutorialData GetTutorialDataByNextIndex(int nextIndex)
    {
        return _tutorialDataTable.Find(delegate (TutorialData data) { return data.Next_Tutorial_Index == nextIndex; });
    }

    public List<TutorialData> GetTutorialDataByStartType(TUTORIALSTARTTYPE type)
    {
        return _tutorialDataTable.FindAll(delegate (TutorialData data) { return data.Start_Condition_Type == type; });
    }

    public List<TutorialData> GetTutorialDataByType(int tutorialType)
    {
        return _tutorialDataTable.FindAll(delegate (TutorialData data) { return data.Tutorial_Type == tutorialType; });
    }

    public List<TutorialData> GetTutorialDataList()
    {
        return _tutorialDataTable;
    }

    #endregion Tutorial

    #region TutorialPC

    public TutorialPCData GetTutorialPCDataList(CHARACTERCLASS charClass)
    {
        return _tutorialPCDataTable.Find(delegate (TutorialPCData data) { return data.CharacterClass == charClass; });
    }

    #endregion

    #region EventData

    public EventData GetEventData(int dataID)
    {
        return _eventDataTable.Find(delegate (EventData data) { return data.Index == dataID; });
    }

    public List<EventData> GetEventDataListBy(EVENTPATTERN eventPattern, USERTYPE userType)
    {
        return _eventDataTable.FindAll(delegate (EventData data) { return data.EventPattern == eventPattern && data.UserType == userType; });
    }

    #endregion EventData
    #region PushData

    public PushData GetPushData(int dataID)
    {
        return _pushDataTable.Find(delegate (PushData data) { return data.Index == dataID; });
    }

    public List<PushData> GetPushDataByType(PUSHTYPE pushType)
    {
        return _pushDataTable.FindAll(delegate (PushData data) { return data.PushType == pushType; });
    }

    public List<PushData> GetPushDataList()
    {
        return _pushDataTable;
    }

    #endregion PushData
    #region Mission&Achievement

    public MissionData GetMissionData(int index)
    {
        return _missionDataTable.Find(delegate (MissionData data) { return data.Index == index; });
    }

    public List<MissionData> GetMissionDataList()
    {
        return _missionDataTable;
    }

    public List<MissionData> GetMissionDataList(MISSIONTYPE type)
    {
        return _missionDataTable.FindAll(delegate (MissionData data) { return data.MissionType == type; });
    }

    public AchievementData GetAchievementData(int index)
    {
        return _achievementDataTable.Find(delegate (AchievementData data) { return data.Index == index; });
    }

    public List<AchievementData> GetAchievementDataList()
    {
        return _achievementDataTable;
    }

    public List<AchievementData> GetAchievementDataList(MISSIONTYPE type)
    {
        return _achievementDataTable.FindAll(delegate (AchievementData data) { return data.MissionType == type; });
    }

    public InviteRewardData GetInviteRewardData(int index)
    {
        return _inviteRewardDataTable.Find(delegate (InviteRewardData data) { return data.Index == index; });
    }

    public List<InviteRewardData> GetInviteRewardDataList(SNSTYPE sNSType)
    {
        return _inviteRewardDataTable.FindAll(delegate (InviteRewardData data) { return data.SNSType == sNSType; });
    }

    #endregion Mission&Achievement

    #region StageStarReward
    public List<StageStarRewardData> GetStageStarRewardDataList()
    {
        return _stageStarRewardDataTable;
    }

    #endregion

    #region WorldBossReward
    public WorldBossData GetWorldBossData(int index)
    {
        return _worldBossDataTable.Find(delegate (WorldBossData data) { return data.Index == index; });
    }

    public List<WorldBossRewardData> GetWorldBossRewardDataList()
    {
        return _worldBossRewardDataTable;
    }

    public WorldBossRewardData GetWorldBossRewardDataByDailyRanking(int rank)
    {
        return _worldBossRewardDataTable.Find(delegate (WorldBossRewardData data) { return (data.Reward_ranking == rank) && (data.Reward_category == REWARDCATEGORY.DAILYRANKINGREWARD); });
    }

    public WorldBossRewardData GetWorldBossRewardDataByDailyRankRate(int rate)
    {
        return _worldBossRewardDataTable.Find(delegate (WorldBossRewardData data) 
            { return (data.ranking_min <= rate) && (data.ranking_max > rate) && (data.Reward_category == REWARDCATEGORY.DAILYRANKINGREWARD); });
    }

    public WorldBossRewardData GetWorldBossRewardDataByJoinReward()
    {
        return _worldBossRewardDataTable.Find(delegate (WorldBossRewardData data) { return data.Reward_category == REWARDCATEGORY.DAILYJOINREWARD; });
    }

    public WorldBossRewardData GetWorldBossRewardDataByVictoryReward()
    {
        return _worldBossRewardDataTable.Find(delegate (WorldBossRewardData data) { return data.Reward_category == REWARDCATEGORY.DAILYVICTORYREWARD; });
    }
    #endregion

    #region AbiliyData

    public AbilityData GetAbilityData(ABILITY ability)
    {
        return _abilityDataTable.Find(delegate (AbilityData data) { return data.Index == (int)ability; });
    }

    #endregion

    #region LoadData&Parsing&Output

    public void DataLoad(DefaultDelegate onFailFunc = null)
    {
        // StringData 로딩 시도
        string filePath = GlobalConst.PersistentDataPath + "/assetbundles/assets/resources/gamedata/StringData.bytes";
        if (File.Exists(filePath))
        {
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                byte[] buffer = new byte[fs.Length];
                fs.Read(buffer, 0, (int)fs.Length);
                fs.Close();
                readGameData(buffer, null);
            }
        }
        else
        {
            if (!LoadStringDataFromResources())
                Debug.Log("##[error] Failed to load StringData");
        }

        // 게임데이터 로딩 시도
        filePath = GlobalConst.PersistentDataPath + "/assetbundles/assets/resources/gamedata/GameData.bytes";
        if (File.Exists(filePath))
        {
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                byte[] buffer = new byte[fs.Length];
                fs.Read(buffer, 0, (int)fs.Length);
                fs.Close();
                readGameData(buffer, null);
            }
        }
        else
        {
            if (!LoadGameDataFromResources())
                Debug.Log("##[error] Failed to load GameData");
        }

        Factor_Armor = (float)GetFormulaValue(FORMULA.FACTOR_ARMOR);
        Factor_Armor_PvP = (float)GetFormulaValue(FORMULA.FACTOR_ARMOR_PVP);
        Factor_Element = (float)GetFormulaValue(FORMULA.FACTOR_ELEMENT);
        Factor_PvP = (float)GetFormulaValue(FORMULA.PVP_FACTOR);
        Factor_WB = (float)GetFormulaValue(FORMULA.WB_FACTOR);

        CriticalHitChance_Max = (float)GetFormulaValue(FORMULA.CRITICALHITCHANCE_MAX);
        CriticalHitChance_Min = (float)GetFormulaValue(FORMULA.CRITICALHITCHANCE_MIN);
        CriticalDamage_Min = (float)GetFormulaValue(FORMULA.CRITICALDAMAGE_MIN);

        GlobalConst.GOLD_MAX = (int)GetFormulaValue(FORMULA.GOLD_MAX);
        GlobalConst.RUBY_MAX = (int)GetFormulaValue(FORMULA.RUBY_MAX);
        GlobalConst.TOPAZ_MAX = (int)GetFormulaValue(FORMULA.TOPAZ_MAX);
        GlobalConst.FRIENDSHIPPOINT_MAX = (int)GetFormulaValue(FORMULA.FRIENDSHIPPOINT_MAX);
        GlobalConst.ACTIONPOINT_MAX = (int)GetFormulaValue(FORMULA.ACTIONPOINT_MAX);
        GlobalConst.TICKET_CORPSBATTLE_MAX = (int)GetFormulaValue(FORMULA.CORPSBATTLETICKET_AUTORECOVERY_MAX);

        GlobalConst.DURATION_IN_BACKGROUND = (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.DURATION_IN_BACKGROUND);
    }

    public void DataLoadBannedWords()
    {
        _bannedWords.ReadAllFiles();
    }

    public bool LoadStringDataFromResources(DefaultDelegate onFailFunc = null)
    {
        TextAsset asset = Resources.Load<TextAsset>("GameData/StringData");
        if (null == asset)
        {
            Debug.LogError("##[Error] AssetLoad Fail : gameData/stringdata");

            if (null != onFailFunc)
                onFailFunc();

            return false;
        }

        readGameData(asset.bytes, onFailFunc);

        return true;
    }

    public bool LoadGameDataFromResources(DefaultDelegate onFailFunc = null)
    {
        TextAsset asset = Resources.Load<TextAsset>("GameData/GameData");
        if (null == asset)
        {
            Debug.LogError("##[Error] AssetLoad Fail : gameData/gamedata");

            if (null != onFailFunc)
                onFailFunc();

            return false;
        }
        readGameData(asset.bytes, onFailFunc);

        return true;
    }

    /// <summary>
    /// 게임 데이터 읽기 ( Read GameData )
    /// </summary>
    /// <returns>[false : faile, true : success]</returns>
    bool readGameData(byte[] fileData, DefaultDelegate onFailFunc = null)
    {
        // 복호화 ( Decrytion )
        byte[] decrytionData = Obfuscation.Util.Decrypt(fileData);

        // 복호화된 메모리 ( Memory Decrytion )
        using (MemoryStream ms = new MemoryStream(decrytionData))
        {
            // 게임 데이터 리더기 ( GameData Reader )
            using (BinaryReader br = new BinaryReader(ms))
            {
                // 데이터 읽기 ( Read games data )
                try
                {
                    long version = br.ReadInt64();

                    int category = br.ReadInt32();

                    for (int i = 0; i < category; ++i)
                    {
                        string categoryName = br.ReadString();

                        #region Consol Log
#if UNITY_EDITOR
                        Debug.Log("Read GameData Category : " + categoryName);
#endif
                        #endregion Consol Log

                        #region READ StringData 
                        if (0 == string.Compare(categoryName, "String", true))
                        {
                            int count = br.ReadInt32();

                            _stringDataTable.Clear();

                            for (int j = 0; j < count; ++j)
                            {
                                StringData info = new StringData();
                                info.Read(br);

                                info.NameKR = info.NameKR.Replace("\\n", "\n");
                                info.DescriptionKR = info.DescriptionKR.Replace("\\n", "\n");
                                info.NameCN = info.NameCN.Replace("\\n", "\n");
                                info.DescriptionCN = info.DescriptionCN.Replace("\\n", "\n");
                                info.NameTW = info.NameTW.Replace("\\n", "\n");
                                info.DescriptionTW = info.DescriptionTW.Replace("\\n", "\n");
                                info.NameJP = info.NameJP.Replace("\\n", "\n");
                                info.DescriptionJP = info.DescriptionJP.Replace("\\n", "\n");
                                info.NameUS = info.NameUS.Replace("\\n", "\n");
                                info.DescriptionUS = info.DescriptionUS.Replace("\\n", "\n");
                                info.NameDE = info.NameDE.Replace("\\n", "\n");
                                info.DescriptionDE = info.DescriptionDE.Replace("\\n", "\n");
                                info.NameFR = info.NameFR.Replace("\\n", "\n");
                                info.DescriptionFR = info.DescriptionFR.Replace("\\n", "\n");
                                info.NameES = info.NameES.Replace("\\n", "\n");
                                info.DescriptionES = info.DescriptionES.Replace("\\n", "\n");
                                info.NamePT = info.NamePT.Replace("\\n", "\n");
                                info.DescriptionPT = info.DescriptionPT.Replace("\\n", "\n");
                                info.NameRU = info.NameRU.Replace("\\n", "\n");
                                info.DescriptionRU = info.DescriptionRU.Replace("\\n", "\n");
                                info.NameID = info.NameID.Replace("\\n", "\n");
                                info.DescriptionID = info.DescriptionID.Replace("\\n", "\n");
                                info.NameTH = info.NameTH.Replace("\\n", "\n");
                                info.DescriptionTH = info.DescriptionTH.Replace("\\n", "\n");
                                info.NameVN = info.NameVN.Replace("\\n", "\n");
                                info.DescriptionVN = info.DescriptionVN.Replace("\\n", "\n");

                                _stringDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ AbilityData
                        else if (0 == string.Compare(categoryName, "Ability", true))
                        {
                            int count = br.ReadInt32();

                            _abilityDataTable.Clear();

                            for (int j = 0; j < count; ++j)
                            {
                                AbilityData info = new AbilityData();
                                info.Read(br);

                                _abilityDataTable.Add(info);
                            }

                        }
                        #endregion
                        #region READ FormulaData
                        else if (0 == string.Compare(categoryName, "Formula", true))
                        {
                            int count = br.ReadInt32();

                            for (int j = 0; j < count; ++j)
                            {
                                FormulaData info = new FormulaData();
                                info.Read(br);

                                if (!_formulaDic.ContainsKey(info.Name))
                                {
                                    _formulaDic.Add(info.Name, new List<FormulaData>());
                                }

                                _formulaDic[info.Name].Add(info);
                            }
                        }
                        #endregion
                        #region READ EquipItemData
                        else if (0 == string.Compare(categoryName, "Equipment", true))
                        {
                            int count = br.ReadInt32();
                            _equipItemDataTable.Clear();

                            for (int j = 0; j < count; ++j)
                            {
                                EquipItemData info = new EquipItemData();
                                info.Read(br);

                                _equipItemDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ MaterialItemData
                        else if (0 == string.Compare(categoryName, "Material", true))
                        {
                            int count = br.ReadInt32();
                            _materialItemDataTable.Clear();

                            for (int j = 0; j < count; ++j)
                            {
                                var info = new MaterialItemData();
                                info.Read(br);

                                _materialItemDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ GoodsItemData
                        else if (0 == string.Compare(categoryName, "Goods", true))
                        {
                            var count = br.ReadInt32();
                            _goodsItemDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new GoodsItemData();
                                info.Read(br);

                                _goodsItemDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ SpiritItemData
                        else if (0 == string.Compare(categoryName, "Spirit", true))
                        {
                            var count = br.ReadInt32();
                            _spiritItemDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new SpiritItemData();
                                info.Read(br);

                                _spiritItemDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ MaskItemData
                        else if (0 == string.Compare(categoryName, "Mask", true))
                        {
                            var count = br.ReadInt32();
                            _maskDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new MaskItemData();
                                info.Read(br);

                                _maskDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ SetData
                        else if (0 == string.Compare(categoryName, "Set", true))
                        {
                            var count = br.ReadInt32();
                            _setDataTable.Clear();

                            for (int j = 0; j < count; ++j)
                            {
                                SetData info = new SetData();
                                info.Read(br);

                                _setDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ PocketData
                        else if (0 == string.Compare(categoryName, "ItemPocket", true))
                        {
                            var count = br.ReadInt32();
                            _itemPocketDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new ItemPocketData();
                                info.Read(br);

                                _itemPocketDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ ReforgeData
                        else if (0 == string.Compare(categoryName, "Reforge", true))
                        {
                            var count = br.ReadInt32();
                            _reforgeDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new ReforgeData();
                                info.Read(br);

                                _reforgeDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ NPCData
                        else if (0 == string.Compare(categoryName, "NPC", true))
                        {
                            var count = br.ReadInt32();
                            _npcDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new NPCData();
                                info.Read(br);

                                _npcDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ PCData
                        else if (0 == string.Compare(categoryName, "PC", true))
                        {
                            var count = br.ReadInt32();
                            _pcDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new PCData();
                                info.Read(br);

                                _pcDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ ActiveSkillData
                        else if (0 == string.Compare(categoryName, "ActiveSkill", true))
                        {
                            var count = br.ReadInt32();
                            _activeSkillDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new ActiveSkillData();
                                info.Read(br);

                                _activeSkillDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ SkillObjectData
                        else if (0 == string.Compare(categoryName, "SkillObject", true))
                        {
                            var count = br.ReadInt32();
                            _skillObjectDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new SkillObjectData();
                                info.Read(br);

                                _skillObjectDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ PassiveSkillData
                        else if (0 == string.Compare(categoryName, "PassiveSkill", true))
                        {
                            var count = br.ReadInt32();
                            _passiveSkillDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new PassiveSkillData();
                                info.Read(br);

                                _passiveSkillDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ SpotData
                        else if (0 == string.Compare(categoryName, "Spot", true))
                        {
                            var count = br.ReadInt32();
                            _spotDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new SpotData();
                                info.Read(br);

                                _spotDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ StageData
                        else if (0 == string.Compare(categoryName, "Stage", true))
                        {
                            var count = br.ReadInt32();
                            _stageDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new StageData();
                                info.Read(br);

                                _stageDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ RandomOptionData
                        else if (0 == string.Compare(categoryName, "RandomOption", true))
                        {
                            var count = br.ReadInt32();
                            _randomOptionDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new RandomOptionData();
                                info.Read(br);

                                _randomOptionDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ EXPData
                        else if (0 == string.Compare(categoryName, "Exp", true))
                        {
                            var count = br.ReadInt32();
                            _expDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new EXPData();
                                info.Read(br);

                                _expDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ QuestData
                        else if (0 == string.Compare(categoryName, "Quest", true))
                        {
                            var count = br.ReadInt32();
                            _questDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new QuestData();
                                info.Read(br);

                                _questDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ QuestRewardData
                        else if (0 == string.Compare(categoryName, "QuestReward", true))
                        {
                            var count = br.ReadInt32();
                            _questRewardDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new QuestRewardData();
                                info.Read(br);

                                _questRewardDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ CityNPCData
                        else if (0 == string.Compare(categoryName, "CityNPC", true))
                        {
                            var count = br.ReadInt32();
                            _cityNPCDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new CityNPCData();
                                info.Read(br);

                                _cityNPCDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ MineData
                        else if (0 == string.Compare(categoryName, "Mine", true))
                        {
                            var count = br.ReadInt32();
                            _mineDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new MineData();
                                info.Read(br);

                                _mineDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ ChestItemData
                        else if (0 == string.Compare(categoryName, "ChestItem", true))
                        {
                            var count = br.ReadInt32();
                            _chestItemDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new ChestItemData();
                                info.Read(br);

                                _chestItemDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ ChestRewardData
                        else if (0 == string.Compare(categoryName, "ChestReward", true))
                        {
                            var count = br.ReadInt32();
                            _chestRewardDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new ChestRewardData();
                                info.Read(br);

                                _chestRewardDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ SearchData
                        else if (0 == string.Compare(categoryName, "Search", true))
                        {
                            var count = br.ReadInt32();
                            _searchDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new SearchData();
                                info.Read(br);

                                _searchDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ CorpsBattleData
                        else if (0 == string.Compare(categoryName, "CorpsBattle", true))
                        {
                            var count = br.ReadInt32();
                            _corpsBattleDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new CorpsBattleData();
                                info.Read(br);

                                _corpsBattleDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ CorpsBattleRank
                        else if (0 == string.Compare(categoryName, "CorpsBattleRank", true))
                        {
                            var count = br.ReadInt32();
                            _corpsBattleRankDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new CorpsBattleRankData();
                                info.Read(br);

                                _corpsBattleRankDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ MerchantData
                        else if (0 == string.Compare(categoryName, "Merchant", true))
                        {
                            var count = br.ReadInt32();
                            _merchantDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new MerchantData();
                                info.Read(br);

                                _merchantDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ ArenaData
                        else if (0 == string.Compare(categoryName, "Arena", true))
                        {
                            var count = br.ReadInt32();
                            _arenaDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new ArenaData();
                                info.Read(br);

                                _arenaDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ InfiniteTowerData
                        else if (0 == string.Compare(categoryName, "InfiniteTower", true))
                        {
                            var count = br.ReadInt32();
                            _infiniteTowerDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new InfiniteTowerData();
                                info.Read(br);

                                _infiniteTowerDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ DungeonData
                        else if (0 == string.Compare(categoryName, "Dungeon", true))
                        {
                            var count = br.ReadInt32();
                            _dungeonDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new DungeonData();
                                info.Read(br);

                                _dungeonDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ VIPData
                        else if (0 == string.Compare(categoryName, "VIP", true))
                        {
                            var count = br.ReadInt32();
                            _vipDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new VIPData();
                                info.Read(br);

                                _vipDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ FaceData
                        else if (0 == string.Compare(categoryName, "Face", true))
                        {
                            var count = br.ReadInt32();
                            _faceDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new FaceData();
                                info.Read(br);

                                _faceDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ BOTData
                        else if (0 == string.Compare(categoryName, "BOT", true))
                        {
                            int count = br.ReadInt32();
                            _botDataTable.Clear();

                            for (int j = 0; j < count; ++j)
                            {
                                BOTData info = new BOTData();
                                info.Read(br);

                                _botDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ CashData
                        else if (0 == string.Compare(categoryName, "cash", true))
                        {
                            var count = br.ReadInt32();
                            _cashDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new CashData();
                                info.Read(br);

                                _cashDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ ShopData
                        else if (0 == string.Compare(categoryName, "shop", true))
                        {
                            var count = br.ReadInt32();
                            _shopDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new ShopData();
                                info.Read(br);

                                _shopDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ ShopPackageData
                        else if (0 == string.Compare(categoryName, "Package", true))
                        {
                            var count = br.ReadInt32();
                            _shopPackageDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new ShopPackageData();
                                info.Read(br);

                                _shopPackageDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ ShopRandomBoardData
                        else if (0 == string.Compare(categoryName, "RandomBoard", true))
                        {
                            var count = br.ReadInt32();
                            _shopRandomBoardDataTable.Clear();
                            
                            for (int j = 0; j < count; ++j)
                            {
                                ShopRandomBoardData info = new ShopRandomBoardData();
                                info.Read(br);

                                _shopRandomBoardDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ ShopRandomBoxData
                        else if (0 == string.Compare(categoryName, "RandomBox", true))
                        {
                            var count = br.ReadInt32();
                            _shopRandomBoxDataTable.Clear();

                            for (int j = 0; j < count; ++j)
                            {
                                ShopRandomBoxData info = new ShopRandomBoxData();
                                info.Read(br);

                                _shopRandomBoxDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ TutorialData
                        else if (0 == string.Compare(categoryName, "Tutorial", true))
                        {
                            var count = br.ReadInt32();
                            _tutorialDataTable.Clear();

                            for (int j = 0; j < count; ++j)
                            {
                                TutorialData info = new TutorialData();
                                info.Read(br);

                                _tutorialDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ TutorialPCData
                        else if (0 == string.Compare(categoryName, "TutorialPC", true))
                        {
                            var count = br.ReadInt32();
                            _tutorialPCDataTable.Clear();

                            for (int j = 0; j < count; ++j)
                            {
                                TutorialPCData info = new TutorialPCData();
                                info.Read(br);

                                _tutorialPCDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ EventData
                        else if (0 == string.Compare(categoryName, "Event", true))
                        {
                            var count = br.ReadInt32();
                            _eventDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new EventData();
                                info.Read(br);

                                _eventDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ PushData
                        else if (0 == string.Compare(categoryName, "Push", true))
                        {
                            var count = br.ReadInt32();
                            _pushDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new PushData();
                                info.Read(br);

                                _pushDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ MissionData
                        else if (0 == string.Compare(categoryName, "Mission", true))
                        {
                            var count = br.ReadInt32();
                            _missionDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new MissionData();
                                info.Read(br);

                                _missionDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ AchievementData
                        else if (0 == string.Compare(categoryName, "Achievement", true))
                        {
                            var count = br.ReadInt32();
                            _achievementDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new AchievementData();
                                info.Read(br);

                                _achievementDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ InviteRewardData
                        else if (0 == string.Compare(categoryName, "InviteReward", true))
                        {
                            var count = br.ReadInt32();
                            _inviteRewardDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new InviteRewardData();
                                info.Read(br);

                                _inviteRewardDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ StageStarRewardData
                        else if (0 == string.Compare(categoryName, "StageStarReward", true))
                        {
                            var count = br.ReadInt32();
                            _stageStarRewardDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new StageStarRewardData();
                                info.Read(br);

                                _stageStarRewardDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ WorldBossData
                        else if (0 == string.Compare(categoryName, "worldboss", true))
                        {
                            var count = br.ReadInt32();
                            _worldBossDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new WorldBossData();
                                info.Read(br);

                                _worldBossDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ WorldBossRewardData
                        else if (0 == string.Compare(categoryName, "worldbossreward", true))
                        {
                            var count = br.ReadInt32();
                            _worldBossRewardDataTable.Clear();

                            for (var j = 0; j < count; ++j)
                            {
                                var info = new WorldBossRewardData();
                                info.Read(br);

                                _worldBossRewardDataTable.Add(info);
                            }
                        }
                        #endregion
                        #region READ LoadingTipData
                        else if (0 == string.Compare(categoryName, "LoadingTip", true))
                        {
                            int count = br.ReadInt32();
                            _loadingTipDataTable.Clear();

                            for (int j = 0; j < count; ++j)
                            {
                                LoadingTipData info = new LoadingTipData();
                                info.Read(br);

                                _loadingTipDataTable.Add(info);
                            }
                        }
                        #endregion
                    }
                }
                catch (System.Exception exc)
                {
                    Debug.LogWarning(exc.Message);
                    Debug.LogWarning(exc.StackTrace);
                    return false;
                }
                finally
                {
                    br.Close();                    
                }
            }
        }

        return true;
    }

    #endregion

    #endregion
}
