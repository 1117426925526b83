/*
 * Runs one in-game special-skill button: its cooldown icon, its energy gauge, a short skill-info
 * popup, a lock overlay and a countdown label. RefreshUI resolves which skill sits at a slot,
 * falling back to a PVP replacement when needed, and either shows the lock or fills in the button.
 * A click is ignored while cooldown remains. Otherwise it plays the info popup and resets the
 * gauge once the given duration has passed. SetSkillFiringTime starts a countdown coroutine that
 * stays quiet while the info popup is visible.
 */
using UnityEngine;
using System.Collections;

public class UISpecialSkillButton : MonoBehaviour {

	public UIActionButton ActionButton;
	public UISprite StackGuage;
	public UIBlinkSprite StackGuageGrow;

	public GameObject SkillInfoObj;
	public float ShowSkillInfoTime = 2f;
	
	public float ShowSkillFiringTime = 5f;

	public GameObject FuryEffect;
	public GameObject CoolTimeEndEffect;

	public UILabel SkillEnergyLabel;
	public UILabel SkillNameLabel;
	
	public UILabel SKillCountDownLabel;

	[SerializeField]
	private GameObject	_goLock;
	[SerializeField]
	private UILabel		_lblLockLevel;

	private float _startFillAmount;
	
	private int _currEnergyLevel;

	/// <summary>
	/// Filled from the SkillInfoObj components in Start, and replayed from the start each time the
	/// popup shows.
	/// </summary>
	private UITweener[] SkillInfoTweeners;

	private bool _isLock;

	private Coroutine _skillInfoCoroutine;

	// Use this for initialization
	void Start() {
		if(SkillInfoObj != null) {
			SkillInfoTweeners = SkillInfoObj.GetComponents<UITweener>();
		}
		
		StackGuage.fillAmount = _startFillAmount;
		NGUITools.SetActive(StackGuageGrow.gameObject, false);
		NGUITools.SetActive(SkillInfoObj.gameObject,false);
		NGUITools.SetActive(FuryEffect.gameObject, false);
		NGUITools.SetActive(CoolTimeEndEffect.gameObject,false);
		NGUITools.SetActive(SKillCountDownLabel.gameObject,false);
		
		ActionButton.OnClickEvent = onClickActionButton;

		// Adds half a second to the countdown window once, when the component starts.
		ShowSkillFiringTime += 0.5f;

		if(_goLock != null)
		{
			// Hides the lock overlay at start once the user is level 5 or above. RefreshUI can
			// show it again.
			if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo != null && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel() >= 5)
			{
				_goLock.SetActive(false);
			}
		}
	}

	public void RefreshUI(int skillIndex)
	{
		if (_goLock != null) {
			int iLockLevel = (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.OPEN_ACTIVESKILLSLOT2ND);
		
			// Only slot index 1 can be locked by level. While locked, the action button is hidden
			// and _isLock blocks gauge updates.
			if (skillIndex == 1 && MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.CharProp.Level < iLockLevel)
			{
				if (_lblLockLevel != null)
				{
					_lblLockLevel.text = "Lv." + iLockLevel;
				}
				
				if (ActionButton != null)
				{
					ActionButton.gameObject.SetActive(false);
				}
				
				if (_goLock != null)
				{
					_goLock.SetActive(true);
				}

				_isLock = true;
				return;
			}
			else
				_goLock.SetActive(false);
		}
		_isLock = false;

		if (ActionButton != null) {
			ActionButton.gameObject.SetActive(true);
		}
		
		int id = MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetSkillMgr().GetSpecialSkillID(skillIndex);
		
		SkillComp skill = MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetSkillMgr().GetActiveSkillByID(id);

		// In PVP stages, a missing skill is replaced by the skill named in the data's
		// AlternativeSkillInPVP field.
		if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP() && skill == null)
		{
			ActiveSkillData activeSkillData = Singleton<DataMgr>.Inst.GetActiveSkillData (id);
			if(activeSkillData != null)
			{
				skill = MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetSkillMgr().GetActiveSkillByID (activeSkillData.AlternativeSkillInPVP);
			}
		}

		if (skill != null) {
			ActionButton.SetCoolTime(skill.CoolTime, skill.CoolStartTime);
			ActionButton.SetIcon(skill.SpriteName);

			setSkillEnergy(MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetSkillMgr().GetSkillEnergyMgr().Get(skill.SkillID));
			NGUITools.SetActive(SkillEnergyLabel.gameObject, true);
			NGUITools.SetActive(SkillNameLabel.gameObject, true);

			// The grade is refreshed only while the popup is hidden, so the grade label shown
			// during the popup keeps the value it started with.
			if (!SkillInfoObj.activeSelf) {
				_currEnergyLevel = MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetSkillMgr().GetSkillEnergyMgr().GetGrade(skill.SkillID);
				SkillNameLabel.text = skill.SkillName;
			}
		} else {
			// 스킬이 없으면...
			ActionButton.OnClickEvent = null;
			gameObject.SetActive(false);
		}
	}
	public void RefreshIcon(int skillIndex)
	{
		SkillMgr skillMgr = MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetSkillMgr();
		
		SkillComp skill = skillMgr.GetSpecialSkillByIndex(skillIndex);
		
		ActionButton.SetIcon(skill.SpriteName);
	}

	public void RefreshSkillEnergy(int skillIndex) {
		
		SkillMgr skillMgr = MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetSkillMgr();
		
		SkillComp skill = skillMgr.GetSpecialSkillByIndex(skillIndex);

		if(skill != null) {
			setSkillEnergy(MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetSkillMgr().GetSkillEnergyMgr().Get(skill.SkillID));

			_currEnergyLevel = MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetSkillMgr().GetSkillEnergyMgr().GetGrade(skill.SkillID);
		} else {
			// With no skill at the index, the gauge and the stored grade both drop to zero.
			setSkillEnergy(0);
			_currEnergyLevel = 0;
		}
	}

	private void setSkillEnergyLabel(int grade) {
		switch(grade) {
		// Grade 0 and any value outside 1 to 3 share the default text.
		case 0:
		default:
			SkillEnergyLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(103007);
			break;
		case 1:
			SkillEnergyLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(103008);
			break;
		case 2:
			SkillEnergyLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(103009);
			break;
		case 3:
			SkillEnergyLabel.text = Singleton<DataMgr>.Inst.GetStringNameData(103010);
			break;
		}
	}

	private void setSkillEnergy(int value) {

		if(_isLock){
			return;
		}

		// The fill maps energy onto the span from _startFillAmount to 1. For example, a start of
		// 0.2 with 50 of 100 energy gives 0.2 + 0.8 × 0.5 = 0.6. The glow starts only when the
		// fill is exactly 1.
		StackGuage.fillAmount = _startFillAmount + (1-_startFillAmount)*((float)value / (float)MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetSkillMgr().GetSkillEnergyMgr().MaxSkillEnergy);
		
		if(StackGuage.fillAmount == 1f) {
			NGUITools.SetActive(StackGuageGrow.gameObject, true);
			StackGuageGrow.Blink(0f);
		}
	}
	
	public void OnEndCoolTime() {
		
		NGUITools.SetActive(CoolTimeEndEffect.gameObject, true);		
	}
	
	private void onClickActionButton(float duration) {
		
		if(ActionButton.IsRemainCoolTime) return;
		
		// The previous popup coroutine is stopped first, so rapid clicks restart the popup instead
		// of stacking up hide timers.
		if(_skillInfoCoroutine != null) StopCoroutine(_skillInfoCoroutine);
		_skillInfoCoroutine = StartCoroutine(processSkillInfo());
		
		NGUITools.SetActive(CoolTimeEndEffect.gameObject, false);
		
		StartCoroutine(processClickActionButton(duration));
	}

	IEnumerator processClickActionButton(float duration) {
		
		yield return new WaitForSeconds(duration);
		
		// Once the skill's duration has passed, the gauge returns to its start fill and the
		// full-gauge glow turns off.
		StackGuage.fillAmount = _startFillAmount;
		NGUITools.SetActive(StackGuageGrow.gameObject, false);
	}

	IEnumerator processSkillInfo() {

		setSkillEnergyLabel(_currEnergyLevel);

		if(SkillInfoTweeners != null) {
			for(int i = 0; i < SkillInfoTweeners.Length; i++) {
				SkillInfoTweeners[i].ResetToBeginning();
				SkillInfoTweeners[i].PlayForward();
			}
		}
		NGUITools.SetActive(SkillInfoObj.gameObject, true);
		yield return new WaitForSeconds(ShowSkillInfoTime);
		NGUITools.SetActive(SkillInfoObj.gameObject, false);
	}
	
	public void Activate(bool active) {
		ActionButton.SetButtonActivate(active);
	}
	
	public void SetFury(bool on) {
		FuryEffect.gameObject.SetActive(on);
	}

	Coroutine processShowSkillFiringTimeCoroutine;
	public void SetSkillFiringTime(int skillIndex, bool show, float firingTime) {
		if(show == false) {
			if(processShowSkillFiringTimeCoroutine != null) StopCoroutine(processShowSkillFiringTimeCoroutine);
			NGUITools.SetActive(SKillCountDownLabel.gameObject, false);
		} else {
			// Integer division by 10000 gives the string-table id for the countdown text. For
			// example, 1230045 gives 123. That text is used as a format string with the seconds
			// filled in, and if it is null no countdown starts.
			int skillGroup = skillIndex/10000;
			string contentString = Singleton<DataMgr>.Inst.GetStringNameData(skillGroup);
			if(contentString == null) return;
			
			processShowSkillFiringTimeCoroutine = StartCoroutine(processSkillFiringTime(contentString,firingTime));
		}
	}
	
	IEnumerator processSkillFiringTime(string content, float firingTime) {
		// Waits until ShowSkillFiringTime seconds remain. Example: a firingTime of 10 with the
		// window at 5.5 waits 4.5 s, then shows 5, 4, 3, 2, 1 one second apart and hides once the
		// value falls below 1.
		yield return new WaitForSeconds(Mathf.Max(0f, firingTime - ShowSkillFiringTime));
		
		float countDowntime = ShowSkillFiringTime;
		// Time keeps draining while the info popup is visible. If the popup outlasts the whole
		// window, no countdown is shown.
		while(SkillInfoObj.activeSelf) {
			countDowntime -= Time.deltaTime;
			yield return null;
		}
		
		if(countDowntime <= 0) yield break;
		
		NGUITools.SetActive(SKillCountDownLabel.gameObject, true);
		while((int)countDowntime > 0) {
			SKillCountDownLabel.text = string.Format(content, (int)countDowntime);
			yield return new WaitForSeconds(1f);
			countDowntime -= 1;
		}
		
		NGUITools.SetActive(SKillCountDownLabel.gameObject, false);
	}
}
