/*
 * Drives the world boss battle HUD: a countdown, the player's running damage and a track of
 * ranking marks placed by damage. Init resets the damage total and loads nearby rankings from the
 * server. OnSpawnBoss shows the HUD and starts the countdown once StartGame has supplied its
 * end-of-time callback, whichever of the two comes first. Each hit on the boss adds to the
 * StageMgr total and to the player's mark, and the marks are then re-sorted and repositioned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using masquerade_netmodule;
using UnityEngine;

public class UIWorldBossInfo : MonoBehaviour
{
    [SerializeField] private UILabel _lblDamage;
    [SerializeField] private UIInGameCountTime _uiRemainTime;
    [SerializeField] private GameObject _goRank;
    [SerializeField] private GameObject _goParentRank;
    [SerializeField] private GameObject _goMyArrow;
    [SerializeField] private UILabel _lblUserName;
    [SerializeField] private UISprite _sprUserNameBG;

    private CommonChar _bossChar;
    private DefaultDelegate _deleBattleTime;

    /// <summary>
    /// Horizontal bounds of the mark track in local units; the marks and the name label stay
    /// between them.
    /// </summary>
    [SerializeField] private float _startPos = 115f;
    [SerializeField] private float _endPos = 507f;
    /// <summary>
    /// Local y positions for the marks and for the tapped-name label.
    /// </summary>
    [SerializeField] private float _heightFace = -22f;
    [SerializeField] private float _heightUserName = -73f;

    private Vector3 _posFace = Vector3.zero;
    private Vector3 _posUserName = Vector3.zero;

    /// <summary>
    /// Marks for the fetched ranking plus the player, sorted by Value from highest to lowest after
    /// each update.
    /// </summary>
    private List<UICorpsBattleUserMark> _listCorpsBattleUserInfo;
    /// <summary>
    /// The player's mark, found in the ranking or created for them; its Value grows with OnDamage.
    /// </summary>
    private UICorpsBattleUserMark _myCorpsBattleUserInfo;

    private float _width;
    private Res_Worldboss_GetRanking _res_Worldboss_GetRanking;

    private void OnDestroy()
    {
        _lblDamage = null;
        _uiRemainTime = null;
        _goRank = null;
        _goParentRank = null;
        _goMyArrow = null;
        _lblUserName = null;
        _sprUserNameBG = null;
        _bossChar = null;
    }

    public void Init()
    {
        ShowUI(false);
        // The countdown is set to the formula time limit here but starts only in OnSpawnBoss or
        // waitStartTimer.
        _uiRemainTime.Init((float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.WB_INGAME_TIMELIMIT));
        ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalDamageToWorldBoss = 0L;
        _lblDamage.text = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalDamageToWorldBoss.ToString();
        initUserRanking(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.WorldBossMyRank);
    }

    /// <summary>
    /// If StartGame has not run yet, a coroutine waits for its callback; otherwise the count starts
    /// at once. The boss's life is set from the HP stored in GameMgr.
    /// </summary>
    public void OnSpawnBoss(CommonChar bossChar)
    {
        ShowUI(true);

        if (_deleBattleTime == null)
        {
            StartCoroutine(waitStartTimer());
        }
        else
        {
            _uiRemainTime.StartCount((float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.WB_INGAME_TIMELIMIT), _deleBattleTime);
        }

        _bossChar = bossChar;
        _bossChar.CurLife = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.WorldBossHP;
    }

    /// <summary>
    /// Checks once per frame until StartGame supplies a non-null callback.
    /// </summary>
    private IEnumerator waitStartTimer()
    {
        while (_deleBattleTime == null)
        {
            yield return null;
        }

        _uiRemainTime.StartCount((float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.WB_INGAME_TIMELIMIT), _deleBattleTime);
    }

    public void StartGame(DefaultDelegate deleBattleTime = null)
    {
        _deleBattleTime = deleBattleTime;
    }

    /// <summary>
    /// Only damage to the spawned boss counts; the float is truncated to long before it is added.
    /// </summary>
    public void OnDamage(CommonChar victim, float damage)
    {
        if (victim == _bossChar)
        {
            ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalDamageToWorldBoss += (long)damage;
            _lblDamage.text = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalDamageToWorldBoss.ToString("##,#");

            if (_myCorpsBattleUserInfo != null)
            {
                _myCorpsBattleUserInfo.Value += (long)damage;
            }

            progressDamage();
        }
    }

    public void ShowUI(bool show)
    {
        gameObject.SetActive(show);
    }

    /// <summary>
    /// Requests the window of ranks around the player: myRank 5 gives 0 to 20, and myRank 50 gives
    /// 39 to 60. On a null reply or a server error it returns before building any marks.
    /// </summary>
    private void initUserRanking(int myRank)
    {
        int rankFrom = Mathf.Max(myRank - 11, 0);
        int rankTo = Mathf.Max(myRank + 10, 20);
        _res_Worldboss_GetRanking = NetModule.Worldboss_GetRanking(0, rankFrom, rankTo);
        if (_res_Worldboss_GetRanking == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }
        else if (_res_Worldboss_GetRanking.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Worldboss_GetRanking.mResult, null, false, false);
            return;
        }

        invokeHideUserName();

        if (_listCorpsBattleUserInfo == null)
        {
            _listCorpsBattleUserInfo = new List<UICorpsBattleUserMark>();
        }
        _listCorpsBattleUserInfo.Clear();

        for (int i = 0; i < _res_Worldboss_GetRanking.mUserList.Count; ++i)
        {
            UICorpsBattleUserMark uiCorpsBattleUserMark = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadCorpsBattleUserMark(_goParentRank.transform);
            uiCorpsBattleUserMark.transform.localScale = Vector3.one * 0.6f;
            uiCorpsBattleUserMark.Init(_res_Worldboss_GetRanking.mUserList[i].mBadgeID
                                    , _res_Worldboss_GetRanking.mUserList[i].mCharID
                                    , _res_Worldboss_GetRanking.mUserList[i].mUserIdx
                                    , _res_Worldboss_GetRanking.mUserList[i].mUserName
                                    , _res_Worldboss_GetRanking.mUserList[i].mTotalDamage
                                    , OnClick_Mark
                                    );
            _listCorpsBattleUserInfo.Add(uiCorpsBattleUserMark);

            if (_res_Worldboss_GetRanking.mUserList[i].mUserIdx == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx)
            {
                _myCorpsBattleUserInfo = uiCorpsBattleUserMark;
            }
        }

        // If the player is not in the window, a mark is made from the active character and the
        // reply's mMyTotalDamage.
        if (_myCorpsBattleUserInfo == null)
        {
            UICorpsBattleUserMark uiCorpsBattleUserMark = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadCorpsBattleUserMark(_goParentRank.transform);
            uiCorpsBattleUserMark.transform.localScale = Vector3.one * 0.6f;
            uiCorpsBattleUserMark.Init(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mBadgeID
                                    , ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mCharID
                                    , ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx
                                    , ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName
                                    , _res_Worldboss_GetRanking.mMyTotalDamage
                                    , OnClick_Mark
                                    );
            _listCorpsBattleUserInfo.Add(uiCorpsBattleUserMark);

            _myCorpsBattleUserInfo = uiCorpsBattleUserMark;
        }

        _posFace.y = _heightFace;
        _width = _endPos - _startPos;

        _listCorpsBattleUserInfo.Sort((UICorpsBattleUserMark data1, UICorpsBattleUserMark data2) =>
        {
            return data2.Value.CompareTo(data1.Value);
        });

        // The lowest Value is fixed here as the left end of the track, and later progressDamage
        // calls keep using it.
        _minDamage = _listCorpsBattleUserInfo[_listCorpsBattleUserInfo.Count - 1].Value;

        progressDamage();
    }

    private float _minDamage;

    /// <summary>
    /// Maps each mark's Value linearly between _minDamage and the current top Value. With the
    /// defaults 115 and 507 (width 392), min 100 and max 500, a Value of 300 gives 0.5 and x = 311.
    /// When every Value equals the minimum, 0/0 yields NaN and the mark is centered at 0.5.
    /// </summary>
    private void progressDamage()
    {
        _listCorpsBattleUserInfo.Sort((UICorpsBattleUserMark data1, UICorpsBattleUserMark data2) =>
        {
            return data2.Value.CompareTo(data1.Value);
        });

        float maxDamage = _listCorpsBattleUserInfo[0].Value;
        float range = maxDamage - _minDamage;
        for (int i = 0; i < _listCorpsBattleUserInfo.Count; ++i)
        {
            float percent = (_listCorpsBattleUserInfo[i].Value - _minDamage) / range;
            if (float.IsNaN(percent))
            {
                percent = 0.5f;
            }
            _posFace.x = _startPos + _width * percent;

            _listCorpsBattleUserInfo[i].transform.localPosition = _posFace;

            // The player's mark gets depth 100 and the arrow follows it. The others get Count - i,
            // so higher damage is drawn above lower.
            if (_listCorpsBattleUserInfo[i].UserIdx == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UserIdx)
            {
                _goMyArrow.transform.localPosition = _posFace;
                _listCorpsBattleUserInfo[i].UpdateDepth(100);
            }
            else
            {
                _listCorpsBattleUserInfo[i].UpdateDepth(_listCorpsBattleUserInfo.Count - i);
            }
        }
    }

    /// <summary>
    /// Shows the mark's nickname and Value below the track, on a background 40 wider than the text.
    /// </summary>
    public void OnClick_Mark(UICorpsBattleUserMark uiCorpsBattleUserMark)
    {
        if (uiCorpsBattleUserMark == null)
        {
            return;
        }

        _lblUserName.gameObject.SetActive(true);
        _lblUserName.text = uiCorpsBattleUserMark.Nickname + " (" + uiCorpsBattleUserMark.Value + ")";
        _sprUserNameBG.width = _lblUserName.width + 40;

        _posUserName = uiCorpsBattleUserMark.transform.localPosition;
        // Keeps the label inside the track: with a label width of 100 and a start of 115, x is
        // pushed to at least 165.
        if (_posUserName.x < _startPos + _lblUserName.width * 0.5f)
        {
            _posUserName.x = _startPos + _lblUserName.width * 0.5f;
        }

        if (_posUserName.x > _endPos - _lblUserName.width * 0.5f)
        {
            _posUserName.x = _endPos - _lblUserName.width * 0.5f;
        }

        _posUserName.y = _heightUserName;
        _lblUserName.transform.localPosition = _posUserName;

        // Restarts the hide timer so the label stays up for two seconds after the latest tap.
        if (IsInvoking("invokeHideUserName"))
        {
            CancelInvoke("invokeHideUserName");
        }
        Invoke("invokeHideUserName", 2.0f);
    }

    /// <summary>
    /// Also called by initUserRanking so the label starts out hidden.
    /// </summary>
    private void invokeHideUserName()
    {
        _lblUserName.gameObject.SetActive(false);
    }
}
