/*
 * Promo dialog that freezes game time and mutes all audio while shown. Closing and clicking both
 * restore time scale and volume to 1, and clicking also opens an external link.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PromoDialog : DialogSingleton<PromoDialog>
{
    public override void Init()
    {
        Time.timeScale = 0;
        AudioListener.volume = 0;
    }

    public void OnClose()
    {
        Time.timeScale = 1;
        AudioListener.volume = 1;
        HideImmediately();
    }

    public void OnClick()
    {
        Time.timeScale = 1;
        AudioListener.volume = 1;
        Application.OpenURL("https://promo.example/app");
        HideImmediately();
    }
}
