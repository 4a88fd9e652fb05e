using UnityEngine;

/// <summary>
/// Be aware this will not prevent a non singleton constructor
///   such as `T myT = new T();`
/// To prevent that, add `protected T () {}` to your singleton class.
/// 
/// As a note, this is made as MonoBehaviour because we need Coroutines.
/// </summary>
/// 

public class PrefabSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// The instance comes from the scene or, if there is none, from the prefab
    /// "Prefabs/Singleton/&lt;type name&gt;". It is kept across scene loads.
    /// </summary>
    private static T _instance;
	
	public PrefabSingleton() {}

    private static object _lock = new object();

    public static T Instance
    {
        get
        {
            // Once the shared instance is destroyed this flag stays set, so Instance returns null for
            // the rest of the session.
            if (applicationIsQuitting) {
                Debug.LogWarning("[Singleton] Instance '"+ typeof(T) +
                    "' already destroyed on application quit." +
                    " Won't create again - returning null.");
                return null;
            }

            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = (T) FindObjectOfType(typeof(T));
                    
					// When duplicates exist, the first one found is returned and none of them is
					// destroyed.
					if ( FindObjectsOfType(typeof(T)).Length > 1 )
					{
						Debug.LogError("[Singleton] Something went really wrong " +
							" - there should never be more than 1 singleton!" +
							" Reopenning the scene might fix it.");
						return _instance;
					}
					
					if (_instance == null)
					{
						// Requires a prefab at this path whose root carries T; otherwise this line
						// fails.
						GameObject singleton = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/Singleton/"+typeof (T).ToString()));
						
						_instance = singleton.GetComponent<T>();
						singleton.name = "(PrefabSingleton) "+ typeof(T).ToString();
						
						DontDestroyOnLoad(singleton);
					}
                }

                return _instance;
            }
        }
    }
	
    public static bool IsIntanced()
    {
        return _instance != null;
    }

    /// <summary>
    /// A later copy destroys its own GameObject, so the first instance survives.
    /// </summary>
    protected virtual void Awake()
    {
        if (_instance == null)
        {
            _instance = gameObject.GetComponent<T>();
            DontDestroyOnLoad(gameObject);	
        }
		else
		{
			Destroy(gameObject);
		}
    }
    
    virtual protected void OnDestroy () {
        // A destroyed duplicate leaves the shared instance in place.
        if (_instance == this) {
            applicationIsQuitting = true;
            _instance = null;
        }
    }

    private static bool applicationIsQuitting = false;
}
