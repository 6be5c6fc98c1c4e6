/*
 * Pause menu dialog. The sliders show the saved music and sound flags as 0 or 1, and each change
 * writes the flag back and saves, with music also starting or stopping playback. Resume, restart
 * and menu each set Time.timeScale back to 1 before the dialog goes away.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class PauseDialog : DialogSingleton<PauseDialog>
{
    public Slider music;
    public Slider sound;

	void Start ()
    {		
	}

    public override void Init()
    {
        music.value = GameManager.GetMusic() ? 1 : 0;
        sound.value = GameManager.GetSound() ? 1 : 0;
    }

    public void OnMusicChanged(float value)
    {
        // Values above 0.5 count as on, so 0.6 turns music on and 0.4 turns it off.
        if (value > 0.5f)
        {
            GameManager.SetMusic(true);
            Music.Instance.Play();
        }
        else
        {
            GameManager.SetMusic(false);
            Music.Instance.Stop();
        }

        GameManager.Save();
    }

    public void OnSoundChanged(float value)
    {
        if (value > 0.5f)
        {
            GameManager.SetSound(true);
        }
        else
        {
            GameManager.SetSound(false);
        }

        GameManager.Save();
    }

    public void OnResume()
    {
        Messenger.Invoke("OnResumed");
        Time.timeScale = 1;
        Hide();
    }

    public void OnRestart()
    {
        Time.timeScale = 1;
        Hide();

        // Both messages are sent after hiding, with OnResumed first.
        Messenger.Invoke("OnResumed");
        Messenger.Invoke("OnPlayerRespawnedImmediately");

    }

    public void OnMenu()
    {
        LevelHelper.complexity = 0;
        Time.timeScale = 1;
        HideImmediately();

        // From the Generator scene this goes to Menu, and from any other scene it goes to Levels.
        if (SceneManager.GetActiveScene().name != "Generator")
            SceneManager.LoadScene("Levels");
        else
            SceneManager.LoadScene("Menu");
    }
}
