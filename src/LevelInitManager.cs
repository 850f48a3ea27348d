/*
 * Prepares a level scene and handles leaving it. Unity runs Start as a coroutine: it calls
 * StartForceIn, runs DoStart, then fades out and waits for the effects. DoStart waits for each
 * singleton to exist, initialises them in a fixed order and picks the level from
 * TransitionManager.TargetLevel. Replay, the non-final Continue path and OpenMainMenu run
 * coroutines that fade and then load the shop or main menu. The transit flag keeps a second such
 * transition from starting while one runs or while the scene is loading.
 */
using System.Collections;
using RENDATIA;
using Cyvatix.Audio;
using Cyvatix.Core;
using UnityEngine;
using AudioManager = Cyvatix.Audio.AudioManager;

public class LevelInitManager : LocalSingletonBehaviour<LevelInitManager>
{
    [SerializeField] private LevelLoopManager levelLoopManager;
    [SerializeField] private EffectsManager effectsManager;
    [SerializeField] private CustomerManager customerManager;
    public DogController DogController;
    public CharacterSpriteController CharacterSpriteController;

    public Level CurrentLevel;
    public Worlds CurrentWorld;
    /// <summary>
    /// True from Start until its closing fade ends, and again from the first exit coroutine onward;
    /// nothing here sets it back to false after that.
    /// </summary>
    private bool transit;

    public void Replay()
    {
        AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx, false);
        StartCoroutine(RestartLevel());
    }

    /// <summary>
    /// At level 60, comics 6 are loaded straight away instead of the next level; that path does not
    /// check or set transit.
    /// </summary>
    public void Continue()
    {
        AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx, false);
        if (CurrentLevel.Number.Equals(60))
        {
            GlobalSingletonBehaviour<TransitionManager>.I.LoadComics(6);
        }
        else
        {
            StartCoroutine(NextLevel());
        }
    }

    /// <summary>
    /// Stores the target level and loads the shop for it, also passing the current level's number.
    /// </summary>
    public void StartLevel(int number)
    {
        DumpLevel dump = GlobalSingletonBehaviour<UserData>.I.GetDumpLevel(number-1);
        GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel = number;
        if (number.Equals(21) || number.Equals(41))
            dump = null;
        GlobalSingletonBehaviour<TransitionManager>.I.LoadShop(number, true, CurrentLevel.Number);
    }

    public void OpenMainMenu()
    {
        StartCoroutine(CoroutineOpenMainMenu());
    }

    /// <summary>
    /// Example: at level 12 with level 13 present in LevelsData, the shop for 13 is loaded; when
    /// there is no next level, the shop for the current level is loaded again.
    /// </summary>
    private IEnumerator NextLevel()
    {
        if (transit)
            yield break;
        transit = true;
        LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects();
        StopAllMusic();
        System.GC.Collect();

        if (GlobalSingletonBehaviour<LevelsData>.I.IsExist(LocalSingletonBehaviour<LevelLoopManager>.I.GetCurrentLevel().Number + 1))
        {
            StartLevel(LocalSingletonBehaviour<LevelLoopManager>.I.GetCurrentLevel().Number + 1);
        }
        else
        {
            StartLevel(LocalSingletonBehaviour<LevelLoopManager>.I.GetCurrentLevel().Number);
        }
    }

    /// <summary>
    /// Unlike the other exits, this one does not call StopAllMusic before loading the main menu.
    /// </summary>
    private IEnumerator CoroutineOpenMainMenu()
    {
        if (transit)
            yield break;
        transit = true;
        LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects();


        System.GC.Collect();
        GlobalSingletonBehaviour<TransitionManager>.I.LoadMainMenu(true);
    }

    /// <summary>
    /// Clears the loop's pause flag before fading, then reloads the shop for the same level number,
    /// not the next one.
    /// </summary>
    private IEnumerator RestartLevel()
    {
        if (transit)
            yield break;

        transit = true;

        LocalSingletonBehaviour<LevelLoopManager>.I.IsPause = false;
        LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();

        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects();
        StopAllMusic();
        System.GC.Collect();
        GlobalSingletonBehaviour<TransitionManager>.I.LoadShop(CurrentLevel.Number);
    }

    /// <summary>
    /// Gives CustomerManager its table copies and the clock its client count before the start panel
    /// is set up. The panel opens half a second later.
    /// </summary>
    private IEnumerator PreStartLevel(Level level)
    {
        LocalSingletonBehaviour<BonusTaskManager>.I.DoInit(level.BonusTasks);
        LocalSingletonBehaviour<CustomerManager>.I.CheckTables(level.Tables);
        LocalSingletonBehaviour<ClocksController>.I.UpdateClients(LocalSingletonBehaviour<CustomerManager>.I.RemainedClients());
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelStart").GetComponent<UIPanelStart>().Init(level);

        yield return new WaitForSeconds(0.5f);
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelStart", false, true, false, 0);
    }

    /// <summary>
    /// transit is set first, so Replay, Continue and OpenMainMenu do nothing until loading and the
    /// closing fade finish.
    /// </summary>
    private IEnumerator Start()
    {
        transit = true;
        LocalSingletonBehaviour<EffectsManager>.I.StartForceIn();

        yield return StartCoroutine(DoStart());

        LocalSingletonBehaviour<EffectsManager>.I.StartFadeOut();

        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects();
        transit = false;
    }



    /// <summary>
    /// Each loop polls once per frame until its singleton exists. The order matters: configs and
    /// levels load before the level is picked, and UpgradesManager is initialised before
    /// InventoryManager.Init reads its InventoryCapacity value.
    /// </summary>
    private IEnumerator DoStart()
    {
        while(GlobalSingletonBehaviour<ConfigsData>.I==null)
            yield return null;
        GlobalSingletonBehaviour<ConfigsData>.I.LoadConfigs();

        while(GlobalSingletonBehaviour<LevelsData>.I==null)
            yield return null;
        GlobalSingletonBehaviour<LevelsData>.I.LoadLevels();

        while(GlobalSingletonBehaviour<UserData>.I==null)
            yield return null;

        // When no profile name is set, user data is initialised under the "default" profile.
        if (string.IsNullOrEmpty(Cyvatix.Profiles.ProfilesManager.Instance.CurrentProfileName))
        {
            GlobalSingletonBehaviour<UserData>.I.DoInit("default");
        }

        while(LocalSingletonBehaviour<ResourcesManager>.I==null)
            yield return null;
        LocalSingletonBehaviour<ResourcesManager>.I.DoInit();

        while(LocalSingletonBehaviour<InventoryManager>.I==null)
            yield return null;

        while(LocalSingletonBehaviour<OrdersManager>.I==null)
            yield return null;
        LocalSingletonBehaviour<OrdersManager>.I.DoInit();

        while(LocalSingletonBehaviour<UIManagerGame>.I==null)
            yield return null;
        LocalSingletonBehaviour<UIManagerGame>.I.DoInit();

        while(LocalSingletonBehaviour<UpgradesManager>.I==null)
            yield return null;


        while(LocalSingletonBehaviour<EnvironmentManager>.I==null)
            yield return null;

        while(LocalSingletonBehaviour<CustomerManager>.I==null)
            yield return null;

        while(GlobalSingletonBehaviour<TransitionManager>.I==null)
            yield return null;

        while(LocalSingletonBehaviour<BonusTaskManager>.I==null)
            yield return null;

        while(LocalSingletonBehaviour<AchievementManager>.I==null)
            yield return null;
        LocalSingletonBehaviour<AchievementManager>.I.DoInit();

        // A TargetLevel of 0 means no level was requested, so level 1 is used.
        if (!GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel.Equals(0))
        {
            CurrentLevel = GlobalSingletonBehaviour<LevelsData>.I.GetLevel(GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel);
        }
        else
        {
            CurrentLevel = GlobalSingletonBehaviour<LevelsData>.I.GetLevel(1);
        }

        while(LocalSingletonBehaviour<TutorialManager>.I==null)
            yield return null;

        LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.SetTargetLevel(CurrentLevel.Goal);
        LocalSingletonBehaviour<UIManagerGame>.I.UIPanelStatus.SetDayNumber(CurrentLevel.Number);
        

        levelLoopManager.MoneyLevel = 0;

        GlobalSingletonBehaviour<UserData>.I.LoadPiasters();

        // The world number comes from TargetLevel, while upgrades use GetCurrentSceneWorld; both
        // managers get the same final upgrades.
        int numberWorld = GlobalSingletonBehaviour<TransitionManager>.I.GetWorldNum(GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel);
        CurrentWorld = (Worlds)numberWorld;
        LocalSingletonBehaviour<UpgradesManager>.I.DoInit(GlobalSingletonBehaviour<UserData>.I.GetFinalUpgrades(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld()), false);
        LocalSingletonBehaviour<EnvironmentManager>.I.DoInit(numberWorld, GlobalSingletonBehaviour<UserData>.I.GetFinalUpgrades(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld()));

        // The upgrade value is clamped by Init to between 2 and 4 slots.
        LocalSingletonBehaviour<InventoryManager>.I.Init(LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("InventoryCapacity"));

        // PreStartLevel runs on its own coroutine, and DoStart does not wait for it before
        // returning to Start.
        StartCoroutine(PreStartLevel(CurrentLevel));
        effectsManager.StartFadeOut();


        // "{0:00}" pads to two digits: level 7 gives "07", and world 2 gives the music name
        // "world02".
        LocalSingletonBehaviour<TutorialManager>.I.DoInit(string.Format("{0:00}", CurrentLevel.Number));

        Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world" + string.Format("{0:00}", numberWorld)), AudioManager.TypesAudioSource.Music, true);

        //preload animations for customers and characters
        LocalSingletonBehaviour<ResourcesManager>.I.LoadAllAnimatorsToCache();
    }

    /// <summary>
    /// Stops every named track whichever is playing, so leaving a level from any world silences its
    /// music.
    /// </summary>
    private void StopAllMusic()
    {
        Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world01"));
        Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world02"));
        Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world03"));
        Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("shop"));
        Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("mainmenu"));
        Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("minigame"));
        Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("comics"));
    }
}
