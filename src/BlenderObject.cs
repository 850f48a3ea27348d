/*
 * Blender station driven by a JuicerController. Init(GameObject) places a progress bar taken from
 * the UI manager and reads workDuration from config. Processing takes a matching inventory item,
 * starts the arrive animation and launches Working. Working waits for that animation, removes the
 * item from inventory, fills the bar over workDuration and posts "JuiceReady". The receiver
 * answers through SuccessfulCallback or FailedCallback, which reset the animation, the bar and
 * currentIngredient so the blender can be used again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BlenderObject : CookingObject, INotificationCallback {
	[SerializeField] float workDuration;
	[SerializeField] Slider progressBar;
	[SerializeField] int upgradeValue;

	Ingredient currentIngredient;

	AchievmentInfo achievmentInfo;

	public bool IsWorking { get; set; }

	public JuicerController JuicerController { get; set; }

	protected override void DoAwake() {
		base.DoAwake();
		achievmentInfo = new AchievmentInfo("cookfresh", 1, false, 1);
	}

	/// <summary>
	/// This overload reuses an existing slider and fixes the duration at 1 s instead of reading it
	/// from config.
	/// </summary>
	public void Init(Slider progressBar) {
		this.progressBar = progressBar;
		workDuration = 1f;
	}

	public override void OnPointerDown(PointerEventData eventData) {
		if (!CanClick) {
			return;
		}
		// Clicks are forwarded to the controller instead of being processed on this blender.
		JuicerController.ClickFirstBlender();
	}

	public void DestroyProgressBar() {
		if (progressBar != null && progressBar.gameObject != null) {
			Destroy(progressBar.gameObject);
		}
	}

	public void Init(GameObject point) {
		Sort();

		progressBar = LocalSingletonBehaviour<UIManagerGame>.I.GetBlenderProgressBar().GetComponent<Slider>();
		progressBar.transform.position = point.transform.position;
		// worldPositionStays is true, so the position copied from point survives the reparenting
		// to the UI canvas; local z is then forced to 1.
		progressBar.transform.SetParent(LocalSingletonBehaviour<EffectsManager>.I.CanvasUI.transform, true);
		progressBar.transform.localPosition = new Vector3(progressBar.transform.localPosition.x, progressBar.transform.localPosition.y, 1f);
		progressBar.transform.localRotation = Quaternion.identity;
		progressBar.transform.localScale = new Vector3(1f, 1f, 1f);

		progressBar.gameObject.SetActive(false);
		workDuration = System.Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(string.Format("JuicerBlenders_{0}", upgradeValue), "WorkDuration"));
	}

    protected override void Start () {
		base.Start();
		anim = GetComponent<Animator>();
	}

    public override void Sort() {
		
	}

    protected override IEnumerator Processing () {
		if (!CanClick) {
			CleanAllPointers();
			yield break;
		}

		CleanPointer();

		// currentIngredient is set in Working and cleared only by the callbacks, so a busy blender
		// ignores further processing.
		if (currentIngredient != null) {
			yield break;
		}

		// A null result means no suitable inventory item, and nothing starts.
		required = LocalSingletonBehaviour<InventoryManager>.I.GetItem(requiredValues, added.Value, 100);

		if (required != null) {
			if (anim != null) {
				anim.SetBool("IsArrive", true);
			}

			StartCoroutine(Working());
		}

		yield return null;
	}

	IEnumerator Working() {
		// Waiting to the end of the frame lets the animator enter the "IsArrive" state set in
		// Processing before its end is polled.
		yield return new WaitForEndOfFrame();
		while (anim.GetCurrentAnimatorStateInfo(0).IsName("IsArrive")) {
			yield return null;
		}
		anim.SetBool("IsArrive", false);
		IsWorking = true;
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("fruit_blender_work"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
		// The result is required + added; the same sum is posted on "JuiceReady" once the bar
		// completes.
		currentIngredient = required + added;
		NotificationCenter.DefaultCenter().PostNotification(this, "RemoveFromInventory", required);
		progressBar.gameObject.SetActive(true);
		anim.SetInteger("Required", required.Value);
		anim.SetBool("Work", true);
		float deltaTime = 0;
		while (deltaTime < workDuration) {
			deltaTime += Time.deltaTime;
			progressBar.value = deltaTime / workDuration;
			yield return null;
		}
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("fruit_blender_ready"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
		NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", achievmentInfo);
		NotificationCenter.DefaultCenter().PostNotification(this, "JuiceReady", required + added);
		IsWorking = false;
	}

    public override void SuccessfulCallback() {
		anim.SetBool("Work", false);
		progressBar.gameObject.SetActive(false);
		currentIngredient = null;
	}

    public override void FailedCallback() {
		// On failure the result is posted on "JuiceReady" again before the blender resets.
		NotificationCenter.DefaultCenter().PostNotification(this, "JuiceReady", required + added);
		currentIngredient = null;
		anim.SetBool("Work", false);
		progressBar.gameObject.SetActive(false);
	}
}
