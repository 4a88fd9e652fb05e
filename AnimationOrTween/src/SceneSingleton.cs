using UnityEngine;

/// <summary>
/// Be aware this will not prevent a non singleton constructor
///   such as `T myT = new T();`
/// To prevent that, add `protected T () {}` to your singleton class.
/// 
/// As a note, this is made as MonoBehaviour because we need Coroutines.
/// </summary>
/// 
public class SceneSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    /// <summary>
    /// Scene-scoped: there is no DontDestroyOnLoad, so the instance goes with its scene and is
    /// found or created again on the next access.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (T) FindObjectOfType(typeof(T));

				
				if ( FindObjectsOfType(typeof(T)).Length > 1 )
				{
					Debug.LogError("[Singleton] Something went really wrong " +
						" - there should never be more than 1 singleton!" +
						" Reopenning the scene might fix it.");
					return _instance;
				}
				
                // The fallback is an empty GameObject with T added, so no prefab values apply and
                // serialized fields keep their defaults.
                if (_instance == null)
                {
                    GameObject singleton = new GameObject();
                    _instance = singleton.AddComponent<T>();
                    singleton.name = "(SceneSingleton) "+ typeof(T).ToString();
                }
            }

            return _instance;
        }
    }
	
	
	public static bool IsInstanced()
    {
        return _instance != null;
    }
	
    /// <summary>
    /// A duplicate is not destroyed here; only the first Awake registers itself.
    /// </summary>
    protected virtual void Awake()
    {
        if (_instance == null)
        {
            _instance = gameObject.GetComponent<T>();
        }
    }
    
    virtual protected void OnDestroy () {
        _instance = null;
    }
}
