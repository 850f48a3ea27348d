/*
 * Level 2 tutorial for a single client. It points in turn at the client's table, Plate01,
 * BarTray01, BreadPipe1, the table again and finally Trashbin. Each handler subscribes to the next
 * notification and unsubscribes itself. All objects are deactivated at launch and turned on one at
 * a time through TurnOnObject. The timer is locked when the client appears and unlocked once the
 * order completes.
 */
using UnityEngine;

public class TutorialImplementation02 : TutorialImplementation
{
	private InteractiveObject cacheTable;
	
	public override void Launch ()
	{
		base.Launch();
		NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);

		StartObserve("OnClientAppear");
		// Clients can't leave until StopTutorial clears this flag.
		LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
	}

	private void OnClientAppear(Notification notification)
	{
		// Only the first appearance is handled, since this handler unsubscribes itself.
		// notification.data is the client's table.
		cacheTable = (InteractiveObject)notification.data;
		cacheTable.CanClick = true;

		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;

		LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTable.gameObject.transform.position, SidesTutorialArrow.Bot, 100f);
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level2_hint1"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint( new Vector3(0, 0, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z) , SidesTutorialArrow.Bot), false, false, 1);

		StartObserve("OnMenuGived");
		StopObserve("OnClientAppear");
	}

	private void OnMenuGived()
	{
		LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
		LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();

		cacheTable.CanClick = false;
		StartObserve("OnOrderAppear");

		StopObserve("OnMenuGived");
	}

	private void OnOrderAppear(Notification notification)
	{
		 // Any order that appears is taken as the one to teach; unlike level 1, the ingredient is
		 // not checked.
		 SendEventRotateArrow("Plate01", 150f, SidesTutorialArrow.Bot);
         LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level2_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint( new Vector3(0, 0, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z) , SidesTutorialArrow.Bot), false, false, 1);
         NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Plate01");

         StartObserve("OnBarOrder");
         StartObserve("OnBarStartCooking");

		StopObserve("OnOrderAppear");
	}

	private void AddToInventory(Notification notification)
	{
		// Subscribed only after the bar tray step, so the first inventory addition after that step
		// leads on to the bread pipe.
		NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "BreadPipe1");
		SendEventRotateArrow("BreadPipe1", 150f, SidesTutorialArrow.Bot);
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level2_hint4"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint( new Vector3(0, 0, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z) , SidesTutorialArrow.Bot), false, false, 1);
		StartObserve("OnInventoryUpdate");

		StopObserve("AddToInventory");
	}

	private void OnInventoryUpdate(Notification notification)
	{
		// The first inventory update after the bread pipe step makes the table clickable again so
		// the order can be served.
		cacheTable.CanClick = true;
		NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "BreadPipe1");
		LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTable.gameObject, SidesTutorialArrow.Bot, 100f);
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level2_hint5"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint( new Vector3(0, 0, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z) , SidesTutorialArrow.Bot), false, false, 1);
		StartObserve("OnOrderCompleted");

		StopObserve("OnInventoryUpdate");
	}

	private void OnBarStartCooking(Notification notification)
	{
		LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
		LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();

		StartObserve("OnBarOrderComplete");

		StopObserve("OnBarStartCooking");
	}
	
	private void OnBarOrderComplete(Notification notification)
	{
		SendEventRotateArrow("BarTray01", 150f, SidesTutorialArrow.Bot);
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level2_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint( new Vector3(0, 0, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z) , SidesTutorialArrow.Bot), false, false, 1);
		NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "BarTray01");

		StartObserve("AddToInventory");

		StopObserve("OnBarOrderComplete");
	}

	private void OnOrderCompleted(Notification notification)
	{
		// OnOrderCompleted is never unsubscribed, so each further completion before the tutorial
		// ends shows this hint again. StopTutorial is passed to ShowPanelHint as a callback, so
		// the tutorial ends through the panel rather than directly here.
		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
		NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Trashbin");
		SendEventRotateArrow("Trashbin", 150f, SidesTutorialArrow.Left);
        LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level2_hint6"), true, null, null, StopTutorial, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint( new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0, 0), SidesTutorialArrow.Left), true, true, 7);
	}
}
