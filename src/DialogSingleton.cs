using UnityEngine;

// The scene's one dialog of a kind, found even while it is hidden.
public class DialogSingleton<T> : MonoBehaviour where T : DialogSingleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>(true);
            }
            return instance;
        }
    }

    public virtual void Init()
    {
    }

    public void Show()
    {
        gameObject.SetActive(true);
        Init();
    }

    public void Hide()
    {
        HideImmediately();
    }

    public void HideImmediately()
    {
        gameObject.SetActive(false);
    }
}
