/*
 * Drives the in-game UI through named windows of RENDATIA_WindowManager. It spawns progress-bar
 * prefabs, picks one of three finish panels from the level's money, shows, moves, measures and
 * closes the shared hint panel, and opens or closes the pause panel while keeping
 * LevelLoopManager.IsPause in step. Finish and hint panels are looked up by name and filled
 * through their own Init before they are opened.
 */
using UnityEngine;
using System.Collections;
using RENDATIA;
using Cyvatix.Core;
using Cyvatix.Audio;

public class UIManagerGame :  LocalSingletonBehaviour<UIManagerGame>
{
	public Transform MoneyBar;
	public UIPanelStatus UIPanelStatus;

	/// <summary>
	/// Registers this object with the default NotificationCenter under the level end, level start
	/// and money pick-up names; nothing in this class removes those registrations.
	/// </summary>
	public void DoInit()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "OnLevelEnd");
		NotificationCenter.DefaultCenter().AddObserver(this, "OnLevelStart");
		NotificationCenter.DefaultCenter().AddObserver(this, "OnMoneyPickedUp");
	}

	/// <summary>
	/// Each call instantiates a fresh copy of the named UI prefab at the origin with no parent, so
	/// the caller owns it and must place and destroy it; the freezer and firework getters work the
	/// same way.
	/// </summary>
	public GameObject GetBlenderProgressBar()
	{
		GameObject GOPrefab = ResourcesManager.I.GetUIPrefab("BlenderProgressBar");
		GameObject GOIns = Object.Instantiate(GOPrefab, Vector3.zero, Quaternion.identity);

		return GOIns;
	}

	public GameObject GetFreezerProgressBar()
	{
		GameObject GOPrefab = ResourcesManager.I.GetUIPrefab("FreezerProgressBar");
		GameObject GOIns = Object.Instantiate(GOPrefab, Vector3.zero, Quaternion.identity);

		return GOIns;
	}

	public GameObject GetFireworkProgressBar()
	{
		GameObject GOPrefab = ResourcesManager.I.GetUIPrefab("FireworkProgressBar");
		GameObject GOIns = Object.Instantiate(GOPrefab, Vector3.zero, Quaternion.identity);
		
		return GOIns;
	}

	/// <summary>
	/// Expert is tested before Goal, so the higher tier wins: with Goal 100 and Expert 200, a
	/// MoneyLevel of 250 opens the expert panel, 150 the goal panel and 90 the fail panel. Each
	/// branch runs the panel's Init before opening it and passes its matching sound method as
	/// OpenWindow's first callback.
	/// </summary>
	public void ShowPanelFinish()
	{
		if (LevelLoopManager.I.MoneyLevel >= LevelLoopManager.I.GetCurrentLevel().Expert)
		{
			RENDATIA_WindowManager.I.GetWindow("PanelFinishExpert").GetComponent<UIPanelFinish>().Init();
			RENDATIA_WindowManager.I.OpenWindow(OnPanelFinishOpenedExpert, null, "PanelFinishExpert");
		}
		else if (LevelLoopManager.I.MoneyLevel >= LevelLoopManager.I.GetCurrentLevel().Goal)
		{
			RENDATIA_WindowManager.I.GetWindow("PanelFinishGoal").GetComponent<UIPanelFinish>().Init();
			RENDATIA_WindowManager.I.OpenWindow(OnPanelFinishOpenedGoal, null, "PanelFinishGoal");
		}
		else
		{
			RENDATIA_WindowManager.I.GetWindow("PanelFinishFail").GetComponent<UIPanelFinish>().Init();
			RENDATIA_WindowManager.I.OpenWindow(OnPanelFinishOpenedFail, null, "PanelFinishFail");
		}
	}

	/// <summary>
	/// Coroutine that yields one frame at a time while the hint window is open or opening, and ends
	/// at once if it is already closed.
	/// </summary>
	public IEnumerator WaitForClosePanelHint()
	{
		while (RENDATIA_WindowManager.I.IsOpenOrOpening("PanelHint"))
			yield return null;
	}

	/// <summary>
	/// Init runs before OpenWindow so the hint opens with the new text and callbacks;
	/// onAfterPanelOpen goes in OpenWindow's second callback slot.
	/// </summary>
	public void ShowPanelHint(string text, bool buttonExist, System.Action onAfterPanelOpen, System.Action onAfterPanelClose, System.Action onBeforePanelClose, Vector3 position, bool canClickClose = false, bool timeClose = false, float delayClose = 1.0f)
	{
		UIPanelHint panel = RENDATIA_WindowManager.I.GetWindow("PanelHint").GetComponent<UIPanelHint>();
		panel.Init(text, buttonExist, onAfterPanelClose, onBeforePanelClose, position, canClickClose, timeClose, delayClose, false);

		// use to update SortingLayer for Tutorial Object
		RENDATIA_WindowManager.I.OpenWindow(null, onAfterPanelOpen, "PanelHint", false, false, false, 1);
		TutorialManager.I.UpdateSiblingIndexArrow();
	}

	/// <summary>
	/// Same as the overload above, but the hint is placed at Vector3.zero.
	/// </summary>
	public void ShowPanelHint(string text, bool buttonExist, System.Action onAfterPanelOpen, System.Action onAfterPanelClose, System.Action onBeforePanelClose, bool canClickClose = false, bool timeClose = false, float delayClose = 1.0f)
	{
		UIPanelHint panel = RENDATIA_WindowManager.I.GetWindow("PanelHint").GetComponent<UIPanelHint>();
		panel.Init(text, buttonExist, onAfterPanelClose, onBeforePanelClose, Vector3.zero, canClickClose, timeClose , delayClose, false);

		// use to update SortingLayer for Tutorial Object
		RENDATIA_WindowManager.I.OpenWindow(null, onAfterPanelOpen, "PanelHint", false, false, false, 1);
		TutorialManager.I.UpdateSiblingIndexArrow();
	}

	public void MovePanelHint(Vector3 offset)
	{
		UIPanelHint panel = RENDATIA_WindowManager.I.GetWindow("PanelHint").GetComponent<UIPanelHint>();
		RectTransform panelRect = panel.GetComponent<RectTransform>();
		// Offsets accumulate: two calls with (10, 0, 0) move the panel 20 units.
		panelRect.position = panelRect.position + offset;
	}

	public void ClosePanelHint()
	{
		RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelHint", false);
	}

	public Vector3 GetSizePanelHint()
	{
		UIPanelHint panel = RENDATIA_WindowManager.I.GetWindow("PanelHint").GetComponent<UIPanelHint>();
		// Scales the hint's sizeDelta by 0.75 and puts its height on z with y at 0: a 400 by 200
		// panel gives (300, 0, 150).
		return new Vector3(panel.GetComponent<RectTransform>().sizeDelta.x * 0.75f, 0.0f, panel.GetComponent<RectTransform>().sizeDelta.y * 0.75f);
	}

	void OnPanelFinishOpenedExpert()
	{
		SingletonGlobal<AudioManager>.Instance.PlaySound(ResourcesManager.I.GetSfx("level_expert"));
	}

	void OnPanelFinishOpenedGoal()
	{
		SingletonGlobal<AudioManager>.Instance.PlaySound(ResourcesManager.I.GetSfx("level_goal"));
	}

	void OnPanelFinishOpenedFail()
	{
		SingletonGlobal<AudioManager>.Instance.PlaySound(ResourcesManager.I.GetSfx("level_fail"));
	}

	/// <summary>
	/// When requested, the click sound plays before the window changes, and the pause flag is set
	/// right after the panel opens or closes.
	/// </summary>
	public void SetPause(bool value, bool sfxClick = false)
	{
		if (sfxClick)
			SingletonGlobal<AudioManager>.Instance.PlaySound(ResourcesManager.I.GetSfx("buttonclick"));

		if (value) {
			RENDATIA_WindowManager.I.OpenWindow(null, null, "PanelPause");
			LevelLoopManager.I.IsPause = true;
		} else {
			RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelPause");
			LevelLoopManager.I.IsPause = false;
		}
	}

	public void Pause(bool sfxClick)
	{
		SetPause(true, sfxClick);
	}
	
	public void Unpause(bool sfxClick)
	{
		SetPause(false, sfxClick);
	}

	public void OpenMainMenu()
	{
		LevelInitManager.I.OpenMainMenu();
	}
}
