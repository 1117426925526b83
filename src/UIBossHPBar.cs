/*
 * Shows a boss's name, grade frame, monster-type icon and a stacked HP gauge made of several bars.
 * SetBoss hooks ChangeHP to the boss's HP event and splits full HP evenly across grade-based bars.
 * ChangeHP maps the HP fraction to a bar index and a fill for that bar. When HP falls below the
 * current top bar, ChangeHP drains the higher bars and hands the step down to
 * onFinishedShadowBarAnim, which runs when the top bar's shadow animation ends. Both paths share
 * _lastBarIndex and _reservedBarIndex, and ShowUI resynchronises the gauge from the boss's current
 * life.
 */
using UnityEngine;

public class UIBossHPBar : MonoBehaviour
{
    public UILabel Name;
    public Color FuryNameColor;
    public UISprite Frame;
    public UISprite MonsterTypeImg;
    public UIHPBar[] Bar;

    private int _grade;
    private int _reservedBarIndex;
    private int _lastBarIndex;
    private float _guageSize;
    private CommonChar _boss;
    private bool _isMaxHp;
    private float _prevHp;
    private Color _originColor = Color.white;

    private void Start()
    {
        _originColor = Name.color;
    }

    public CommonChar GetBoss()
    {
        return _boss;
    }

    public void SetBoss( CommonChar boss )
    {
        _boss = boss;

        Name.text = Singleton<DataMgr>.Inst.GetStringNameData( boss.CharProp.GetNPCData().StringIndex );
        SetBossNameColorAsNormal();

        switch ( boss.CharProp.Grade ) {
            case CHARACTERGRADE.VETERAN: Frame.spriteName = "boss_bg_1"; break;
            case CHARACTERGRADE.ELITE: Frame.spriteName = "boss_bg_2"; break;
            case CHARACTERGRADE.ACE: Frame.spriteName = "boss_bg_3"; break;
            case CHARACTERGRADE.BOSS: Frame.spriteName = "boss_bg_4"; break;
        }

        boss.OnChangeHP += ChangeHP;

        // The grade's enum value minus 2 gives the highest bar index. For a value of 4, _grade is
        // 2, bars 0 to 2 are active and each bar covers 1/3 of HP. Bar must therefore hold at
        // least _grade + 1 entries.
        _grade = (int)boss.CharProp.Grade - 2;
        _lastBarIndex = _grade;
        _guageSize = 1.0f / ( _lastBarIndex + 1 );

        for ( int i = 0; i < Bar.Length; ++i ) {
            NGUITools.SetActive( Bar[ i ].gameObject, ( i <= _grade ) );
        }

        if ( boss.CharProp.Grade == CHARACTERGRADE.ACE ) {
            ImmortalMonoBehaviourSingleton< AudioMgr >.Inst.BGMPlay( BGM_TYPE.Ingame_boss );
        }

        MonsterTypeImg.enabled = true;

        if ( boss.CharProp.GetNPCData().MonsterType == MONSTERTYPE.GIANT ) {
            MonsterTypeImg.spriteName = "m_g";

        } else if ( boss.CharProp.GetNPCData().MonsterType == MONSTERTYPE.HUMAN ) {
            MonsterTypeImg.spriteName = "m_h";

        } else {
            MonsterTypeImg.enabled = false;
        }
    }

    public void	ChangeHP( float HP, float maxHP )
    {
        float percent = Mathf.Max( 0.0f, Mathf.Min( HP / maxHP, 1.0f ) );

        int barIndex = 0;

        // At full HP the bars are rebuilt only when HP actually rose since the last call. Repeated
        // full-HP events therefore do not restart the bars.
        if ( HP >= maxHP ) {
            _isMaxHp = true;

            barIndex = _grade;

            if ( _prevHp < HP ) {
                _lastBarIndex = _grade;
                _reservedBarIndex = _grade;

                for ( int j = 0; j < Bar.Length; ++j ) {
                    NGUITools.SetActive( Bar[ j ].gameObject, ( j <= _grade ) );
                    Bar[ j ].SetHP( 1.0f, false );
                }
            }

            _prevHp = HP;

            return;
        }

        _isMaxHp = false;
        _prevHp = HP;

        // Example with three bars (_guageSize 1/3) and percent 0.5: barIndex is 1, the remainder
        // is 0.5 - 0.333 = 0.167, and the bar fill is 0.167 / 0.333 = 0.5. A percent of exactly 1
        // never reaches here because of the early return.
        barIndex = ( int )( percent / _guageSize );

        // HP rose into the top bar or above it, so that bar becomes the last one and every bar
        // below it is switched back on.
        if ( barIndex >= _lastBarIndex ) {
            _lastBarIndex = barIndex;
            _reservedBarIndex = barIndex;

            for ( int i = 0; i <= barIndex; ++i ) {
                NGUITools.SetActive( Bar[ i ].gameObject, true );
            }
        }

        percent -= _guageSize * barIndex;

        if ( barIndex == _lastBarIndex ) {
            Bar[ barIndex ].SetHP( percent / _guageSize, false );

        } else {
            // HP dropped below the top bar. The bars between are emptied at once, the top bar
            // drains, and its shadow-animation callback performs the step down afterwards.
            _reservedBarIndex = barIndex;

            Bar[ barIndex ].SetHP( percent / _guageSize, false );

            for ( int j = barIndex + 1; j <= _lastBarIndex - 1; ++j ) {
                Bar[ j ].SetHP( 0.0f, false );
            }

            Bar[ _lastBarIndex ].SetHP( 0.0f, false );

            Bar[ _lastBarIndex ].OnFinishedShadowBarAnim = onFinishedShadowBarAnim;
        }

        return;
    }

    /// <summary>
    /// Runs when the top bar's shadow drain ends and hides that bar. It does nothing if HP returned
    /// to full in the meantime. If the reserved index still equals the last index above 0, it stops
    /// there. Otherwise it steps _lastBarIndex down, clamped at 0, and calls Go on that bar.
    /// </summary>
    private void	onFinishedShadowBarAnim()
    {
        if ( _isMaxHp == true ) {
            return;
        }

        NGUITools.SetActive( Bar[ _lastBarIndex ].gameObject, false );

        if ( _lastBarIndex > 0 && _reservedBarIndex == _lastBarIndex ) {
            return;
        }

        _lastBarIndex--;

        if ( _lastBarIndex < 0 ) {
            _lastBarIndex = 0;
        }

        Bar[ _lastBarIndex ].Go();
    }

    public void SetBossNameColorAsNormal()
    {
        Name.color = _originColor;
    }

    public void SetBossNameColorAsFury()
    {
        Name.color = FuryNameColor;
    }

    public void ShowUI( bool show )
    {
        if ( _boss != null ) {
            // Marks the current top bar as finished and recomputes the bars from current life, so
            // the gauge matches the boss when the panel is shown again.
            Bar[ _lastBarIndex ].Finished = true;
            ChangeHP( _boss.CurLife, _boss.CharProp.GetLife() );
        }

        gameObject.SetActive( show );
    }
}
