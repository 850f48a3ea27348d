/*
 * Either ends the comic by calling ComicsManager.ContinueComix or, when IsEnd is false, sets
 * Clicked so that a coroutine polling WaitClick can resume.
 */
using System.Collections;
using UnityEngine;

public class ComicsButton : MonoBehaviour
{
    public bool IsEnd;

    public bool Clicked
    {
        get;
        set;
    }

    public void Init()
    {
        Clicked = false;
    }

    public void Click()
    {
        if (IsEnd)
        {
            LocalSingletonBehaviour<ComicsManager>.I.ContinueComix();
        }
        else
        {
            Clicked = true;
        }
    }

    public IEnumerator WaitClick()
    {
        while (!Clicked)
        {
            yield return null;
        }
        // Resetting the flag makes the next WaitClick wait for a fresh click.
        Clicked = false;
    }
}
