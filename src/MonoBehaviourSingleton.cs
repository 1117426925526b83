using UnityEngine;

/// <summary>
/// Scene-level singleton component. Inst returns the registered instance, else one found in the
/// scene, else a new GameObject named after T carrying T. Awake registers the instance and calls
/// InitInAwake; OnDestroy calls DestroyInSingleton and forgets the instance.
/// </summary>
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _inst = null;

	// Duplicate-init guards used by the subclasses.
	protected bool isInited = false;
	protected bool IsInitInAwake = false;
	protected bool isInitInAwake = false;
	protected bool bInstanciated = false;

	public static T Inst
	{
		get
		{
			if (_inst == null)
			{
				_inst = FindObjectOfType<T>();
				if (_inst == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					_inst = go.AddComponent<T>();
				}
			}
			return _inst;
		}
	}

	protected virtual void Awake()
	{
		if (_inst == null)
		{
			_inst = this as T;
		}
		else if (_inst != this)
		{
			// A second copy (for example from a scene loaded again) is removed.
			Destroy(gameObject);
			return;
		}

		InitInAwake();
	}

	public virtual void InitInAwake()
	{
	}

	protected virtual void DestroyInSingleton()
	{
	}

	protected virtual void OnDestroy()
	{
		if (_inst != this)
		{
			return;
		}

		DestroyInSingleton();
		_inst = null;
	}
}
