using UnityEngine;

/// <summary>
/// As SceneSingleton, but an instance made on first use is kept across scene loads.
/// </summary>
public class InstantiatedSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (T) FindObjectOfType(typeof(T));
                if (_instance == null)
                {
                    GameObject singleton = new GameObject("(InstantiatedSingleton) " + typeof(T).ToString());
                    _instance = singleton.AddComponent<T>();
                    DontDestroyOnLoad(singleton);
                }
            }
            return _instance;
        }
    }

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
