/*
 * When an order appears, a single timed hint is shown at the sauce pipe and closing it ends the
 * tutorial; the first client's arrival locks the timer and client leaving.
 */
using UnityEngine;

public class TutorialImplementation10 : TutorialImplementation
{
	public override void Launch()
	{
		base.Launch();
		StartObserve("OnOrderAppear");
		StartObserve("OnClientAppear");
	}

	private void OnClientAppear(Notification notification)
	{
		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
		LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
		StopObserve("OnClientAppear");
	}

	private void OnOrderAppear(Notification notification)
	{
		SendEventRotateArrow("SaucePipe01", 150f, SidesTutorialArrow.Bot);
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level21_hint2"), true, null, OnPanelHintAfterClose01, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), true, true, 7f);
		StopObserve("OnOrderAppear");
	}

	private void OnPanelHintAfterClose01()
	{
		// Ends the tutorial only while IsWork is true, so a late close does nothing.
		if (IsWork)
		{
			StopTutorial();
		}
	}
}
