/*
 * Scripts a guided tutorial as a chain of notification handlers, and each one observes the next
 * event only when its own step is done. When a client arrives, the level loop flags are locked and
 * the client's table is stored. When the order arrives, all objects are hidden and a timed hint
 * opens; closing it unlocks the fruit bin. The first fruit added points the player to the blenders
 * and juicer, removing it leads to the juice trays, and a later add sends the player back to the
 * stored table, where order completion unlocks the timer and ends the tutorial.
 */
using System;
using UnityEngine;

public class TutorialImplementation03 : TutorialImplementation
{
	/// <summary>
	/// Table of the client from OnClientAppear. The else branch of AddToInventory points the arrow
	/// at it, so that notification must have arrived first.
	/// </summary>
	private GameObject cachedTable;

	/// <summary>
	/// Counts AddToInventory notifications: a count of 1 is the fruit pickup, and any higher count
	/// takes the else branch.
	/// </summary>
	private int countAdded;

	private DataTutorialArrow dataTutorialArrow;

	/// <summary>
	/// Both first-step handlers are observed up front, and each one stops observing itself after it
	/// fires once.
	/// </summary>
	public override void Launch()
	{
		base.Launch();
		StartObserve("OnClientAppear");
		StartObserve("OnOrderAppear");
	}

	private void OnClientAppear(Notification notification)
	{
		// Holds the level loop still (order, timer, client leaving, ending) while the tutorial
		// steers the player.
		LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
		LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
		LocalSingletonBehaviour<LevelLoopManager>.I.CanEnd = false;
		// notification.data is cast to InteractiveObject, so a client notification that carries
		// any other type throws here.
		cachedTable = ((InteractiveObject)notification.data).gameObject;
		StopObserve("OnClientAppear");
		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
	}

	private void OnOrderAppear(Notification notification)
	{
		// Hides every object, so only those named in later TurnOnObject posts can be used.
		NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
		SendEventRotateArrow("Table03", 220f, SidesTutorialArrow.Right);
		// The fourth argument is the close callback that moves on to the fruit bin step. The hint
		// sits right of the arrow, offset on x by the panel's width.
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level5_hint1"), true, null, OnPanelHintAfterClose01, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Right), true, true, 7f);
		StopObserve("OnOrderAppear");
	}

	private void OnPanelHintAfterClose01()
	{
		// Closing the hint moves on only while IsWork is true, so a close that comes after the
		// tutorial has stopped does nothing.
		if (IsWork)
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Fruitbin3");
			SendEventRotateArrow("Fruitbin3", 150f, SidesTutorialArrow.Top);
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level5_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Top), false, false, 1f);
			StartObserve("AddToInventory");
		}
	}

	private void AddToInventory(Notification notification)
	{
		countAdded++;
		// The first add is the fruit. The else branch stops observing AddToInventory, so it can
		// run at most once.
		if (countAdded.Equals(1))
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Blender01");
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Blender02");
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Blender03");
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Fruitbin3");
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GameObject.Find("Juicer1"), SidesTutorialArrow.Bot, -50f);
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level5_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);
			// Removals are watched only after the first add, so earlier removals are not seen.
			StartObserve("RemoveFromInventory");
		}
		else
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Table03");
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cachedTable, SidesTutorialArrow.Right, 220f);
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level5_hint4"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Right), false, false, 1f);
			// Swaps AddToInventory for OnOrderCompleted, the final step.
			StopObserve("AddToInventory");
			StartObserve("OnOrderCompleted");
		}
	}

	private void OnOrderCompleted(Notification notification)
	{
		// Releases the timer that OnClientAppear held, before ending.
		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
		StopTutorial();
	}

	private void RemoveFromInventory(Notification notification)
	{
		NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Blender01");
		NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Blender02");
		NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Blender03");
		LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GameObject.Find("Juicer1"), SidesTutorialArrow.Bot, -50f);
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level5_hint5"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);
		LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
		// JuiceReady is watched only once the fruit has left the inventory, and this handler runs
		// a single time.
		StartObserve("JuiceReady");
		StopObserve("RemoveFromInventory");
	}

	private void JuiceReady(Notification notification)
	{
		// All four trays are enabled, while the arrow targets only the first.
		NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray01");
		NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray02");
		NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray03");
		NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray04");
		SendEventRotateArrow("JuicerTray01", 150f, SidesTutorialArrow.Right);
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level5_hint6"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Right), false, false, 1f);
		StopObserve("JuiceReady");
	}
}
