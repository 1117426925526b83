/*
 * Drives one tutorial page. Init fills the text and reward icons, turns off camera use, and starts
 * the optional effect and the click delay. Update reads the first touch each frame. A touch that
 * begins records whether it started on _goDragStart. A touch that ends raycasts through the UI
 * camera and goes to the pause or chat button if one was hit. Otherwise, a Background page treats
 * a hit on itself as a click, and a FocusArea page finds the widget lying under the focus area and
 * stores it in GoRealAction. Either path reaches _uiParent.OnClick_NextTutorial only after the
 * click delay has passed, the effect has finished and no NoneClick option is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UITutorialPageInfo : MonoBehaviour
{
    public enum CreateOptionType : int
    {
        ShowAutoButton = 0,
        LullOn = 10,
        ShowSpecialSkillUI = 20,

        OpenPopup_UIPopupStartStage = 1000,
    }
    /// <summary>
    /// Within this component only NoneClick, read by isPossibleClick, and SwipeUp, read by
    /// checkSwipeUpGameObejct, change behavior.
    /// </summary>
    public enum ClickOptionType : int
    {
        CallBack_FireTimeEnd = 10,
        ExitByFirstPopup = 20,
        NoneClick = 30,
        LullOff = 40,
        SwipeUp = 50,
        ForceMoveLobby = 60,
    }
    public enum ClickAreaType
    {
        Background,
        FocusArea,
    }
    public enum ActionTargetType
    {
        UI,
        PC,
    }
    /// <summary>
    /// One raycast hit, holding its NGUI raycast depth, world hit point and collider object, used
    /// to order the hits from front to back.
    /// </summary>
    private struct DepthEntry
    {
        public int depth;
        public Vector3 point;
        public GameObject go;
    }

    [SerializeField]
    private UILabel _lblContent = null;
    [SerializeField]
    private UITexture[] _uiTextures = null;
    [SerializeField]
    private GameObject _goButtonFocusArea = null;
    /// <summary>
    /// With Background, a touch on this page's own collider advances. With FocusArea, the touch
    /// must pass through _goButtonFocusArea and hit another visible widget below it.
    /// </summary>
    [SerializeField]
    private ClickAreaType _clickAreaType = ClickAreaType.FocusArea;
    [SerializeField]
    private GameObject _goButtonPause = null;
    [SerializeField]
    private GameObject _goButtonChatting = null;
    /// <summary>
    /// When this is set, a focus-area click also requires that the touch began on this object.
    /// </summary>
    [SerializeField]
    private GameObject _goDragStart = null;
    [SerializeField]
    private ActionTargetType _actionTarget = ActionTargetType.UI;
	public CreateOptionType[] CreateOption;
	public ClickOptionType[] ClickOption;
    [SerializeField]
    private UIGameItemSimpleIconInfo[] _rewardItems = null;

    [SerializeField]
    private NSUIEffect _nSUIEffect = null;

    [SerializeField]
    private float _clickDelay = 0;

    public string NextTutoCondition = string.Empty;

    private UITutorial _uiParent = null;
    private TutorialData _tutorialData;

    /// <summary>
    /// Cleared at the start of every uiTouch. It is set only when a widget beneath the focus area
    /// is found or a swipe-up qualifies, and OnClick_FocusArea refuses to advance while it is null.
    /// </summary>
    public GameObject GoRealAction = null;

    private bool _isDragStart = false;
    private float _swipeStartPosY;
    private GameObject _goSwipeUp;

    /// <summary>
    /// False while _clickDelay is running, which blocks both click paths.
    /// </summary>
    private bool _isClick = true;

    [HideInInspector]
    public ActionTargetType ActionTarget { get { return _actionTarget; } }


    public void Init(UITutorial uiParent, TutorialData tutorialData)
    {
        _uiParent = uiParent;
        _tutorialData = tutorialData;

        // Camera use stays off while the page is shown. deleOnActive turns it back on whenever it
        // hides the page.
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.OnCameraUse(false);

        if (_clickAreaType == ClickAreaType.FocusArea && _goButtonFocusArea == null)
        {
            Debug.LogError("##[Error] Invalid UIButton By FocusArea : " + gameObject.name);
        }

        // When no textures are assigned, child UITextures are collected so that OnDestroy can
        // release them.
        if (_uiTextures == null || _uiTextures.Length <= 0)
        {
            _uiTextures = gameObject.GetComponentsInChildren<UITexture>();
        }

        if (tutorialData != null && _lblContent != null)
        {
            _lblContent.text = Singleton<DataMgr>.Inst.GetStringNameData(tutorialData.Tutorial_String_Index);
        }
        if (_rewardItems != null)
        {
            // Rewards are copied in order until the icon slots run out, so 3 slots and 5 rewards
            // show only the first 3. This needs a non-null tutorialData, and Reward_Item_Amount
            // must be at least as long as Reward_Item_Index.
            int maxWrite = _rewardItems.Length;
            int rewardIndex = 0;
            for(int i=0; i< tutorialData.Reward_Item_Index.Length; i++)
            {
                if (rewardIndex >= maxWrite)
                    break;

                _rewardItems[rewardIndex].gameObject.SetActive(true);
                _rewardItems[rewardIndex].InitByRewardType(REWARDTYPE.ITEM, tutorialData.Reward_Item_Amount[i], 0, tutorialData.Reward_Item_Index[i], false, true);
                rewardIndex = rewardIndex + 1;
            }
        }

        if (_nSUIEffect != null)
        {
            // Clicks stay blocked until the effect calls onFinishEffect back. Without an effect
            // the flag keeps its default of true.
            isFinalEffect = false;
            _nSUIEffect.Play(onFinishEffect);
        }

        if (_clickDelay > 0)
        {
            _isClick = false;
            // Invoke calls the method by name after _clickDelay seconds.
            Invoke("endClickDelay", _clickDelay);
        }
        else
            _isClick = true;

        // Finds the swipe-up button now so that checkForceSwipeUp can use it on later touches.
        checkSwipeUpGameObejct();
    }

    private void endClickDelay()
    {
        _isClick = true;
    }

    /// <summary>
    /// Only Background pages advance here. The checks run in order: area type, click delay, effect
    /// finished, then click options.
    /// </summary>
    public void OnClick()
    {
        if (_clickAreaType == ClickAreaType.FocusArea)
        {
            return;
        }
        if (_isClick == false)
        {
            return;
        }

        if (isFinalEffect == false)
            return;

        if (isPossibleClick() == false)
        {
            return;
        }
        _uiParent.OnClick_NextTutorial(this, _tutorialData);
    }
    /// <summary>
    /// Unlike OnClick, this does not check the area type. It adds the drag-start requirement and
    /// the need for a target found under the focus area.
    /// </summary>
    public void OnClick_FocusArea()
    {
        if (_isClick == false)
        {
            return;
        }

        if (isFinalEffect == false)
            return;

        if (_goDragStart != null)
        {
            if (_isDragStart == false)
                return;
        }
        if (GoRealAction == null)
        {
            return;
        }
        if (isPossibleClick() == false)
        {
            return;
        }
        _uiParent.OnClick_NextTutorial(this, _tutorialData);
    }


    /// <summary>
    /// Defaults to true so that pages without an effect are clickable immediately.
    /// </summary>
    bool isFinalEffect = true;
    private void onFinishEffect()
    {
        isFinalEffect = true;
    }

    /// <summary>
    /// Texture references are dropped from each UITexture and from the array so the page no longer
    /// holds them after destruction.
    /// </summary>
    private void OnDestroy()
    {
        if (_uiTextures != null)
        {
            for (int i = 0; i < _uiTextures.Length; i++)
            {
                if (_uiTextures[i] != null)
                {
                    _uiTextures[i].mainTexture = null;
                    _uiTextures[i] = null;
                }
            }
        }
        _uiTextures = null;
        _lblContent = null;
        CreateOption = null;
        _rewardItems = null;
        _uiParent = null;
        _tutorialData = null;
    }

    /// <summary>
    /// Any NoneClick entry blocks every click, and all other option types allow one. ClickOption
    /// must not be null here.
    /// </summary>
    private bool isPossibleClick()
    {
        for (int i = 0; i < ClickOption.Length; i++)
        {
            ClickOptionType thisType = ClickOption[i];
            switch (thisType)
            {
                case ClickOptionType.NoneClick:
                    {
                        //컷신/애니메이션 중일 때는 클릭할 수 없게 한다.
                        return false;
                    }
            }
        }
        return true;
    }

    /// <summary>
    /// The ray uses the UI camera's culling mask ANDed with its event mask. Its length is
    /// rangeDistance when that is positive, otherwise the far clip distance minus the near clip
    /// distance.
    /// </summary>
    private void uiTouch(Vector2 touchPos)
    {
        GoRealAction = null;//일단 비운다.
        if (ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetUICamera() == null)
        {
            return;
        }

        Ray ray = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetUICamera().cachedCamera.ScreenPointToRay(touchPos);
        int mask = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetUICamera().cachedCamera.cullingMask & ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetUICamera().eventReceiverMask;
        float dist = (ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetUICamera().rangeDistance > 0f) ? ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetUICamera().rangeDistance : ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetUICamera().cachedCamera.farClipPlane - ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetUICamera().cachedCamera.nearClipPlane;
        RaycastHit[] hits = Physics.RaycastAll(ray, dist, mask);

        // If either the pause check or the chat check handles the touch, the page does nothing
        // else with it.
        if (checkButtonPause(hits)) return;
        if (checkButtonChat(hits)) return;

        if (_clickAreaType == ClickAreaType.Background)
        {
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider.gameObject == gameObject)
                {
                    OnClick();
                    break;
                }
            }
        }
        else
        {
            // 다이얼 튜토같은 경우 FocusArea말고도 드래그 Area가 존재한다.
            mHits.Clear();
            // At least two hits are needed: the focus area itself plus something under it.
            if(hits.Length >= 2)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    GameObject go = hits[i].collider.gameObject;
                    UIWidget w = go.GetComponent<UIWidget>();

                    // Hidden widgets are skipped. A collider without a widget is skipped when its
                    // nearest UIRect is almost fully transparent.
                    if(w != null)
                    {
                        if(w.isVisible == false)
                            continue;
                    }
                    else
                    {
                        UIRect pv = NGUITools.FindInParents<UIRect>(go);
                        if (pv != null && pv.finalAlpha < 0.001f) continue;
                    }

                    mHit.depth = NGUITools.CalculateRaycastDepth(go);
                    // Hits with no depth, reported as int.MaxValue, are left out of the list.
                    if(mHit.depth != int.MaxValue)
                    {
                        mHit.point = hits[i].point;
                        mHit.go = hits[i].collider.gameObject;
                        mHits.Add(mHit);
                    }
                }

                // Sorted by descending depth so the frontmost comes first. For example, depths 50
                // for the focus area, 30 for a button and 10 for the page leave the focus area at
                // index 0 and start the search at index 1.
                mHits.Sort((UITutorialPageInfo.DepthEntry r1, UITutorialPageInfo.DepthEntry r2) => r2.depth.CompareTo(r1.depth));

                int index = mHits.FindIndex((UITutorialPageInfo.DepthEntry data) => data.go == _goButtonFocusArea);

                // If the focus area was not hit, the touch is ignored and GoRealAction stays null.
                if(index == -1)
                    return;

                // The first entry after the focus area that is not this page and lies inside its
                // panels' visible area becomes the real target.
                for(int i=index+1; i< mHits.Count; i++)
                {
                    if(mHits[i].go == gameObject)
                    {
                        continue;
                    }

                    if(!isVisible(mHits[i]))
                    {
                        continue;
                    }

                    GoRealAction = mHits[i].go;
                    break;
                }

                // Swipe-up can only supply a target when no widget was found, because
                // checkForceSwipeUp returns if GoRealAction is already set.
                checkForceSwipeUp(touchPos);

                if (GoRealAction != null)
                {
                    OnClick_FocusArea();
                }
            }
        }
    }

    /// <summary>
    /// Reused on every touch. mHit is a struct, so each Add stores a copy, and mHits is cleared
    /// before each FocusArea search.
    /// </summary>
    private UITutorialPageInfo.DepthEntry mHit = default(UITutorialPageInfo.DepthEntry);
    private List<UITutorialPageInfo.DepthEntry> mHits = new List<UITutorialPageInfo.DepthEntry>();

    /// <summary>
    /// Determines whether the specified point is visible by the panel.
    /// </summary>

    private bool isVisible (UITutorialPageInfo.DepthEntry de)
    {
        UIPanel p = NGUITools.FindInParents<UIPanel>(de.go);

        while (p != null)
        {
            if (!p.IsVisible(de.point))
                return false;

            p = p.parentPanel;
        }
        return true;
    }

    /// <summary>
    /// Same panel-chain test as the DepthEntry overload, but taking a separate point and object.
    /// </summary>
    private bool isVisible(Vector3 worldPoint, GameObject go)
    {
        UIPanel p = NGUITools.FindInParents<UIPanel>(go);

        while(p != null)
        {
            if (!p.IsVisible(worldPoint))
                return false;

            p = p.parentPanel;
        }
        return true;
    }

    private Vector2 _touchPos = Vector2.zero;
    /// <summary>
    /// Computed once when the component is created, at 5% of the screen height. A 1080-pixel-tall
    /// screen therefore needs an upward drag of more than 54 pixels.
    /// </summary>
    private float _vertSwipeTerm = Screen.height * 0.05f;
    /// <summary>
    /// Only the first touch is read. Stationary and Canceled phases are ignored, so a cancelled
    /// touch never reaches uiTouch. Input stops entirely while the parent shows the
    /// application-quit message box.
    /// </summary>
    void Update()
    {
        if (_uiParent.IsMsgBoxByApplicationQuit)
        {
            return;
        }

        if (Input.touches.Length > 0)
        {
            Touch t0 = Input.touches[0];
            switch (t0.phase)
            {
                case TouchPhase.Began:
                    {
                        touchBegan(t0.position);
                        break;
                    }
                case TouchPhase.Moved:
                    {
                        touchMove(t0.position);
                        break;
                    }
                case TouchPhase.Ended:
                    {
                        touchEnded(t0.position);
                        break;
                    }
            }
        }
    }

    private void touchBegan(Vector2 touchPos)
    {
        // Reset on every new touch, so a drag only counts when it starts on _goDragStart during
        // that same touch.
        _isDragStart = false;

        if (_goDragStart != null)
        {
            if (ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetUICamera() == null)
            {
                return;
            }
            // The start height is recorded only when one of the hits is _goDragStart itself.
            _swipeStartPosY = 0;


            Ray ray = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetUICamera().cachedCamera.ScreenPointToRay(touchPos);
            int mask = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetUICamera().cachedCamera.cullingMask & ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetUICamera().eventReceiverMask;
            float dist = (ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetUICamera().rangeDistance > 0f) ? ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetUICamera().rangeDistance : ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetUICamera().cachedCamera.farClipPlane - ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetUICamera().cachedCamera.nearClipPlane;
            RaycastHit[] hits = Physics.RaycastAll(ray, dist, mask);

            for (int i = 0; i < hits.Length; i++)
            {
                if (_goDragStart == hits[i].collider.gameObject)
                {
                    _swipeStartPosY = touchPos.y;
                    _isDragStart = true;
                    break;
                }
            }
        }
    }
    private void touchMove(Vector2 touchPos)
    {
    }
    /// <summary>
    /// uiTouch must run before the reset, because OnClick_FocusArea reads _isDragStart.
    /// </summary>
    private void touchEnded(Vector2 touchPos)
    {
        uiTouch(touchPos);
        _isDragStart = false;
    }

    /// <summary>
    /// When ClickOption contains SwipeUp, this caches the first UIActionButton whose GameObject is
    /// named "SwipeUp". If none is found, _goSwipeUp stays as it was.
    /// </summary>
    private void checkSwipeUpGameObejct()
    {
        for(int i=0; i<ClickOption.Length; i++)
        {
            if(ClickOption[i] == ClickOptionType.SwipeUp)
            {
                UIActionButton[] actionButtons = GameObject.FindObjectsOfType<UIActionButton>();
                for (int j = 0; j < actionButtons.Length; j++)
                {
                    if (actionButtons[j].gameObject.name != "SwipeUp")
                        continue;
                    _goSwipeUp = actionButtons[j].gameObject;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// The swipe counts only on a drag-start page with no widget target, while in game with a
    /// living player. Example: a start height of 200, an end height of 300 and a threshold of 54
    /// give 100 &gt; 54, so the swipe button becomes the target.
    /// </summary>
    private void checkForceSwipeUp(Vector2 touchPos)
    {
        if (_goSwipeUp == null)
            return;

		if(_goDragStart == null || GoRealAction != null)
			return;

        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace != MYSPACE.InGame)
            return;
        if(MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer == null || MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.IsDead() == true)
        {
            return;
        }

        float sliceY = touchPos.y - _swipeStartPosY;
		if(sliceY > _vertSwipeTerm)
		{
			GoRealAction = _goSwipeUp;
		}
    }
    
    /// <summary>
    /// Only in game, outside loading, while the pause button is showing. A hit on the pause button
    /// hides this page and passes deleOnActive as the callback to OnButtonStagePause.
    /// </summary>
    private bool checkButtonPause(RaycastHit[] hits)
    {

        if (GameUIMgr.IsLoading)
            return false;

        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace != MYSPACE.InGame)
            return false;

        if(MonoBehaviourSingleton<InGameUIHandler>.Inst.IsShowPause == false)
            return false;


        if (_goButtonPause == null)
            return false;

        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider.gameObject == gameObject)
                continue;

            if (hits[i].collider.gameObject == _goButtonPause)
            {
                deleOnActive(false);
                MonoBehaviourSingleton<InGameUIHandler>.Inst.OnButtonStagePause(deleOnActive);
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Mirrors checkButtonPause, but for the chatting button, and passes deleOnActive to ShowChat.
    /// </summary>
    private bool checkButtonChat(RaycastHit[] hits)
    {

        if (GameUIMgr.IsLoading)
            return false;

        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace != MYSPACE.InGame)
            return false;

        if(MonoBehaviourSingleton<InGameUIHandler>.Inst.IsChatPause == false)
            return false;
        
        if (_goButtonChatting == null)
            return false;

        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider.gameObject == gameObject)
                continue;

            if (hits[i].collider.gameObject == _goButtonChatting)
            {
                deleOnActive(false);
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowChat(deleOnActive);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Camera use and page visibility are always opposites: showing the page turns camera use off,
    /// and hiding it turns camera use on.
    /// </summary>
    private void deleOnActive(bool isOn)
    {
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.OnCameraUse(!isOn);
        gameObject.SetActive(isOn);
    }

}
