/*
 * Plays one comic panel's clip forward or in reverse on its Animation component and provides
 * coroutines that poll each frame until playback stops.
 */
using System;
using System.Collections;
using UnityEngine;

public class ComicsFrame : MonoBehaviour
{
    public Animation animationComponent;
    [SerializeField]
    private string nameAnimation;
    private const float NORMAL_SPEED = 4f;
    private const float REVERSE_SPEED = -1.5f;

    public void PlayAnimation(bool reverse = false)
    {
        // A frame with no clips does nothing here, so the wait coroutines find nothing playing.
        if (animationComponent.GetClipCount().Equals(0))
        {
            return;
        }
        if (reverse)
        {
            animationComponent[nameAnimation].normalizedTime = 1f;
            animationComponent[nameAnimation].speed = REVERSE_SPEED;
            // PlayMode.StopAll stops any other clip on this component before playback starts.
            animationComponent.Play(PlayMode.StopAll);
        }
        else
        {
            animationComponent[nameAnimation].normalizedTime = 0f;
            animationComponent[nameAnimation].speed = NORMAL_SPEED;
            animationComponent.Play(PlayMode.StopAll);
        }
    }

    public IEnumerator WaitEndPlayAnyAnimation()
    {
        while (animationComponent.isPlaying)
        {
            yield return null;
        }
    }

    /// <summary>
    /// The parameter shadows the serialized field, so this waits on whichever clip name the caller
    /// passes.
    /// </summary>
    public IEnumerator WaitEndPlayAnimation(string nameAnimation)
    {
        while (animationComponent.IsPlaying(nameAnimation))
        {
            yield return null;
        }
    }
}
