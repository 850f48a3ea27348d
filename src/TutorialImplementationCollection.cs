/*
 * Guides the player through the artifact shop one step at a time. Launch disables the start
 * button, posts a notification to hide objects, points the arrow at the artifact trigger and shows
 * the first hint. The code then waits for notifications. Each handler stops observing its own
 * notification and starts observing the next one, so the steps advance in a fixed order: entering
 * the shop, then a delayed second hint, then the purchase confirmation panel. OnArtifactCallback
 * ends the tutorial, and StopTutorial re-enables every button the steps disabled before calling
 * the base.
 */
using RENDATIA;
using UnityEngine;
using UnityEngine.UI;

public class TutorialImplementationCollection : TutorialImplementation
{
    /// <summary>
    /// Set only in Launch and read in StopTutorial, so Launch must run before StopTutorial.
    /// </summary>
    private Button btnStart;

    public override void Launch()
    {
        base.Launch();

        btnStart = GameObject.Find("ButtonStart").GetComponent<Button>();

        SetInteretableButton(btnStart, false);
        // The artifact button stays enabled because the arrow points at its trigger, which is the
        // one path forward.
        SetInteretableButton("ButtonArtifact", true);

        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);

        // With the Left side, SetArrow subtracts the offset from x, so the arrow sits 250 units
        // left of the trigger.
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GameObject.Find("TriggerButtonArtifact").transform.position, 
        	SidesTutorialArrow.Left, 250);
        // GetPositionPanelHint reads the arrow position stored by the SetArrow call above, so that
        // call must come first. For Left it subtracts the hint panel's width in x, which places
        // the hint beside the arrow.
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_artifactshop_hint1"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0), SidesTutorialArrow.Left), false, false, 1f);

        StartObserve("OnEnterInArtifactShop");
    }

    private void OnEnterInArtifactShop(Notification notification)
    {
        // The parameterless SetArrow only hides the arrow.
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
        LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();
        StartCoroutine(DelayHint());

        // Unsubscribing keeps this step from running again. OnArtifactCallback is subscribed from
        // here on, so an artifact callback in any later step ends the tutorial.
        StopObserve("OnEnterInArtifactShop");
        StartObserve("OnArtifactCallback");
    }

    private System.Collections.IEnumerator DelayHint()
    {
        // ClosePanelHint has only just started closing PanelHint, and the next hint reuses that
        // panel. The loop therefore waits frame by frame until PanelHint is neither open nor
        // closing.
        while (LocalSingletonBehaviour<RENDATIA_WindowManager>.I.IsOpen("PanelHint") || LocalSingletonBehaviour<RENDATIA_WindowManager>.I.IsClosing("PanelHint"))
        {
            yield return null;
        }

        yield return new WaitForSeconds(.3f);

        // Disabling ArtifactOk leaves the arrowed SpeedWaiter as the way on. StopTutorial
        // re-enables it.
        SetInteretableButton("ArtifactOk", false);
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GameObject.Find("SpeedWaiter"), SidesTutorialArrow.Right, 300);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_artifactshop_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0), SidesTutorialArrow.Right), false, false, 1f);

        StartObserve("OnPanelAcceptArtifactOpen");
    }

    private void OnPanelAcceptArtifactOpen(Notification notification)
    {
        GameObject buttonBuy = GameObject.Find("AcceptBuy");

        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(buttonBuy, SidesTutorialArrow.Left, 170f);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_artifactshop_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0), SidesTutorialArrow.Left), false, false, 1f);

        // Refuse is disabled, so buying is the only choice. This step starts no new observer,
        // because the OnArtifactCallback subscription made earlier ends the tutorial.
        SetInteretableButton("Refuse", false);

        StopObserve("OnPanelAcceptArtifactOpen");
    }

    private void OnArtifactCallback(Notification notification)
    {
        StopTutorial();
    }

    public override void StopTutorial()
    {
        // Restores all four buttons the steps may have disabled, whichever step the tutorial
        // stopped at.
        SetInteretableButton(btnStart, true);
        SetInteretableButton("ButtonArtifact", true);

        SetInteretableButton("Refuse", true);
        SetInteretableButton("ArtifactOk", true);

        base.StopTutorial();
    }

    private void SetInteretableButton(string nameObject, bool value)
    {
        // GameObject.Find returns null when no active object has the name, so a missing button is
        // skipped instead of changed.
        if (GameObject.Find(nameObject)!=null)
        {
            GameObject.Find(nameObject).GetComponent<Button>().interactable = value;
        }
    }

    private void SetInteretableButton(Button btn, bool value)
    {
        btn.interactable = value;
    }
}
