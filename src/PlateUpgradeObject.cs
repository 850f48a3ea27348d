/*
 * Drives one clickable upgrade plate in a shop scene: it decides whether the plate shows, what the
 * next level costs, and whether the player can afford it. Init reads the level and the config to
 * set the plate's visibility, cost and sprite. Hovering previews the next level on the linked
 * objects and fills the shared "PanelBuy" window with name, description, cost and a skill meter. A
 * click only arms that open window's confirm step; its answer comes back through UpgradeCallback,
 * which may run Upgrade. Notifications registered in Awake refresh the sprite when money changes
 * and toggle clicking or place a tutorial arrow for this plate's key.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class PlateUpgradeObject : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
	public enum TypeUpgrade
	{
		Environment,
		Object
	}

	[SerializeField]
	private ObjectController objectController;
	[SerializeField]
	private GameObject parentObject;
	[SerializeField]
	private TypeUpgrade typeUpgrade;
	[SerializeField]
	private Color ColorPointerEnter;
	[SerializeField]
	private Color ColorPointerExit;
	[SerializeField]
	private MonoBehaviour[] ObjectUpgrades;
	[SerializeField]
	private GameObject PointUIPanel;
	[SerializeField]
	private PlateUpgradeParent plateUpgradeParent;
	[SerializeField]
	private int minUpgrade;

	/// <summary>
	/// Base id used three ways: joined with a level as "Key_level" for config and description
	/// lookups, switched on directly for bar data and names, and prefixed as "Upgrade" + key to
	/// match tutorial notifications.
	/// </summary>
	public string KeyUpgrade = "KeyUpgrade";

	private SpriteRenderer spriteRenderer;

	/// <summary>
	/// Current level of this upgrade; the cost shown is read from level UpgradeValue + 1 and
	/// hovering previews that same level.
	/// </summary>
	private int upgradeValue;

	public int UpgradeValue
	{
		get
		{
			return upgradeValue;
		}
		set
		{
			upgradeValue = value;
		}
	}

	public int CostUpgrade
	{
		get;
		set;
	}

	/// <summary>
	/// Starts true in Awake and is switched only by the TurnOn, TurnOff and SetActiveAllObjects
	/// notifications; OnPointerClick ignores clicks while it is false.
	/// </summary>
	private bool CanClick
	{
		get;
		set;
	}

	private void Awake()
	{
		CanClick = true;

		spriteRenderer = GetComponent<SpriteRenderer>();

		// Each registered name matches a method below that takes a Notification, so renaming one
		// side breaks delivery.
		NotificationCenter.DefaultCenter().AddObserver(this, "OnScoresCountChanged");
		NotificationCenter.DefaultCenter().AddObserver(this, "SetActiveAllObjects");
		NotificationCenter.DefaultCenter().AddObserver(this, "TurnOffObject");
		NotificationCenter.DefaultCenter().AddObserver(this, "TurnOnObject");
		NotificationCenter.DefaultCenter().AddObserver(this, "OnRotateArrow");
	}

	public GameObject GetPointUI()
	{
		return PointUIPanel;
	}

	public void Init(int value)
	{
		// Hide checks run in order and each returns early, so a hidden plate keeps its previous
		// UpgradeValue and CostUpgrade.
		if (parentObject != null && !parentObject.activeSelf)
		{
			gameObject.SetActive(false);
			return;
		}

		// Only a single linked object is checked; with two or more entries this step passes
		// regardless of their state.
		if (ObjectUpgrades.Length == 1 && !ObjectUpgrades[0].gameObject.activeSelf)
		{
			gameObject.SetActive(false);
			return;
		}
			
		// Only the lower bound matters here. For example, minUpgrade 1 and value 0 give 1, so the
		// next key becomes "Key_1".
		value = Mathf.Clamp(value, minUpgrade, int.MaxValue);
		string keyUpgradeNext = string.Format("{0}_{1}", KeyUpgrade, value);

		if (objectController != null)
		{
			if (!objectController.CanBeUpgrade(keyUpgradeNext))
			{
				gameObject.SetActive(false);
				return;
			}
		}
		else
		{
			// Reads the flag for the level just built, not the following one.
			bool nextCanBeUpgraded = Convert.ToBoolean(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyUpgradeNext, "CanUpgradeNext"));

			if (typeUpgrade == TypeUpgrade.Object)
			{
				if (!nextCanBeUpgraded)
				{
					gameObject.SetActive(false);
					return;
				}
			}
			else
			{
				// Level 0 of an environment upgrade skips the CanUpgradeNext check and is shown
				// one level ahead.
				if (value > 0)
				{
					if (!nextCanBeUpgraded)
					{
						gameObject.SetActive(false);
						return;
					}
				}
				else
				{
					// Shifting to value + 1 makes the cost come from level value + 2. For example,
					// "Walls" at 0 gives UpgradeValue 1 and reads the "Walls_2" entry, column
					// "CostUpgradeWorld" plus the CurrentWorld number. This path also skips the
					// zero-cost hide below.
					this.UpgradeValue = value + 1;
					gameObject.SetActive(true);
					spriteRenderer.color = ColorPointerExit;
					CostUpgrade = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(string.Format("{0}_{1}", KeyUpgrade, this.UpgradeValue + 1), string.Format("CostUpgradeWorld{0}", (int)LocalSingletonBehaviour<ShopInitManager>.I.CurrentWorld)));

					CheckReady(GlobalSingletonBehaviour<UserData>.I.GetMoney(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld()));
					return;
				}
			}
		}
			
		this.UpgradeValue = value;
		spriteRenderer.color = ColorPointerExit;
		// Cost of the next level for the current shop world. For example, UpgradeValue 2 reads
		// "Key_3".
		CostUpgrade = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(string.Format("{0}_{1}", KeyUpgrade, this.UpgradeValue + 1), string.Format("CostUpgradeWorld{0}", (int)LocalSingletonBehaviour<ShopInitManager>.I.CurrentWorld)));

		// A zero cost hides the plate, but CheckReady below still runs and sets the sprite on the
		// hidden object.
		if (CostUpgrade.Equals(0))
		{
			gameObject.SetActive(false);
		}

		CheckReady(GlobalSingletonBehaviour<UserData>.I.GetMoney(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld()));
	}

	private void OnScoresCountChanged(Notification notification)
	{
		// The posted data must be an int money amount, as the cast here and the post in Upgrade
		// assume.
		CheckReady((int)notification.data);
	}

	private void CheckReady(int money)
	{
		// Equal money counts as affordable. For example, money 150 and cost 150 select
		// "plateAvailable".
		spriteRenderer.sprite = money >= CostUpgrade ? LocalSingletonBehaviour<ResourcesManager>.I.GetCommonSprite("plateAvailable") : LocalSingletonBehaviour<ResourcesManager>.I.GetCommonSprite("plateUnavailable");
	}

	bool CanUpgrade()
	{
		// Reads live money for the current scene world instead of the sprite state, so it can be
		// out of step with what the plate shows.
		return GlobalSingletonBehaviour<UserData>.I.GetMoney(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld()) >= CostUpgrade;
	}

	void Upgrade()
	{
		// Guards against a second upgrade through the same parent, such as a repeated accept.
		if (plateUpgradeParent.IsUpgraded)
		{
			return;
		}
			
		plateUpgradeParent.IsUpgraded = true;

		// Level rises before ImproveUpgrade so the manager receives the new level with the cost
		// that was shown for it.
		this.UpgradeValue++;
		LocalSingletonBehaviour<UpgradesManager>.I.ImproveUpgrade(KeyUpgrade, this.UpgradeValue, CostUpgrade);
		// Broadcasts the money read after ImproveUpgrade so every listening plate, this one
		// included, re-runs CheckReady.
		NotificationCenter.DefaultCenter().PostNotification(this, "OnScoresCountChanged", GlobalSingletonBehaviour<UserData>.I.GetMoney(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld()));

		// Collider and sprite are turned off, so this plate takes no more pointer events and is no
		// longer visible, though the GameObject stays active.
		GetComponent<BoxCollider>().enabled = false;
		spriteRenderer.enabled = false;

		ActivateEffectUpgrade();
	}

	void ActivateEffectUpgrade()
	{
		int Length = ObjectUpgrades.Length;
		for (int i = 0; i < Length; i++)
		{
			// Linked objects without an EffectableObject component are skipped.
			if (ObjectUpgrades[i].GetComponent<EffectableObject>() != null)
			{
				ObjectUpgrades[i].GetComponent<EffectableObject>().PlayEffect();
			}
		}
	}

	void UpgradeCallback(bool isAccept)
	{
		if (isAccept)
		{
			// Money is checked again at accept time, so an accept without enough money only closes
			// the window.
			if (CanUpgrade())
			{
				Upgrade();
			}
		}
		else
		{
			// Decline path turns the confirm step off before the close below.
			LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelBuy").GetComponent<UIPanelBuy>().SetActiveConfirm(false);
		}

		// Runs on both answers; clearing IsActive lets hover enter and exit drive the window
		// again.
		LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelBuy", false, false);
		LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelBuy").GetComponent<UIPanelBuy>().IsActive = false;
	}

	private void ShowInfoUpgrade()
	{
		// Built before the window is filled; the bar update below uses it after Init so the window
		// shows this plate's meter.
		SkillMeterData skillMeterData = GetSkillMeterData(KeyUpgrade, this.UpgradeValue);

		// The description text is looked up for "Key_(UpgradeValue + 1)" and formatted with
		// GetValueUpgradeForBar; the cost line formats CostUpgrade into "shop_txt1";
		// UpgradeCallback is what the window calls with the player's answer.
		LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelBuy").GetComponent<UIPanelBuy>().Init(
			LocalizationManager.Instance.GetText(GetIdUpgradeName(KeyUpgrade)),
			string.Format(LocalizationManager.Instance.GetText(GetIdUpgradeDesc(string.Format("{0}_{1}", KeyUpgrade, this.UpgradeValue + 1))), GetValueUpgradeForBar(KeyUpgrade, this.UpgradeValue)),
			string.Format(LocalizationManager.Instance.GetText("shop_txt1"), CostUpgrade),
			GetPointUI().transform.position,
			UpgradeCallback
		);

		LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelBuy").GetComponent<UIPanelBuy>().SkillMeterProgressBar.UpdateBar
		(
			skillMeterData.Value,
			skillMeterData.MaxValue,
			skillMeterData.DemoValue,
			skillMeterData.Type
		);

		// Opening comes last so the window shows already filled.
		LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelBuy", false, false, false, 0);
	}

	/// <summary>
	/// Returns the number placed in the description text for the next level. Fixed cases return a
	/// constant; cost cases return the next level's "AdditionalCost"; speed cases return the
	/// percent drop from the current to the next level.
	/// </summary>
	int GetValueUpgradeForBar(string idUpgrade, int currentUpgrade)
	{
		string keyPreviousUpgrade = string.Format("{0}_{1}", idUpgrade, currentUpgrade);
		string keyNextUpgrade = string.Format("{0}_{1}", idUpgrade, currentUpgrade + 1);

		switch (idUpgrade)
		{
			//Floor, FloorCustomers, Table01 - Table05
			case "Floor":
			case "FloorCustomers":
			case "Table01": case "Table02": case "Table03": case "Table04": case "Table05":
				return 1;
			//Furniture, Walls
			case "Furniture": case "Walls":
				return 1;
			//Photozone
			case "Photozone":
				return 25;
			//Fruitbin
			case "Fruitbin1":
			case "Fruitbin2":
			case "Fruitbin3":
				return Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyNextUpgrade, "AdditionalCost"));
			//Sauces1
			case "Sauces1":
				return Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyNextUpgrade, "AdditionalCost"));
			//JuicerBlenders
			case "JuicerBlenders":
				// The first blender levels return 1; from next level 4 on, the WorkDuration drop
				// is used. For example, 10 to 8 gives (10 - 8) / 10 * 100 = 20.
				if (currentUpgrade + 1 < 4)
				{
					return 1;
				}
				else
				{
					return Mathf.RoundToInt((Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyPreviousUpgrade, "WorkDuration")) - Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyNextUpgrade, "WorkDuration"))) / Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyPreviousUpgrade, "WorkDuration")) * 100);
				}
			//JuicerTraies
			case "JuicerTraies":
				return 1;
			//Bar1Speed
			case "Bar1Speed":
				// Same percent formula on TimeMultiplier. For example, 1.5 to 1.2 gives 0.3 / 1.5
				// * 100 = 20.
				return Mathf.RoundToInt((Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyPreviousUpgrade, "TimeMultiplier")) - Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyNextUpgrade, "TimeMultiplier"))) / Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyPreviousUpgrade, "TimeMultiplier")) * 100);
			//Bar1TraiesNum
			case "Bar1TraiesNum":
				return 1;
			//Bread1
			case "Bread1":
				return Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyNextUpgrade, "AdditionalCost"));
			//Freezer1
			case "Freezer1":
				return 50;
			//Freezer2
			case "Freezer2":
				// The first Freezer2 step returns 1; later steps use the WorkDuration percent
				// drop.
				if (currentUpgrade == 0)
				{
					return 1;
				}
				else
				{
					return Mathf.RoundToInt((Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyPreviousUpgrade, "WorkDuration")) - Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyNextUpgrade, "WorkDuration"))) / Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyPreviousUpgrade, "WorkDuration")) * 100);
				}
			//Firework1
			case "Firework1":
				// Divides the cooldown drop by a fixed 30 rather than by the previous cooldown.
				// For example, 30 to 24 gives 6 / 30 * 100 = 20.
				return Mathf.RoundToInt((Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyPreviousUpgrade, "Cooldown")) - Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyNextUpgrade, "Cooldown"))) / 30 * 100);
			//InventoryCapacity
			case "InventoryCapacity":
				return 1;
			// Ids not listed give 0 to the description format.
			default: return 0;
		}
	}

	/// <summary>
	/// Builds the skill meter for the hovered plate: Value is the current state, DemoValue the
	/// preview after upgrading, MaxValue the bar's end, and Type the bar's label kind.
	/// </summary>
	SkillMeterData GetSkillMeterData(string idUpgrade, int currentUpgrade)
	{
		string keyPreviousUpgrade = string.Format("{0}_{1}", idUpgrade, currentUpgrade);
		string keyNextUpgrade = string.Format("{0}_{1}", idUpgrade, currentUpgrade + 1);

		SkillMeterData skillMeterData = new SkillMeterData();

		switch (idUpgrade)
		{
			//Floor, FloorCustomers
			case "Floor":
			case "FloorCustomers":
				// Combines a scaled artifact wait time with the world's base wait. For example,
				// artifact time 1.0 and base wait 30 give 80 + 30 = 110, with preview 111 of 113.
				skillMeterData.Value = Mathf.RoundToInt(80f * Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(string.Format("timewait_{0}", GlobalSingletonBehaviour<UserData>.I.GetArtifact("timewait")), "time"))) + GameConst.GetTimeWaitForCustomers(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld());
				skillMeterData.DemoValue = skillMeterData.Value + 1;
				skillMeterData.MaxValue = 113;
				skillMeterData.Type = SkillMeterData.Types.Time;
				break;
			//Table01 - Table05
			case "Table01":
			case "Table02":
			case "Table03":
			case "Table04":
			case "Table05":
				skillMeterData.Value = Mathf.RoundToInt(80f * Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(string.Format("timewait_{0}", GlobalSingletonBehaviour<UserData>.I.GetArtifact("timewait")), "time"))) + GameConst.GetTimeWaitForCustomers(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld());
				skillMeterData.DemoValue = skillMeterData.Value + 1;
				skillMeterData.MaxValue = 113;
				skillMeterData.Type = SkillMeterData.Types.Time;
				break;
			//Furniture, Walls
			case "Furniture":
			case "Walls":
				skillMeterData.Value = Mathf.RoundToInt(80f * Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(string.Format("timewait_{0}", GlobalSingletonBehaviour<UserData>.I.GetArtifact("timewait")), "time"))) + GameConst.GetTimeWaitForCustomers(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld());
				skillMeterData.DemoValue = skillMeterData.Value + 1;
				skillMeterData.MaxValue = 113;
				skillMeterData.Type = SkillMeterData.Types.Time;
				break;
			//Photozone
			case "Photozone":
				// Level 1 shows 25 of 50; any other level shows a full bar.
				skillMeterData.Value = currentUpgrade == 1 ? 25 : 50;
				skillMeterData.DemoValue = 50;
				skillMeterData.MaxValue = 50;
				skillMeterData.Type = SkillMeterData.Types.Tips;
				break;
			//Fruitbin1
			case "Fruitbin1":
				skillMeterData.Value = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetIngredientPropertieValue("fruit01", "Cost"));
				// Preview adds the next level's AdditionalCost to the ingredient's base cost, and
				// MaxValue equals the preview so it fills the bar.
				skillMeterData.DemoValue = skillMeterData.Value + Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyNextUpgrade, "AdditionalCost"));
				skillMeterData.MaxValue = skillMeterData.DemoValue;
				skillMeterData.Type = SkillMeterData.Types.Tips;
				break;
			//Fruitbin2
			case "Fruitbin2":
				skillMeterData.Value = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetIngredientPropertieValue("fruit02", "Cost"));
				skillMeterData.DemoValue = skillMeterData.Value + Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyNextUpgrade, "AdditionalCost"));
				skillMeterData.MaxValue = skillMeterData.DemoValue;
				skillMeterData.Type = SkillMeterData.Types.Tips;
				break;
			//Fruitbin3
			case "Fruitbin3":
				skillMeterData.Value = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetIngredientPropertieValue("fruit03", "Cost"));
				skillMeterData.DemoValue = skillMeterData.Value + Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyNextUpgrade, "AdditionalCost"));
				skillMeterData.MaxValue = skillMeterData.DemoValue;
				skillMeterData.Type = SkillMeterData.Types.Tips;
				break;
			//Sauce1
			case "Sauces1":
				// Integer average of three sauce costs that truncates. For example, 10, 11 and 13
				// give 34 / 3 = 11.
				skillMeterData.Value = (Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetIngredientPropertieValue("sauce01", "Cost")) + Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetIngredientPropertieValue("sauce02", "Cost")) + Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetIngredientPropertieValue("sauce03", "Cost"))) / 3;
				skillMeterData.DemoValue = skillMeterData.Value + Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyNextUpgrade, "AdditionalCost"));
				skillMeterData.MaxValue = skillMeterData.DemoValue;
				skillMeterData.Type = SkillMeterData.Types.Tips;
				break;
			//JuicerBlenders
			case "JuicerBlenders":
				// Below next level 4 the bar counts blenders; from there on it compares
				// WorkDuration, with the next level as Value and the current level as the full
				// bar.
				if (currentUpgrade + 1 < 4)
				{
					skillMeterData.Value = currentUpgrade;
					// The clamp's lower bound equals the value, so this yields current + 1 capped
					// at 4. For example, current 4 gives 4.
					skillMeterData.DemoValue = Mathf.Clamp(currentUpgrade + 1, currentUpgrade + 1, 4);
					skillMeterData.MaxValue = 4;
					skillMeterData.Type = SkillMeterData.Types.Amount;
				}
				else
				{
					skillMeterData.Value = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyNextUpgrade, "WorkDuration"));
					skillMeterData.DemoValue = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyPreviousUpgrade, "WorkDuration"));
					skillMeterData.MaxValue = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyPreviousUpgrade, "WorkDuration"));
					skillMeterData.Type = SkillMeterData.Types.Speed;
				}
				break;
			//JuicerTraies
			case "JuicerTraies":
				skillMeterData.Value = currentUpgrade;
				skillMeterData.DemoValue = Mathf.Clamp(currentUpgrade + 1, currentUpgrade + 1, 4);
				skillMeterData.MaxValue = 4;
				skillMeterData.Type = SkillMeterData.Types.Amount;
				break;
			//Bar1Speed
			case "Bar1Speed":
				// The subtraction cancels out, so Value equals the next TimeMultiplier and
				// DemoValue the current one, each converted to int.
				skillMeterData.Value = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyPreviousUpgrade, "TimeMultiplier")) - (Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyPreviousUpgrade, "TimeMultiplier")) - Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyNextUpgrade, "TimeMultiplier")));
				skillMeterData.DemoValue = skillMeterData.Value + (Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyPreviousUpgrade, "TimeMultiplier")) - Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyNextUpgrade, "TimeMultiplier")));
				skillMeterData.MaxValue = 3;
				skillMeterData.Type = SkillMeterData.Types.Speed;
				break;
			//Bar1TraiesNum
			case "Bar1TraiesNum":
				skillMeterData.Value = currentUpgrade;
				skillMeterData.DemoValue = Mathf.Clamp(currentUpgrade + 1, currentUpgrade + 1, 4);
				skillMeterData.MaxValue = 4;
				skillMeterData.Type = SkillMeterData.Types.Amount;
				break;
			//Bread1
			case "Bread1":
				skillMeterData.Value = (Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetIngredientPropertieValue("bread01", "Cost")) + Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetIngredientPropertieValue("bread02", "Cost")) + Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetIngredientPropertieValue("bread03", "Cost"))) / 3;
				skillMeterData.DemoValue = skillMeterData.Value + Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyNextUpgrade, "AdditionalCost"));
				skillMeterData.MaxValue = skillMeterData.DemoValue;
				skillMeterData.Type = SkillMeterData.Types.Tips;
				break;
			//Freezer1
			case "Freezer1":
				skillMeterData.Value = 1;
				skillMeterData.DemoValue = 2;
				skillMeterData.MaxValue = 2;
				skillMeterData.Type = SkillMeterData.Types.Speed;
				break;
			//Freezer2
			case "Freezer2":
				skillMeterData.Value = 1;
				skillMeterData.DemoValue = 2;
				skillMeterData.MaxValue = 2;
				// Same numbers either way; only the bar type changes between the first step and
				// later ones.
				if (currentUpgrade == 0)
				{
					skillMeterData.Type = SkillMeterData.Types.Amount;
				}
				else
				{
					skillMeterData.Type = SkillMeterData.Types.Speed;
				}
				break;
			//Firework1
			case "Firework1":
				// Measures the cooldown saved since level 1, plus 10. At level 1 the difference is
				// 0, so Value is 10 and DemoValue 20, out of 30.
				skillMeterData.Value = Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(string.Format("{0}_{1}", idUpgrade, 1), "Cooldown")) - Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyPreviousUpgrade, "Cooldown")) + 10;
				skillMeterData.DemoValue = skillMeterData.Value + Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(string.Format("{0}_{1}", idUpgrade, 1), "Cooldown")) - Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(keyPreviousUpgrade, "Cooldown")) + 10;
				skillMeterData.MaxValue = 30;
				skillMeterData.Type = SkillMeterData.Types.Speed;
				break;
			//InventoryCapacity
			case "InventoryCapacity":
				// Reads the field directly, which equals the currentUpgrade passed by
				// ShowInfoUpgrade.
				skillMeterData.Value = this.upgradeValue;
				skillMeterData.DemoValue = skillMeterData.Value + 1;
				skillMeterData.MaxValue = 4;
				skillMeterData.Type = SkillMeterData.Types.Amount;
				break;
		}

		// Ids with no case return a meter with no fields assigned.
		return skillMeterData;
	}
		
	/// <summary>
	/// Maps a bare upgrade id to its localization key for the window's title.
	/// </summary>
	string GetIdUpgradeName(string input)
	{
		switch (input) {
			//Floor
			case "Floor":
				return "shop_txt_upgrade01_name";
			//FloorCustomers
			case "FloorCustomers":
				return "shop_txt_upgrade02_name";
			//Table01
			case "Table01":
				return "shop_txt_upgrade03_name";
			//Table02
			case "Table02":
				return "shop_txt_upgrade04_name";
			//Table03
			case "Table03":
				return "shop_txt_upgrade05_name";
			//Table04
			case "Table04":
				return "shop_txt_upgrade06_name";
			//Table05
			case "Table05":
				return "shop_txt_upgrade07_name";
			//Furniture
			case "Furniture":
				return "shop_txt_upgrade08_name";
			//Walls
			case "Walls":
				return "shop_txt_upgrade09_name";
			//Photozone
			case "Photozone":
				return "shop_txt_upgrade10_name";
			//Fruitbin1
			case "Fruitbin1":
				return "shop_txt_upgrade11_name";
			//Fruitbin2
			case "Fruitbin2":
				return "shop_txt_upgrade12_name";
			//Fruitbin3
			case "Fruitbin3":
				return "shop_txt_upgrade13_name";
			//Sauces1
			case "Sauces1":
				return "shop_txt_upgrade14_name";
			//JuicerBlenders
			case "JuicerBlenders":
				return "shop_txt_upgrade15_name";
			//JuicerTraies
			case "JuicerTraies":
				return "shop_txt_upgrade16_name";
			//Bar1Speed
			case "Bar1Speed":
				return "shop_txt_upgrade17_name";
			//Bar1TraiesNum
			case "Bar1TraiesNum":
				return "shop_txt_upgrade18_name";
			//Bread1
			case "Bread1":
				return "shop_txt_upgrade19_name";
			//Freezer1
			case "Freezer1":
				return "shop_txt_upgrade20_name";
			//Freezer2
			case "Freezer2":
				return "shop_txt_upgrade21_name";
			//Firework1
			case "Firework1":
				return "shop_txt_upgrade22_name";
			//InventoryCapacity
			case "InventoryCapacity":
				return "shop_txt_upgrade23_name";
		}

		return string.Empty;
	}

	/// <summary>
	/// Takes the combined "Key_level" id; the number inside these keys follows its own order, not
	/// the one in GetIdUpgradeName. Unlisted levels fall through to string.Empty.
	/// </summary>
	string GetIdUpgradeDesc(string input)
	{
		switch (input) {
			//Freezer1 - 1|2
			case "Freezer1_1":
				return "shop_txt_upgrade01_value01_desc";
			case "Freezer1_2":
				return "shop_txt_upgrade01_value02_desc";
			//Freezer2 - 1|2
			case "Freezer2_1":
				return "shop_txt_upgrade02_value01_desc";
			case "Freezer2_2":
				return "shop_txt_upgrade02_value02_desc";
			//Bread1 - 2
			case "Bread1_2":
				return "shop_txt_upgrade03_value02_desc";
			//Bar1TraiesNum - 2|3|4
			case "Bar1TraiesNum_2":
				return "shop_txt_upgrade04_value02_desc";
			case "Bar1TraiesNum_3":
				return "shop_txt_upgrade04_value03_desc";
			case "Bar1TraiesNum_4":
				return "shop_txt_upgrade04_value04_desc";
			//Bar1Speed - 2
			case "Bar1Speed_2":
				return "shop_txt_upgrade05_value02_desc";
			//JuicerTraies - 2|3|4
			case "JuicerTraies_2":
				return "shop_txt_upgrade06_value02_desc";
			case "JuicerTraies_3":
				return "shop_txt_upgrade06_value03_desc";
			case "JuicerTraies_4":
				return "shop_txt_upgrade06_value04_desc";
			//JuicerBlenders - 2|3|4
			case "JuicerBlenders_2":
				return "shop_txt_upgrade07_value02_desc";
			case "JuicerBlenders_3":
				return "shop_txt_upgrade07_value03_desc";
			case "JuicerBlenders_4":
				return "shop_txt_upgrade07_value04_desc";
			//Sauces1 - 2
			case "Sauces1_2":
				return "shop_txt_upgrade08_value02_desc";
			//Fruitbin1 - 2
			case "Fruitbin1_2":
				return "shop_txt_upgrade09_value02_desc";
			//Fruitbin2 - 2
			case "Fruitbin2_2":
				return "shop_txt_upgrade10_value02_desc";
			//Fruitbin3 - 2
			case "Fruitbin3_2":
				return "shop_txt_upgrade11_value02_desc";
			//Photozone - 2
			case "Photozone_2":
				return "shop_txt_upgrade12_value02_desc";
			//Walls - 2
			case "Walls_2":
				return "shop_txt_upgrade13_value02_desc";
			//Furniture - 2
			case "Furniture_2":
				return "shop_txt_upgrade14_value02_desc";
			//Table01 - 2
			case "Table01_2":
				return "shop_txt_upgrade15_value02_desc";
			//Table02 - 2
			case "Table02_2":
				return "shop_txt_upgrade16_value02_desc";
			//Table03 - 2
			case "Table03_2":
				return "shop_txt_upgrade17_value02_desc";
			//Table04 - 2
			case "Table04_2":
				return "shop_txt_upgrade18_value02_desc";
			//Table05 - 2
			case "Table05_2":
				return "shop_txt_upgrade19_value02_desc";
			//FloorCustomers - 2
			case "FloorCustomers_2":
				return "shop_txt_upgrade20_value02_desc";
			//Floor - 2
			case "Floor_2":
				return "shop_txt_upgrade21_value02_desc";
			//Firework1 - 2|3
			case "Firework1_2":
				return "shop_txt_upgrade22_value02_desc";
			case "Firework1_3":
				return "shop_txt_upgrade22_value03_desc";
			//InventoryCapacity - 3|4
			case "InventoryCapacity_3":
				return "shop_txt_upgrade23_value03_desc";
			case "InventoryCapacity_4":
				return "shop_txt_upgrade23_value04_desc";
		}

		return string.Empty;
	}

	/// <summary>
	/// Previews a level on every linked object without changing UpgradeValue; hover passes
	/// UpgradeValue + 1 and exit passes UpgradeValue back.
	/// </summary>
	void SetUpgrade(int value)
	{
		int Length = ObjectUpgrades.Length;
		if (typeUpgrade == TypeUpgrade.Environment)
		{
			for (int i = 0; i < Length; i++)
			{
				(ObjectUpgrades[i] as EnvironmentObject).PreviewInit(value);
			}
		}
		else
		{
			for (int i = 0; i < Length; i++)
			{
				(ObjectUpgrades[i] as IUpgradeObject).ShowUpgrade(new UpgradeValue(KeyUpgrade, value));
			}
		}
	}

	#region IPointerHandler

	public void OnPointerClick(PointerEventData eventData)
	{
		// If panel buy is neither open nor opening, return.
		if (!LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpen("PanelBuy") && 
		    !LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpening("PanelBuy")) {
			return;
		}
		
		// If panel buy is active, return.
		if (LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelBuy").GetComponent<UIPanelBuy>().IsActive) {
			return;
		}
		
		// If can't click, return.
		if (!CanClick) {
			return;
		}
		
		// If can't upgrade, return.
		if (!CanUpgrade()) {
			return;
		}

		// Arms the confirm step and marks the window active, which makes hover enter and exit
		// return early so the window stays on this plate until UpgradeCallback clears it.
		LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelBuy").GetComponent<UIPanelBuy>().SetActiveConfirm(true);
		NotificationCenter.DefaultCenter().PostNotification(this, "OnPanelBuyOpen");
		LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelBuy").GetComponent<UIPanelBuy>().IsActive = true;
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		// While a purchase is being confirmed, hovering other plates must not replace the window's
		// contents.
		if (LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelBuy") != null &&
		    LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelBuy").GetComponent<UIPanelBuy>().IsActive) {
			return;
		}
		
		// Preview, highlight and info run in this order, so the linked objects already show the
		// next level when the window opens.
		SetUpgrade(this.UpgradeValue + 1);
		spriteRenderer.color = ColorPointerEnter;

		ShowInfoUpgrade();
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		// Same guard as enter, so leaving the plate during confirmation keeps the preview and
		// window.
		if (LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelBuy") != null &&
		    LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelBuy").GetComponent<UIPanelBuy>().IsActive) {
			return;
		}

		// Restores the current level on the linked objects, then closes the window that enter
		// opened.
		SetUpgrade(this.UpgradeValue);
		spriteRenderer.color = ColorPointerExit;

		LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelBuy", false, false);
	}

	#endregion

	#region Notifications

	void TurnOnObject(Notification notification)
	{
		// The posted data must be a string; only the name "Upgrade" + KeyUpgrade affects this
		// plate.
		if (((string)notification.data).Equals(string.Format("Upgrade{0}", KeyUpgrade)))
		{
			CanClick = true;
		}
	}

	void TurnOffObject(Notification notification)
	{
		if (((string)notification.data).Equals(string.Format("Upgrade{0}", KeyUpgrade)))
		{
			CanClick = false;
		}
	}

	void SetActiveAllObjects(Notification notification)
	{
		// Applies to every listening plate at once; the data must be a bool.
		CanClick = (bool)notification.data;
	}

	void OnRotateArrow(Notification notification)
	{
		DataTutorialArrow dataTutorialArrow = (DataTutorialArrow)notification.data;

		// Other plates ignore arrows meant for a different "Upgrade" + key name.
		if (!dataTutorialArrow.NameObject.Equals(string.Format("Upgrade{0}", KeyUpgrade)))
		{
			return;
		}
		LocalSingletonBehaviour<TutorialManager>.I.SetArrow(gameObject, dataTutorialArrow.SideArrow, dataTutorialArrow.OffsetArrow);
	}

	#endregion
}
