/*
 * Fills one day cell of an attendance reward board and plays that cell's claim animation. A popup
 * calls Init with the day number and that day's EventData. Init picks the label and icon source
 * from the first reward group entry according to its reward type, and setRewardImage draws either
 * a sprite or a loaded texture. Later the popup calls Attend on the cell being claimed. Attend
 * shows the claimed overlays, restarts the scale tween and stores a callback that
 * OnFinishedTweenScale runs.
 */
using UnityEngine;

public class UIEventAttendRewardIconInfo : MonoBehaviour
{
    [SerializeField]
    UILabel _lblDay;
    [SerializeField]
    UISprite _sprBG;
    [SerializeField]
    UISprite _sprIcon;
    [SerializeField]
    UITexture _imgReward;
    [SerializeField]
    UILabel _lblName;
    [SerializeField]
    GameObject _goCheck;
    [SerializeField]
    TweenScale _tweenScale;
    [SerializeField]
    GameObject _goBlock;
    [SerializeField]
    GameObject _goToday;

    /// <summary>
    /// Holds the texture most recently loaded for _imgReward and is replaced on each load.
    /// </summary>
    Texture2D _texture2D;
    /// <summary>
    /// Set by Attend and run by OnFinishedTweenScale; it stays null until Attend runs.
    /// </summary>
    DefaultDelegate _onFinished;

    void OnDestroy()
    {
        _lblDay = null;
        _sprBG = null;
        _sprIcon = null;
        _imgReward = null;
        _lblName = null;
        _goCheck = null;
        if (_tweenScale != null)
        {
            _tweenScale = null;
        }
        _goBlock = null;
        _texture2D = null;
    }

    /// <summary>
    /// Only StructREWARDGROUP[0] is read, so the group must hold at least one entry. isAccept
    /// drives both the check mark and the block overlay, and isToday drives the today marker.
    /// </summary>
    public void Init(int day, EventData eventData, bool isAccept = false, bool isToday = false)
    {
        // Disabling the tween keeps a cell from playing its claim animation until Attend turns it
        // on again.
        if (_tweenScale != null)
        {
            _tweenScale.enabled = false;
        }

        if (_lblDay != null)
        {
            // Days divisible by seven, such as 7 or 14, also pass string 102169 to Text.Str. Day 3
            // shows the number alone. The -1 given to a summary cell gives -1 % 7 = -1, so it also
            // takes the plain branch.
            _lblDay.text = day % 7 != 0 ? Text.Str(day) : Text.Str(day, Singleton<DataMgr>.Inst.GetStringNameData(102169)/*주차 보상*/);
        }

        if (_sprBG != null)
        {
            // Resets to the plain background before the switch; only the ITEM case passes _sprBG
            // on for a star-grade change.
            _sprBG.spriteName = "icon_bg";
        }

        switch (eventData.StructREWARDGROUP[0].RewardType)
        {
            // Currency and point rewards use the event's own atlas and resource and show the
            // amount with digit grouping. For example, "#,0" turns 12500 into 12,500 in cultures
            // that group with commas.
            case REWARDTYPE.GOLD:
            case REWARDTYPE.RUBY:
            {
                this.setRewardImage(eventData.AtlasName, eventData.ResourceName, eventData.ResourceName);

                if (_lblName != null)
                {
                    _lblName.text = Text.Str("x", eventData.StructREWARDGROUP[0].Amount.ToString("#,0"));
                }

                break;
            }
            case REWARDTYPE.ACTIONPOINT:
            case REWARDTYPE.FRIENDSHIPPOINT:
            {
                this.setRewardImage(eventData.AtlasName, eventData.ResourceName, eventData.ResourceName);

                if (_lblName != null)
                {
                    _lblName.text = Text.Str("x", eventData.StructREWARDGROUP[0].Amount.ToString("#,0"));
                }

                break;
            }
            case REWARDTYPE.GACHA:
            {
                // RewardIndex holds item IDs per character class, and getRewardItemID picks the
                // one for the active character.
                int rewardItemID = this.getRewardItemID(eventData.StructREWARDGROUP[0].RewardIndex);
                GoodsItemData goodsItemData = Singleton<DataMgr>.Inst.GetGoodsItemData(rewardItemID);
                if (goodsItemData != null)
                {
                    // The sprite comes from the goods item's atlas, but the texture path still
                    // uses the event's resource name.
                    this.setRewardImage(goodsItemData.AtlasName, goodsItemData.ResourceName, eventData.ResourceName);

                    if (_lblName != null)
                    {
                        _lblName.text = Singleton<DataMgr>.Inst.GetStringNameData(goodsItemData.StringIndex);
                    }
                }
                else
                {
                    this.setRewardImage(string.Empty, string.Empty, string.Empty);

                    if (_lblName != null)
                    {
                        _lblName.text = string.Empty;
                    }
                }

                break;
            }
            case REWARDTYPE.ITEM:
            {
                int rewardItemID = this.getRewardItemID(eventData.StructREWARDGROUP[0].RewardIndex);
                ItemBaseData itemBaseData = Singleton<DataMgr>.Inst.GetItemData(rewardItemID);
                if (itemBaseData != null)
                {
                    ITEMTYPE itemType = GlobalFunction.GetItemType(rewardItemID);

                    if (_sprBG != null)
                    {
                        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageStarGrade(itemType, GlobalFunction.GetItemStarLevel(rewardItemID), ref _sprBG);
                    }

                    this.setRewardImage(itemBaseData.AtlasName, itemBaseData.ResourceName, eventData.ResourceName);

                    if (_lblName != null)
                    {
                        _lblName.text = Singleton<DataMgr>.Inst.GetStringNameData(itemBaseData.StringIndex);
                    }
                }
                else
                {
                    this.setRewardImage(string.Empty, string.Empty, string.Empty);

                    if (_lblName != null)
                    {
                        _lblName.text = string.Empty;
                    }
                }

                break;
            }
            case REWARDTYPE.NONE:
            {
                this.setRewardImage(string.Empty, string.Empty, string.Empty);

                if (_lblName != null)
                {
                    _lblName.text = string.Empty;
                }

                break;
            }
            case REWARDTYPE.VIPEXP:
            case REWARDTYPE.POPUPSHOP:
            case REWARDTYPE.SHOP:
            {
                this.setRewardImage(string.Empty, string.Empty, string.Empty);

                if (_lblName != null)
                {
                    _lblName.text = string.Empty;
                }

                break;
            }
        }

        // _goCheck has no null check, so it must be assigned for Init and Attend to run.
        _goCheck.SetActive(isAccept);

        if (_goBlock != null)
        {
            _goBlock.SetActive(isAccept);
        }

        if (_goToday != null)
        {
            _goToday.SetActive(isToday);
        }
    }

    /// <summary>
    /// Picks an item ID from a per-class array. Slots 1, 2 and 3 serve the three listed classes,
    /// and slot 0 is used for any other class or when the class slot holds 0. For example, with
    /// [500, 0, 610, 0] a PHAEDRA character gets 610 and a LAMBAST character falls back to 500.
    /// REAPER reads slot 3, so the array then needs four entries.
    /// </summary>
    int getRewardItemID(int[] itemIndex)
    {
        int itemID = 0;

        switch (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass)
        {
            case CHARACTERCLASS.LAMBAST:
            {
                itemID = itemIndex[1];
                break;
            }
            case CHARACTERCLASS.PHAEDRA:
            {
                itemID = itemIndex[2];
                break;
            }
            case CHARACTERCLASS.REAPER:
            {
                itemID = itemIndex[3];
                break;
            }
        }

        if (itemID != 0)
        {
            return itemID;
        }

        return itemIndex[0];
    }

    /// <summary>
    /// _sprIcon takes precedence. Only when it is unassigned does _imgReward get a texture loaded
    /// from "UI/texture/" plus imgName, with ".png" as the extension argument. A null imgName
    /// clears the texture.
    /// </summary>
    void setRewardImage(string atlasName, string spriteName, string imgName)
    {
        if (_sprIcon != null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(atlasName, spriteName, ref _sprIcon);
        }
        else if (_imgReward != null)
        {
            if (imgName != null)
            {
                string strPath = Text.Str("UI/texture/", imgName);
                _texture2D = AssetBundleMgr.LoadAssetUI<Texture2D>(strPath, ".png");
                _imgReward.mainTexture = _texture2D;
            }
            else
            {
                _imgReward.mainTexture = null;
            }
        }
    }

    /// <summary>
    /// Also turns on the today marker. The callback is stored, not called, so the caller's next
    /// step waits until OnFinishedTweenScale runs.
    /// </summary>
    public void Attend(DefaultDelegate onFinished)
    {
        if (_goBlock != null)
        {
            _goBlock.SetActive(true);
        }

        if (_goToday != null)
        {
            _goToday.SetActive(true);
        }

        _goCheck.SetActive(true);

        if (_tweenScale != null)
        {
            _tweenScale.enabled = true;
            _tweenScale.ResetToBeginning();
        }

        _onFinished = onFinished;
    }

    /// <summary>
    /// Before any Attend this does nothing. The callback is not cleared, so each later call runs it
    /// again.
    /// </summary>
    public void OnFinishedTweenScale()
    {
        if (_onFinished != null)
        {
            _onFinished();
        }
    }
}
