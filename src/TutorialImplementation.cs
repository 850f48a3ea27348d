/*
 * Base for step-by-step tutorials run through NotificationCenter. Subclasses subscribe to one
 * notification after another through StartObserve, which records each name so StopTutorial can
 * unsubscribe them all. Launch must run first, because StartObserve does nothing while IsWork is
 * false. StopTutorial reopens every LevelLoopManager flag the tutorials lock, reactivates all
 * objects, and closes the hint panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class TutorialImplementation : MonoBehaviour, ITutorialImplementation
{
	private DataTutorialArrow dataTutorialArrow;
	protected List<string> ObservedEvents = new List<string>();

	public bool IsWork { get; set; }

	public virtual void Launch()
	{
		IsWork = true;
	}

	public virtual void StartObserve(string nameObserve)
	{
		// After StopTutorial, late callbacks that try to subscribe again are ignored here.
		if(!IsWork) return;

		NotificationCenter.DefaultCenter().AddObserver(this, nameObserve);
		ObservedEvents.Add(nameObserve);
	}

	/// <summary>
	/// The name stays in ObservedEvents; StopAllObserves later unsubscribes it once more and then
	/// clears the list.
	/// </summary>
	public virtual void StopObserve(string nameObserve)
	{
		NotificationCenter.DefaultCenter().RemoveObserver(this, nameObserve);
	}

	public void StopAllObserves()
	{
		foreach(string nameObserve in ObservedEvents)
		{
			StopObserve(nameObserve);
		}
		ObservedEvents.RemoveRange(0, ObservedEvents.Count);
	}

	public virtual void StopTutorial()
	{
		IsWork = false;
		StopAllObserves();
		// Coroutines are stopped before the delayed hint close below is started, so that coroutine
		// is not cancelled.
		StopAllCoroutines();

		LocalSingletonBehaviour<TutorialManager>.I.SetArrow();

		LocalSingletonBehaviour<LevelLoopManager>.I.CanDropTakedInFly = true;
		LocalSingletonBehaviour<LevelLoopManager>.I.CanEnd = true;
		LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
		LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = true;

		NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", true);
		NotificationCenter.DefaultCenter().PostNotification(this, "OnTutorialEnd");

		if(LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpen("PanelHint"))
		{
			LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelHint", false, false);
		}
		else if(LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpening("PanelHint"))
		{
			// A hint that is still opening cannot be closed yet, so the coroutine waits until it
			// finishes opening.
			StartCoroutine(DelayClosePanelHint());
		}
	}

	private IEnumerator DelayClosePanelHint()
	{
		while(LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpening("PanelHint"))
		{
			yield return null;
		}
		LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelHint", false, false);
	}

	/// <summary>
	/// Reuses one DataTutorialArrow, so every OnRotateArrow notification carries the same object,
	/// with its fields overwritten by the latest call.
	/// </summary>
	protected virtual void SendEventRotateArrow(string nameObject, float offsetArrow = -1f, SidesTutorialArrow side = SidesTutorialArrow.None)
	{
		if(dataTutorialArrow == null)
		{
			dataTutorialArrow = new DataTutorialArrow(nameObject, offsetArrow, side);
		}
		else
		{
			dataTutorialArrow.NameObject = nameObject;
			dataTutorialArrow.OffsetArrow = offsetArrow;
			dataTutorialArrow.SideArrow = side;
		}
		NotificationCenter.DefaultCenter().PostNotification(this, "OnRotateArrow", dataTutorialArrow);
	}
}
