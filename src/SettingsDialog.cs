/*
 * Settings dialog whose music, sound and blood sliders show saved flags as 0 or 1. Opening it sets
 * Time.timeScale to 0 and OnBack restores it to 1. Each slider change treats values above 0.5 as
 * on, stores the flag and saves at once, and the music slider also starts or stops playback.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsDialog : DialogSingleton<SettingsDialog>
{
    public Slider music;
    public Slider sound;
    public Slider blood;

    void Start()
    {
    }

    public override void Init()
    {
        music.value = GameManager.GetMusic() ? 1 : 0;
        sound.value = GameManager.GetSound() ? 1 : 0;
        // Blood is read and written directly on GameManager.Data rather than through getter and
        // setter calls like music and sound.
        blood.value = GameManager.Data.Blood ? 1 : 0;

        Time.timeScale = 0;
    }

    public void OnMusicChanged(float value)
    {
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

    public void OnBloodChanged(float value)
    {
        if (value > 0.5f)
        {
            GameManager.Data.Blood = true;
        }
        else
        {
            GameManager.Data.Blood = false;
        }

        GameManager.Save();
    }

    public void OnBack()
    {
        Time.timeScale = 1;
        Hide();
    }
}
