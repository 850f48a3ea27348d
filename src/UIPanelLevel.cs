/*
 * Level start panel. DoInit stores the level number, goal, expert score, current score and up to
 * two tasks, and Init later writes them into the texts and lays out the task rows. Task icons
 * appear only once the level flagged on the map has a saved score that reaches its goal; the text
 * is then anchored further right to make room for the icon. Play runs the transition on
 * MetaMapManager, loading the shop for the level held in that manager's flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;

public class UIPanelLevel : MonoBehaviour {
	const float minXanchcor1 = 0.4072723f;
	const float minXanchcor2 = 0.327f;

	[SerializeField] TextMeshProUGUI textLevel;
	[SerializeField] TextMeshProUGUI textGoal;
	[SerializeField] TextMeshProUGUI textExpert;
	[SerializeField] TextMeshProUGUI textScores;

	[SerializeField] Image imageStateTask1Icon;
	[SerializeField] Image imageStateTask2Icon;

	[SerializeField] TextMeshProUGUI textMessageTask1;
	[SerializeField] TextMeshProUGUI textMessageTask2;

	[SerializeField] Color ColorCompeleteTask;
	[SerializeField] Color ColorProgressTask;

	[SerializeField] Sprite spriteCompleteTask;
	[SerializeField] Sprite spriteUncompleteTask;

	int number;
	int goal;
	int expert;
	int scores;

	TaskGame task1;
	TaskGame task2;

	public void Play() {
		if (Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.IsPlaying(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu"))) {
			Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu"), 0.1f);
		}
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
		// The coroutine is hosted on the map manager, so it keeps running even if this panel is
		// deactivated during the fade.
		LocalSingletonBehaviour<MetaMapManager>.I.StartCoroutine(PlayCoroutine());
	}

	IEnumerator PlayCoroutine() {
		if (Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.IsPlaying(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu"))) {
			Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu"), 0.1f);
		}
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
		LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
		// The shop is loaded only after the fade-in has finished.
		yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
		GlobalSingletonBehaviour<TransitionManager>.I.LoadShop(LocalSingletonBehaviour<MetaMapManager>.I.UILevelFlag.TargetLevel, true, 0);
	}

	public void Close() {
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
		LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelStart", false, true);
	}

	/// <summary>
	/// This only stores the values; Init must be called afterwards for anything to appear.
	/// </summary>
	public void DoInit(int number, int goal, int expert, int scores, TaskGame task1, TaskGame task2) {
		this.number = number;
		this.goal = goal;
		this.expert = expert;
		this.scores = scores;
		this.task1 = task1;
		this.task2 = task2;
	}
	
	public void Init() {		
		// The localized format string receives the level number as {0}.
		textLevel.text = string.Format(LocalizationManager.Instance.GetText("levelpanel_txt1"), number);
		// A literal "$" prefix is used, so a goal of 1500 shows as "$1500".
		textGoal.text = string.Format("${0}", goal);
		textExpert.text = string.Format("${0}", expert);
		textScores.text = string.Format("${0}", scores);

		// A null task hides both its text and its icon.
		if (task1 == null) {
			textMessageTask1.gameObject.SetActive(false);
			imageStateTask1Icon.gameObject.SetActive(false);
		}
		else {
			textMessageTask1.text = task1.MessageTask;
			textMessageTask1.gameObject.SetActive(true);
			// The check reads the level flagged on the map, not the values given to DoInit, so
			// both must refer to the same level.
			if (LocalSingletonBehaviour<MetaMapManager>.I.UILevelFlag.LevelInfo.DumpLevel.Scores >= LocalSingletonBehaviour<MetaMapManager>.I.UILevelFlag.LevelInfo.Level.Goal) {
				imageStateTask1Icon.gameObject.SetActive(true);
				// Only the min x anchor moves and y is kept; zero position and size make the text
				// fill the new anchor span.
				textMessageTask1.GetComponent<RectTransform>().anchorMin = new Vector2(minXanchcor1, textMessageTask1.GetComponent<RectTransform>().anchorMin.y);
				textMessageTask1.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
				textMessageTask1.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
				// A task in IsDone gets the complete sprite and colour; any other state gets the
				// uncomplete sprite and the progress colour.
				imageStateTask1Icon.sprite = (task1.CurrentState == TaskGame.StateTask.IsDone) ? spriteCompleteTask : spriteUncompleteTask;
				textMessageTask1.color = (task1.CurrentState == TaskGame.StateTask.IsDone) ? ColorCompeleteTask : ColorProgressTask;
			}
			else {
				// Before the goal is reached the row starts further left at the smaller anchor,
				// the icon stays hidden, and the colour still reflects the task state.
				textMessageTask1.GetComponent<RectTransform>().anchorMin = new Vector2(minXanchcor2, textMessageTask1.GetComponent<RectTransform>().anchorMin.y);
				textMessageTask1.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
				textMessageTask1.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
				textMessageTask1.color = (task1.CurrentState == TaskGame.StateTask.IsDone) ? ColorCompeleteTask : ColorProgressTask;
				imageStateTask1Icon.gameObject.SetActive(false);
			}
		}

		// The second task follows the same rules as the first.
		if (task2 == null) {
			textMessageTask2.gameObject.SetActive(false);
			imageStateTask2Icon.gameObject.SetActive(false);
		}
		else {
			textMessageTask2.text = task2.MessageTask;
			textMessageTask2.gameObject.SetActive(true);
			if (LocalSingletonBehaviour<MetaMapManager>.I.UILevelFlag.LevelInfo.DumpLevel.Scores >= LocalSingletonBehaviour<MetaMapManager>.I.UILevelFlag.LevelInfo.Level.Goal) {
				imageStateTask2Icon.gameObject.SetActive(true);
				textMessageTask2.GetComponent<RectTransform>().anchorMin = new Vector2(minXanchcor1, textMessageTask2.GetComponent<RectTransform>().anchorMin.y);
				textMessageTask2.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
				textMessageTask2.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
				imageStateTask2Icon.sprite = (task2.CurrentState == TaskGame.StateTask.IsDone) ? spriteCompleteTask : spriteUncompleteTask;
				textMessageTask2.color = (task2.CurrentState == TaskGame.StateTask.IsDone) ? ColorCompeleteTask : ColorProgressTask;
			}
			else {
				textMessageTask2.GetComponent<RectTransform>().anchorMin = new Vector2(minXanchcor2, textMessageTask2.GetComponent<RectTransform>().anchorMin.y);
				textMessageTask2.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
				textMessageTask2.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
				textMessageTask2.color = (task2.CurrentState == TaskGame.StateTask.IsDone) ? ColorCompeleteTask : ColorProgressTask;
				imageStateTask2Icon.gameObject.SetActive(false);
			}
		}
	}
}
