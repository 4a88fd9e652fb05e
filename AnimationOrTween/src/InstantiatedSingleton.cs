using UnityEngine;

/// <summary>
/// As SceneSingleton, but an instance made on first use is kept across scene loads.
/// </summary>
public class InstantiatedSingleton<T> : SceneSingleton<T> where T : MonoBehaviour
{
    public static new T Instance
    {
        get
        {
            bool made = !IsInstanced() && FindObjectOfType(typeof(T)) == null;
            T instance = SceneSingleton<T>.Instance;
            if (made)
            {
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }
}
