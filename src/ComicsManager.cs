/*
 * Drives a comic scene. Start hides every frame on every page, then the Worker coroutine plays the
 * pages in order and starts the comics music if it is not already playing. After each page the
 * shared button appears. On the last page it becomes the end button. On earlier pages the
 * coroutine waits for a click, or a single frame when auto transition is on, and then plays the
 * page backwards. Leaving through the final click or SkipComics stops the music and loads either a
 * shop level or a scene.
 */
using System;
using System.Collections;
using Cyvatix.Audio;
using UnityEngine;

public class ComicsManager : LocalSingletonBehaviour<ComicsManager>
{
    [SerializeField]
    private ComicsPage[] pages;
    /// <summary>
    /// A value of -1 means no scene, so ContinueComix loads the shop for TargetLevel instead.
    /// </summary>
    [SerializeField]
    private int TargetScene = -1;
    [SerializeField]
    private int TargetLevel = -1;
    [SerializeField]
    private bool autoTrasitionPage;
    [SerializeField]
    private ComicsButton button;
    /// <summary>
    /// Index of the page being played. Worker advances it after each page.
    /// </summary>
    private int currentIndex;

    private void Start()
    {
        // Hiding every frame up front lets each page reveal its frames one by one.
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].Init();
        }
        StartCoroutine(Worker());
    }

    private IEnumerator Worker()
    {
        if (pages == null)
        {
            yield break;
        }
        if (pages.Length.Equals(0))
        {
            yield break;
        }
        if (!AudioManager.Instance.IsPlaying(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("comics")))
        {
            AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("comics"),
                AudioManager.TypesAudioSource.Music, true);
        }
        while (currentIndex < pages.Length)
        {
            // Clears any stale click and hides the button while the page plays.
            button.Init();
            button.gameObject.SetActive(false);
            yield return pages[currentIndex].PageWorker();

            // On the last page the button stays visible with IsEnd set. Its click then calls
            // ContinueComix, and the loop ends without reversing that page.
            if (currentIndex + 1 == pages.Length)
            {
                button.gameObject.SetActive(true);
                button.IsEnd = true;
            }
            else
            {
                button.gameObject.SetActive(true);
                if (autoTrasitionPage)
                {
                    // With auto transition on, the loop waits one frame instead of a click.
                    yield return null;
                }
                else
                {
                    yield return button.WaitClick();
                }

                button.gameObject.SetActive(false);
                yield return pages[currentIndex].ReversePage();
            }
            currentIndex++;
        }
    }

    public void SkipComics()
    {
        // Stopping Worker, together with any page coroutine it is running, prevents further pages
        // from advancing once the transition starts.
        StopAllCoroutines();
        ContinueComix();
    }

    public void ContinueComix()
    {
        AudioManager.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("comics"), 0f);
        // With TargetScene -1 and TargetLevel 3, the shop for level 3 loads. Any other TargetScene
        // loads that scene index.
        if (TargetScene.Equals(-1))
        {
            GlobalSingletonBehaviour<TransitionManager>.I.LoadShop(TargetLevel, false, 0);
        }
        else
        {
            GlobalSingletonBehaviour<TransitionManager>.I.LoadScene(TargetScene, true);
        }
    }
}
