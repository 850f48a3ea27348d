/*
 * When a client appears, the timer is locked and the table stored; when the order appears, the
 * arrow points at that table with a timed hint, and its close handler ends the tutorial.
 */
using UnityEngine;

public class TutorialImplementation17 : TutorialImplementation
{
	private GameObject cacheTable;

	public override void Launch()
	{
		base.Launch();
		StartObserve("OnOrderAppear");
		StartObserve("OnClientAppear");
	}

	private void OnClientAppear(Notification notification)
	{
		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
		cacheTable = ((InteractiveObject)notification.data).gameObject;
		StopObserve("OnClientAppear");
	}

	private void OnOrderAppear(Notification notification)
	{
		LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTable, SidesTutorialArrow.Right, 220f);
		// The handler goes in the fifth callback slot, with the fourth left null.
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level9_hint1"), true, null, null, OnPanelHintAfterClose01, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Right), true, true, 7f);
		StopObserve("OnOrderAppear");
	}

	private void OnPanelHintAfterClose01()
	{
		if (IsWork)
		{
			StopTutorial();
		}
	}
}
