using System;
using System.Collections;
using UnityEngine;

public static class AnimationExtensions
{
    // Plays the clip, in unscaled time when useTimeScale is false so that it runs while time is
    // stopped, then runs onComplete when given.
    public static IEnumerator Play(this Animation animation, string clipName, bool useTimeScale, Action onComplete)
    {
        animation.Play(clipName);
        AnimationClip clip = animation.GetClip(clipName);
        for (float time = 0; clip != null && time < clip.length; time += useTimeScale ? Time.deltaTime : Time.unscaledDeltaTime)
        {
            yield return null;
        }
        if (onComplete != null)
        {
            onComplete();
        }
    }
}
