/*
 * Pause-menu actions. Restart, level list and main menu each open the "PanelShowBox" confirmation
 * one priority above this window and hand it one of three callbacks bound in Awake; settings opens
 * the settings window and loads its values. An accepted confirmation resets time scale or pause
 * state and runs a fade-out coroutine that stops the music and loads the target scene. A transit
 * flag lets only the first transition on this component go ahead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Cyvatix.Audio;
using Cyvatix.Core;

public class UIPanelPause : MonoBehaviour {

    /// <summary>
    /// Set by the first transition coroutine that starts; nothing in this class clears it, so any
    /// later start exits at once.
    /// </summary>
    bool transit = false;

    public UIPanelBoxMessage.MethodCallBack MethodRestartLevel;
    public UIPanelBoxMessage.MethodCallBack MethodOpenLevels;
    public UIPanelBoxMessage.MethodCallBack MethodOpenMainMenu;

	/// <summary>
	/// Binds the delegates to this instance's handlers; Init receives the delegate value at the
	/// moment a box is opened, so the binding must already be in place.
	/// </summary>
	void Awake()
	{
        MethodRestartLevel = m_RestartLevel;
        MethodOpenLevels = m_OpenLevels;
        MethodOpenMainMenu = m_OpenMainMenu;
	}

    public void UIRestartLevel()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(ResourcesManager.I.GetSfx("buttonclick"));
        // Priority + 1 stacks the box above the pause window; here OpenWindow runs before Init, so
        // the box is filled after it begins opening.
        RENDATIA.RENDATIA_WindowManager.I.OpenWindow(null, null, "PanelShowBox", false, true, false, this.GetComponent<RENDATIA.RENDATIA_BaseWindow>().Priority + 1);
        RENDATIA.RENDATIA_WindowManager.I.GetWindow("PanelShowBox").GetComponent<UIPanelBoxMessage>().Init(LocalizationManager.Instance.GetText("pause_txt03"), LocalizationManager.Instance.GetText("pause_txt04"), MethodRestartLevel);
    }

    public void UIOpenLevels()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(ResourcesManager.I.GetSfx("buttonclick"));
        RENDATIA.RENDATIA_WindowManager.I.OpenWindow(null, null, "PanelShowBox", false, true, false, this.GetComponent<RENDATIA.RENDATIA_BaseWindow>().Priority + 1);
        RENDATIA.RENDATIA_WindowManager.I.GetWindow("PanelShowBox").GetComponent<UIPanelBoxMessage>().Init(LocalizationManager.Instance.GetText("pause_txt01"), LocalizationManager.Instance.GetText("pause_txt02"), MethodOpenLevels);
    }

    public void UIOpenMainMenu()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(ResourcesManager.I.GetSfx("buttonclick"));
        RENDATIA.RENDATIA_WindowManager.I.OpenWindow(null, null, "PanelShowBox", false, true, false, this.GetComponent<RENDATIA.RENDATIA_BaseWindow>().Priority + 1);
        RENDATIA.RENDATIA_WindowManager.I.GetWindow("PanelShowBox").GetComponent<UIPanelBoxMessage>().Init(LocalizationManager.Instance.GetText("pause_txt01"), LocalizationManager.Instance.GetText("pause_txt02"), MethodOpenMainMenu);
    }

    public void UIOpenSettings()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(ResourcesManager.I.GetSfx("buttonclick"));
        RENDATIA.RENDATIA_WindowManager.I.OpenWindow(null, null, "PanelSettings", false, true, false, this.GetComponent<RENDATIA.RENDATIA_BaseWindow>().Priority + 1);
        // LoadSettings runs after opening so the controls show the values stored in UserData.
        RENDATIA.RENDATIA_WindowManager.I.GetWindow("PanelSettings").GetComponent<UIPanelSettings>().LoadSettings();
    }

    /// <summary>
    /// A refusal does nothing. In a game scene the level is replayed through LevelInitManager;
    /// elsewhere time scale goes back to 1 and the current scene is reloaded behind a fade.
    /// </summary>
    public void m_RestartLevel(bool IsAccept)
    {
        if (IsAccept == false)
            return;

        if (TransitionManager.I.CurrentSceneIsGame())
        {
            LevelInitManager.I.Replay();
        }
        else
        {
            Time.timeScale = 1.0f;
            StartCoroutine(IEnumeratorOpenCurrentScene());
        }
    }

    /// <summary>
    /// The pause flag is cleared only in a game scene, but time scale is reset to 1 in every case
    /// before the level map loads.
    /// </summary>
    public void m_OpenLevels(bool IsAccept)
    {
        if (IsAccept == false)
            return;

        if (TransitionManager.I.CurrentSceneIsGame())
        {
            LevelLoopManager.I.IsPause = false;
        }

        Time.timeScale = 1.0f;
        StartCoroutine(IEnumeratorOpenMetaMap());
    }

    /// <summary>
    /// The coroutine is started twice, but the first start sets transit before its first yield, so
    /// the second start sees the flag and ends without effect.
    /// </summary>
    public void m_OpenMainMenu(bool IsAccept)
    {
        if (IsAccept == false)
            return;

        LevelLoopManager.I.IsPause = false;

        StartCoroutine(IEnumeratorOpenMainMenu());

        if (TransitionManager.I.CurrentSceneIsGame())
        {
            LevelLoopManager.I.IsPause = false;
        }

        Time.timeScale = 1.0f;

        StartCoroutine(IEnumeratorOpenMainMenu());
    }

    /// <summary>
    /// The three transition coroutines share this shape: give up if a transition already began,
    /// fade in, wait for the effect to finish, stop the music, then load the target with true as
    /// the load flag.
    /// </summary>
    IEnumerator IEnumeratorOpenMainMenu()
    {
        if (transit == true)
            yield break;

        transit = true;

        EffectsManager.I.StartFadeIn();
        yield return EffectsManager.I.WaitForEndEffects();

        StopAllMusic();

        TransitionManager.I.LoadMainMenu(true);
    }

    IEnumerator IEnumeratorOpenMetaMap()
    {
        if (transit == true)
            yield break;

        transit = true;

        EffectsManager.I.StartFadeIn();
        yield return EffectsManager.I.WaitForEndEffects();

        StopAllMusic();

        TransitionManager.I.LoadMetaMap(true);
    }

    IEnumerator IEnumeratorOpenCurrentScene()
    {
        if (transit == true)
            yield break;

        transit = true;

        EffectsManager.I.StartFadeIn();
        yield return EffectsManager.I.WaitForEndEffects();

        StopAllMusic();

        TransitionManager.I.LoadScene(TransitionManager.I.GetIDCurrentScene(), true);
    }

    /// <summary>
    /// Stops each of the seven named music tracks, passing 0.0f as the second argument; a track not
    /// in this list keeps playing.
    /// </summary>
    void StopAllMusic()
    {
        SingletonGlobal<AudioManager>.Instance.StopSound(ResourcesManager.I.GetMusic("world01"), 0.0f);
        SingletonGlobal<AudioManager>.Instance.StopSound(ResourcesManager.I.GetMusic("world02"), 0.0f);
        SingletonGlobal<AudioManager>.Instance.StopSound(ResourcesManager.I.GetMusic("world03"), 0.0f);
        SingletonGlobal<AudioManager>.Instance.StopSound(ResourcesManager.I.GetMusic("shop"), 0.0f);
        SingletonGlobal<AudioManager>.Instance.StopSound(ResourcesManager.I.GetMusic("mainmenu"), 0.0f);
        SingletonGlobal<AudioManager>.Instance.StopSound(ResourcesManager.I.GetMusic("minigame"), 0.0f);
        SingletonGlobal<AudioManager>.Instance.StopSound(ResourcesManager.I.GetMusic("comics"), 0.0f);
    }
}
