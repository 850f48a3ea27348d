/*
 * At level start, shows a hint for each object upgrade the current level adds over the previous
 * one, pointing a tutorial arrow at the object and waiting for the hint panel to close. While the
 * hints run, SetActiveAllObjects false is posted and LevelLoopManager's timer and ordering are
 * locked. Afterwards everything is restored and the tutorial implementation is launched. SirenEnd
 * becomes true on every exit path so callers can poll for completion. StopSiren, also bound to the
 * Z key, cuts the sequence short with the same restore steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SirenUpgradesManager : LocalSingletonBehaviour<SirenUpgradesManager>
{
  [SerializeField]
  private StandController breadStand;
  [SerializeField]
  private BarController bar;
  [SerializeField]
  private ClientTable table01;
  [SerializeField]
  private ClientTable table02;
  [SerializeField]
  private ClientTable table03;
  [SerializeField]
  private ClientTable table04;
  [SerializeField]
  private ClientTable table05;
  [SerializeField]
  private FruitbinController fruitbin1;
  [SerializeField]
  private FruitbinController fruitbin2;
  [SerializeField]
  private FruitbinController fruitbin3;
  [SerializeField]
  private StandController saucesStand;
  private List<string> objectsNoSkip = new List<string>()
  {
    "Fruitbin1",
    "Fruitbin2",
    "Fruitbin3"
  };
  public bool SirenEnd;

  public IEnumerator DoInit()
  {
    // Reset first so that a caller polling SirenEnd waits for this run.
    this.SirenEnd = false;
    // When UserData's tutorial turn state is true, no hints are shown and the sequence ends at
    // once.
    if (GlobalSingletonBehaviour<UserData>.I.GetTutorialTurnState())
    {
      this.SirenEnd = true;
    }
    else
    {
      // Levels 1, 21 and 41 skip the upgrade hints and go straight to the tutorial implementation.
      if (LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number.Equals(1) || LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number.Equals(21) || LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number.Equals(41))
      {
        LocalSingletonBehaviour<TutorialManager>.I.LaunchTutorialImplementation();
        this.SirenEnd = true;
      }
      else
      {
        LocalSingletonBehaviour<TutorialManager>.I.TutorialButton.SetActive(true);
        // Locking TimerIsUnlock makes GameCycle hold the level clock, and closing OrderIsOpen
        // stops new clients while hints are on screen.
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
        Level currentLevel = LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel;
        Dictionary<string, int> previousUpgrades = new Dictionary<string, int>();
        // Level 1 has no previous level, so the empty dictionary stays; for level 5 the comparison
        // base is level 4's upgrades.
        if (currentLevel.Number - 1 > 0)
          previousUpgrades = GlobalSingletonBehaviour<LevelsData>.I.GetLevel(currentLevel.Number - 1).ObjectsUpgrades;
        switch (currentLevel.Number)
        {
          case 21:
          case 41:
            previousUpgrades = new Dictionary<string, int>();
            break;
        }
        foreach (string nameObject in currentLevel.ObjectsUpgrades.Keys)
        {
          // Waits out a pause before each hint so that no hint opens while the game is paused.
          while (LocalSingletonBehaviour<LevelLoopManager>.I.IsPause)
            yield return null;
          // A hint appears for a key that is new or whose value grew: previous 1 and current 2
          // gives a difference of 1 and a hint, while equal values give none.
          if (previousUpgrades.ContainsKey(nameObject))
          {
            if (currentLevel.ObjectsUpgrades[nameObject] - previousUpgrades[nameObject] > 0)
              yield return this.HandlerUpgrade(nameObject, currentLevel.ObjectsUpgrades[nameObject]);
          }
          else
            yield return this.HandlerUpgrade(nameObject, currentLevel.ObjectsUpgrades[nameObject]);
        }
        // Lifts the locks, reactivates objects and launches the tutorial implementation; StopSiren
        // repeats these steps when the sequence is cut short.
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", true);
        LocalSingletonBehaviour<TutorialManager>.I.TutorialButton.SetActive(false);
        LocalSingletonBehaviour<TutorialManager>.I.LaunchTutorialImplementation();
        this.SirenEnd = true;
      }
    }
  }

  private Table GetTable(int number, List<Table> tables)
  {
    int count = tables.Count;
    for (int i = 0; i < count; ++i)
    {
      if (tables[i].Number.Equals(number))
        return tables[i];
    }
    return null;
  }

  /// <summary>
  /// Each known key points the arrow at its object, opens the localized hint, waits for it to close
  /// and then clears the arrow. Unknown keys show nothing and just yield one frame.
  /// </summary>
  private IEnumerator HandlerUpgrade(string nameObject, int value)
  {
    if (nameObject != null)
    {
      switch (nameObject)
      {
        case "Bread1Ingredients":
          // An ingredients level of 1 shows no hint; for value 3 the arrow points at pipe 3 of the
          // bread stand.
          if (value > 1)
          {
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow(this.breadStand.GetInstance().GetComponent<StandObject>().GetPipe(value).transform.position, SidesTutorialArrow.Bot, 150f);
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("game_txt_upgrade_update02"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0.0f, 0.0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot));
            yield return LocalSingletonBehaviour<UIManagerGame>.I.WaitForClosePanelHint();
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
            break;
          }
          break;
        case "Bar1PlatesNum":
          // The plate number is one-based: value 2 points at BarPlates[1].
          LocalSingletonBehaviour<TutorialManager>.I.SetArrow(this.bar.BarPlates[value - 1].gameObject.transform.position, SidesTutorialArrow.Bot, 200f);
          LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("game_txt_upgrade_update01"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0.0f, 0.0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot));
          yield return LocalSingletonBehaviour<UIManagerGame>.I.WaitForClosePanelHint();
          LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
          break;
        // The three fruit bins share one hint text and use the Top arrow side.
        case "Fruitbin1":
          LocalSingletonBehaviour<TutorialManager>.I.SetArrow(this.fruitbin1.gameObject.transform.position, SidesTutorialArrow.Top, 200f);
          LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("game_txt_upgrade_update05"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0.0f, 0.0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Top));
          yield return LocalSingletonBehaviour<UIManagerGame>.I.WaitForClosePanelHint();
          LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
          break;
        case "Fruitbin2":
          LocalSingletonBehaviour<TutorialManager>.I.SetArrow(this.fruitbin2.gameObject.transform.position, SidesTutorialArrow.Top, 200f);
          LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("game_txt_upgrade_update05"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0.0f, 0.0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Top));
          yield return LocalSingletonBehaviour<UIManagerGame>.I.WaitForClosePanelHint();
          LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
          break;
        case "Fruitbin3":
          LocalSingletonBehaviour<TutorialManager>.I.SetArrow(this.fruitbin3.gameObject.transform.position, SidesTutorialArrow.Top, 200f);
          LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("game_txt_upgrade_update05"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0.0f, 0.0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Top));
          yield return LocalSingletonBehaviour<UIManagerGame>.I.WaitForClosePanelHint();
          LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
          break;
        case "Sauces1Ingredients":
          // As with the bread stand, a sauces level of 1 shows no hint.
          if (value > 1)
          {
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow(this.saucesStand.GetInstance().GetComponent<StandObject>().GetPipe(value).transform.position, SidesTutorialArrow.Bot, 200f);
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(LocalizationManager.Instance.GetText("game_txt_upgrade_update04"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0.0f, 0.0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot));
            yield return LocalSingletonBehaviour<UIManagerGame>.I.WaitForClosePanelHint();
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
            break;
          }
          break;
      }
    }
    yield return null;
  }

  private void Update()
  {
    if (!Input.GetKeyDown(KeyCode.Z))
      return;
    this.StopSiren();
  }

  /// <summary>
  /// Does nothing once the sequence has ended, so repeated Z presses have no further effect.
  /// Otherwise it stops this component's coroutines, closes the hint panel unless it is already
  /// closing, and runs the same restore steps as the end of DoInit.
  /// </summary>
  public void StopSiren()
  {
    if (this.SirenEnd)
      return;
    this.StopAllCoroutines();
    if (!LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsClosing("PanelHint"))
    {
      LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelHint");
      LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
    }
    LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
    LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
    NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", true);
    LocalSingletonBehaviour<TutorialManager>.I.TutorialButton.SetActive(false);
    LocalSingletonBehaviour<TutorialManager>.I.LaunchTutorialImplementation();
    this.SirenEnd = true;
  }
}
