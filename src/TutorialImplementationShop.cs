/*
 * Runs the upgrades shop tutorial as a chain of steps. Launch forbids closing the buy panel. After
 * 0.5 s it disables the start and artifact buttons, hides objects and shows the first hint, whose
 * close callback starts the next step. That step arrows the first upgrade bar from below and waits
 * for the buy panel. When the buy panel opens, the hint is closed, and once PanelHint is no longer
 * open or opening, the arrow points at AcceptBuy. Buying an upgrade re-shows all objects and stops
 * the tutorial 0.5 s later. Handlers check IsWork first, so callbacks that arrive after a stop do
 * nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RENDATIA;

public class TutorialImplementationShop : TutorialImplementation
{
    public override void Launch()
    {		
		base.Launch();
        // Stays false for the whole tutorial. StopTutorial sets it back to true.
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClosePanelBuy = false;
		StartCoroutine(DelayLaunch());
    }

	private IEnumerator DelayLaunch()
	{
		yield return new WaitForSeconds(.5f);
		OnEnterUpgradesShop();
    }

    private void OnEnterUpgradesShop()
    {
        GameObject.Find("ButtonStart").GetComponent<Button>().interactable = false;
        GameObject.Find("ButtonArtifact").GetComponent<Button>().interactable = false;

        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);

		// OnPanelHintAfterClose01 is handed to the hint panel as a callback, and the next step
		// runs from it.
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_shop_hint1"), true, null, OnPanelHintAfterClose01, null, true, true, 7);

        StopObserve("OnEnterUpgradesShop");
    }

    private void OnPanelHintAfterClose01()
    {
        // Returns when the tutorial is no longer working, for example after TutorialManager
        // stopped every implementation.
        if (!IsWork)
            return;
        
        SendEventRotateArrow("UpgradeBar1TraiesNum", 170, SidesTutorialArrow.Bot);
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "UpgradeBar1TraiesNum");
        // For the Bot side, GetPositionPanelHint uses only the z part of the offset. The hint
        // lands below the arrow by the panel's z size, and the 20 in x has no effect.
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_shop_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(20, 0, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);

		StartObserve("OnPanelBuyOpen");
    }

    private void OnPanelBuyOpen()
    {
        if (!IsWork)
            return;

        // Hides the arrow and the previous hint before the buy panel is pointed at.
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
        LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();

		StartCoroutine(WaitOpen());
    }
	private IEnumerator WaitOpen()
	{
        // Waits frame by frame until PanelHint has finished closing, because the next hint reuses
        // it.
        while (LocalSingletonBehaviour<RENDATIA_WindowManager>.I.IsOpenOrOpening("PanelHint"))
        {
            yield return null;
        }

        GameObject buttonBuy = GameObject.Find("AcceptBuy");

        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(buttonBuy, SidesTutorialArrow.Left, 170f);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_shop_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0), SidesTutorialArrow.Left), false, false, 1f);

		// The purchase observer is added before the buy-panel observer is removed.
		StartObserve("OnUpgradeBought");
		StopObserve("OnPanelBuyOpen");
	}

    private void OnUpgradeBought(Notification notification)
    {
        if (!IsWork)
            return;

        LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
        // Re-shows the objects hidden in OnEnterUpgradesShop.
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", true);

        StartCoroutine(DelayStartCollectionTutorial());
        
        StopObserve("OnUpgradeBought");
    }

	private IEnumerator DelayStartCollectionTutorial()
	{
		yield return new WaitForSeconds(.5f);
        StopTutorial();

		if (GlobalSingletonBehaviour<UserData>.I.GetArtifact("speedwaiter") != -1)
			yield break;
    }

    public override void StopTutorial()
    {
        // Undoes the lock set in Launch and re-enables the two buttons disabled in the first step.
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClosePanelBuy = true;
        GameObject.Find("ButtonStart").GetComponent<Button>().interactable = true;
        GameObject.Find("ButtonArtifact").GetComponent<Button>().interactable = true;

        base.StopTutorial();
    }
}
