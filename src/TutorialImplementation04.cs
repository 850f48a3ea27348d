/*
 * Runs a juice-and-freezer tutorial. At launch the scene is reduced to Table03, and each handler
 * enables the next objects, moves the arrow and opens the next hint. Two counters split repeated
 * inventory notifications into steps. The first add leads to the blenders and juicer, and the
 * first removal to the juice trays. The second add brings up the freezer, the second removal waits
 * for the freezer to finish, and the third add reopens the level. The client's table is stored on
 * arrival and targeted again on order appearance and after the freezer; order completion ends the
 * tutorial.
 */
using System;
using UnityEngine;

public class TutorialImplementation04 : TutorialImplementation
{
	/// <summary>
	/// Selects the AddToInventory step: counts 1, 2 and 3 each have a branch, and observing stops
	/// at 3.
	/// </summary>
	private int countAddedToInventory;

	/// <summary>
	/// Selects the RemoveFromInventory step: 1 starts the wait for juice, and 2 starts the wait for
	/// the freezer and ends observing.
	/// </summary>
	private int countRemovedFromInventory;

	/// <summary>
	/// Set by OnClientAppear and read by OnOrderAppear and FreezerEndWork. If the order
	/// notification came first, it would still be null there.
	/// </summary>
	private GameObject cachedTable;

	public override void Launch()
	{
		base.Launch();
		// Launch itself hides everything except Table03, before any client arrives.
		NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
		NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Table03");
		StartObserve("OnClientAppear");
		StartObserve("OnOrderAppear");
	}

	private void OnClientAppear(Notification notification)
	{
		// Freezes the timer, the order and client leaving while the tutorial guides the player.
		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
		LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
		LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
		// Casts notification.data to InteractiveObject, so any other payload type throws.
		cachedTable = ((InteractiveObject)notification.data).gameObject;
		StopObserve("OnClientAppear");
		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
	}

	private void OnOrderAppear(Notification notification)
	{
		LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cachedTable, SidesTutorialArrow.Right, 250f);
		// Closing this timed hint calls OnPanelHintAfterClose01, which opens the fruit bin step.
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level4_hint1"), true, null, OnPanelHintAfterClose01, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Right), true, true, 7f);
		StopObserve("OnOrderAppear");
	}

	private void OnPanelHintAfterClose01()
	{
		// Moves on only while IsWork is true, so a late close after the tutorial stopped does
		// nothing.
		if (IsWork)
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Fruitbin3");
			SendEventRotateArrow("Fruitbin3", 150f, SidesTutorialArrow.Top);
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level4_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Top), false, false, 1f);
			StartObserve("AddToInventory");
		}
	}

	private void AddToInventory(Notification notification)
	{
		countAddedToInventory++;
		if (countAddedToInventory.Equals(1))
		{
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GameObject.Find("Juicer1"), SidesTutorialArrow.Bot, 0f);
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Blender01");
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Blender02");
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Blender03");
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Blender04");
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Fruitbin3");
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level4_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);
			// Removals are counted only from here on.
			StartObserve("RemoveFromInventory");
		}
		else if (countAddedToInventory.Equals(2))
		{
			// Second add: trays and blenders go off and the freezer comes on.
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "JuicerTray01");
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "JuicerTray02");
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "JuicerTray03");
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "JuicerTray04");
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Freezer");
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Blender01");
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Blender02");
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Blender03");
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Blender04");
		}
		else if (countAddedToInventory.Equals(3))
		{
			// Third add: the freezer goes off, the timer and order are unlocked and all objects
			// return before observing stops.
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Freezer");
			LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
			LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
			NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", true);
			StopObserve("AddToInventory");
		}
	}

	private void JuiceReady(Notification notification)
	{
		// The arrow target is looked up by name each time, and GameObject.Find returns null if no
		// active object has that name.
		LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GameObject.Find("TargetArrowPointFreezer"), SidesTutorialArrow.Left, 150f);
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level4_hint4"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Left), false, false, 1f);
		StopObserve("JuiceReady");
	}

	private void RemoveFromInventory(Notification notification)
	{
		countRemovedFromInventory++;
		if (countRemovedFromInventory.Equals(1))
		{
			// First removal: blenders go off, the trays come on, and JuiceReady starts being
			// observed.
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Blender01");
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Blender02");
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Blender03");
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray01");
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray02");
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray03");
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "JuicerTray04");
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GameObject.Find("Juicer1"), SidesTutorialArrow.Bot, 0f);
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level4_hint5"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
			StartObserve("JuiceReady");
		}
		else if (countRemovedFromInventory.Equals(2))
		{
			// Second removal: the freezer is disabled and the hint closed; the next step waits for
			// FreezerEndWork.
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Freezer");
			LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();
			StartObserve("FreezerEndWork");
			StopObserve("RemoveFromInventory");
		}
	}

	private void FreezerEndWork(Notification notification)
	{
		// Re-enables the freezer that was turned off at the second removal, then points back at
		// the stored table.
		NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Freezer");
		LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cachedTable, SidesTutorialArrow.Right, 250f);
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level4_hint6"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Right), false, false, 1f);
		StartObserve("OnOrderCompleted");
		StopObserve("FreezerEndWork");
	}

	private void OnOrderCompleted(Notification notification)
	{
		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
		StopTutorial();
	}
}
