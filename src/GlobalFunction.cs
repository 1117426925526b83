/// <summary>
/// Static helpers used across the client. They pack and test character status bits, read and
/// rewrite fields packed into integer item and skill IDs, and fill pooled NGUI reward icons. They
/// also check currency costs and caps with message boxes, and handle push-setting and social-login
/// callbacks. SetStatus, RemoveStatus and IsStatus share the same field masks, so a STATUS value
/// must be written and read through them together. The item ID helpers cut fixed digit blocks out
/// of the ID with the GlobalConst divisors, so each reader has to agree with its matching writer.
/// The icon helpers take a ref list that the caller keeps between calls as a pool of reusable
/// icons, and most other methods read game state through the DataMgr, GameMgr and GameUIMgr
/// singletons.
/// </summary>
public static class GlobalFunction
{
    /// <summary>
    /// A STATUS value is read as a 24-bit word. Bits 16–23 (STATUS_MASK_ALL) are independent flags,
    /// and each of the four nibbles below holds one exclusive value: main, sub, CC and sub2.
    /// STATUS_MASK_FULL is used to build the "clear one field" masks, and those masks also drop any
    /// bits above bit 23.
    /// </summary>
    private const int STATUS_MASK_FULL = 0xFFFFFF;
    private const int STATUS_MASK_ALL = 0xFF0000;
    private const int STATUS_MASK_MAIN = 0xF000;
    private const int STATUS_MASK_SUB = 0x0F00;
    private const int STATUS_MASK_CC = 0x00F0;
    private const int STATUS_MASK_SUB2 = 0x000F;

    public static string GetVersionString()
    {
        // Puts the bundle version, the revision and BranchInfo.ISZSN into one label, in that
        // order: the first after "Ver:", the other two inside parentheses.
        return string.Format("Ver:{0}({1})({2})", CurrentBundleVersion.BundleVersion, CurrentBundleVersion.SvnRevision, BranchInfo.ISZSN);
    }

    public static string GetMacAddress()
    {
        string MACAddress = string.Empty;

        return MACAddress;
    }

    public static UnityEngine.Vector3 GetNGUIScaleByResolution()
    {
        // A UIRoot in the scene takes priority, because its scale already reflects NGUI's own
        // layout; the formula below is only used when no UIRoot is found.
        UIRoot uIRoot = UnityEngine.Object.FindObjectOfType<UIRoot>();

        if(uIRoot != null)
        {
            return uIRoot.transform.localScale;
        }

        float fOriginalRatioWidth = 1280;    // (FxHD 4S 비율)

        UnityEngine.Vector2 screenSize = NGUITools.screenSize;

        float fAspectRatio = screenSize.x / screenSize.y;

        // Each axis gets 2 divided by the virtual height 1280 / aspect, which equals 2 * aspect /
        // 1280. For a 1920x1080 screen the aspect is about 1.778, the virtual height is 720, and
        // the scale is about 0.002778 on all three axes.
        return new UnityEngine.Vector3(2f / (fOriginalRatioWidth / fAspectRatio), 2f / (fOriginalRatioWidth / fAspectRatio), 2f / (fOriginalRatioWidth / fAspectRatio));
    }

    public static string GetFilePathToFileName(string filePath, string extension)
    {
        // Only '/' separates segments, so a path that uses backslashes stays a single segment.
        string[] checkString = filePath.Split('/');

        foreach(var iter in checkString)
        {
            // This is a substring match anywhere in the segment, not a test of the ending. With
            // ".png", "a/b.png/c" gives "b.png", and a segment such as "x.png.meta" would match as
            // well. An empty extension matches the first segment. When no segment matches, the
            // result is an empty string.
            if (iter.IndexOf(extension) != -1)
                return iter;
        }

        return string.Empty;
    }

    public static void SetLayerInChildren(UnityEngine.GameObject obj, int layer)
    {
        if (null == obj)
        {
            return;
        }

        // Passing true includes inactive descendants. The array also contains obj's own Transform,
        // so the root object gets the layer too.
        UnityEngine.Transform[] trans = obj.GetComponentsInChildren<UnityEngine.Transform>(true);
        for (int i = 0; i < trans.Length; ++i)
        {
            trans[i].gameObject.layer = layer;
        }
    }

    public static void SetStatus(ref STATUS status, STATUS value)
    {
		// Any bit in the flag byte marks value as a flag. It is OR-ed in and no field is cleared,
		// so flags build up until RemoveStatus clears them.
		if(((int)value & STATUS_MASK_ALL) > 0)
		{
			status |= value;
	        return;
		}
		
        // Otherwise the first field that value touches, checked in the order main, sub, CC, sub2,
        // is cleared before the OR, so each field holds one value at a time. Example: status
        // 0x011200 with value 0x3000 becomes 0x010200 after & 0xFF0FFF, then 0x013200 after the
        // OR. If value spans two fields, only the higher field is cleared, but the bits of both
        // are OR-ed in.
        if (((int)value & STATUS_MASK_MAIN) > 0)
        {
            status &= (STATUS)(STATUS_MASK_FULL & ~STATUS_MASK_MAIN);
        }
        else if (((int)value & STATUS_MASK_SUB) > 0)
        {
            status &= (STATUS)(STATUS_MASK_FULL & ~STATUS_MASK_SUB);
        }
        else if (((int)value & STATUS_MASK_CC) > 0)
        {
            status &= (STATUS)(STATUS_MASK_FULL & ~STATUS_MASK_CC);
        }
        else if (((int)value & STATUS_MASK_SUB2) > 0)
        {
            status &= (STATUS)(STATUS_MASK_FULL & ~STATUS_MASK_SUB2);
        }
        
        // A value of zero matches no branch and leaves status unchanged.
        status |= value;
    }

    public static void RemoveStatus(ref STATUS status, STATUS value)
    {
        // Clears exactly the bits of value; all other fields and flags keep their bits.
        status &= ~value;
        
        // Whenever the removed value has bits in the CC field, STATUS.IDLE is OR-ed back in after
        // the clear.
        if (((int)value & STATUS_MASK_CC) > 0)
        {
            status |= STATUS.IDLE;
        }
    }

    public static bool IsStatus(this STATUS status, STATUS value)
    {
        // For flags, the result is true only when every bit of value is set in status, so several
        // flags can be tested in one call.
        if (((int)value & STATUS_MASK_ALL) > 0)
        {
            return (status & value) == value;
        }
        else if (((int)value & STATUS_MASK_MAIN) > 0)
        {
            // For field values the whole field must equal value. Status 0x013200 matches 0x3000,
            // but not 0x1000, even though bit 0x1000 is set.
            return (status & (STATUS)STATUS_MASK_MAIN) == value;
        }
        else if (((int)value & STATUS_MASK_SUB) > 0)
        {
            return (status & (STATUS)STATUS_MASK_SUB) == value;
        }
        else if (((int)value & STATUS_MASK_CC) > 0)
        {
            // CC values are compared against status masked with STATUS.RUSH, not with
            // STATUS_MASK_CC.
            return (status & STATUS.RUSH) == value;
        }
        else if (((int)value & STATUS_MASK_SUB2) > 0)
        {
            return (status & (STATUS)STATUS_MASK_SUB2) == value;
        }
        
        // A value with no bits in any group, such as 0, always gives false.
        return false;
    }

    public static bool IsInCCStatus(this STATUS status)
    {
        // The CC field holds multiples of 0x10 from 0 to 0xF0. Values of 128 (0x80) or more are
        // exactly those with bit 0x80 set, so only those CC values make this true.
        return ((int)status & STATUS_MASK_CC) >= 128;

    }

    /// <summary>
    /// description 아이템 ID에 있는 강화레벨을 가져온다.
    /// </summary>
    /// <param name="index">아이템 id</param>
    /// <returns>강화 레벨 정보.</returns>
    public static int GetItemStarLevel(int index)
    {
        // The star level is the block left after taking the ID modulo const_10000 and dividing by
        // const_1K. GetChangedItemStarLevel writes this same block, and CalcMinStarGrade and the
        // upgrade checks read it.
        return ((index % GlobalConst.const_10000) / GlobalConst.const_1K); ;
    }

    public static int GetChangedItemStarLevel(int itemID, int starLevel)
    {
        // Rebuilds the ID from three parts: everything from const_10000 up, starLevel placed in
        // the const_1K block, and the remainder below const_1K, which is the enhance part. A
        // starLevel too large for its block spills into the higher part.
        return (itemID / GlobalConst.const_10000) * GlobalConst.const_10000 + starLevel * GlobalConst.const_1K + itemID % GlobalConst.const_1K;
    }

    /// <summary>
    /// description 현재 EXP값으로 강화레벨을 구한다.
    /// </summary>
    /// <param name="starGrade">아이템 승급레벨</param>
    /// <param name="exp">아이템 경험치</param>
    /// <returns>강화 레벨정보</returns>
    public static int GetItemEnhanceLevel(int starGrade, int exp)
    {
        // Zero or negative experience always counts as level 1.
        if (exp <= 0)
        {
            return 1;
        }

        // Levels are linear in exp. With a per-grade cost of 100, exp 250 gives 250 / 100 + 1 = 3.
        // The per-grade value must be nonzero for this division.
        return (exp / GetItemEnhanceExpPerStarGrade(starGrade)) + 1;
    }

    /// <summary>
    /// description 해당 강화레벨에 사용된 총 경험치를 구한다
    /// </summary>
    /// <param name="starGrade">아이템 승급레벨</param>
    /// <param name="level">강화레벨</param>
    /// <returns>총 경험치</returns>
    public static int GetItemEnhanceExpByLevel(int starGrade, int level)
    {
        // Inverse of GetItemEnhanceLevel. Level 3 at 100 per level gives 200, the smallest exp
        // that GetItemEnhanceLevel maps to level 3. Level 1 gives 0.
        return GetItemEnhanceExpPerStarGrade(starGrade) * (level - 1);
    }

    /// <summary>
    /// 승급레벨에 따라 레벨업에 필요로하는 경험치 값을 구한다.
    /// </summary>
    /// <param name="starGrade">승급레벨</param>
    /// <returns>레벨업 필요 경험치</returns>
    public static int GetItemEnhanceExpPerStarGrade(int starGrade)
    {
        // Grades 1 to 7 each read their own formula entry, and the int cast truncates the float
        // value.
        switch (starGrade)
        {
            case 1:
                return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EXPPER_LV_1);
            case 2:
                return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EXPPER_LV_2);
            case 3:
                return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EXPPER_LV_3);
            case 4:
                return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EXPPER_LV_4);
            case 5:
                return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EXPPER_LV_5);
            case 6:
                return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EXPPER_LV_6);
            case 7:
                return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EXPPER_LV_7);
        }
        // Any other grade, including 0, negative grades and grades above 7, falls back to the
        // grade-1 entry.
        return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EXPPER_LV_1);
    }

    public static int GetChangedItemEnhanceLevel(int itemID, int enhanceLevel)
    {
        // Keeps every part of the ID from const_1K up and replaces the part below it with
        // enhanceLevel, which IsCanEquipmentEnhance reads back with % const_1K. An enhanceLevel of
        // const_1K or more would change the star block.
        return (itemID / GlobalConst.const_1K) * GlobalConst.const_1K + enhanceLevel;
    }

    public static int GetSkillLevel(int index)
    {
        // Keeps the lower three decimal digits: index 10203 gives 203.
        return (index % 1000);
    }

    public static int GetSkillStack(int index)
    {
        // Reads the same block as GetItemStarLevel, here taken as a skill stack count.
        return ((index % GlobalConst.const_10000) / GlobalConst.const_1K); ;
    }

    /// <summary>
    /// description 전달된 아이템들의 승급레벨을 검사하여 그 중 제일 낮은 레벨의 승급레벨을 구한다.
    /// </summary>
    /// <param name="equipItemIDlist">검사할 아이템ID 리스트</param>
    /// <returns>제일 낮은 승급레벨</returns>
    public static int CalcMinStarGrade(params int[] equipItemIDlist)
    {
        // Empty input gives 0, not the starting cap.
        if (equipItemIDlist.Length <= 0)
        {
            return 0;
        }

        // Starting at 7 caps the result. IDs with star levels 3, 5 and 9 give 3, while IDs that
        // are all above 7 give 7.
        int minStarGrade = 7;

        for (int i = 0; i < equipItemIDlist.Length; ++i)
        {
            minStarGrade = UnityEngine.Mathf.Min(minStarGrade, GlobalFunction.GetItemStarLevel(equipItemIDlist[i]));
        }

        return minStarGrade;
    }

    /// <summary>
    /// description 전달된 아이템의 종류를 확인한다
    /// </summary>
    /// <param name="itemID">확인할 아이템 ID</param>
    /// <returns>아이템타입</returns>
    public static ITEMTYPE GetItemType(int itemID)
    {
        // Integer division by const_100M keeps the leading part of the ID as the type. The cast
        // does not check that the result is a defined ITEMTYPE.
        return (ITEMTYPE)(itemID / GlobalConst.const_100M);
    }

    public static bool IsCanEquipmentEnhance(int equippedItemID, int upgradeMaxLv)
    {
        // True while the enhance part (id % const_1K) is below upgradeMaxLv.
        if (equippedItemID % GlobalConst.const_1K < upgradeMaxLv)
        {
            return true;
        }

        return false;
    }

    public static bool IsCanEquipmentUpgrade(int equippedItemID, int upgradeMaxLv, int overMaxLv)
    {
        // An upgrade needs the enhance part at or above upgradeMaxLv and the star level below
        // overMaxLv. With upgradeMaxLv 10 and overMaxLv 5, enhance 10 at star 4 passes and enhance
        // 10 at star 5 fails.
        if (equippedItemID % GlobalConst.const_1K < upgradeMaxLv)
        {
            return false;
        }
        else if(GlobalFunction.GetItemStarLevel(equippedItemID) >= overMaxLv)
        {
            return false;
        }

        return true;
    }

    public static bool IsCanEqupmentTranscendence(int equippedItemID, int upgradeMaxLv, int overMaxLv)
    {
        // Applies the same two tests, with the same arguments, as IsCanEquipmentUpgrade.
        if (equippedItemID % GlobalConst.const_1K < upgradeMaxLv)
        {
            return false;
        }
        else if (GlobalFunction.GetItemStarLevel(equippedItemID) >= overMaxLv)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// description get skin res path by character class
    /// </summary>
    /// <param name="charClass">CharacterClass</param>
    /// <returns>skin res path string</returns>
    public static string MakeSkinResourcePath(CHARACTERCLASS charClass)
    {
        // The three player classes each have their own skin folder; every other class, NONE
        // included, gets "Monster".
        switch (charClass)
        {
            case CHARACTERCLASS.LAMBAST:
                return "Player/lambast";
            case CHARACTERCLASS.PHAEDRA:
                return "Player/phaedra";
            case CHARACTERCLASS.REAPER:
                return "Player/reaper";
        }

        return "Monster";
    }

    /// <summary>
    /// description Item Drop,Use 정보에 대한 UIIcon 데이터를 Instantiate해서 적재하고 화면에 보여준다.
    /// </summary>
    /// <param name="maxCnt"></param>
    /// <param name="parent"></param>
    /// <param name="listItemIcon"></param>
    /// <param name="ITEMGROUP"></param>
    public static void ShowAcquireItemList(int maxCnt, UnityEngine.Transform parent, ref System.Collections.Generic.List<UIGameItemSimpleIconInfo> listItemIcon, ItemPocketData.ITEMGROUP[] ITEMGROUP)
    {
        // A null group array leaves the pool untouched.
        if (null == ITEMGROUP)
        {
            return;
        }

        // The list is passed by ref, so a newly created pool goes back to the caller, who passes
        // it in again on later calls to reuse the icons.
        if (null == listItemIcon)
        {
            listItemIcon = new System.Collections.Generic.List<UIGameItemSimpleIconInfo>();
        }

        // The loop is bounded by both maxCnt and the group count. Icons past that range keep
        // whatever state an earlier call left them in.
        for (int i = 0; i < maxCnt && i < ITEMGROUP.Length; ++i)
        {
            // An ItemIndex of 0 marks an empty slot. A pooled icon at that slot is hidden, but if
            // the pool has no icon at i the whole loop stops, so later groups are not shown.
            if (ITEMGROUP[i].ItemIndex == 0)
            {
                if (listItemIcon.Count <= i)
                {
                    break;
                }

                listItemIcon[i].gameObject.SetActive(false);

                continue;
            }

            // A new icon is added only when the pool has no icon at index i yet, so it lands at
            // index i.
            if (listItemIcon.Count <= i)
            {
                UIGameItemSimpleIconInfo tempUIGameItemSimpleIconInfo = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadUIGameItemSimpleIconInfo(parent);
                listItemIcon.Add(tempUIGameItemSimpleIconInfo);
            }

            // The result of InitByItemType decides visibility. On failure the icon is hidden and
            // its click handler cleared, so an old tooltip handler cannot fire.
            if (listItemIcon[i].InitByItemType(ITEMGROUP[i].ItemType, ITEMGROUP[i].ItemIndex, ITEMGROUP[i].Amount_Min, false, true))
            {
                listItemIcon[i].gameObject.SetActive(true);
                listItemIcon[i].OnClickItemIcon = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.OpenSimpleEquipItemTooltip;
            }
            else
            {
                listItemIcon[i].gameObject.SetActive(false);
                listItemIcon[i].OnClickItemIcon = null;
            }
        }
    }

    /// <summary>
    /// description Reward정보에 대한 UIIcon 데이터를 Instantiate해서 적재하고, 결과창에서 화면에 보여준다
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="itemIcon"></param>
    /// <param name="rewardType"></param>
    /// <param name="count"></param>
    /// <param name="itemIdx"></param>
    /// <param name="itemID"></param>
    public static void ShowRewardItem(UnityEngine.Transform parent, ref UIGameItemSimpleIconInfo itemIcon, REWARDTYPE rewardType, int count, long itemIdx = 0, int itemID = 0)
    {
        // Creates the icon under parent only when the caller has none yet; the ref parameter hands
        // it back for reuse.
        if (null == itemIcon)
        {
            itemIcon = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadUIGameItemSimpleIconInfo(parent);
        }

        // If loading fails there is nothing to show, and the icon stays null.
        if (null == itemIcon)
        {
            return;
        }
        // The icon is activated before InitByRewardType runs, unlike ShowAcquireItemList, which
        // activates only after init succeeds.
        itemIcon.gameObject.SetActive(true);
        itemIcon.InitByRewardType(rewardType, count, itemIdx, itemID, false, true);
        itemIcon.OnClickItemIcon = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.OpenSimpleEquipItemTooltip;
    }

    /// <summary>
    /// description Reward정보에 대한 리스트 UIIcon 데이터를 Instantiate해서 적재하고, 결과창에서 화면에 보여준다
    /// </summary>
    /// <param name="maxCnt"></param>
    /// <param name="parent"></param>
    /// <param name="listItemIcon"></param>
    /// <param name="itemVersion"></param>
    /// <param name="resEquipList"></param>
    /// <param name="resEtcList"></param>
    /// <param name="resMaskList"></param>
    /// <param name="gold"></param>
    /// <param name="ruby"></param>
    public static void ShowRewardItemList(int maxCnt, UnityEngine.Transform parent, ref System.Collections.Generic.List<UIGameItemSimpleIconInfo> listItemIcon, long itemVersion, System.Collections.Generic.List<masquerade_netmodule.ItemInfo_Equip> resEquipList, System.Collections.Generic.List<masquerade_netmodule.ItemInfo> resEtcList, System.Collections.Generic.List<int> resMaskList, int gold = 0, int ruby = 0)
    {
        // The exchange list is computed before AddListItem is called, so the deduction is measured
        // against the item manager as it stood before these rewards were added. Swapping the two
        // calls would change that input.
        System.Collections.Generic.List<masquerade_netmodule.ItemInfo> tempListItemInfo_Exchange = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemInfoListByDeductMyInven(resEtcList);
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem(itemVersion, resEquipList, resEtcList, resMaskList);
        // amount counts the icons needed: equipment, exchange items and mask entries, plus one
        // each for a positive gold or ruby amount, then capped at maxCnt. Example: 2 equipment, 3
        // exchange, no masks, gold 100 and maxCnt 4 give 6, capped to 4.
        int amount = 0;
        amount += resEquipList.Count;
        amount += tempListItemInfo_Exchange.Count;
        amount += resMaskList.Count;
        if (gold > 0)
        {
            ++amount;
        }
        if (ruby > 0)
        {
            ++amount;
        }
        if(maxCnt < amount)
        {
            amount = maxCnt;
        }

        if(null == listItemIcon)
        {
            listItemIcon = new System.Collections.Generic.List<UIGameItemSimpleIconInfo>();
        }

        // Grows the pool to at least amount. A pool already larger from an earlier call keeps its
        // size and is filled up to that size below.
        for (int i = 0; i < amount; ++i)
        {
            if (listItemIcon.Count < i + 1)
            {
                UIGameItemSimpleIconInfo tempUIGameItemSimpleIconInfo = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadUIGameItemSimpleIconInfo(parent);
                listItemIcon.Add(tempUIGameItemSimpleIconInfo);
            }
        }

        int iconListIndex = 0;
        // Slots are filled in order: equipment, exchange items, gold, ruby, and each stage stops
        // when the pool runs out. In the example above, with a pool of 4, equipment takes slots
        // 0–1, exchange items take slots 2–3, and gold gets no slot.
        for (int i = 0; i < resEquipList.Count; ++i)
        {
            if (iconListIndex >= listItemIcon.Count)
            {
                break;
            }
            listItemIcon[iconListIndex].gameObject.SetActive(true);
            listItemIcon[iconListIndex].InitByRewardType(REWARDTYPE.ITEM, (int)resEquipList[i].mCnt, resEquipList[i].mIdx, resEquipList[i].mID, false, true);
            listItemIcon[iconListIndex].OnClickItemIcon = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.OpenSimpleEquipItemTooltip;
            ++iconListIndex;
        }
        for (int i = 0; i < tempListItemInfo_Exchange.Count; ++i)
        {
            if (iconListIndex >= listItemIcon.Count)
            {
                break;
            }
            listItemIcon[iconListIndex].gameObject.SetActive(true);
            listItemIcon[iconListIndex].InitByRewardType(REWARDTYPE.ITEM, (int)tempListItemInfo_Exchange[i].mCnt, tempListItemInfo_Exchange[i].mIdx, tempListItemInfo_Exchange[i].mID, false, true);

            // One specific item ID is shown without a tooltip handler; every other exchange item
            // opens the equipment tooltip.
            if (tempListItemInfo_Exchange[i].mID == 700000000)
            {
                listItemIcon[iconListIndex].OnClickItemIcon = null;
            }
            else
            {
                listItemIcon[iconListIndex].OnClickItemIcon = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.OpenSimpleEquipItemTooltip;
            }


            ++iconListIndex;
        }
        // Gold and ruby icons have no tooltip. The test is 0 != rather than > 0, so a negative
        // amount still takes a slot here even though it was not counted in amount.
        if (0 != gold && iconListIndex < listItemIcon.Count)
        {
            listItemIcon[iconListIndex].gameObject.SetActive(true);
            listItemIcon[iconListIndex].InitByRewardType(REWARDTYPE.GOLD, gold, 0, 0, false, true);
            listItemIcon[iconListIndex].OnClickItemIcon = null;
            ++iconListIndex;
        }
        if (0 != ruby && iconListIndex < listItemIcon.Count)
        {
            listItemIcon[iconListIndex].gameObject.SetActive(true);
            listItemIcon[iconListIndex].InitByRewardType(REWARDTYPE.RUBY, ruby, 0, 0, false, true);
            listItemIcon[iconListIndex].OnClickItemIcon = null;
            ++iconListIndex;
        }
        // Remaining pooled icons are hidden and unhooked, so icons from an earlier call do not
        // stay on screen.
        for (int i = iconListIndex; i < listItemIcon.Count; ++i)
        {
            listItemIcon[i].gameObject.SetActive(false);
            listItemIcon[i].OnClickItemIcon = null;
        }
    }


    /// <summary>
    /// description 지정된 퀘스트를 클리어 해서 열리는 컨텐츠인지 검사한다.
    /// </summary>
    /// <param name="formula">검사할 ID</param>
    /// <returns>열림.</returns>
    public static bool IsLockContent(FORMULA formula)
    {
        // Returns true while the content is still locked. The formula value refers to a spot, and
        // 0 means the content has no requirement.
        int spotIndex = (int)Singleton<DataMgr>.Inst.GetFormulaValue(formula);

        if (spotIndex == 0)
        {
            return false;
        }

        if (spotIndex > 200000)
        {
            // 예전 데이터가 그냥 들어 있었다. 일단 예외처리
            return true;
        }
        // Scales the formula value into a spot index, so 12 becomes 120000. The 200000 limit above
        // keeps this within int range: 200000 * 10000 = 2,000,000,000, below 2,147,483,647.
        spotIndex *= 10000;

        SpotInfo_Client spotInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FindSpot(spotIndex);

        // The content is unlocked only when the spot is known and has been cleared at least once;
        // a missing spot or a missing Info counts as locked.
        if (spotInfo != null && spotInfo.Info != null && spotInfo.Info.mClearLevel > 0)
        {
            return false;
        }

        return true;
    }

    public static long GetMyUserIndexBySecondClass(CHARACTERCLASS charClass)
    {
        // Each player class maps to its own fixed index; GetMyClassBySecondUserIndex maps back.
        switch (charClass)
        {
            case CHARACTERCLASS.LAMBAST:
                return GlobalConst.const_101L;
            case CHARACTERCLASS.PHAEDRA:
                return GlobalConst.const_102L;
            case CHARACTERCLASS.REAPER:
                return GlobalConst.const_103L;

            default:
                return 0;
        }
    }

    public static CHARACTERCLASS GetMyClassBySecondUserIndex(long idx)
    {
        long index = idx;
        // The reverse mapping uses the offset from const_101L, so it matches
        // GetMyUserIndexBySecondClass only while the three constants are consecutive. Any index
        // outside the range gives NONE.
        if (index >= GlobalConst.const_101L && index <= GlobalConst.const_103L)
        {
            switch (index - GlobalConst.const_101L)
            {
                case 0:
                    return CHARACTERCLASS.LAMBAST;
                case 1:
                    return CHARACTERCLASS.PHAEDRA;
                case 2:
                    return CHARACTERCLASS.REAPER;
            }
        }

        return CHARACTERCLASS.NONE;
    }
	
	/////////////////////////////////
	// ConfigData
	/////////////////////////////////
	public static bool GetPlayerPrefsBool(string key, bool defaultValue = false)
	{
		// A null or empty key returns false, even when defaultValue is true.
		if(string.IsNullOrEmpty(key))
		{
			return false;
		}
		
		// Booleans are stored as the ints 1 and 0. Any nonzero stored value reads as true, and a
		// missing key returns defaultValue.
		return UnityEngine.PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 0 ? false : true;
	}
	
	public static void SetPlayerPrefsBool(string key, bool value)
	{
		// A null or empty key writes nothing.
		if(string.IsNullOrEmpty(key))
		{
			return;	
		}
	
		UnityEngine.PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

    public static string ChangeAbilityToString(ABILITY ability, float value)
    {
        AbilityData abilityData = Singleton<DataMgr>.Inst.GetAbilityData(ability);

        if (null != abilityData)
        {
            // INT prints the value rounded, with digit grouping: 1234.6 becomes "1,235". PERCENT
            // multiplies by 100 and keeps one decimal, without a percent sign: 0.125 becomes
            // "12.5". Separators follow the current culture.
            switch (abilityData.numbertype)
            {
                case NUMBERTYPE.INT:
                    return value.ToString("#,0");
                case NUMBERTYPE.PERCENT:
                    return (value * 100f).ToString("#,0.0");
            }
        }

        // Missing ability data, or a number type other than these two, gives "0".
        return "0";
    }

    public static string ChangeAbilityToStringWithCompare(ABILITY ability, float value, float compValue)
    {
        // Shows the difference value - compValue in parentheses. A negative difference already
        // carries its minus sign from the formatting, and a positive one gets an explicit "+".
        // "[-]" closes the NGUI color tag that the color string opens. Equal values give an empty
        // string.
        if (value < compValue)
        {
            return Text.Str("(", ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorByBadAbil(), ChangeAbilityToString(ability, value - compValue), "[-])");
        }
        else if (value > compValue)
        {
            return Text.Str("(", ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorByGoodAbil(), "+", ChangeAbilityToString(ability, value - compValue), "[-])");
        }

        return string.Empty;
    }

    public static string ChangeTextColorWithCompare(float value, float compValue, bool percentValue)
    {
        // Unlike ChangeAbilityToStringWithCompare, this shows the value itself, not the
        // difference, colored by how it compares. Equal values are uncolored. percentValue formats
        // like PERCENT above and adds "%".
        if (value < compValue)
        {
            return Text.Str(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorByBadAbil(), percentValue ? Text.Str((value * 100f).ToString("#,0.0"), "%") : value.ToString("#,0"), "[-]");
        }
        else if (value > compValue)
        {
            return Text.Str(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorByGoodAbil(), percentValue ? Text.Str((value * 100f).ToString("#,0.0"), "%") : value.ToString("#,0"), "[-]");
        }

        return percentValue ? Text.Str((value * 100f).ToString("#,0.0"), "%") : value.ToString("#,0");
    }

    public static string GetSubAbilColor(ABILITY abilType, int starGrade, float value)
    {
        RandomOptionData randomOptionData = Singleton<DataMgr>.Inst.GetRandomOptionDataByType(abilType, starGrade);

        if (null != randomOptionData)
        {
            // The threshold sits 80% of the way from min to max: min 10 and max 20 give 18. Values
            // at or below it get the GoodFixed color; values above it get the other color.
            float midValue = 0.2f * randomOptionData.Ability_MinValue + 0.8f * randomOptionData.Ability_MaxValue;

            if (value <= midValue)
            {
                return ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorByGoodFixedSubAbil();
            }
            else
            {
                return ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorByFixedSubAbil();
            }
        }

        // Without option data, the result is the black NGUI color tag.
        return "[000000]";
    }

    public static string SpriteNameByStageCombo(STAGECOMBO stageCombo)
    {
        // Combo ranks other than the four listed give an empty sprite name.
        switch (stageCombo)
        {
            case STAGECOMBO.GOOD:
                return "c_good";
            case STAGECOMBO.GREAT:
                return "c_great";
            case STAGECOMBO.AMAZING:
                return "c_amazing";
            case STAGECOMBO.PERFECT:
                return "c_perfect";
        }

        return string.Empty;
    }

    // 단일 이펙트(사운드)를 로딩,출력시키지 않아 hit시 딜레이없이 출력
    public static void AwakeFXStuff(FXStuff fxStuff)
    {
        // A null FXStuff, or a null entry or array at any level below, is skipped, so partly
        // filled effect data can still be warmed up.
        if(null == fxStuff)
        {
            return;
        }

        AwakeParticleStuffs(fxStuff.Fx);
        AwakeSoundStuffs(fxStuff.Snd);
    }

    public static void AwakeFXStuffs(FXStuff[] fxStuffs)
    {
        if(null == fxStuffs)
        {
            return;
        }

        for(int i = 0; i < fxStuffs.Length ; ++i)
        {
            if(null == fxStuffs[i])
            {
                continue;
            }

            AwakeParticleStuffs(fxStuffs[i].Fx);
            AwakeSoundStuffs(fxStuffs[i].Snd);
        }
    }

    public static void AwakeParticleStuffs(ParticleStuff[] particleStuffs)
    {
        if(null == particleStuffs)
        {
            return;
        }

        for(int i = 0; i < particleStuffs.Length; ++i)
        {
            if(null == particleStuffs[i])
            {
                continue;
            }

            AwakeParticleStuff(particleStuffs[i]);
        }
    }

    public static void AwakeParticleStuff(ParticleStuff particleStuff)
    {
        if(null == particleStuff)
        {
            return;
        }

        if (null == particleStuff.ParticleObj)
        {
            return;
        }

        // Loads the particle and hands it straight back with Recycle, so the load has already
        // happened before its first real use. A failed load is ignored.
        EffectGameObject tempParticleEffect = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadParticle(particleStuff.ParticleObj, null, null, false);
        if (null != tempParticleEffect)
        {
            tempParticleEffect.gameObject.Recycle();
        }
    }

    public static void AwakeSoundStuffs(SoundStuff[] soundStuffs)
    {
        if(null == soundStuffs)
        {
            return;
        }

        for(int i = 0; i < soundStuffs.Length; ++i)
        {
            if(null == soundStuffs[i])
            {
                continue;
            }

            AwakeSoundStuff(soundStuffs[i]);
        }
    }

    public static void AwakeSoundStuff(SoundStuff soundStuff)
    {
        if(null == soundStuff)
        {
            return;
        }

        // Only a null name is skipped; an empty name is still passed to AwakeEFMPlay.
        if (null == soundStuff.SoundName)
        {
            return;
        }

        ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.AwakeEFMPlay(soundStuff.SoundName);
    }

    /// <summary>
    /// 해당 재화가 소모 가능 여부를 검사하여 해당 MessageBox 와 함께 가능여부를 리턴한다
    /// </summary>
    /// <param name="currency"></param>
    /// <param name="price"></param>
    /// <returns></returns>
    public static bool CheckGoodsInSufficient(CURRENCY currency, int price)
    {
        // Returns true when price can be paid. On a shortfall it shows the matching message box
        // and returns false. A balance exactly equal to price passes.
        switch (currency)
        {
            case CURRENCY.RUBY:
                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby < price)
                {
                    ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxRubyInSufficient();
                    return false;
                }
                break;
            case CURRENCY.GOLD:
                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold < price)
                {
                    ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxGoldInSufficient();
                    return false;
                }
                break;
            case CURRENCY.TOPAZ:
                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz < price)
                {
                    ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(105029), GetStringByGoods(currency)), MODAL_TYPE.OK);
                    return false;
                }
                break;
            case CURRENCY.GUILDPOINT:
                // Guild points are always refused with the message, whatever the price.
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(105029), GetStringByGoods(currency)), MODAL_TYPE.OK);
                return false;
            case CURRENCY.FRIENDSHIPPOINT:
                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint < price)
                {
                    ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(105029), GetStringByGoods(currency)), MODAL_TYPE.OK);
                    return false;
                }
                break;
        }

        // Currencies not listed pass without any check.
        return true;
    }

    /// <summary>
    /// 보상으로 획득해야하는 재화에 대한 획득 가능 여부
    /// </summary>
    /// <param name="currency"></param>
    /// <param name="addAmount"></param>
    /// <returns></returns>
    public static bool CheckFullGoodsByTakeReward(CURRENCY currency, int addAmount = 0)
    {
        // Returns true when the reward would reach or pass the cap: Gold 900 plus 100 against a
        // cap of 1000 counts as full. Guild points and unlisted currencies never count as full.
        bool isMaxed = false;

        switch (currency)
        {
            case CURRENCY.RUBY:
                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby + addAmount >= GlobalConst.RUBY_MAX)
                {
                    isMaxed = true;
                }
                break;
            case CURRENCY.GOLD:
                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold + addAmount >= GlobalConst.GOLD_MAX)
                {
                    isMaxed = true;
                }
                break;
            case CURRENCY.TOPAZ:
                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz + addAmount >= GlobalConst.TOPAZ_MAX)
                {
                    isMaxed = true;
                }
                break;
            case CURRENCY.FRIENDSHIPPOINT:
                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint + addAmount >= GlobalConst.FRIENDSHIPPOINT_MAX)
                {
                    isMaxed = true;
                }
                break;
        }

        // The message box appears only in the full case.
        if (isMaxed)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(111240), GetStringByGoods(currency)), MODAL_TYPE.OK);
        }
        return isMaxed;
    }

    /// <summary>
    /// 보상으로 획득해야하는 재화에 대한 획득 가능 여부
    /// </summary>
    /// <param name="rewardType"></param>
    /// <param name="addAmount"></param>
    /// <returns></returns>
    public static bool CheckFullGoodsByTakeReward(REWARDTYPE rewardType, int addAmount = 0)
    {
        // Uses the same full test as the CURRENCY overload, and also covers ACTIONPOINT through
        // Stamina.
        bool isMaxed = false;
        switch (rewardType)
        {
            case REWARDTYPE.GOLD:
                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold + addAmount >= GlobalConst.GOLD_MAX)
                {
                    isMaxed = true;
                }
                break;
            case REWARDTYPE.RUBY:
                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby + addAmount >= GlobalConst.RUBY_MAX)
                {
                    isMaxed = true;
                }
                break;
            case REWARDTYPE.TOPAZ:
                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz + addAmount >= GlobalConst.TOPAZ_MAX)
                {
                    isMaxed = true;
                }
                break;
            case REWARDTYPE.ACTIONPOINT:
                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina + addAmount >= GlobalConst.ACTIONPOINT_MAX)
                {
                    isMaxed = true;
                }
                break;
            case REWARDTYPE.FRIENDSHIPPOINT:
                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint + addAmount >= GlobalConst.FRIENDSHIPPOINT_MAX)
                {
                    isMaxed = true;
                }
                break;
        }

        if (isMaxed)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(111240), GetStringByGoods(rewardType)), MODAL_TYPE.OK);
            // A full result returns at once and skips the near-cap notice.
            return true;
        }


        // This second pass ignores addAmount and warns when the current balance is strictly above
        // 90% of the cap. With a cap of 1000, 901 warns and 900 does not. The result is still
        // false, because the reward can be taken.
        bool showSystemMessage = false;
        switch (rewardType)
        {
            case REWARDTYPE.GOLD:
                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold > (GlobalConst.GOLD_MAX * 0.9f))
                {
                    showSystemMessage = true;
                }
                break;
            case REWARDTYPE.RUBY:
                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby > (GlobalConst.RUBY_MAX * 0.9f))
                {
                    showSystemMessage = true;
                }
                break;
            case REWARDTYPE.TOPAZ:
                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz > (GlobalConst.TOPAZ_MAX * 0.9f))
                {
                    showSystemMessage = true;
                }
                break;
            case REWARDTYPE.ACTIONPOINT:
                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina > (GlobalConst.ACTIONPOINT_MAX * 0.9f))
                {
                    showSystemMessage = true;
                }
                break;
            case REWARDTYPE.FRIENDSHIPPOINT:
                if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint > (GlobalConst.FRIENDSHIPPOINT_MAX * 0.9f))
                {
                    showSystemMessage = true;
                }
                break;
        }

        if (showSystemMessage)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(100210), GetStringByGoods(rewardType), GetMaxAmountByGoods(rewardType)));
        }

        return false;
    }

    /// <summary>
    /// 컨텐츠 액션, 컨텐츠의 종료후 발생하는 보상에 해당하는 재화들의 획득가능여부
    /// </summary>
    /// <param name="onDelegateMsgBoxResult"></param>
    /// <param name="types"></param>
    /// <returns></returns>
    public static bool CheckFullGoodsByContentAction(DelegateMsgBoxResult onDelegateMsgBoxResult, params REWARDTYPE[] types)
    {
        // The first pass finds the first listed type already at or above its cap, without
        // addAmount; the check at the top of the loop stops at the first hit.
        REWARDTYPE rewardType = REWARDTYPE.NONE;
        for (int i = 0; i < types.Length; ++i)
        {
            if (rewardType != REWARDTYPE.NONE)
                break;

            switch (types[i])
            {
                case REWARDTYPE.GOLD:
                    if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold >= GlobalConst.GOLD_MAX)
                    {
                        rewardType = types[i];
                    }
                    break;
                case REWARDTYPE.RUBY:
                    if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby >= GlobalConst.RUBY_MAX)
                    {
                        rewardType = types[i];
                    }
                    break;
                case REWARDTYPE.TOPAZ:
                    if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz >= GlobalConst.TOPAZ_MAX)
                    {
                        rewardType = types[i];
                    }
                    break;
                case REWARDTYPE.FRIENDSHIPPOINT:
                    if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint >= GlobalConst.FRIENDSHIPPOINT_MAX)
                    {
                        rewardType = types[i];
                    }
                    break;
                case REWARDTYPE.ACTIONPOINT:
                    if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina >= GlobalConst.ACTIONPOINT_MAX)
                    {
                        rewardType = types[i];
                    }
                    break;
                default:
                    {
                        break;
                    }
            }

        }

        // A capped type shows a YES/NO box whose answer is delivered to onDelegateMsgBoxResult,
        // and the caller gets true.
        if (rewardType != REWARDTYPE.NONE)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(100200), GetStringByGoods(rewardType)), MODAL_TYPE.YESNO, onDelegateMsgBoxResult);
            return true;
        }

        // The near-cap pass covers only gold, ruby and topaz; friendship and action points get no
        // warning here, unlike in CheckFullGoodsByTakeReward. An empty types array shows nothing
        // and returns false.
        rewardType = REWARDTYPE.NONE;
        for (int i = 0; i < types.Length; ++i)
        {
            if (rewardType != REWARDTYPE.NONE)
                break;

            switch (types[i])
            {
                case REWARDTYPE.GOLD:
                    if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold > (GlobalConst.GOLD_MAX * 0.9f))
                    {
                        rewardType = types[i];
                    }
                    break;
                case REWARDTYPE.RUBY:
                    if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby > (GlobalConst.RUBY_MAX * 0.9f))
                    {
                        rewardType = types[i];
                    }
                    break;
                case REWARDTYPE.TOPAZ:
                    if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz > (GlobalConst.TOPAZ_MAX * 0.9f))
                    {
                        rewardType = types[i];
                    }
                    break;
                default:
                    {
                        break;
                    }
            }
        }

        if (rewardType != REWARDTYPE.NONE)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(100210), GetStringByGoods(rewardType), GetMaxAmountByGoods(rewardType)));
        }

        return false;
    }

    /// <summary>
    /// Reward types without a cap return 0.
    /// </summary>
    public static int GetMaxAmountByGoods(REWARDTYPE rewardType)
    {
        switch (rewardType)
        {
            case REWARDTYPE.GOLD:
                return GlobalConst.GOLD_MAX;
            case REWARDTYPE.RUBY:
                return GlobalConst.RUBY_MAX;
            case REWARDTYPE.TOPAZ:
                return GlobalConst.TOPAZ_MAX;
            case REWARDTYPE.ACTIONPOINT:
                return GlobalConst.ACTIONPOINT_MAX;
            case REWARDTYPE.FRIENDSHIPPOINT:
                return GlobalConst.FRIENDSHIPPOINT_MAX;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Each currency maps to a label ID in the string table; unlisted currencies give an empty
    /// string.
    /// </summary>
    public static string GetStringByGoods(CURRENCY currencyType)
    {
        switch (currencyType)
        {
            case CURRENCY.RUBY:
                return Singleton<DataMgr>.Inst.GetStringNameData(102251);
            case CURRENCY.GOLD:
                return Singleton<DataMgr>.Inst.GetStringNameData(102252);
            case CURRENCY.TOPAZ:
                return Singleton<DataMgr>.Inst.GetStringNameData(102255);
            case CURRENCY.GUILDPOINT:
                return Singleton<DataMgr>.Inst.GetStringNameData(102254);
            case CURRENCY.FRIENDSHIPPOINT:
                return Singleton<DataMgr>.Inst.GetStringNameData(102253);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// ACTIONPOINT has its own label; the other types reuse the same entries as the CURRENCY
    /// overload.
    /// </summary>
    public static string GetStringByGoods(REWARDTYPE rewardType)
    {
        switch (rewardType)
        {
            case REWARDTYPE.GOLD:
                return Singleton<DataMgr>.Inst.GetStringNameData(102252);
            case REWARDTYPE.RUBY:
                return Singleton<DataMgr>.Inst.GetStringNameData(102251);
            case REWARDTYPE.TOPAZ:
                return Singleton<DataMgr>.Inst.GetStringNameData(102255);
            case REWARDTYPE.ACTIONPOINT:
                return Singleton<DataMgr>.Inst.GetStringNameData(120002);
            case REWARDTYPE.FRIENDSHIPPOINT:
                return Singleton<DataMgr>.Inst.GetStringNameData(102253);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// description 전달받은 인자값으로 닉네임이 형식에 맞는지를 리턴한다.
    /// </summary>
    /// <param name="nickName">검사할 닉네임</param>
    /// <returns>true : 형식에 맞음, false : NO</returns>
    public static bool IsNickName(string nickName)
    {
        // nickName must be non-null. count holds only the characters that count toward the length
        // limit.
        int count = 0;
        for (int i = 0; i < nickName.Length; ++i)
        {
            // Letters and digits count, except characters in U+3130–U+318F (Hangul Compatibility
            // Jamo). Those fall through and, since they are not nonspacing marks, reject the name.
            if (char.IsLetterOrDigit(nickName[i].ToString(), 0))
            {
				if (!('\u3130' <= nickName[i] && nickName[i] <= '\u318F'))
                {
                    ++count;
                    continue;
                }
            }
            // Nonspacing marks are allowed but not counted. Any other character rejects the name,
            // including spaces, punctuation and the surrogate halves of characters outside the
            // Basic Multilingual Plane.
            if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(nickName[i]) == System.Globalization.UnicodeCategory.NonSpacingMark)
            {
                continue;
            }
            return false;

        }
        // Between 2 and 10 counted characters, inclusive: "ab1" passes, "a" fails, and 11 letters
        // fail.
        if (count < 2 || 10 < count)
        {
            return false;
        }
        return true;
    }
	
	public static void Push_DescriptionByHIVE()
	{
        // Loads the push settings on demand before reading them.
        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.PushSettingInfo == null) ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.GetPushSettingInfo();
		
		// usePush, sound and vibrate all follow mPushAll, while the two operation flags are always
		// false.
		bool usePush 			= (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.PushSettingInfo.mPushAll == 1);
		bool sound 				= (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.PushSettingInfo.mPushAll == 1);
		bool vibrate 			= (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.PushSettingInfo.mPushAll == 1);
		bool operationGCM 		= false;
		bool operationLocal 	= false;
        bool useNotice = (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.PushSettingInfo.mNotice == 1);
        bool useNight = (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.PushSettingInfo.mNightPush == 1);
		
        // HiveMgr's reply comes back through CallBack_Push_Description.
        ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Push_Description(usePush, sound, vibrate, operationGCM, operationLocal, useNotice, useNight, CallBack_Push_Description);
	}

    static public void CallBack_Push_Description(C2SModule.Parameter arg, C2SModule.Error err)
	{
		// A missing key gives false; a present value that is not a bool throws
		// InvalidCastException on unboxing.
		bool usePush			= arg.ContainsKey("usePush")		? (bool)arg["usePush"]		: false;
		bool sound				= arg.ContainsKey("sound")			? (bool)arg["sound"]		: false;
		bool vibrate			= arg.ContainsKey("vibrate")		? (bool)arg["vibrate"]		: false;
		bool operationGCM		= arg.ContainsKey("operationGCM")	? (bool)arg["operationGCM"]	: false;
		bool operationLocal		= arg.ContainsKey("operationLocal")	? (bool)arg["operationLocal"]: false;
        bool useNotice = arg.ContainsKey("useNotice") ? (bool)arg["useNotice"] : false;
        bool useNight = arg.ContainsKey("useNight") ? (bool)arg["useNight"] : false;
    }
	
	//////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Facebook 로그인 ( HIVE 콜백 )
	/// </summary>
    public static void CallBack_LoginByFacebook(C2SModule.Parameter arg, C2SModule.Error err)
	{
		// The checks run in order: error, missing arg, service exactly "facebook" (ordinal and
		// case-sensitive), then a non-empty uid. Each failure returns, with or without a log.
		if(err != null)
		{
			UnityEngine.Debug.Log( Text.Str("##[Error] - callBackLoginByFacebook ( ", err.code.ToString(), " ) : ", err.message) );
			return;
		}
		
		if(arg == null)
		{
			UnityEngine.Debug.LogWarning( Text.Str("##[Warning] [Fail LoginByFacebook] C2SModule.Parameter arg == null") );
			return;
		}
		
		string  service 	= (arg.ContainsKey("service")   ? arg["service"]  	 	as string 	: null);
		
		if(service == null)	return;
		if(service.Equals("facebook") == false) return;
		
		
		if( arg.ContainsKey("uid") == false )	
		{
			UnityEngine.Debug.LogWarning( Text.Str("##[Warning] [Fail Sns_Facebook Login] No Exist Key uid") );
			return;
		}
		
		// as string gives null for a non-string uid, and the check below catches that.
		string facebookID = (arg["uid"] as string);
		
		if(string.IsNullOrEmpty(facebookID))
		{
			UnityEngine.Debug.LogWarning( Text.Str("##[Warning] [Fail Sns_Facebook Login] string.IsNullOrEmpty(uid)") );
			return;
		}

        // A null reply is treated as a lost connection and a nonzero mResult as a server error
        // code; only a successful reply continues.
        masquerade_netmodule.Res_SNS_Facebook_Login res = NetModule.SNS_Facebook_Login(
				new masquerade_netmodule.Req_SNS_Facebook_Login(){ mFacebookID = facebookID});
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
            return;
        }
        else
		if(res.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
			return;
		}
		
		// Only notifies while in the lobby. The open friends popup gets the message if it is
		// shown; otherwise it goes to LobbyMgr's GameObject, and DontRequireReceiver keeps Unity
		// from logging an error if nothing handles it.
		if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby())
		{
			if(MonoBehaviourSingleton<LobbyMgr>.Inst.IsShowUIPopupBy("UIPopupFriends") == true)
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupFriends", "successFacebookLogin");
			}
			else
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessage("successFacebookLogin", UnityEngine.SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	/// <summary>
	/// Facebook의 친구가 보낸 초대 친구 리스트 요청 ( HIVE 콜백 ) 
	/// </summary>
	/// <param name="arg"></param>
	/// <param name="err"></param>
    public static void CallBack_InviteMeListByFaceBook(C2SModule.Parameter arg, C2SModule.Error err)
	{
		if(err != null)
		{
			UnityEngine.Debug.Log( Text.Str("##[Error] - callBackInviteMeListByFaceBook ( ", err.code.ToString(), " ) : ", err.message) );
			return;
		}
	
		string service = (arg.ContainsKey("service") ? arg["service"] as string : null);
		
		if(service == null)
		{
			UnityEngine.Debug.LogWarning( Text.Str("##[Warning] [Fail Sns_Facebook Login] string.IsNullOrEmpty(uid)") );
			return;
		}
		if(service.Equals("facebook") == false)
		{
			UnityEngine.Debug.LogWarning( Text.Str("##[Warning] [Fail InviteMeListByFaceBook] servicetype name is not facebook") );
			return;
		}
		
		System.Collections.Generic.List<HiveFriendInfo> friendsList = new System.Collections.Generic.List<HiveFriendInfo>();
        System.Collections.Generic.List<object>			otherList = null;
		
		// "other" takes precedence over "game". A key whose value is not a List<object> leaves
		// otherList null.
		if(arg.ContainsKey("other"))
		{
			otherList = arg["other"] as System.Collections.Generic.List<object>;
		}
		
		else
		if(arg.ContainsKey("game"))
		{
			otherList = arg["game"] as System.Collections.Generic.List<object>;
		}
		
		if(otherList != null)
		{
            // Each element must be a Dictionary<string, object> holding all four keys; otherwise
            // the foreach cast or the indexer throws.
            foreach (System.Collections.Generic.Dictionary<string, object> iter in otherList)
			{
                HiveFriendInfo info;
				info 						= new HiveFriendInfo();
				info.FacebookID 			= iter["facebookId"]	 	as string;
				info.NickName 				= iter["nickName"] 			as string;
				info.ProfileImageURL		= iter["profileImageURL"]	as string;
				info.Country				= iter["country"]			as string;
				
				friendsList.Add(info);
			}
		}
		
		else
		if(arg.ContainsKey("receivedInvite"))
		{
			// Received invites are read only when no list was taken from "other" or "game". A null
			// or non-list value here logs a warning and stops.
			otherList = arg["receivedInvite"] as System.Collections.Generic.List<object>;
			
			if(otherList == null)
			{
				UnityEngine.Debug.LogWarning( Text.Str("##[Warning] [InviteMeListByFaceBook] arg[receivedInvite] == null") );
				return;
			}
			
			// Every invite field is optional. application, to and from each become a one-entry
			// list when present as a dictionary. Only this branch passes its list on to
			// netModule_InviteMeListByFacebook.
			foreach(System.Collections.Generic.Dictionary<string, object> iter in otherList)
			{
                HiveFriendInfo info;
				info = new HiveFriendInfo();
				
				if(iter.ContainsKey("message"))
				{
					info.Message			= iter["message"] 		as string;
				}
				
				if(iter.ContainsKey("created_time"))
				{
					info.CreateTime			= iter["created_time"] 	as string;
				}
				
				if(iter.ContainsKey("application"))
				{
					info.AppList = new System.Collections.Generic.List<NameInfo>();
					System.Collections.Generic.Dictionary<string, object> temp = iter["application"] as System.Collections.Generic.Dictionary<string, object>;
						
					if(temp != null)
					{
                        NameInfo nameInfo;
						nameInfo 	= new NameInfo();
						
						if(temp.ContainsKey("id"))		
						{
							nameInfo.Id = temp["id"] 	as string;
						}
						
						if(temp.ContainsKey("name"))	
						{
							nameInfo.Name = temp["name"] as string;
						}
						
						info.AppList.Add(nameInfo);
					}
				}
				
				if(iter.ContainsKey("to"))
				{
					info.ToList = new System.Collections.Generic.List<NameInfo>();
					System.Collections.Generic.Dictionary<string, object> temp = iter["to"] as System.Collections.Generic.Dictionary<string, object>;
					if(temp != null)
					{
                        NameInfo nameInfo;
						nameInfo = new NameInfo();
						
						if(temp.ContainsKey("id"))
						{
							nameInfo.Id = temp["id"] as string;
						}
						
						if(temp.ContainsKey("name"))
						{
							nameInfo.Name = temp["name"] as string;
						}
						
						info.ToList.Add(nameInfo);
					}
				}
				
				if(iter.ContainsKey("from"))
				{
					info.FromList = new System.Collections.Generic.List<NameInfo>();
					System.Collections.Generic.Dictionary<string, object> temp = iter["from"] as System.Collections.Generic.Dictionary<string, object>;
					if(temp != null)
					{
                        NameInfo nameInfo;
						nameInfo = new NameInfo();
						
						if(temp.ContainsKey("id"))
						{
							nameInfo.Id = temp["id"] as string;
						}
						
						if(temp.ContainsKey("name"))
						{
							nameInfo.Name = temp["name"] as string;
						}
						
						info.FromList.Add(nameInfo);
					}
				}
				
				friendsList.Add(info);
			}
			
			
			/////////
			
			netModule_InviteMeListByFacebook(friendsList);
		}
	}
	
	/// <summary>
	/// NetModule
	/// facebook에 경우 FeedDialog, handleRequest 통해 받은 데이타를 
	/// 게임 서버에 갱신해 달라는 요청
	/// </summary>
	/// <param name="friendsList"></param>
    static private void netModule_InviteMeListByFacebook(System.Collections.Generic.List<HiveFriendInfo> friendsList)
	{
		// Needs at least one entry whose first FromList item has an id; only that first inviter is
		// reported to the server.
		if(friendsList == null || friendsList.Count <= 0)
		{
			UnityEngine.Debug.LogWarning( Text.Str("##[Warning] Invalid InviteByFacebook List") );
			return;
		}
		
		if( friendsList[0].FromList == null || friendsList[0].FromList.Count <= 0 || string.IsNullOrEmpty( friendsList[0].FromList[0].Id ) )
		{
			UnityEngine.Debug.LogWarning( Text.Str("##[Warning] Invalid InviteByFacebook FromList") );
			return;
		}
		
		// The reply is handled the same way as in CallBack_LoginByFacebook: null as a lost
		// connection, nonzero mResult as a server error.
		var res = NetModule.SNS_Facebook_NotifyInviter(
				new masquerade_netmodule.Req_SNS_Facebook_NotifyInviter(){mInviterFacebookID = friendsList[0].FromList[0].Id});
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
            return;
        }
        else
		if(res.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
			return;
		}
	}

    #region LocaleFunction
    public static string ISO639_1_by_device_lang(UnityEngine.SystemLanguage lang)
    {
        // Returns two-letter ISO 639-1 codes. Chinese and ChineseSimplified both give "zh", and
        // any language not listed, ChineseTraditional included, falls back to Korean.
        switch (lang)
        {
            case UnityEngine.SystemLanguage.Korean:
                return "ko";
            case UnityEngine.SystemLanguage.English:
                return "en";
            case UnityEngine.SystemLanguage.Japanese:
                return "ja";
            case UnityEngine.SystemLanguage.Chinese:
                return "zh";
            case UnityEngine.SystemLanguage.ChineseSimplified:
                return "zh";
            case UnityEngine.SystemLanguage.French:
                return "fr";
            case UnityEngine.SystemLanguage.German:
                return "de";
            case UnityEngine.SystemLanguage.Spanish:
                return "es";
            case UnityEngine.SystemLanguage.Vietnamese:
                return "vi";
            case UnityEngine.SystemLanguage.Indonesian:
                return "id";
            case UnityEngine.SystemLanguage.Russian:
                return "ru";
            case UnityEngine.SystemLanguage.Portuguese:
                return "pt";
            case UnityEngine.SystemLanguage.Thai:
                return "th";
        }

        return "ko";
    }

    public static string ISO639_2_by_device_lang(UnityEngine.SystemLanguage lang)
    {
        // Returns three-letter ISO 639-2 codes in terminology form (deu, fra, zho), with the same
        // Korean fallback.
        switch (lang)
        {
            case UnityEngine.SystemLanguage.Korean:
                return "kor";
            case UnityEngine.SystemLanguage.English:
                return "eng";
            case UnityEngine.SystemLanguage.Japanese:
                return "jpn";
            case UnityEngine.SystemLanguage.Chinese:
                return "zho";
            case UnityEngine.SystemLanguage.ChineseSimplified:
                return "zho";
            case UnityEngine.SystemLanguage.French:
                return "fra";
            case UnityEngine.SystemLanguage.German:
                return "deu";
            case UnityEngine.SystemLanguage.Spanish:
                return "spa";
            case UnityEngine.SystemLanguage.Vietnamese:
                return "vie";
            case UnityEngine.SystemLanguage.Indonesian:
                return "ind";
            case UnityEngine.SystemLanguage.Russian:
                return "rus";
            case UnityEngine.SystemLanguage.Portuguese:
                return "por";
            case UnityEngine.SystemLanguage.Thai:
                return "tha";
        }

        return "kor";
    }

    public static string ISO3166_1_by_device_lang(UnityEngine.SystemLanguage lang)
    {
        // Returns lowercase ISO 3166-1 region codes. As coded, Chinese gives "cn" and
        // ChineseSimplified gives "tw"; any other language falls back to "kr".
        switch (lang)
        {
            case UnityEngine.SystemLanguage.Korean:
                return "kr";
            case UnityEngine.SystemLanguage.English:
                return "us";
            case UnityEngine.SystemLanguage.Japanese:
                return "jp";
            case UnityEngine.SystemLanguage.Chinese:
                return "cn";
            case UnityEngine.SystemLanguage.ChineseSimplified:
                return "tw";
            case UnityEngine.SystemLanguage.French:
                return "fr";
            case UnityEngine.SystemLanguage.German:
                return "de";
            case UnityEngine.SystemLanguage.Spanish:
                return "es";
            case UnityEngine.SystemLanguage.Vietnamese:
                return "vn";
            case UnityEngine.SystemLanguage.Indonesian:
                return "id";
            case UnityEngine.SystemLanguage.Russian:
                return "ru";
            case UnityEngine.SystemLanguage.Portuguese:
                return "pt";
            case UnityEngine.SystemLanguage.Thai:
                return "th";
        }

        return "kr";
    }
    #endregion LocaleFunction

    /// <summary>
    /// 로컬에 있는 데이터의 버전을 알기 위함. (PersistentData)
    /// </summary>
    /// <returns></returns>
    public static long GetGameDataVersion()
    {
        // Returns 0 when the file does not exist, so 0 stands for no local data.
        string filePath = Text.Str(GlobalConst.PersistentDataPath, "/assetbundles/assets/resources/gamedata/GameData.bytes");

        if (!System.IO.File.Exists(filePath))
        {
            return 0;
        }

        using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
        {
            // Reads the whole file, decrypts it, and takes the first 8 bytes as a little-endian
            // Int64, the byte order BinaryReader uses. Decrypted data shorter than 8 bytes throws
            // EndOfStreamException.
            byte[] byteBuffer = new byte[fs.Length];
            fs.Read(byteBuffer, 0, byteBuffer.Length);
            fs.Close();

            byte[] result = Obfuscation.Util.Decrypt(byteBuffer);

            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(result))
            {
                using (System.IO.BinaryReader reader = new System.IO.BinaryReader(ms))
                {
                    return reader.ReadInt64();
                }
            }
        }
    }

    /// <summary>
    /// 로컬에 있는 데이터의 버전을 알기 위함. (PersistentData)
    /// </summary>
    /// <returns></returns>
    public static long GetStringDataVersion()
    {
        // Same read as GetGameDataVersion, applied to StringData.bytes: 0 when the file is absent,
        // otherwise the first Int64 of the decrypted bytes.
        string filePath = Text.Str(GlobalConst.PersistentDataPath, "/assetbundles/assets/resources/gamedata/StringData.bytes");

        if (!System.IO.File.Exists(filePath))
        {
            return 0;
        }

        using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
        {
            byte[] byteBuffer = new byte[fs.Length];
            fs.Read(byteBuffer, 0, byteBuffer.Length);
            fs.Close();

            byte[] result = Obfuscation.Util.Decrypt(byteBuffer);

            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(result))
            {
                using (System.IO.BinaryReader reader = new System.IO.BinaryReader(ms))
                {
                    return reader.ReadInt64();
                }
            }
        }
    }
}
