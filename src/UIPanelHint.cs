/*
 * Hint panel shown through the window manager as the "PanelHint" window, optionally closed by any
 * mouse-button release. ClosePanel is the single exit. It ignores repeated calls and calls made
 * while the window is still opening, cancels this object's coroutines and asks the window manager
 * to close. OnPanelClose runs the after-close callback once and sets closed, which ends WaitClose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelHint : MonoBehaviour 
{
    [SerializeField]
    private TextMeshProUGUI textHint;
    [SerializeField]
    private GameObject button;

    private bool canClickClose;
    private Action onAfterPanelClose;
    private Action onBeforePanelClose;
    private IEnumerator coroutineDelayClose = null;
    private bool closing = false;
    private bool closed = false;

    /// <summary>
    /// Resets closing and closed so each Init starts a fresh open-and-close cycle. The close button
    /// is shown when the caller asks for it (buttonExist).
    /// </summary>
    public void Init(string textHint, bool buttonExist, Action onAfterPanelClose, Action onBeforePanelClose, Vector3 position, bool canClickClose, bool timeClose, float delayClose = 1f, bool isMinigame = false)
    {
        this.onAfterPanelClose = onAfterPanelClose;
        this.onBeforePanelClose = onBeforePanelClose;
        this.textHint.text = textHint;
        this.canClickClose = canClickClose;
        closing = false;
        closed = false;
        StopAllCoroutines();

        GetComponent<RectTransform>().position = position;

        button.gameObject.SetActive(buttonExist);

        if( timeClose )
        {
            coroutineDelayClose = DelayClose(delayClose);
        }
    }

    /// <summary>
    /// Starts the timed close that Init built, once the panel is active.
    /// While clicks may close the panel, any release of the left mouse button closes it, unless a
    /// "PanelShowBox" window is open or opening.
    /// </summary>
    private void Update()
    {
        if(coroutineDelayClose != null)
        {
            StartCoroutine(coroutineDelayClose);
            coroutineDelayClose = null;
        }

        if(canClickClose)
        {
            if( LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpenOrOpening("PanelShowBox") )
            {
                return;
            }
        }
        
        if(Input.GetMouseButtonUp(0) && canClickClose)
            ClosePanel();
    }

    /// <summary>
    /// Moves the tutorial arrow to last sibling so it draws above its sibling UI elements.
    /// </summary>
    public void UpTutorialArrowAction()
    {
        if (LocalSingletonBehaviour<TutorialManager>.I.ArrowTutorial == null)
            return;

        LocalSingletonBehaviour<TutorialManager>.I.ArrowTutorial.transform.SetAsLastSibling();
    }

    public void SkipTutorial()
    {
        LocalSingletonBehaviour<TutorialManager>.I.StopTutorialsImplementation();
        ClosePanel();
    }

    public void ClosePanel()
    {
        
        if (LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpening("PanelHint") || closing)
            return;

        StopAllCoroutines();
        closing = true;
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(onBeforePanelClose, OnPanelClose, "PanelHint", false, false);
    }

    private void OnPanelClose()
    {
        if(onAfterPanelClose != null)
        {
            onAfterPanelClose.Invoke();
            onAfterPanelClose = null;
        }
        closed = true;
    }

    /// <summary>
    /// Waits delayClose seconds, then closes the panel through ClosePanel.
    /// </summary>
    private IEnumerator DelayClose(float delayClose)
    {
        yield return new WaitForSeconds(delayClose);
        ClosePanel();
        coroutineDelayClose = null;
    }

    /// <summary>
    /// Coroutine callers can yield on to wait until OnPanelClose has run.
    /// </summary>
    public IEnumerator WaitClose()
    {
        while(!closed)
        {
            yield return null;
        }
    }

    public Vector2 GetSize()
    {
        return new Vector2(GetComponent<RectTransform>().sizeDelta.x, GetComponent<RectTransform>().sizeDelta.y);
    }
}
