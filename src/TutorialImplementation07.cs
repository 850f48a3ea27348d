/*
 * Guides a round with three clients. It waits until three clients have arrived, stores their
 * tables, and only then points one arrow at their mean position. Counters for menus given, orders
 * appeared and orders completed each act on the third notification, and they toggle CanClick on
 * the stored tables so a table is clickable only when the current step needs it. The last
 * completion shows a hint whose close ends the tutorial. If the bonus task manager already reports
 * two done tasks, Launch hides nothing and observes nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialImplementation07 : TutorialImplementation
{
	/// <summary>
	/// Arrival order picks the slot: clients 1, 2 and 3 fill cacheTable1, cacheTable2 and
	/// cacheTable3.
	/// </summary>
	private int countAppearClients;

	private int countMenuGived;

	private int countOrdersAppear;

	private int countOrdersComplete;

	/// <summary>
	/// Filled in arrival order. The third client step and OnOrderAppear use all three, so three
	/// client notifications must come first.
	/// </summary>
	private InteractiveObject cacheTable1;

	private InteractiveObject cacheTable2;

	private InteractiveObject cacheTable3;

	public override void Launch()
	{
		base.Launch();
		// Exactly two done tasks skips the whole tutorial setup; any other count runs it.
		if (LocalSingletonBehaviour<BonusTaskManager>.I.GetDoneTasks().Count.Equals(2))
		{
			return;
		}
		NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
		StartObserve("OnClientAppear");
		StartObserve("OnOrderAppear");
	}

	private void OnClientAppear(Notification notification)
	{
		countAppearClients++;
		if (countAppearClients == 1)
		{
			cacheTable1 = (InteractiveObject)notification.data;
		}
		else if (countAppearClients == 2)
		{
			cacheTable2 = (InteractiveObject)notification.data;
		}
		else if (countAppearClients == 3)
		{
			cacheTable3 = (InteractiveObject)notification.data;
			// All three tables become clickable only once the last one is known.
			cacheTable1.CanClick = true;
			cacheTable2.CanClick = true;
			cacheTable3.CanClick = true;
			// The arrow points at the mean of the three table positions, not at any single table.
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GetAveragePosition(new List<GameObject>
			{
				cacheTable1.gameObject,
				cacheTable2.gameObject,
				cacheTable3.gameObject
			}), SidesTutorialArrow.Right, 200f);
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level7_hint1"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Right), false, false, 1f);
			LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
			LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
			LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
			StartObserve("OnMenuGived");
			StopObserve("OnClientAppear");
		}
	}

	private void OnMenuGived(Notification notification)
	{
		countMenuGived++;
		((InteractiveObject)notification.data).CanClick = false;
		if (countMenuGived == 3)
		{
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GameObject.Find("BoxTasks"), SidesTutorialArrow.Top, 225f);
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level7_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Top), false, false, 1f);
			StopObserve("OnMenuGived");
		}
	}

	private void OnOrderAppear(Notification notification)
	{
		countOrdersAppear++;
		if (countOrdersAppear == 3)
		{
			// Reopens the tables that giving menus had locked.
			cacheTable1.CanClick = true;
			cacheTable2.CanClick = true;
			cacheTable3.CanClick = true;
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Fruitbin1");
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Fruitbin2");
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Fruitbin3");
			SendEventRotateArrow("Fruitbin2", 150f, SidesTutorialArrow.Top);
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level7_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Top), false, false, 1f);
			StartObserve("OnOrderCompletedClientReturn");
			StopObserve("OnOrderAppear");
		}
	}

	private void OnOrderCompletedClientReturn(Notification notification)
	{
		((InteractiveObject)notification.data).CanClick = false;
		// The returning table was locked above, before counting, so every completion disables its
		// table, not only the third.
		countOrdersComplete++;
		if (countOrdersComplete == 3)
		{
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GameObject.Find("TriggerButtonArtifact"), SidesTutorialArrow.Left, 225f);
			// Closing this hint ends the tutorial.
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level1_hint14"), true, null, StopTutorial, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0f, 0f), SidesTutorialArrow.Left), true, true, 7f);
			// Shifts the shown hint 100 units along Vector3.forward.
			LocalSingletonBehaviour<UIManagerGame>.I.MovePanelHint(Vector3.forward * 100f);
			StopObserve("OnOrderCompletedClientReturn");
		}
	}

	/// <summary>
	/// Takes the component-wise mean of world positions: for example, x values of 0, 3 and 6 sum to
	/// 9, which divided by 3 gives 3. An empty list divides zero by zero and gives NaN components.
	/// </summary>
	private Vector3 GetAveragePosition(List<GameObject> objects)
	{
		Vector3 sum = Vector3.zero;
		int count = objects.Count;
		for (int i = 0; i < count; i++)
		{
			sum.x += objects[i].transform.position.x;
			sum.y += objects[i].transform.position.y;
			sum.z += objects[i].transform.position.z;
		}
		return sum / count;
	}
}
