/*
 * Drives one in-game action button. Touch, hold, swipe and release events fire the player skill
 * chosen by DefaultActionType and flash a pressed overlay. Special skills arm a cooldown that
 * Update draws as a shrinking fill and a countdown label. While the cooldown start is 0, Update
 * waits for the skill manager to stop firing, then stamps the start. When the cooldown ends, an
 * on-action effect blinks. isActivated gates every input on the player's state.
 */
using UnityEngine;
using System.Collections;

public class UIActionButton : MonoBehaviour
{
	public enum ActionType
	{
		None			= 0,
		
		Attack			= 1,
		SpecialSkill1,
		SpecialSkill2,
		SwipeUp,
		SwipeDown,
		Dash,
		
		Max,
	}
	
	/// <summary>
	/// Receives the skill manager's FiringTime when a special skill arms its cooldown.
	/// </summary>
	public	delegate	void delegateClickEvent(float duration);
	
	public  delegateClickEvent OnClickEvent;
	
	public	ActionType	DefaultActionType;
	
	public	UISprite	Icon;
	
	public	UISprite	SprDownImg;
	
	public	UISprite	SprCoolImg;
	
	public	UISprite 	SprOnAction;
	
	public 	GameObject	EffectOnAction;
	
	public	UILabel		Label_CoolTime;
	
	/// <summary>
	/// True from the moment a cooldown is armed until Update sees it complete or SetCoolTime clears
	/// it.
	/// </summary>
	private	bool		_isFillingCooltimeUI = false;
	/// <summary>
	/// 0 means the cooldown is armed but its clock has not started. Update fills in Time.time once
	/// firing ends.
	/// </summary>
	private float		_coolStartTime = 0f;
	private	float		_coolTimeDuration = 1f;
	private	float		_oldCoolAlpha = 1;
	private	bool		_isActivate = true;

	public	bool		IsRemainCoolTime {
		get {
			return _isFillingCooltimeUI;
		}
	}
	
	void Start()
	{
		if (SprDownImg != null)
			SprDownImg.alpha = 0;
		
		if (SprCoolImg != null)
		{
			_oldCoolAlpha = SprCoolImg.alpha;
			SprCoolImg.alpha = 0;
		}
		if (SprOnAction != null)
			SprOnAction.alpha = 0;
		if (Label_CoolTime != null)
			Label_CoolTime.alpha = 0;
	}
	
	void Update()
	{
		// The start time is absolute, so cooldown time keeps passing while the button is
		// deactivated; only the display pauses.
		if (!MonoBehaviourSingleton<InGameMain>.Inst.IsGameStart || !_isActivate)
			return;
		
		if (_isFillingCooltimeUI)
		{
			if (_coolStartTime == 0f)
			{
				if (MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetSkillMgr().IsFiringTime == false)
				{
					_coolStartTime = Time.time;
					if (Label_CoolTime != null)
						Label_CoolTime.alpha = 1;
				}
				return;
			}
			
			float elapsedTime = Time.time - _coolStartTime;
			
			// Despite its name this is the elapsed fraction. For example, 4 s into a 10 s cooldown
			// gives 0.4, so the fill shows 0.6 and the label reads 6.
			float remainRate = elapsedTime / _coolTimeDuration;
			if (remainRate >= 1.0f)
			{
				_coolStartTime = 0f;
				SprCoolImg.fillAmount = 0f;
				SprCoolImg.alpha = 0f;
				Label_CoolTime.alpha = 0;
				_isFillingCooltimeUI = false;
				
				// Blinks the on-action sprite twice in 0.05 s steps.
				buttonOnAction(0.05f);
			}
			else
			{
				// Below one second left, the label switches to one decimal, for example 0.4.
				if (_coolTimeDuration - elapsedTime >= 1.0f)
					Label_CoolTime.text = string.Format(@"{0}", (int)(_coolTimeDuration - elapsedTime));
				else
					Label_CoolTime.text = string.Format(@"{0:0.0}", (_coolTimeDuration - elapsedTime));
				SprCoolImg.fillAmount = 1.0f - remainRate;
			}
		}
	}
	
	public void SetIcon(string spriteName)
	{
		Icon.spriteName = spriteName;
	}
	
	public void SetCoolTime(float coolTime, float coolStartTime)
	{
		// Here a zero start time clears the display, unlike in Update, where 0 means waiting to
		// start.
		if (coolTime == 0f || coolStartTime == 0f)
		{
			_coolStartTime = 0f;
			SprCoolImg.fillAmount = 0f;
			SprCoolImg.alpha = 0f;
			Label_CoolTime.alpha = 0;
			_isFillingCooltimeUI = false;
			return;
		}
		
		_isFillingCooltimeUI = true;
		if (SprCoolImg != null)
			SprCoolImg.alpha = _oldCoolAlpha;
		if (Label_CoolTime != null)
			Label_CoolTime.alpha = 1;
		_coolTimeDuration = coolTime;
		_coolStartTime = coolStartTime;
	}
	
	void OnTouch(int tapCount)
	{
		if (!isActivated())
			return;
		
		switch (DefaultActionType)
		{
		case ActionType.Attack:
		{		
			// Rush takes priority, and the combo fires only when no rush skill was used.
			if (!MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.UseRushSkill())
			{
				MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.UseComboSkill();
			}
			buttonDown();
			break;
		}
		case ActionType.SpecialSkill1:
			{
				UseSpecialSkillByIndex(0);
				break;
			}
		case ActionType.SpecialSkill2:
			{
				UseSpecialSkillByIndex(1);
				break;
			}
		case ActionType.SwipeUp:
			{
				MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.UseSwipeUpSkill();
				buttonDown();
				break;
			}
		case ActionType.SwipeDown:
			{
				MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.UseSwipeDownSkill();
				buttonDown();
				break;
			}
		case ActionType.Dash:
			{
				if (MonoBehaviourSingleton<InGameMain>.Inst.IsInputStick())
					MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.UseDashSkill();
				else
					MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.UseBackDashSkill();
					
				buttonDown();
				break;
			}
		}
	}
	
	void OnRelease()
	{
		if (!isActivated())
			return;
		
		buttonDown();
	}
	
	void OnHold() 
	{
		if (!isActivated())
			return;

		if (DefaultActionType == ActionType.Attack)
			MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.UseComboSkillBegin();
		
		buttonDown();
	}
	
	void OnHoldRelease()
	{
		if (!isActivated())
			return;
		
		if (DefaultActionType == ActionType.Attack)
			MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.UseComboSkillEnd();
		
		buttonDown();
	}
	
	void	OnSwipeUp()
	{
		if (!isActivated())
			return;
		
		if (DefaultActionType == ActionType.Attack)
			MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.UseSwipeUpSkill();
		
		buttonDown();
	}
	
	void	OnSwipeDown()
	{
		if (!isActivated())
			return;
		
		if (DefaultActionType == ActionType.Attack)
			MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.UseSwipeDownSkill();
		
		buttonDown();
	}

	public bool isActivated()
	{
		// Input is refused while deactivated, with no player, or while the player is dead, in
		// SPAWN status or in a CC status.
		if (_isActivate == false || MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer == null ||
			MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.IsDead() ||
			GlobalFunction.IsStatus(MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.CurStatus, STATUS.SPAWN) ||
			GlobalFunction.IsInCCStatus(MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.CurStatus))
				return false;
		
		// A damaged status blocks attack and swipes. Dash and the special skills instead remove
		// DAMAGED from the player's status and proceed, so this check has a side effect.
		if (GlobalFunction.IsStatus(MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.CurStatus, STATUS.DAMAGED))
		{
			if (DefaultActionType == ActionType.Dash || DefaultActionType == ActionType.SpecialSkill1 || DefaultActionType == ActionType.SpecialSkill2)
			{
				GlobalFunction.RemoveStatus(ref MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.CurStatus, STATUS.DAMAGED);
			}
			else
			{
				return false;
			}
		}

		return true;
	}
	
	public void	UseSpecialSkillByIndex(int selectIndex) {
		
		// Ignored while a cooldown is still showing.
		if (_isFillingCooltimeUI)
			return;
		
		// The player's call returns the cooldown length. A value of 0 or less means nothing else
		// happens, though the stored duration is still overwritten.
		_coolTimeDuration = MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.UseSpecialSkillByIndex(selectIndex);
		if (_coolTimeDuration > 0f) {
			if (OnClickEvent != null)
				OnClickEvent(MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetSkillMgr().FiringTime);
			_isFillingCooltimeUI = true;
			if (SprCoolImg != null)
				SprCoolImg.alpha = _oldCoolAlpha;
			buttonDown();
		}
	}
	
	void buttonDown(float duration = 0.5f)
	{
		// Skips while the overlay is fully shown, so presses inside the 0.5 s window start no new
		// coroutine.
		if (SprDownImg == null || SprDownImg.alpha == 1)
			return;

		if (duration > 0)
		{
			StartCoroutine(showDownImg(duration, SprDownImg));
		}
		else
		{
			SprDownImg.alpha = 1.0f;
		}
	}

	void buttonUp()
	{
		if (SprDownImg == null)
			return;

		SprDownImg.alpha = 0.0f;
	}

	IEnumerator showDownImg(float duration, UISprite spr)
	{
		if (SprDownImg == null)
			yield break;
		
		spr.alpha = 1.0f;
		
		yield return new WaitForSeconds(duration);
		
		spr.alpha = 0.0f;
	}
	
	IEnumerator showDownImgRepeat(float duration, UISprite spr)
	{
		if (SprDownImg == null)
			yield break;
		
		spr.alpha = 0.7f;
		
		yield return new WaitForSeconds(duration);
		
		spr.alpha = 0.0f;
		
		yield return new WaitForSeconds(duration);
		
		spr.alpha = 0.7f;
		
		yield return new WaitForSeconds(duration);
		
		spr.alpha = 0.0f;
	}
	
	void buttonOnAction(float duration = 0.5f)
	{
		// The effect object is activated even without an on-action sprite, and nothing in this
		// class deactivates it.
		NGUITools.SetActive(EffectOnAction, true);
		
		if (SprOnAction == null)
			return;
		
		if (duration > 0)
		{
			StartCoroutine(showDownImgRepeat(duration, SprOnAction));
		}
		else
		{
			SprOnAction.alpha = 1.0f;
		}
	}

	void	ButtonOnAction()
	{
		SprOnAction.enabled = true;
	}

	public void	SetButtonActivate(bool activate)
	{
		_isActivate = activate;
		// Re-arms with the stored duration and start. A cooldown whose start is still 0 is
		// therefore cleared, not resumed.
		if (_isActivate)
		{
			//보던 쿨다운을 계속 그려준다.
			SetCoolTime(_coolTimeDuration, _coolStartTime);
		}
		else
		{
			//비활성화 할때는 초기 상태로 바꾼다.
			if (SprCoolImg != null)
			{
				// A deactivated button shows a full cool overlay at its authored alpha.
				SprCoolImg.alpha = _oldCoolAlpha;
				SprCoolImg.fillAmount = 1;
			}
			if (Label_CoolTime != null)
				Label_CoolTime.alpha = 0;
		}
	}
}
