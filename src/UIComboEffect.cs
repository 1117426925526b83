/*
 * Shows a combo counter, and shows a grade animation once combos stop for _comboTime seconds. Init
 * stores a callback, loads the grade ranges from formula data and rewinds the grade animation.
 * Each SetComboCount call updates the label, pops the counter in once per streak, classifies the
 * count into a grade and reschedules invokeEndComboEffect. When that method fires, it reports the
 * grade through the callback, hides the counter and plays the grade animation on a coroutine,
 * which ForceStop can cancel and rewind.
 */
using System;
using System.Collections;
using UnityEngine;

public class UIComboEffect : MonoBehaviour
{
    [SerializeField]
    private float _comboTime = 2.0f;

    [SerializeField]
    private UILabel _lblcomboCount = null;

    [SerializeField]
    private UITweener _tweenComboCount = null;

    [SerializeField]
    private UIScaleAnim _scaleAnimComboCount = null;

    [SerializeField]
    private UISprite _sprComboGrade = null;

    [SerializeField]
    private Animation _comboGradeAnim = null;

    /// <summary>
    /// These ranges are only fallbacks; Init replaces all of them with formula data.
    /// </summary>
    private int _MinComboGood = 2;
    private int _MaxComboGood = 5; // 2 이상 5 이하
    private int _MinComboGreat = 6;
    private int _MaxComboGreat = 50; // 6 이상 50 이하
    private int _MaxComboAmazing = 51;
    private int _MinComboAmazing = 100;
    private int _MinComboPerfect = 101;
    private int _MaxComboPerfect = 9999999; // 101 이상

    private DelegateStageCombo _delegateStageCombo = null;

    private bool _isShowComboCount = false;

    private STAGECOMBO _stageCombo;

    private Coroutine _processComboGrade = null;

    private void OnDestroy()
    {
        _comboTime = 2.0f;

        _lblcomboCount = null;
        _tweenComboCount = null;
        _sprComboGrade = null;
        _comboGradeAnim = null;
        _delegateStageCombo = null;
    }

    public void Init( DelegateStageCombo delegateStageCombo )
    {
        _delegateStageCombo = delegateStageCombo;

        NGUITools.SetActive( _lblcomboCount.gameObject, true );
        _tweenComboCount.gameObject.SetActive( false );

        _MinComboGood = ( int )Singleton<DataMgr>.Inst.GetFormulaMinLv( FORMULA.COMBO_GOOD );
        _MaxComboGood = ( int )Singleton<DataMgr>.Inst.GetFormulaMaxLv( FORMULA.COMBO_GOOD );
        _MinComboGreat = ( int )Singleton<DataMgr>.Inst.GetFormulaMinLv( FORMULA.COMBO_GREAT );
        _MaxComboGreat = ( int )Singleton<DataMgr>.Inst.GetFormulaMaxLv( FORMULA.COMBO_GREAT );
        _MinComboAmazing = ( int )Singleton<DataMgr>.Inst.GetFormulaMinLv( FORMULA.COMBO_AMAZING );
        _MaxComboAmazing = ( int )Singleton<DataMgr>.Inst.GetFormulaMaxLv( FORMULA.COMBO_AMAZING );
        _MinComboPerfect = ( int )Singleton<DataMgr>.Inst.GetFormulaMinLv( FORMULA.COMBO_PERFECT );
        _MaxComboPerfect = ( int )Singleton<DataMgr>.Inst.GetFormulaMaxLv( FORMULA.COMBO_PERFECT );

        ForceStop( "ingame_combo_grade" );
    }

    public STAGECOMBO SetComboCount( int combo )
    {
        // 정보창 콤보 숫자 갱신
        _lblcomboCount.text = combo.ToString();

        // _isShowComboCount lets the intro tween play only on the first hit of a streak.
        // invokeEndComboEffect clears it again.
        if ( _tweenComboCount != null && _isShowComboCount == false ) {
            if ( _tweenComboCount.gameObject.activeInHierarchy == false ) {
                _tweenComboCount.gameObject.SetActive( true );
            }
            _tweenComboCount.ResetToForwardBeginning();
            _tweenComboCount.PlayForward();
            _isShowComboCount = true;
        }

        _scaleAnimComboCount.Play();

        _stageCombo = STAGECOMBO.NONE;

        // Ranges are tested in order and the first match wins. With the fallback values a combo of
        // 7 is GREAT, while a combo of 1 matches no range and stays NONE.
        if ( _MinComboGood <= combo && combo <= _MaxComboGood ) {
            _stageCombo = STAGECOMBO.GOOD;
        } else if ( _MinComboGreat <= combo && combo <= _MaxComboGreat ) {
            _stageCombo = STAGECOMBO.GREAT;
        } else if ( _MinComboAmazing <= combo && combo <= _MaxComboAmazing ) {
            _stageCombo = STAGECOMBO.AMAZING;
        } else if ( _MinComboPerfect <= combo && combo <= _MaxComboPerfect ) {
            _stageCombo = STAGECOMBO.PERFECT;
        }

        // Cancelling and rescheduling means the grade appears only after _comboTime seconds with
        // no new hit. With the default 2 s, hits at 0 s and 1.5 s end the streak at 3.5 s.
        if ( IsInvoking( "invokeEndComboEffect" ) ) {
            CancelInvoke( "invokeEndComboEffect" );
        }
        Invoke( "invokeEndComboEffect", _comboTime );

        return _stageCombo;
    }

    private void invokeEndComboEffect()
    {
        if ( _delegateStageCombo != null ) {
            _delegateStageCombo( _stageCombo );
        }

        _tweenComboCount.PlayReverse();
        _isShowComboCount = false;

        ShowComboGrade( "ingame_combo_grade" );
    }

    public void ShowComboGrade( string animName )
    {
        // Unity cannot start a coroutine on an inactive GameObject, so the grade is skipped while
        // this object is hidden.
        if ( gameObject.activeSelf == false || gameObject.activeInHierarchy == false ) {
            return;
        }

        if ( animName.Contains( animName ) == false || _stageCombo == STAGECOMBO.NONE ) {
            return;
        }

        // Stops any grade animation still playing, so a new grade always starts from the first
        // frame.
        ForceStop( animName );

        _sprComboGrade.spriteName = GlobalFunction.SpriteNameByStageCombo( _stageCombo );

        _processComboGrade = StartCoroutine( processPlay( animName ) );
    }

    private IEnumerator processPlay( string animName )
    {
        _comboGradeAnim.Play( animName );

        // The handle is kept in _processComboGrade so ForceStop can cancel this wait. After one
        // clip length, the coroutine rewinds the animation to its first frame.
        yield return new WaitForSeconds( _comboGradeAnim[ animName ].length );

        ForceStop( animName );
    }

    public void ForceStop( string animName )
    {
        if ( _processComboGrade != null ) {
            StopCoroutine( _processComboGrade );
        }

        // The indexer returns null for an unknown clip name, and in that case only the coroutine
        // is stopped. Otherwise the state is enabled at full weight and time 0, sampled once and
        // disabled, which poses the object at the clip's first frame without playing it.
        AnimationState state = _comboGradeAnim[ animName ];

        if ( state != null ) {
            _comboGradeAnim.Stop();
            state.enabled = true;
            state.weight = 1;
            state.normalizedTime = 0;
            _comboGradeAnim.Sample();
            state.enabled = false;
        }
    }
}
