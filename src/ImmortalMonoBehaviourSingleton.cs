using UnityEngine;

/// <summary>
/// Singleton component that survives scene loads (DontDestroyOnLoad). Inst returns the registered
/// instance, else one found in the scene, else a new GameObject named after T carrying T. Awake
/// registers the instance and calls InitInAwake; Finished destroys it so that the next Inst makes
/// a fresh one.
/// </summary>
public class ImmortalMonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _inst = null;

	protected bool _initialized = false;

	public bool Initialized
	{
		get { return _initialized; }
	}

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
				DontDestroyOnLoad(_inst.gameObject);
			}
			return _inst;
		}
	}

	protected virtual void Awake()
	{
		if (_inst == null)
		{
			_inst = this as T;
			DontDestroyOnLoad(gameObject);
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

	/// <summary>
	/// Ends this singleton: the instance is forgotten at once and its object destroyed, so the
	/// next Inst creates and initializes a new one.
	/// </summary>
	public virtual void Finished()
	{
		if (_inst == this)
		{
			DestroyInSingleton();
			_inst = null;
		}
		Destroy(gameObject);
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
