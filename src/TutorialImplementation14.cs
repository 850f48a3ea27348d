/*
 * Runs entirely in Launch: it hides all objects, points the arrow at the firework and shows a
 * timed hint whose close ends the tutorial.
 */
using UnityEngine;

public class TutorialImplementation14 : TutorialImplementation
{
	public override void Launch()
	{
		base.Launch();
		NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
		SendEventRotateArrow("Firework", 150f, SidesTutorialArrow.Top);
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level14_hint1"), true, null, StopTutorial, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Top), true, true, 7f);
	}
}
