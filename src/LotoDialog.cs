/*
 * Runs a spin-the-arrow lottery dialog. Show stores the win chance and a callback, and on first
 * open it resets the animation and spins at once. RotateLoto draws the outcome before the spin,
 * picks a stop angle in the matching half-turn and tweens the arrow there. A win opens a random
 * skin, saves, shows the skin's name and sprite and calls the stored callback. A loss plays the
 * lose animation, and a finished rewarded ad can then replay the spin.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class LotoDialog : DialogSingleton<LotoDialog>
{
    [SerializeField] RectTransform arrow;
    [SerializeField] Animation anim;
    [SerializeField] float winPropability;
    [SerializeField] Image preview;
    [SerializeField] Text text;
    Action back;

    void Start()
    {
    }

    public void OnResume()
    {
        Time.timeScale = 1;
        Hide();
    }

    public void Show(float win, bool firstOpen, Action callback)
    {
        winPropability = win;
        back = callback;

        Show();

        if (firstOpen)
        {
            StartCoroutine(anim.Play("Reset", false, null));
            arrow.eulerAngles = Vector3.zero;

            RotateLoto();    
        }       
    }
    public void RotateLoto()
    {
        // The outcome is fixed here, before any motion, so a chance of 0.3 wins about three spins
        // in ten.
        bool win = UnityEngine.Random.value < winPropability;
        int spins = 10;

        // Wins stop between 180 and 360 degrees and losses between 0 and 180. For example, a draw
        // of 0.5 gives 270 for a win or 90 for a loss.
        float angle = win ? UnityEngine.Random.value * 180f + 180 : UnityEngine.Random.value * 180f;
        print("Win - " + win + " Value - " + angle);
        // The ten extra full turns lengthen the spin without changing where it stops.
        angle += spins * 360;
       
        // Subtracting the current angles makes the relative rotation land at -angle from any
        // start. The duration is 5 to 10 seconds, and SetUpdate(true) runs the tween on unscaled
        // time, so it plays even with Time.timeScale at 0.
        DOTween.Sequence()
               .AppendInterval(0.5f)
               .Append(arrow.DORotate(-new Vector3(0, 0, angle) - arrow.eulerAngles, UnityEngine.Random.Range(0.5f, 1f) * spins,  RotateMode.LocalAxisAdd).SetEase(Ease.OutQuart))
               .AppendCallback(()=> { if(win) OnWin(); else OnLose(); })
               .SetUpdate(true);
    }

    public void OnWin()
    {
        StartCoroutine(anim.Play("Win", false, null));

        SkinViewData data = GameManager.OpenRandomSkin();
        GameManager.Save();

        text.text = data.GetName();
        preview.sprite = data.Sprite;

        back();
    }

    public void OnLose()
    {
        StartCoroutine(anim.Play("Lose", false, null));
    }

    public void OnTryAgain()
    {
        if(Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = AdCallbackHandler;
            Advertisement.Show("rewardedVideo", options);            
        }
        else
        {
            print("NOADS");
        }
    }

    void AdCallbackHandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ad Finished. Rewarding player...");
                MyAnalytics.CustomEvent("Advertisement/RewardedCompleted");

                // RotateLoto is passed to the TryAgain animation, and each call makes a fresh win
                // draw.
                StartCoroutine(anim.Play("TryAgain", false, RotateLoto));                
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad Skipped");
                break;
            case ShowResult.Failed:
                Debug.Log("Ad failed");
                break;
        }
    }
}
