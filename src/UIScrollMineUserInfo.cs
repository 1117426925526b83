/*
 * Draws one row of a user list in two modes. InitAsFriend shows a selectable friend with attack
 * and armor; for any status but NORMAL it greys the portrait and shows a blocking label. The
 * rest-time status starts a countdown that Update and refreshRestString redraw as hh:mm:ss.
 * InitAsPlunder shows a plunderer with a win or lose mark and how long ago the fight was. Taps are
 * forwarded by SendMessage to the parent UI given at init, along with the row's list index.
 */
using UnityEngine;

public class UIScrollMineUserInfo : UIScrollListBase
{
    // 친구 캐릭터의 직업과 성별에 따른 이미지.
    [SerializeField]
    private UISprite _sprCharFrame = null;

    [SerializeField]
    private UISprite _sprCharImage = null;

    // 선택이 되었으면 보이게 된다.
    public UISprite SelectImage = null;

    // 캐릭터의 닉네임 라벨
    public UILabel InfoLabel = null;

    // 방어자용 정보
    public GameObject GrpMetaInfo = null;

    // 방어자의 공격력.
    public UILabel AttackLabel = null;

    // 방어자의 방어력.
    public UILabel ArmorLabel = null;

    public GameObject GrpButton = null;

    // 약탈자용 정보
    public UILabel PastBattleTimeLabel = null;

    public GameObject BattleResultWin = null;

    public GameObject BattleResultLose = null;

    // 선택 불가인 경우니까 차단을 한다.
    public GameObject DisableObj = null;

    public UILabel DisableLabel = null;

    private GameObject _parentUI = null;

    /// <summary>
    /// True for any status but NORMAL; it blocks select taps.
    /// </summary>
    private bool _disabled = false;

    /// <summary>
    /// Set by InitAsFriend; a row that is already selected ignores further select taps.
    /// </summary>
    private bool _selected = false;

    private byte _userStatus = (byte)UI_FRIEND_BTN_STATE.NORMAL;

    /// <summary>
    /// Seconds of rest time left, counted down by Update only in the rest-time status.
    /// </summary>
    private float _remainRestTime = 0f;

    /// <summary>
    /// Text shown once the rest time runs out: the rest-time string formatted with an empty value.
    /// </summary>
    private string _stringStatus = string.Empty;

    private void OnDestroy()
    {
        _sprCharFrame = null;
        _sprCharImage = null;
        InfoLabel = null;
        PastBattleTimeLabel = null;
        SelectImage = null;
        GrpButton = null;
        BattleResultWin = null;
        BattleResultLose = null;
        _parentUI = null;
    }

    /// <summary>
    /// Fills the friend layout: hides the plunder info, shows the stats and buttons, and for a
    /// non-NORMAL status shows the blocker with a status text. Any exception is logged and returns
    /// false.
    /// </summary>
    public bool InitAsFriend(GameObject parentUI, CHARACTERCLASS charClass, int badgeID, string nickName, int level,
        int attack, int armor,
        byte userStatus,
        bool selected, float remainRestTime = 0f)
    {
        try
        {
            _parentUI = parentUI;
            _selected = selected;
            _userStatus = userStatus;

            GameUIMgr.SetFrameAndFace(badgeID, ref _sprCharFrame);
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref _sprCharImage, charClass);

            if (InfoLabel != null)
                InfoLabel.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel("Lv.", level.ToString(), nickName);

            BattleResultWin.gameObject.SetActive(false);
            BattleResultLose.gameObject.SetActive(false);
            PastBattleTimeLabel.gameObject.SetActive(false);

            GrpMetaInfo.gameObject.SetActive(true);
            AttackLabel.text = attack.ToString();
            ArmorLabel.text = armor.ToString();

            _disabled = _userStatus != (byte)UI_FRIEND_BTN_STATE.NORMAL;

            // The blocker is hidden first, so a recycled row that was blocked for an earlier user
            // shows clear for a NORMAL one.
            if (DisableObj != null)
                DisableObj.SetActive(false);

            if (_userStatus != (byte)UI_FRIEND_BTN_STATE.NORMAL)
            {
                if (DisableObj != null)
                    DisableObj.SetActive(true);

                switch (_userStatus)
                {
                    // Statuses without a case of their own fall through to the attacked text.
                    default:
                    case (byte)UI_FRIEND_BTN_STATE.ATTACKED: // 공격받음
                        DisableLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(111011);
                        break;
                    case (byte)UI_FRIEND_BTN_STATE.OPERATING_MINE: // 광산운영중
                        DisableLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(112051);
                        break;
                    case (byte)UI_FRIEND_BTN_STATE.OPERATING_MINE_RESTTIME: // 광산운영 - 쿨타임
                        // The rest-time status has no fixed label; refreshRestString writes the
                        // countdown, then switches to _stringStatus once it ends.
                        _stringStatus = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112054), string.Empty);
                        _remainRestTime = remainRestTime;
                        refreshRestString();
                        break;
                    case (byte)UI_FRIEND_BTN_STATE.NOHAS_MINE: // 보유광산없음
                        DisableLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(112050);
                        break;
                }
            }

            // Blocked users get a grey portrait; all others get white.
            _sprCharImage.color = _disabled ? Color.gray : Color.white;
            SelectImage.gameObject.SetActive(selected);

            GrpButton.gameObject.SetActive(true);
        }
        catch (System.Exception exception)
        {
            CrashReportToolWrapper.LogHandledException(exception);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Fills the plunderer layout, hiding the stats, the selection mark and the buttons. A
    /// battleResult of 1 shows the win mark; any other value shows the lose mark.
    /// </summary>
    public bool InitAsPlunder(GameObject parentUI, CHARACTERCLASS charClass, int badgeID, string nickName, int level,
        byte battleResult,
        int pastTime = -1)
    {
        try
        {
            _parentUI = parentUI;

            GameUIMgr.SetFrameAndFace(badgeID, ref _sprCharFrame);
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref _sprCharImage, charClass);

            if (InfoLabel != null)
                InfoLabel.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel("Lv.", level.ToString(), nickName);

            GrpMetaInfo.gameObject.SetActive(false);
            SelectImage.gameObject.SetActive(false);
            GrpButton.gameObject.SetActive(false);

            BattleResultWin.SetActive(battleResult == 1);
            BattleResultLose.SetActive(battleResult != 1);

            PastBattleTimeLabel.gameObject.SetActive(true);

            // pastTime is in seconds and is truncated by integer division. For example, 7300 shows
            // 2 with string 112419 and 150 shows 2 with 112420. A value of 60 or less, including
            // the default of -1, shows 1 with 112420.
            if (pastTime > 60 * 60)
            {
                PastBattleTimeLabel.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112419), 
                    pastTime / (60*60));
            }
            else if (pastTime <= 60)
            {
                PastBattleTimeLabel.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112420), 1);
            }
            else
            {
                PastBattleTimeLabel.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112420),
                    pastTime / 60);
            }
        }
        catch (System.Exception exception)
        {
            CrashReportToolWrapper.LogHandledException(exception);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Runs the rest countdown only in the rest-time status. It stops once the time drops below
    /// zero, by which point the last refresh has already swapped in _stringStatus.
    /// </summary>
    private void Update()
    {
        if (_userStatus == (byte)UI_FRIEND_BTN_STATE.OPERATING_MINE_RESTTIME)
        {
            if (_remainRestTime >= 0f)
            {
                _remainRestTime -= Time.deltaTime;
                refreshRestString();
            }
        }
    }

    /// <summary>
    /// Splits the remaining seconds into hours, minutes and seconds. For example, 3725 gives 1, 2
    /// and 5, shown as 01:02:05 inside string 112054.
    /// </summary>
    private void refreshRestString()
    {
        if (_remainRestTime > 0f)
        {
            int h = (int)(_remainRestTime / (60 * 60));
            int m = (int)((_remainRestTime % (60 * 60)) / 60);
            int s = (int)(_remainRestTime % 60);
            string timeStr = string.Format("{0:00}:{1:00}:{2:00}", h, m, s);
            DisableLabel.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112054), timeStr);
        }
        else
        {
            DisableLabel.text = _stringStatus;
        }
    }

    /// <summary>
    /// Ignored when there is no parent, when the row is already selected or when the user is
    /// blocked; otherwise the parent's selectListItem receives the row's list index.
    /// </summary>
    public void OnClick_Select()
    {
        if (_parentUI == null || _selected || _disabled)
            return;

        _parentUI.SendMessage("selectListItem", ListItem.Index, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Forwards the row's list index to the parent's viewUserDetailInfo. Unlike selection, this
    /// works for blocked and selected rows too.
    /// </summary>
    public void OnClick_DetailInfo()
    {
        if (_parentUI == null)
            return;

        _parentUI.SendMessage("viewUserDetailInfo", ListItem.Index, SendMessageOptions.DontRequireReceiver);
    }
}
