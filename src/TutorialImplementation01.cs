/*
 * Level 1 tutorial that teaches two orders, one from the first client (meat) and one from the
 * second (fruit). It runs as a chain of notification handlers, where each step subscribes to the
 * next. The meat order is taught through cooking, serving, payment and coin pickup. The fruit
 * table is pointed at only once meatOrderComplete is set and the hint has closed. The tutorial
 * ends when both orders are done, in whichever handler sees the other flag already set.
 */
using UnityEngine;
using System.Collections;

public class TutorialImplementation01 : TutorialImplementation
{
	/// <summary>
	/// Counts client appearances: the first sets cacheTableMeat, the second cacheTableFruit.
	/// </summary>
	private int countClientsAppear;
	private int countMenuGived;
	
	private bool meatIsReady;
	private bool clientIsPay;
	private bool takedPayment;

	private bool onCoinDropped;
	private bool onCoinTaked;

	private bool meatOrderComplete;
	private bool fruitOrderComplete;

	private InteractiveObject cacheTableMeat;
	private InteractiveObject cacheTableFruit;

	public override void Launch ()
	{
		base.Launch();
		StartObserve("OnLevelStart");
		// Clients may not leave during the tutorial; StopTutorial sets this back to true.
		LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
	}

	/// <summary>
	/// Locks ending, new orders and the timer, deactivates all objects and shows the opening hint.
	/// Everything after this waits for that hint to close.
	/// </summary>
	private void OnLevelStart(Notification notification)
	{
		// ----- FIRST STEP -----
		LocalSingletonBehaviour<LevelLoopManager>.I.CanEnd = false;
		LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
		
		NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);

		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level1_hint1"), true, null, OnLevelStart_OnPanelHintAfterClose, null, true, true, 7);
		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;

		StopObserve("OnLevelStart");
		// AddToInventory is subscribed this early and stays subscribed. It only reacts to the
		// fruit and meat ingredients.
		StartObserve("AddToInventory");
	}

	private void OnLevelStart_OnPanelHintAfterClose()
	{
		// The close callback can arrive after StopTutorial; in that case nothing is changed.
		if(!IsWork) return;

		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
		StartObserve("OnClientAppear");
		LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
	}

	/// <summary>
	/// OnClientAppear is never unsubscribed here, so every appearance, including a third one that
	/// matches no branch, locks the timer again.
	/// </summary>
	private void OnClientAppear(Notification notification)
	{
		countClientsAppear++;
		if(countClientsAppear == 1) // ----- SECOND STEP -----
		{
			// notification.data is the client's table, and only that table is made clickable.
			cacheTableMeat = (InteractiveObject)notification.data;
			cacheTableMeat.CanClick = true;
			
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTableMeat.gameObject.transform.position, SidesTutorialArrow.Bot, 100f);
			
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level1_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint( new Vector3(0, 0, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z) , SidesTutorialArrow.Bot), false, false, 1);

			StartObserve("OnMenuGived");
		}
		else if(countClientsAppear == 2) // ----- THIRD STEP -----
		{
			cacheTableFruit = (InteractiveObject)notification.data;
			StartCoroutine(OnClientAppearFruitWait());
		}
		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
	}

	private IEnumerator OnClientAppearFruitWait()
	{
		// Waits both for the hint to close and for meatOrderComplete, which OnCoinTaked sets,
		// before pointing at the fruit table.
		while(LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpenOrOpening("PanelHint") || !meatOrderComplete)
		{
			yield return null;
		}
		cacheTableFruit.CanClick = true;
		LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTableFruit.gameObject.transform.position, SidesTutorialArrow.Bot, 100f);
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level1_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint( new Vector3(0, 0, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z) , SidesTutorialArrow.Bot), false, false, 1);
	}

	/// <summary>
	/// Each call handles the next cached table in order. The first call locks the meat table and
	/// starts watching orders. The second locks the fruit table and ends this subscription.
	/// </summary>
	private void OnMenuGived()
	{
		countMenuGived++;
		if(countMenuGived == 1) // ----- SECOND STEP 2 -----
		{
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
			LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();

			cacheTableMeat.CanClick = false;

			StartObserve("OnOrderAppear");
		}
		else if(countMenuGived == 2) // ----- THIRD STEP 2 -----
		{
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
			LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();

			cacheTableFruit.CanClick = false;
			StopObserve("OnMenuGived");
		}
	}

	/// <summary>
	/// Picks the step by the order's ingredient. The fruit order points at Fruitbin3. The meat
	/// order points at Plate01 and starts watching the cooking bar.
	/// </summary>
	private void OnOrderAppear(Notification notification)
	{
		if(((ClientOrder)notification.data).ingredient.Name.Equals("003_Fruit03"))
		{
			SendEventRotateArrow("Fruitbin3", 150f, SidesTutorialArrow.Top);
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Fruitbin3");
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level1_hint4"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint( new Vector3(0, 0, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z) , SidesTutorialArrow.Top), false, false, 1);


		}
		else if(((ClientOrder)notification.data).ingredient.Name.Equals("010_Meat01"))
		{
			SendEventRotateArrow("Plate01", 150f, SidesTutorialArrow.Bot);
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level1_hint5"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint( new Vector3(0, 0, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z) , SidesTutorialArrow.Bot), false, false, 1);
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Plate01");

			StartObserve("OnBarOrder");
			StartObserve("OnBarStartCooking");
		}
	}

	private void AddToInventory(Notification notification)
	{
		// Picking up the fruit turns its bin off and points back to the fruit table. Picking up
		// the meat does the same for the meat table and turns BarTray01 off.
		if(((Ingredient)notification.data).Name.Equals("003_Fruit03"))
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Fruitbin3");

			LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTableFruit.gameObject, SidesTutorialArrow.Bot, 100f);
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level1_hint6"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint( new Vector3(0, 0, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z) , SidesTutorialArrow.Bot), false, false, 1);

			// OnOrderCompleted was unsubscribed when the meat order completed, so the fruit step
			// has to subscribe to it again.
			StartObserve("OnOrderCompleted");
			cacheTableFruit.CanClick = true;
		}
		else if(((Ingredient)notification.data).Name.Equals("010_Meat01"))
		{
			LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTableMeat.gameObject, SidesTutorialArrow.Bot, 100f);
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level1_hint6"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint( new Vector3(0, 0, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z) , SidesTutorialArrow.Bot), false, false, 1);

			StartObserve("OnOrderCompleted");
			cacheTableMeat.CanClick = true;
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "BarTray01");

		}
	}

	private void OnBarStartCooking(Notification notification)
	{
		if(((Ingredient)notification.data).Name.Equals("010_Meat01"))
		{
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
			NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Plate01");

			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level1_hint9"), false, null, null, null, false, true, 7);

			StartObserve("OnBarOrderComplete");
			StopObserve("OnBarStartCooking");
		}
	}
	
	private void OnBarOrderComplete(Notification notification)
	{
		if(((Ingredient)notification.data).Name.Equals("010_Meat01"))
		{
			LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();
			meatIsReady = true;
			// The next hint is shown only after the closing hint is fully gone, through the
			// coroutine below.
			StartCoroutine(OnBarOrderComplete_WaitOpenPanel());
			StopObserve("OnBarOrderComplete");
		}
	}

	private IEnumerator OnBarOrderComplete_WaitOpenPanel()
	{
		while(LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpenOrOpening("PanelHint"))
		{
			yield return null;
		}
		SendEventRotateArrow("BarTray01", 150f, SidesTutorialArrow.Bot);
		LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level1_hint8"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint( new Vector3(0, 0, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z) , SidesTutorialArrow.Bot), false, false, 1);
		NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "BarTray01");
		cacheTableMeat.CanClick = true;
		StartObserve("OnOrderCompleted");
	}
	
	/// <summary>
	/// Meat completion moves on to payment. Fruit completion ends the tutorial if OnCoinTaked has
	/// already run; otherwise OnCoinTaked ends it later.
	/// </summary>
	private void OnOrderCompleted(Notification notification)
	{
		if(((ClientOrder)notification.data).ingredient.Name.Equals("010_Meat01"))
		{
			StartObserve("OnClientPay");
			StopObserve("OnOrderCompleted");
		}
		else if(((ClientOrder)notification.data).ingredient.Name.Equals("003_Fruit03"))
		{
			fruitOrderComplete = true;
			if(meatOrderComplete)
			{
				StopTutorial();
			}
		}
	}
	
	private void OnClientPay(Notification notification)
	{
		// One-shot guard that works alongside the unsubscribe below.
		if(!clientIsPay)
		{
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTableMeat.gameObject, SidesTutorialArrow.Bot, 100f);
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level1_hint10"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint( new Vector3(0, 0, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z) , SidesTutorialArrow.Bot), false, false, 1);

			StartObserve("OnTakePayment");

			clientIsPay = true;
			StopObserve("OnClientPay");
		}
	}
	
	private void OnTakePayment(Notification notification)
	{
		if(!takedPayment)
		{
			cacheTableMeat.CanClick = false;

			// Loot pickup stays blocked until OnCoinDropped, so the coin can't be taken before the
			// arrow points at it.
			LocalSingletonBehaviour<LevelLoopManager>.I.CanTakeLoot = false;

			StartObserve("OnCoinDropped");
			StopObserve("OnTakePayment");

			LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
		}
	}
	
	private void OnCoinDropped(Notification notification)
	{
		if(!onCoinDropped)
		{
			LocalSingletonBehaviour<LevelLoopManager>.I.CanTakeLoot = true;

			// notification.data is the dropped coin's GameObject, and the arrow points at it.
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow((GameObject)notification.data, SidesTutorialArrow.Right, 150f);
			LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("tutorial_hnt_level1_hint11"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint( new Vector3(LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().x, 0, 0), SidesTutorialArrow.Right), false, false, 1);
			StartObserve("OnCoinTaked");

			onCoinDropped = true;
		}
	}
	
	private void OnCoinTaked(Notification notification)
	{
		if(onCoinTaked) return;

		StopObserve("OnCoinTaked");
		// Marks the meat chain as finished. This releases OnClientAppearFruitWait and lets
		// OnOrderCompleted end the tutorial.
		meatOrderComplete = true;

		LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;

		LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
		LocalSingletonBehaviour<UIManagerGame>.I.ClosePanelHint();
		
		if(fruitOrderComplete)
		{
			StopTutorial();
		}

		onCoinTaked = true;
	}
}
