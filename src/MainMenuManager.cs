/*
 * Drives the main menu scene. A start coroutine waits for the LevelsData, UserData and ConfigsData
 * singletons, restores the saved profile, loads configs, starts the menu music and fades the
 * screen in. Most button handlers play a click and then return early until modulesIsLoaded is set
 * at the end of that setup; after that they open windows by name through the window manager. The
 * SelectedProfile setter keeps the welcome text, the stored current profile name and the
 * profile-choice panel in step. The transit flag stops a second fade or scene change from starting
 * while one is running.
 */
using System.Collections;
using Cyvatix.Audio;
using Cyvatix.Profiles;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuManager : LocalSingletonBehaviour<MainMenuManager>
{
    [SerializeField]
    private TextMeshProUGUI textWelcome;

    [SerializeField]
    private GameObject btnExtras;

    [SerializeField]
    private Image logo;

    private Profile selectedProfile = null;

    /// <summary>
    /// True while a fade or scene change is under way. The metamap and trophy coroutines quit at
    /// once if it is set, and neither of them clears it, because both end by loading another
    /// screen.
    /// </summary>
    private bool transit = false;

    /// <summary>
    /// Set only after ConfigsData.LoadConfigs has run in Start. Until then the guarded handlers
    /// play their click but do nothing else.
    /// </summary>
    private bool modulesIsLoaded = false;

    [SerializeField]
    private Button buttonTrophy;

    private IEnumerator Start()
    {
        // Raised before the first yield so that LoadTrophy, which has no modulesIsLoaded check,
        // cannot start a transition during startup.
        transit = true;
        EffectsManager.I.StartForceIn();

        // Polls once per frame until the LevelsData singleton exists.
        while (LevelsData.I == null)
            yield return null;

        // The extras button and the logo sprite both follow the isBFG_Collector setting.
        btnExtras.SetActive(ProjectSettings.I.isBFG_Collector);
        logo.sprite = ProjectSettings.I.isBFG_Collector ? LocalizationManager.Instance.GetSprite("logo_ce") : LocalizationManager.Instance.GetSprite("logo");

        while (UserData.I == null)
            yield return null;

        // This needs UserData, so it runs only after the wait above. It sets SelectedProfile or
        // schedules the profile-creation dialog.
        CheckExistProfiles();

        // Dumps are reloaded only when they are stale or missing and CheckExistProfiles has
        // restored a profile. With no profile there is nothing to load.
        if (!UserData.I.DumpsIsActual || UserData.I.LoadedDumps == null)
        {
            if (SelectedProfile != null)
            {
                UserData.I.LoadDumps();
            }
        }

        while (ConfigsData.I == null)
            yield return null;
        
        ConfigsData.I.LoadConfigs();
        modulesIsLoaded = true;

        // Инициализируем аудио менеджер
        AudioManager.Instance.DoInit(UserData.I.VolumeMusic, UserData.I.VolumeSound, UserData.I.MuteAudio);

        buttonTrophy.gameObject.SetActive(ProjectSettings.I.isTrophiesEnabled);

        // Checking first means that returning to the menu while the theme is already playing does
        // not restart it.
        if (!AudioManager.Instance.IsPlaying(ResourcesManager.I.GetMusic("mainmenu")))
        {
            AudioManager.Instance.PlaySound(ResourcesManager.I.GetMusic("mainmenu"), AudioManager.TypesAudioSource.Music, true);
        }

        EffectsManager.I.StartFadeOut();
        // Input is unblocked only after the fade-out effect has finished.
        yield return EffectsManager.I.WaitForEndEffects(false);
        transit = false;
    }

    public Profile SelectedProfile
    {
        get { return selectedProfile; }

        // A null value hides the welcome line and stores an empty current profile name. A profile
        // becomes current in ProfilesManager, its name is stored, and the welcome text is built
        // from a localized format filled with that name. In both cases the settings are saved and
        // the profile-choice panel rebuilds its buttons.
        set
        {
            selectedProfile = value;

            if (value == null)
            {
                textWelcome.gameObject.SetActive(false);
                ProfilesManager.Instance.Settings.SetValue("currentProfileName", string.Empty);
            }
            else
            {
                ProfilesManager.Instance.SetCurrentProfile(value.Name, false);
                ProfilesManager.Instance.Settings.SetValue("currentProfileName", value.Name);
                textWelcome.gameObject.SetActive(true);
                // SelectedProfile here reads the field that was assigned at the top of the setter.
                textWelcome.text = string.Format(LocalizationManager.Instance.GetText("menu_txt1"), SelectedProfile.Name);
            }

            ProfilesManager.Instance.SaveAll();

            RENDATIA.RENDATIA_WindowManager.I.GetWindow("PanelChooseProfile").GetComponent<UIPanelChooseProfile>().RefreshButtons();
        }
    }

    public void ExitGame()
    {
        AudioManager.Instance.PlaySound(ResourcesManager.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);

        if (!modulesIsLoaded)
            return;

        // The message box is filled before it is opened, and OnExitConfirm receives the player's
        // answer.
        UIPanelBoxMessage window = RENDATIA.RENDATIA_WindowManager.I.GetWindow("PanelShowBox").GetComponent<UIPanelBoxMessage>();
        window.Init(
            LocalizationManager.Instance.GetText("title_txt_exit_header"), 
            LocalizationManager.Instance.GetText("title_dlg_exit_confirm"), 
            OnExitConfirm);

        RENDATIA.RENDATIA_WindowManager.I.OpenWindow(null, null, "PanelShowBox");
    }

    private void OnExitConfirm(bool confirm)
    {
        // The app quits only on a positive answer. In the Unity editor Application.Quit has no
        // effect, so the log line shows that the call happened.
        if (confirm)
        {
            Application.Quit();
            Debug.Log("Quit...");
        }
    }

    public void ShowAuthors()
    {
        AudioManager.Instance.PlaySound(ResourcesManager.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);

        if (!modulesIsLoaded)
            return;

        RENDATIA.RENDATIA_WindowManager.I.OpenWindow(null, null, "PanelAuthors");
    }

    public void ChoosePlayer()
    {
        AudioManager.Instance.PlaySound(ResourcesManager.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);

        if (!modulesIsLoaded)
            return;

        RENDATIA.RENDATIA_WindowManager.I.OpenWindow(null, null, "PanelChooseProfile");
        RENDATIA.RENDATIA_WindowManager.I.GetWindow("PanelChooseProfile").GetComponent<UIPanelChooseProfile>().Init();
    }

    public void ShowExtras()
    {
        AudioManager.Instance.PlaySound(ResourcesManager.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);

        if (!modulesIsLoaded)
            return;

        RENDATIA.RENDATIA_WindowManager.I.OpenWindow(null, null, "PanelExtras");
    }

    public void Play()
    {
        AudioManager.Instance.PlaySound(ResourcesManager.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);

        if (!modulesIsLoaded)
            return;
        
        // With a profile, it is made current in UserData, its data is initialised, and the fade to
        // the metamap starts. Without one, the creation dialog opens if no profiles exist (its
        // success calls Play again); otherwise the first profile is picked through the setter.
        if (SelectedProfile != null)
        {
            UserData.I.SetCurrentProfile(SelectedProfile.Name);
            UserData.I.DoInit(SelectedProfile.Name);
            StartCoroutine(IEnumeratorOpenMetaMap());
        }
        else
        {
            if (ProfilesManager.Instance.GetProfiles().Count.Equals(0))
            {
                // Открываем окно с просьбой создать профиль, ни один не существует
                ShowPanelCreatingProfile(HandlerCreatingProfile);
            }
            else
            {
                // Вывести первый профиль на отображение
                SelectedProfile = UserData.I.GetFirstProfile();
                UserData.I.SetCurrentProfile(SelectedProfile.Name);
                StartCoroutine(IEnumeratorOpenMetaMap());
            }
        }
    }

    /// <summary>
    /// Корутина загрузки метамапы
    /// </summary>
    /// <returns></returns>
    private IEnumerator IEnumeratorOpenMetaMap()
    {
        // Ignored while another transition is running, so repeated Play clicks start only one
        // load.
        if (transit)
            yield break;

        transit = true;
        EffectsManager.I.StartFadeIn();
        yield return EffectsManager.I.WaitForEndEffects(false);

        // Levels are loaded only if they have not been loaded yet. Dumps are reloaded so they
        // match the selected profile before the metamap opens.
        if (!LevelsData.I.IsLoaded)
        {
            LevelsData.I.LoadLevels();
        }
        
        UserData.I.LoadDumps();

        TransitionManager.I.LoadMetaMap(true);
    }
    
    /// <summary>
    /// Обработка окончания создания профиля
    /// </summary>
    /// <param name="success"></param>
    private void HandlerCreatingProfile(bool success)
    {
        if (success)
        {
            // Re-enters Play, which now finds SelectedProfile already set by the creation panel
            // before it invoked this callback.
            Play();
        }
    }

    /// <summary>
    /// Показ окна настроек
    /// </summary>
    public void Settings()
    {
        AudioManager.Instance.PlaySound(ResourcesManager.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);

        if (!modulesIsLoaded)
            return;

        // Settings are loaded before the window opens so that it shows the current values.
        RENDATIA.RENDATIA_WindowManager.I.GetWindow("PanelSettings").GetComponent<UIPanelSettings>().LoadSettings();
        RENDATIA.RENDATIA_WindowManager.I.OpenWindow(null, null, "PanelSettings");
    }

    /// <summary>
    /// Загрузка трофеев
    /// </summary>
    public void LoadTrophy()
    {
        // Unlike the other handlers, this one neither plays a click nor checks modulesIsLoaded;
        // the coroutine's transit check is its only guard.
        StartCoroutine(LoadTrophyEffect());
    }

    private IEnumerator LoadTrophyEffect()
    {
        if (transit)
            yield break;

        transit = true;
        EffectsManager.I.StartFadeIn();
        yield return EffectsManager.I.WaitForEndEffects(false);

        TransitionManager.I.LoadTrophyScreen();
    }

    /// <summary>
    /// Проверка существования профилей
    /// </summary>
    private void CheckExistProfiles()
    {
        // The settings must be loaded before CurrentProfileName is read.
        ProfilesManager.Instance.LoadSettings();

        // A stored name restores that profile through UserData.DoInit, and the result goes through
        // the setter. An empty name clears the selection and schedules the creation dialog.
        if (!string.IsNullOrEmpty(ProfilesManager.Instance.Settings.CurrentProfileName))
        {
            SelectedProfile = UserData.I.DoInit(ProfilesManager.Instance.Settings.CurrentProfileName);
        }
        else
        {
            SelectedProfile = null;
            StartCoroutine(DelayShowPanelCreatingProfile());
        }
    }

    private IEnumerator DelayShowPanelCreatingProfile()
    {
        // Waits 0.3 seconds before opening the creation dialog.
        yield return new WaitForSeconds(0.3f);
        ShowPanelCreatingProfile(HandlerCreatingProfile);
    }

    /// <summary>
    /// Скрытие панели настроек
    /// </summary>
    public void HidePanelSettings()
    {
        RENDATIA.RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelSettings");
    }

    /// <summary>
    /// Показать окно создания профиля пользователя
    /// </summary>
    public void ShowPanelCreatingProfile(System.Action<bool> callback)
    {
        // The window gets the callback and an empty input field before it opens. window.OnOpen is
        // passed to OpenWindow as a callback so that focus can move to the name field.
        UIPanelCreatingProfile window = RENDATIA.RENDATIA_WindowManager.I.GetWindow("PanelCreatingProfile").GetComponent<UIPanelCreatingProfile>();
        window.Init(callback);
        window.ClearInputField();

        RENDATIA.RENDATIA_WindowManager.I.OpenWindow(null, window.OnOpen, "PanelCreatingProfile");
    }
}
