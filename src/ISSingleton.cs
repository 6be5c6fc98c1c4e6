using UnityEngine;

// The one instance of a manager: found when first asked for and kept across scene loads.
public class ISSingleton<T> : MonoBehaviour where T : ISSingleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance != null)
                {
                    DontDestroyOnLoad(instance.gameObject);
                }
            }
            return instance;
        }
    }
}
