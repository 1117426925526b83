/*
 * Drives one clickable spot on a field map. Init stores the spot's client record and its
 * UISpotMgr, picks sprites by spot type and level, and sets lock state or visibility from the
 * clear level; reached but uncleared spots also get a glow. Clicking an unlocked spot registers it
 * with the manager and opens either a tutorial prompt or the stage-start popup. Clicking a locked
 * main spot names the stage to clear instead. Adding or clearing quest indicators switches the
 * glow, and _isOnGlow lets OnEnable restart the glow after the object is reactivated.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using masquerade_netmodule;


public class UISpot : MonoBehaviour
{
    //=======================================================
    // Inspector 등록
    //=======================================================
    [SerializeField]    private int              _index;
    [SerializeField]    private GameObject      _onImg      = null;
    [SerializeField]    private GameObject      _offImg     = null;
    [SerializeField]    private GameObject      _goGlow     = null;
    [SerializeField]    private UIStarGrade     _starGrade  = null;
    [SerializeField]    private BoxCollider     _boxCollider = null;
    [SerializeField]    private SPOTTYPE        _type       = SPOTTYPE.MAIN;
    [SerializeField]    private NSLabel          _lblSpotTitle;
    
    // 스팟 Lock 여부
    //=======================================================
    private bool                    _isLock = false;
    private bool                    _isOnGlow = false;

    /// <summary>
    /// Client record of this spot: a null Info is treated as clear level -1, and Data supplies the
    /// type, index and stage numbers.
    /// </summary>
    private SpotInfo_Client     _fieldMapSpot;
    private UISpotMgr           _uiSpotMgr;
    private UIQuestIndicatorBag _questIndicatorBag;
    public int SpotID
    {
        get { return _index; }
        set { _index = value; }
    }

    public SPOTTYPE SpotType
    {
        get { return _type; }
    }
    
    // Level 변경에 대응한다.
    public void Init(SpotInfo_Client fieldMapSpot, UISpotMgr uiSpotMgr, byte Level = 0) 
    {
        _questIndicatorBag  = GetComponentInChildren<UIQuestIndicatorBag>(true);
        _fieldMapSpot       = fieldMapSpot;
        _uiSpotMgr          = uiSpotMgr;
          
        SetSprite(Level);
        
        if(null != _goGlow)  _goGlow.SetActive(false);
        
        _isOnGlow = false;
        //튜토리얼, 서브 제외 밝게 그리기
        if(_type != SPOTTYPE.TUTORIAL
            && _type != SPOTTYPE.SUB 
            && _fieldMapSpot != null 
            && _fieldMapSpot.Info != null
            && _fieldMapSpot.Info.mClearLevel == 0)
        {
            StartCoroutine(processGlow());
        }
                        
        //ClearStar 노출
        showClearStar();

        // -1 marks a spot with no Info; an Info with clear level 0 gives 0, which leaves a main
        // spot unlocked but without stars.
        int clearLevel = (_fieldMapSpot.Info != null) ? _fieldMapSpot.Info.mClearLevel : -1;
        
        if(_fieldMapSpot.Data.SpotType == SPOTTYPE.SUB)
        {
            // Sub spots (by Data.SpotType) are hidden entirely instead of being drawn locked.
            gameObject.SetActive( !(clearLevel == -1) );
        }
        else
        {
            IsLock = (clearLevel == -1);
        }
    }

    private void OnEnable()
    {
        // Coroutines cannot start on an inactive object, so a glow requested while the spot was
        // hidden is started here once it becomes active.
        if(_isOnGlow == true) StartCoroutine(processGlow());
    }

    private void SetSprite(byte Level)
    {

        // Level is zero-based, so level 0 picks the suffix 1; other spot types keep the sprites
        // set in the Inspector.
        switch (_fieldMapSpot.Data.SpotType)
        {
            case SPOTTYPE.MAIN:
                _onImg.GetComponent<UISprite>().spriteName= "spot_main_" + (Level + 1);
                _offImg.GetComponent<UISprite>().spriteName = "spot_main_off";
                _goGlow.GetComponent<UISprite>().spriteName = "spot_main_" + (Level + 1);
                break;
            case SPOTTYPE.ELITE:
                _onImg.GetComponent<UISprite>().spriteName = "spot_boss_sub_" + (Level + 1);
                _offImg.GetComponent<UISprite>().spriteName = "spot_boss_sub_off";
                _goGlow.GetComponent<UISprite>().spriteName = "spot_boss_sub_" + (Level + 1);
                break;
            case SPOTTYPE.BOSS:
                _onImg.gameObject.GetComponent<UISprite>().spriteName = "spot_boss_" + (Level + 1);
                _offImg.gameObject.GetComponent<UISprite>().spriteName = "spot_boss_off";
                _goGlow.gameObject.GetComponent<UISprite>().spriteName = "spot_boss_" + (Level + 1);
                break;
        }

    }

    
	//=======================================================
	public void OnClick() 
	{
        // A locked spot only shows the unlock hint and is not registered with the spot manager.
        if (IsLock)
        {
            onClick_LockMainSpot();
            return;
        }

        // SpotMgr에게 현재 스팟을 등록
        _uiSpotMgr.SetCurrSpot(this);

        if (_fieldMapSpot.Data.SpotType == SPOTTYPE.TUTORIAL)
        {
            // Yes/no box; loadSceneTutorialStage loads the tutorial stage only when the result is
            // OK.
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(100037), MODAL_TYPE.YESNO, loadSceneTutorialStage, false);
        }        
        else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsMainSpot(_fieldMapSpot.Data.SpotType))
        {
           MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupStartStage", new object[] {  _fieldMapSpot, null, _fieldMapSpot.Data.MainStageIndex } );
		}
    }

    private void loadSceneTutorialStage(MSGBOX_RESULT res)
    {
        if (res == MSGBOX_RESULT.RES_OK)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.LoadSceneTutorialStage();
        }
    }
    private void onClick_LockMainSpot()
    {
        // The hint is shown only for main spot types.
        if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsMainSpot(_fieldMapSpot.Data.SpotType)) return;
        
        List<SpotInfo_Client> mainList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FindSpotAllByMainSpot();
        if (mainList == null || mainList.Count <= 0) return;

        var list = mainList.FindAll(data => data.Info != null);
        if (list == null || list.Count <= 0) return;

        // Candidates are reached main spots with clear level 0 on the same level digit (index %
        // 10) as this spot, and the first one is named. If none exist, the spot after the last
        // reached main spot in list order is named.
        List<SpotInfo_Client> IsnotClearSpotInfo = list.FindAll(data => data.Info.mClearLevel == 0 && data.Data.Index % 10 == _fieldMapSpot.Data.Index % 10);
        SpotData unLockSpotData = null;

        if (IsnotClearSpotInfo != null && IsnotClearSpotInfo.Count > 0)
        {
            unLockSpotData = IsnotClearSpotInfo[0].Data;
        }
        else
        {
            unLockSpotData = Singleton<DataMgr>.Inst.GetNextSpotDataByIndex(list[list.Count - 1].Data.Index);
        }

        if (unLockSpotData == null) return;

        // Stage numbers one and two are formatted into the hint text taken from string data.
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(900004), unLockSpotData.StageNo1, unLockSpotData.StageNo2));         
    }

    
    private void showClearStar()
    {
        // Only the first UIStarGrade found, including inactive ones, is used. It is shown with the
        // clear level as its count for non-sub spots cleared at least once.
        UIStarGrade[] starList = gameObject.GetComponentsInChildren<UIStarGrade>(true);

        if (starList == null || starList.Length <= 0) return;

        UIStarGrade tmp = starList[0];

        if (_fieldMapSpot.Data.SpotType != SPOTTYPE.SUB  
            && _fieldMapSpot.Info != null && _fieldMapSpot.Info.mClearLevel >= 1)
        {       
            tmp.gameObject.SetActive(true);
            tmp.SetCount(_fieldMapSpot.Info.mClearLevel);
        }
        else
            tmp.gameObject.SetActive(false);
    }

    public bool IsLock
    {
        //클리어는 O, 픽스 Lock도 O, 일반 Lock은 X
        get { return _isLock; }
        set 
        {
            // For a reached but uncleared spot, both images follow !value: unlocked shows both and
            // locked hides both. Otherwise the two images are opposite; for example, a cleared
            // spot that is locked shows only the off image.
            if(_fieldMapSpot.Info != null && _fieldMapSpot.Info.mClearLevel == 0)
            {
                _onImg.SetActive(!value);
                _offImg.SetActive(!value);
            }
            else
            {
                _onImg.SetActive(!value);
                _offImg.SetActive(value);
            }
            _isLock = value; 
        }
    }

	public SpotInfo_Client GetSpotClient()
	{
		return _fieldMapSpot;
	}

	public void CreateQuestIndicator(QuestInfo_Client questInfoClient, int targetStageID = 0)
	{
        gameObject.SetActive(true);

        if (_questIndicatorBag == null) return;

        _questIndicatorBag.Add(_fieldMapSpot, questInfoClient, targetStageID, this, _uiSpotMgr);
		// _isOnGlow is set even while the spot is inactive, so OnEnable starts the glow later.
		// When the spot is active, earlier coroutines are stopped first so only one glow setup
		// runs.
		_isOnGlow = true;
        if (gameObject.activeInHierarchy == true)
        {
            StopAllCoroutines();
            StartCoroutine(processGlow());
        }
	}

    public void ClearQuestIndicator()
    {
        if (_questIndicatorBag == null) return;

        _questIndicatorBag.Clear();
		_isOnGlow = false;
        // Sub spots are hidden once their indicators are cleared.
        if(_type == SPOTTYPE.SUB) gameObject.SetActive(false);//탐색포인트는 처리완료후 없어져야 한다. 
    }
	
    /// <summary>
    /// Runs once, not in a loop: it shows the on image, hides the off image, sets the glow's
    /// TweenAlpha to loop from 1 to 0 and ends after one frame while the tween keeps animating.
    /// </summary>
    IEnumerator processGlow()
	{
		if(_goGlow != null)
        {
            _offImg.SetActive(false);
            _onImg.SetActive(true);
            _goGlow.SetActive(true);

            TweenAlpha tweener = _goGlow.GetComponent<TweenAlpha>();
            if(tweener == null)
            {
                _goGlow.AddComponent<TweenAlpha>();
                tweener = _goGlow.GetComponent<TweenAlpha>();
            }
    		tweener.to		= 0.0f;
            tweener.from    = 1.0f;
    		tweener.style	= UITweener.Style.Loop;
    		tweener.ResetToBeginning();

      		yield return null;
        }
	}
}
