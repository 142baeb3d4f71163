/*
 * Adds shorthand Animator queries: timing of the current state on layer 0, and lookup of clips in
 * the runtime controller by index or by exact name.
 */
using UnityEngine;

public static class BlAnimatorExtension
{
    public static float CurrentPlaybackTime(this Animator thisAnimator)
    {
        // normalizedTime counts loops, so 2.5 means halfway through the third pass of a looping
        // state.
        return thisAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime;
    }

    public static float CurrentAnimationLength(this Animator thisAnimator)
    {
        return thisAnimator.GetCurrentAnimatorStateInfo(0).length;
    }

    public static AnimationClip GetClip(this Animator thisAnimator, int indexClip)
    {
        return thisAnimator.runtimeAnimatorController.animationClips[indexClip];
    }

    public static AnimationClip GetClip(this Animator thisAnimator, string clipName)
    {
        AnimationClip[] clips = thisAnimator.runtimeAnimatorController.animationClips;
        int max = thisAnimator.runtimeAnimatorController.animationClips.Length;
        for (int i = 0; i < max; ++i)
        {
            // Matching is exact and case-sensitive; the first clip with that name wins, and null
            // is returned when none matches.
            if (clips[i].name.Equals(clipName) == true)
            {
                return clips[i];
            }
        }
        return null;
    }
}
