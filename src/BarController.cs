/*
 * Runs a cooking station that cooks one order at a time. Plates post "OnBarOrder" notifications,
 * which are queued. The Worker coroutine moves the head of the queue into currentCookingOrder
 * whenever that slot is empty. The Cooking coroutine times that order, waits for a free active
 * tray, places the ingredient on it, fires the completion notifications and clears the slot. Init
 * must run first: it reads the upgrade levels, enables plates and trays, sets the speed
 * multiplier, registers the observer and starts both coroutines, which share currentCookingOrder.
 * ShowUpgrade re-applies the tray count or speed without restarting anything.
 */
using UnityEngine;
using System.Collections;
using RENDATIA;
using System.Collections.Generic;
using UnityEngine.UI;
using Cyvatix.Core;
using Cyvatix.Audio;

public class BarController : ObjectController, IUpgradeObject {
	[SerializeField] List<TrayObject> barTraies;
	[SerializeField] Slider progressBar;
	[SerializeField] public List<BarPlate> BarPlates;

	[SerializeField] float offsetProgressBar;

	[SerializeField] GameObject pointArrow;

	AchievmentInfo achievmentInfo;

	float timeMultiplier;

	List<BarOrder> orderQueue = new List<BarOrder>();
	BarOrder currentCookingOrder;
	List<Ingredient> readyOrders;

	int barTraiesNum;
	int barPlatesNum;

	int barSpeedUpgrade;
	bool cooking;

	void Awake() {
		achievmentInfo = new AchievmentInfo("cookmeat", 1, false, 1);
	}

	public void Init() {
		barPlatesNum = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("Bar1PlatesNum");
		barTraiesNum = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("Bar1TraiesNum");

		// The speed level is clamped to 1..100, so the config key "Bar1Speed_{n}" always uses a
		// level in that range; a stored 0 becomes "Bar1Speed_1".
		barSpeedUpgrade = Mathf.Clamp(LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("Bar1Speed"), 1, 100);

		int count = BarPlates.Count;
		for (int i = 0; i < count; i++)
		{
			BarPlate plate = BarPlates[i];
			// i <= barPlatesNum - 1 means i < barPlatesNum. With 2 plates unlocked out of 4,
			// indexes 0 and 1 are shown and initialised, and 2 and 3 are hidden without Init.
			if (i <= barPlatesNum - 1) {
				plate.gameObject.SetActive(true);
				plate.Init();
			}
			else {
				plate.gameObject.SetActive(false);
			}
		}

		SetTraies(barTraiesNum);
		SetTimeMultiplier(System.Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(string.Format("Bar1Speed_{0}", barSpeedUpgrade), "TimeMultiplier")));

		readyOrders = new List<Ingredient>();

		NotificationCenter.DefaultCenter().AddObserver(this, "OnBarOrder");
		StartCoroutine(Worker());
		StartCoroutine(Cooking());
	}

	/// <summary>
	/// The parameter shadows the field of the same name, so this only toggles tray visibility and
	/// leaves the stored tray count unchanged.
	/// </summary>
	public void SetTraies(int barTraiesNum) {
		int count = barTraies.Count;
		for (int i = 0; i < count; i++)
		{
			TrayObject tray = barTraies[i];
			if (i <= barTraiesNum - 1) {
				tray.gameObject.SetActive(true);
			}
			else {
				tray.gameObject.SetActive(false);
			}
		}
	}

	public void SetTimeMultiplier(float value) {
		timeMultiplier = value;
	}

	public void PreviewInit() {
		Init();
	}

	public void ShowUpgrade(UpgradeValue upgradeValue) {
		switch (upgradeValue.Name) {
			case "Bar1TraiesNum":
				SetTraies(upgradeValue.Value);
				break;
			case "Bar1Speed":
				SetTimeMultiplier(System.Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(string.Format("Bar1Speed_{0}", upgradeValue.Value), "TimeMultiplier")));
				break;
		}
	}

	public GameObject GetArrowPoint() {
		return pointArrow;
	}

	void OnBarOrder(Notification notification) {
		// The `as` cast enqueues null for data that is not a BarOrder; Worker then takes it and
		// leaves the slot empty, so that entry is skipped.
		orderQueue.Add(notification.data as BarOrder);
	}

	IEnumerator Worker() {
		while (true)
		{
			// The slot is filled only after Cooking has cleared it, so orders run strictly in
			// arrival order, one at a time.
			if (currentCookingOrder == null && orderQueue.Count > 0) {
				currentCookingOrder = orderQueue[0];
				orderQueue.RemoveAt(0);
			}
			yield return null;
		}
	}

	IEnumerator Cooking() {
		float deltaTime = 0;
		float timeCooking = 0;

		int countBarTraies = barTraies.Count;

		while (true) {
			if (currentCookingOrder != null) {
				NotificationCenter.DefaultCenter().PostNotification(this, "OnBarStartCooking", currentCookingOrder.Ingredient);
				Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("bar_grill_work"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
				progressBar.gameObject.SetActive(true);

				Vector3 newPosBar = new Vector3(currentCookingOrder.Sender.transform.position.x, currentCookingOrder.Sender.transform.position.y, currentCookingOrder.Sender.transform.position.z - offsetProgressBar);
				progressBar.GetComponent<RectTransform>().position = newPosBar;

				deltaTime = 0;
				// Cook time is the order's base time scaled by the speed multiplier; for example,
				// 4 s × 0.75 = 3 s, and the bar fills from 0 to 1 over that span.
				timeCooking = currentCookingOrder.Time * timeMultiplier;

				while (deltaTime < timeCooking) {
					deltaTime += Time.deltaTime;
					progressBar.value = deltaTime / timeCooking;
					yield return null;
				}

				// When every active tray is full, OnOrdersQueueEmpty is posted here before Cooking
				// blocks in WaitingPlace.
				if (!AnyPlaceIsFree() && orderQueue.Count >= 0) {
					NotificationCenter.DefaultCenter().PostNotification(this, "OnOrdersQueueEmpty");
				}

				// Blocks frame by frame until some active tray is free; the full progress bar
				// stays visible meanwhile.
				yield return WaitingPlace();

				countBarTraies = barTraies.Count;

				// The ingredient goes onto the first free tray in list order.
				for (int i = 0; i < countBarTraies; i++)
				{
					if (barTraies[i].IsFree()) {
						barTraies[i].Init(currentCookingOrder.Ingredient);
						break;
					}
				}

				NotificationCenter.DefaultCenter().PostNotification(this, "OnBarOrderComplete", currentCookingOrder.Ingredient);
				Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("bar_grill_ready"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
				NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", achievmentInfo);
				(currentCookingOrder.Sender as INotificationCallback).SuccessfulCallback();
				// Clearing the slot lets Worker pull the next queued order on a following frame.
				currentCookingOrder = null;

				progressBar.gameObject.SetActive(false);

				if (orderQueue.Count == 0) {
					NotificationCenter.DefaultCenter().PostNotification(this, "OnOrdersQueueEmpty");
				}
			}
			yield return null;
		}
	}

	IEnumerator WaitingPlace() {
		int countBarTraies = barTraies.Count;
		bool freePlaceExist = false;

		while (!freePlaceExist)
		{
			freePlaceExist = AnyPlaceIsFree();
			yield return null;
		}
	}

	/// <summary>
	/// Only trays whose GameObject is active count, so trays hidden by SetTraies never count as
	/// free.
	/// </summary>
	bool AnyPlaceIsFree() {
		for (int i = 0, len = barTraies.Count; i < len; i++)
		{
			if (barTraies[i].gameObject.activeSelf && (barTraies[i].IsFree())) {
				return true;
			}
		}

		return false;
	}
}
