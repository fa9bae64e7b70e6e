using UnityEngine;

/// <summary>
/// A scene object of which there is one: Instance is set in Awake, which then calls Init.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T> {
	public static T Instance { get; private set; }

	protected virtual void Awake() {
		Instance = (T)this;
		Init();
	}

	protected abstract void Init();
}

/// <summary>
/// A scene object that may be absent: Exists tells whether one is awake.
/// </summary>
public class SingletonUnity<T> : MonoBehaviour where T : SingletonUnity<T> {
	public static T Instance { get; private set; }

	public static bool Exists {
		get { return Instance != null; }
	}

	protected virtual void Awake() {
		Instance = (T)this;
	}

	protected virtual void OnDestroy() {
		if (Instance == this) {
			Instance = null;
		}
	}
}

/// <summary>
/// A plain object of which there is one, made on first use.
/// </summary>
public class Singleton<T> where T : class, new() {
	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = new T();
			}
			return instance;
		}
	}
}
