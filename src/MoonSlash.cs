/*
 * Lifts the owner into the air during a first animation, strikes the target on its animation
 * event, then lands and plays a second animation before knocking the target down. Fire copies
 * Arg[0..2] into attack range, jump height and rise speed before process starts. process runs
 * updateJump as a separate coroutine and stops it when the first animation ends. The camera's
 * FollowLimitHeight is set to 0 for the whole move and restored after landing. Invincibility
 * covers only the first animation, and action blocking lifts after the second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoonSlash : BaseSkillObject
{
    float _attackRange;
    float _jumpHeight;
    float _cameraSpeed;
    Coroutine _jumpCoroutine;
	protected override void Fire()
    {
		_attackRange = _fxData.Arg[0];
		_jumpHeight = _fxData.Arg[1];
		_cameraSpeed = _fxData.Arg[2];

        StartCoroutine(process());
    }

    IEnumerator process()
    {
		OnStartEvent();

		// Saved so the camera limit can be restored after landing.
		float originCameraLollowHeight = MonoBehaviourSingleton<CameraController>.Inst.FollowLimitHeight;
		MonoBehaviourSingleton<CameraController>.Inst.FollowLimitHeight = 0f;

		_jumpCoroutine = StartCoroutine(updateJump());

        AnimationEventReceiver animEventReceiver = _ownerChar.GetAnimationEventReceiver();
        if (animEventReceiver)
            animEventReceiver.OnAnimEvent = onEventAttack;

        float duration = _ownerChar.GetActionMgr().GetAnimLength(_fxData.MeshAnimStuff.FirstAnimName);
        _ownerChar.GetActionMgr().PlayAnim(_fxData.MeshAnimStuff.FirstAnimName);

		MonoBehaviourSingleton<InGameMain>.Inst.PlayFXStuff(_fxData.FirstFX, _startPos, _ownerChar, duration);
        
        // Invincibility lasts exactly as long as the first animation.
        _ownerChar.SetStatusSpecial( STATUS.INVINCIBLE, duration);
        _ownerChar.IsBattleActionBlock = true;
        yield return new WaitForSeconds(duration);

        // Stops the rise if it is still running, then drops the owner to y = 0 with x and z kept.
        if (_jumpCoroutine != null)
            StopCoroutine(_jumpCoroutine);
        _ownerChar.CharTransform.position = new Vector3( _ownerChar.CharTransform.position.x, 0f, _ownerChar.CharTransform.position.z );

		duration = _ownerChar.GetActionMgr().GetAnimLength(_fxData.MeshAnimStuff.SecondAnimName);
        _ownerChar.GetActionMgr().PlayAnim(_fxData.MeshAnimStuff.SecondAnimName);
        yield return new WaitForSeconds(duration);

		MonoBehaviourSingleton<CameraController>.Inst.FollowLimitHeight = originCameraLollowHeight;

        _ownerChar.IsBattleActionBlock = false;

        if (_targetChar != null)
        {
            // Targets with SUPERARMOR are not knocked down. Down is called with 3.0f and true.
            if (!GlobalFunction.IsStatus(_targetChar.CurStatus, STATUS.SUPERARMOR))
                _targetChar.Down(_ownerChar, 3.0f, true);
        }

        OnEndEvent();
        OnRecycle();
    }

    void onEventAttack()
    {
        // Ignores the event while this skill object is inactive.
        if (!gameObject.activeInHierarchy)
            return;

        if (_targetChar == null)
            return;

        // A dead target is replaced by the first result of a range search around _startPos. That
        // replacement also becomes the target knocked down at the end of process.
        if (_targetChar.IsDead())
        {
            List<TargetInfo> fintTarget = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.FindTargetInRange(_targetLayer, _startPos, _attackRange);
            if (fintTarget == null || fintTarget.Count == 0)
                return;
            _targetChar = fintTarget[0].Obj;
        }

        _ownerChar.GetActionMgr().PlayFXStuff(_fxData.SecondFX);
        _targetChar.GetActionMgr().PlayFXStuff(_fxData.EventTargetFx);
        _targetChar.SendMessage("OnApplyDamage", _dmgInfo, SendMessageOptions.DontRequireReceiver);
        ApplyTargetStatus( TARGETTYPE.ENEMY, _targetChar );
        CreateNextSkillObject(_targetChar, _targetChar.CharTransform.position);
        OnHitEvent( _targetChar );
    }

	IEnumerator updateJump()
	{
		Vector3 curPos = _ownerChar.CharTransform.position;
		// Rises by _cameraSpeed per second, capped at _jumpHeight. For example, a height of 3 at
		// speed 6 reaches the top in 0.5 seconds. x and z stay at their starting values while it
		// rises.
		while ( _ownerChar.CharTransform.position.y < _jumpHeight )
		{
			curPos.y += _cameraSpeed * Time.deltaTime;
			curPos.y = Mathf.Min(_jumpHeight, curPos.y);

			_ownerChar.CharTransform.position = curPos;
			yield return null;
		}
	}
	
}
