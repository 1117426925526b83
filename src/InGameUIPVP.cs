/*
 * Drives the PVP battle HUD: names and HP bars for both fighters and the auto-skill toggle. Init
 * stores both PCs, binds their OnChangeHP callbacks to the bars and fills each bar; ShowUI later
 * redraws the bars from current life before showing or hiding the panel.
 */
using UnityEngine;

public class InGameUIPVP : MonoBehaviour
{
	public UIHPBar AllyHPBar;
	public UIHPBar EnemyHPBar;
	public UILabel AllyName;
	public UILabel EnemyName;
	public UILabel CountDown;
	[SerializeField] private GameObject _goAutoSkill;
	[SerializeField] private GameObject _goAutoSkillOn;
	public UIInGameCountTime UIPVPBattleTime;
	
	// Skill 버튼들
	public UISpecialSkillButton[] SkillButtons;
	
	private PC	_ally;
	private PC	_enemy;
	
	public void Init(PC ally, PC enemy, string allyName, string enemyName)
	{
		_ally = ally;
		_enemy = enemy;
		
		AllyName.text = allyName;
		EnemyName.text = enemyName;
		
		// Assignment replaces any earlier OnChangeHP handler, so later HP changes drive these
		// bars.
		ally.OnChangeHP = ChangeAllyHPBar;
		enemy.OnChangeHP = ChangeEnemyHPBar;
		
		AllyHPBar.Finished = true;
		EnemyHPBar.Finished = true;

		// Both bars start full, with maximum life used as both current and maximum HP.
		var allyHP = ally.CharProp.GetLife();
		ChangeAllyHPBar(allyHP, allyHP);
		var enemyHP = enemy.CharProp.GetLife();
		ChangeEnemyHPBar(enemyHP, enemyHP);
		
		NGUITools.SetActive(_goAutoSkillOn, false);
	}

	public void ChangeAllyHPBar(float HP, float maxHP)
	{
		AllyHPBar.SetHP(HP, maxHP);
	}
	
	
	public void ChangeEnemyHPBar(float HP, float maxHP)
	{
		EnemyHPBar.SetHP(HP, maxHP);
	}

	//소멸자
	void OnDestroy()
	{
		AllyHPBar = null;
		EnemyHPBar = null;
		AllyName = null;
		EnemyName = null;
		CountDown = null;
		UIPVPBattleTime = null;
		if(SkillButtons != null)
		{
			for (int i = 0; i < SkillButtons.Length; ++i)
				SkillButtons[i] = null;
		}
		SkillButtons = null;
	}

	public void OnAutoSkill(bool isOn)
	{
		ImmortalMonoBehaviourSingleton<StageMgr>.Inst.IsAutoSkillOn = isOn;
		NGUITools.SetActive(_goAutoSkillOn, isOn);
		// The choice is saved through the same key getter that InGameUINormal uses.
		GlobalFunction.SetPlayerPrefsBool(MonoBehaviourSingleton<InGameUIHandler>.Inst.GetPlayerPrefsKeyByAutoSkill(), isOn);
	}
	
	public void OnPressAutoSkill()
	{
		OnAutoSkill(!ImmortalMonoBehaviourSingleton<StageMgr>.Inst.IsAutoSkillOn);
	}

	public void ShowUI(bool show)
	{
		// Bars are redrawn only after Init has set the fighters.
		if (_ally != null)
		{
			AllyHPBar.Finished = true;
			ChangeAllyHPBar(_ally.CurLife, _ally.CharProp.GetLife());
		}
		if (_enemy != null)
		{
			EnemyHPBar.Finished = true;
			ChangeEnemyHPBar(_enemy.CurLife, _enemy.CharProp.GetLife());
		}
		gameObject.SetActive(show);
		MonoBehaviourSingleton<InGameUIHandler>.Inst.ShowPCPosMark();
	}
}
