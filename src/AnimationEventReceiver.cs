using UnityEngine;

/// <summary>
/// Sits on a character mesh and receives its animation clips' events, handing each on to the
/// handler the character or the running skill has set (the last one set wins).
/// </summary>
public class AnimationEventReceiver : MonoBehaviour
{
	public delegate void DelegateCameraShake(CameraShakeMode mode, float length, float amount, float decreaseFactor);

	public DefaultDelegate OnAnimEvent = null;
	public DelegateFloat OnJumpEvent = null;
	public DelegateCameraShake OnCameraShakeEvent = null;

	// Animation event: the attack moment of the playing clip.
	public void AnimEvent()
	{
		if (OnAnimEvent != null)
		{
			OnAnimEvent();
		}
	}

	// Animation event: a jump with the given speed.
	public void JumpEvent(float speed)
	{
		if (OnJumpEvent != null)
		{
			OnJumpEvent(speed);
		}
	}

	// Animation event: a camera shake.
	public void CameraShakeEvent(CameraShakeMode mode, float length, float amount, float decreaseFactor)
	{
		if (OnCameraShakeEvent != null)
		{
			OnCameraShakeEvent(mode, length, amount, decreaseFactor);
		}
	}
}
