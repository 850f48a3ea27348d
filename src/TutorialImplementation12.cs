/*
 * A photo-zone tutorial that starts from the first client's arrival: the level loop is frozen,
 * every object hidden and a hint with no anchor shown, and closing that hint opens the fruit bin.
 * The first inventory add swaps the bin for the photo zone and starts observing both the snapshot
 * and order completion. The snapshot shows a final hint whose close ends the tutorial, while order
 * completion closes the current hint.
 */
using UnityEngine;

public class TutorialImplementation12 : TutorialImplementation
{
	public override void Launch()
	{
		base.Launch();
		StartObserve("OnClientAppear");
	}

	private void OnClientAppear(Notification notification)
	{
		LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
		LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
		NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
		// This overload takes no panel position, so the hint is not placed next to an arrow.
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level11_hint1"), true, null, OnPanelHintAfterClose01, null, true, true, 7f);
		StopObserve("OnClientAppear");
	}

	private void OnPanelHintAfterClose01()
	{
		// Moves on only while IsWork is true.
		if (IsWork)
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Fruitbin1");
			SendEventRotateArrow("Fruitbin1", 150f, SidesTutorialArrow.Top);
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level11_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Top), false, false, 1f);
			StartObserve("AddToInventory");
		}
	}

	private void AddToInventory(Notification notification)
	{
		NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Photozone");
		NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Fruitbin1");
		SendEventRotateArrow("Photozone", 450f, SidesTutorialArrow.Left);
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level11_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Left), false, false, 1f);
		// Unlike the other handlers, OnOrderCompleted has no StopObserve call in this class.
		StartObserve("OnClientSnapshoted");
		StartObserve("OnOrderCompleted");
		// Only the first add is handled, because observing stops here.
		StopObserve("AddToInventory");
	}

	private void OnOrderCompleted(Notification notification)
	{
		LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();
		LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
	}

	private void OnClientSnapshoted(Notification notification)
	{
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level11_hint4"), true, null, OnPanelHintAfterClose02, null, true, true, 7f);
		StopObserve("OnClientSnapshoted");
	}

	private void OnPanelHintAfterClose02()
	{
		if (IsWork)
		{
			StopTutorial();
		}
	}
}
