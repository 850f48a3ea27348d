/*
 * Plays one comic page. PageWorker reveals frames one at a time from CurrentIndex, waits for each
 * frame's animation to end, and then waits for either a touch or key press or a short fixed delay.
 * ReversePage plays every frame backwards at once, waits until none is animating, then hides them
 * all. ComicsManager calls Init, PageWorker and ReversePage in that order, and Init leaves the
 * page blank for the reveal.
 */
using System;
using System.Collections;
using UnityEngine;

public class ComicsPage : MonoBehaviour
{
    /// <summary>
    /// This index is not reset. A second PageWorker call that starts with CurrentIndex equal to
    /// Frames.Length reveals nothing.
    /// </summary>
    public int CurrentIndex;
    public ComicsFrame[] Frames;
    private const float delayBetweenFrames = 0.2f;
    private const float startComicsDelay = 0.2f;

    [SerializeField]
    private bool clickToContinue;

    public void Init()
    {
        for (int i = 0; i < Frames.Length; i++)
        {
            Frames[i].gameObject.SetActive(false);
        }
    }

    public IEnumerator PageWorker()
    {
        if (Frames == null)
        {
            yield break;
        }
        if (Frames.Length.Equals(0))
        {
            yield break;
        }
        // A 0.2 s pause comes before the first frame appears.
        yield return new WaitForSeconds(startComicsDelay);
        while (CurrentIndex < Frames.Length)
        {
            // The frame is activated before playing because Init left it inactive.
            Frames[CurrentIndex].gameObject.SetActive(true);               
            Frames[CurrentIndex].PlayAnimation();   
            yield return Frames[CurrentIndex].WaitEndPlayAnyAnimation();
            // With clickToContinue each frame waits for input. Otherwise the frames follow each
            // other after 0.2 s.
            if (clickToContinue)
            {
                yield return WaitContinue();
            }
            else
            {
                yield return new WaitForSeconds(delayBetweenFrames);
            }
            CurrentIndex++;
        }
    }

    public IEnumerator ReversePage()
    {
        if (Frames == null)
        {
            yield break;
        }
        if (Frames.Length.Equals(0))
        {
            yield break;
        }
        // All frames reverse together rather than one after another.
        for (int i = 0; i < Frames.Length; i++)
        {
            Frames[i].PlayAnimation(true);
        }
        // Frames are hidden only after every reverse clip has finished, so no panel disappears
        // mid-animation.
        yield return WaitEndAllAnimations();

        for (int i = 0; i < Frames.Length; i++)
        {
            Frames[i].gameObject.SetActive(false);
        }
    }

    private bool AnyAnimationIsPlaying()
    {
        for (int i = 0; i < Frames.Length; i++)
        {
            if (Frames[i].animationComponent.isPlaying)
            {
                return true;
            }
        }
        return false;
    }

    private IEnumerator WaitEndAllAnimations()
    {
        while (AnyAnimationIsPlaying())
        {
            yield return null;
        }
    }

    private IEnumerator WaitContinue()
    {
        // Mobile waits for any touch. Other platforms wait for any key or mouse button pressed
        // this frame.
        if (Application.isMobilePlatform)
        {
            // This loops while no finger is down, so a finger still held from before passes at
            // once.
            while (Input.touchCount.Equals(0))
            {
                yield return null;
            }
        }
        else
        {
            while (!Input.anyKeyDown)
            {
                yield return null;
            }
        }
    }
}
