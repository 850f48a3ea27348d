/*
 * Runs the shop scene's startup and the move into the next level. Start keeps the screen covered,
 * runs DoInit, then fades out, with the starting flag set the whole time. DoInit waits for four
 * scene singletons, then feeds the stored shop upgrades to the upgrade, environment and plate
 * managers, picks tutorials, and sets tables, day number, money and music. UIStartLevel runs
 * StartLevel, which the starting flag blocks during startup or after a first accepted press.
 */
using Cyvatix.Audio;
using System.Collections;
using UnityEngine;

// -------------------------------------------------------------------------------------
//  * ShopInitManager сущность, назначение - инициализация состояний  *
// -------------------------------------------------------------------------------------
public class ShopInitManager : LocalSingletonBehaviour<ShopInitManager>
{
    // Свойства - изменяемые ссылки на компоненты
    [SerializeField]
    private PlateUpgradeParent[] plateUpgradeParents;

    // Поля
    public Worlds CurrentWorld;

    // Локальные ссылки
    private bool starting;

    // Методы

    private IEnumerator Start()
    {
        // The flag is set before the intro so that a StartLevel request during the fade is
        // ignored.
        starting = true;
        
        LocalSingletonBehaviour<EffectsManager>.I.StartForceIn();

        yield return StartCoroutine(DoInit());

        LocalSingletonBehaviour<EffectsManager>.I.StartFadeOut();
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);

        starting = false;
    }


    private IEnumerator DoInit()
    {
        // Each loop yields a frame until the named scene singleton exists, since the steps below
        // call into them.
        while (LocalSingletonBehaviour<UpgradesManager>.I == null)
            yield return null;

        while (LocalSingletonBehaviour<EnvironmentManager>.I == null)
            yield return null;

        while (LocalSingletonBehaviour<TutorialManager>.I == null)
            yield return null;

        while (LocalSingletonBehaviour<CustomerManager>.I == null)
            yield return null;

        Level currentLevel = null;

        // TargetLevel 0 falls back to level 1, whose number is later shown as the day.
        if (!GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel.Equals(0))
        {
            currentLevel = GlobalSingletonBehaviour<LevelsData>.I.GetLevel(GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel);
        }
        else
        {
            currentLevel = GlobalSingletonBehaviour<LevelsData>.I.GetLevel(1);
        }

        int numberWorld = GlobalSingletonBehaviour<TransitionManager>.I.GetWorldNum(GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel);

        CurrentWorld = (Worlds)numberWorld;

        

        // Инициализируем список апгрейдов
        LocalSingletonBehaviour<UpgradesManager>.I.DoInit(GlobalSingletonBehaviour<UserData>.I.GetFinalUpgradesForShop(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld()),true);

        // Инициализируем список апгрейдов для окружения
        LocalSingletonBehaviour<EnvironmentManager>.I.DoInit(numberWorld, GlobalSingletonBehaviour<UserData>.I.GetFinalUpgradesForShop(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld()));

        // The config key is built from the current world number; for world 2 it reads
        // CostUpgradeWorld2 from the Bar1TraiesNum_2 object.
        int costUpgrade = System.Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue("Bar1TraiesNum_2", $"CostUpgradeWorld{(int)LocalSingletonBehaviour<ShopInitManager>.I.CurrentWorld}"));

        int lastPassedLevel = GetLastPassedLevel(GlobalSingletonBehaviour<UserData>.I.LoadedDumps);

        // The Shop tutorial starts only when all four conditions hold: target level 2, the
        // Bar1TraiesNum upgrade at 1 or lower, enough money for costUpgrade, and at most two
        // levels passed in a row from the start.
        if (GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel.Equals(2) && LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("Bar1TraiesNum") <= 1 && GlobalSingletonBehaviour<UserData>.I.GetMoney(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld()) >= costUpgrade && lastPassedLevel <=2)
        {
            LocalSingletonBehaviour<TutorialManager>.I.LaunchTutorialImplementation("Shop");
        }

        if (GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel.Equals(8))
        {
            // The Collection tutorial runs on target level 8 only when the speedwaiter artifact
            // lookup returns -1.
            if (GlobalSingletonBehaviour<UserData>.I.GetArtifact("speedwaiter").Equals(-1))
            {
                LocalSingletonBehaviour<TutorialManager>.I.LaunchTutorialImplementation("Collection");
            }
        }

        // Tables come from the level data looked up with TargetLevel minus one.
        LocalSingletonBehaviour<CustomerManager>.I.SetActiveTables(GlobalSingletonBehaviour<LevelsData>.I.GetLevel(GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel - 1).Tables);

        // Количество объектов апгрейдов 
        int countPlatesParent = plateUpgradeParents.Length;

        // Each plate group is given the final shop upgrades for the current scene world.
        for (int i = 0; i < countPlatesParent; i++)
        {
            PlateUpgradeParent plateUpgradeParent = plateUpgradeParents[i];

            plateUpgradeParent.Init(GlobalSingletonBehaviour<UserData>.I.GetFinalUpgradesForShop(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld()));
        }

        // Устанавливаем номер дня
        LocalSingletonBehaviour<UIManagerShop>.I.SetDayNumber(currentLevel.Number);

        // Меняем количество денег
        NotificationCenter.DefaultCenter().PostNotification(this, "OnScoresCountChanged", GlobalSingletonBehaviour<UserData>.I.GetMoney(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld()));

        // Shop music starts, looped, only if it is not already playing, so a running track is not
        // restarted.
        if(!Cyvatix.Core.SingletonGlobal<AudioManager>.Instance.IsPlaying(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("shop")))
        {
            Cyvatix.Core.SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("shop"), AudioManager.TypesAudioSource.Music, true);
        }

        // Загружаем денегв меню выбора уровней
        GlobalSingletonBehaviour<UserData>.I.LoadPiasters();
    }

    // При нажатии на кнопку начала уровня
    public void UIStartLevel()
    {
        // The music stop and the click sound happen here, before StartLevel checks the starting
        // flag.
        if (Cyvatix.Core.SingletonGlobal<AudioManager>.Instance.IsPlaying(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("shop")))
        {
            Cyvatix.Core.SingletonGlobal<AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("shop"), 0.1f);
        }

        Cyvatix.Core.SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx, false);

        StartCoroutine(StartLevel());
    }

    private IEnumerator StartLevel()
    {
        // starting is never cleared after this point, so only the first accepted press fades in
        // and loads the level.
        if (starting)
        {
            yield break;
        }

        starting = true;

        LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);

        // The scene loads the same TargetLevel the shop was prepared for.
        GlobalSingletonBehaviour<TransitionManager>.I.LoadLevel(GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel);
    }

    // Result - получает номер последнего пройденного уровня
    private int GetLastPassedLevel(DumpLevel[] dumps)
    {
        // Counts passed levels from the start of the dump array and stops at the first one that
        // isn't passed. For passed, passed, failed, passed it returns 2, and an empty array gives
        // 0.
        int lastLevelNumber = 0;
        int count = dumps.Length;

        for (int i = 0; i < count; i++)
        {
            if (!CheckLevelPassed(dumps[i]))
            {
                break;
            }

            lastLevelNumber = i + 1;
        }

        return lastLevelNumber;
    }

    // Result - проверяет что пройден ли уровень
    private bool CheckLevelPassed(DumpLevel dump)
    {
        // A null dump counts as not passed, which also ends the run in GetLastPassedLevel.
        if (dump == null)
        {
            return false;
        }

        // A level counts as passed when the dump's Scores reach the Goal of the level with the
        // dump's Number, for example 120 against a goal of 100.
        if ((dump != null) && dump.Scores >= GlobalSingletonBehaviour<LevelsData>.I.GetLevel(dump.Number).Goal)
        {
            return true;
        }

        return false;
    }
}
