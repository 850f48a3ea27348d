/*
 * Runs one level's play session. DoInit stores the Level, resets money and time, and starts
 * GameCycle, which advances the level clock and lets CustomerManager queue and activate clients
 * against it. Other components steer the cycle through the public flags and IsPause, which also
 * sets Unity's time scale. When the level ends, the cycle shows achievements and, if the goal was
 * met, pays out piasters and saves a DumpLevel. It then opens the finish panel or the meta map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cyvatix.Audio;
using Cyvatix.Core;

public class LevelLoopManager : LocalSingletonBehaviour<LevelLoopManager>
{
  public System.Action<int> OnLocalEarnedPiastersChanged = a => {};
  public bool CanClosePanelBuy = true;
  private Level Level;
  private float timeLevel;
  private bool isPause;
  [SerializeField]
  private SpriteProgressBarController clocks;
  [SerializeField]
  private ParticleSystem[] expertEffects;
  private int moneyLevel;
  private int localEarnedPiasters;
  private IEnumerator coroutineGameCycle;
  private AchievmentInfo achievmentInfoLevels;
  private AchievmentInfo achievmentInfoTasks;
  public bool GameCycleStarted;
  private bool goalSfxPlayed;
  private bool expertSfxPlayed;
  public DumpLevel CurrentDump;

  public float TimeLevel
  {
    get => this.timeLevel;
    set => this.timeLevel = value;
  }

  /// <summary>
  /// Setting this also sets Time.timeScale to 0 or 1, so the WaitForSeconds steps in GameCycle do
  /// not elapse while paused.
  /// </summary>
  public bool IsPause
  {
    get => this.isPause;
    set
    {
      this.isPause = value;
      if (value)
        Time.timeScale = 0.0f;
      else
        Time.timeScale = 1f;
    }
  }

  public SpriteProgressBarController Clocks => this.clocks;

  public int LocalEarnedPiasters
  {
    get => this.localEarnedPiasters;
    set
    {
      this.localEarnedPiasters = value;
      this.OnLocalEarnedPiastersChanged(value);
    }
  }

  /// <summary>
  /// Plays the goal sound once when the value lands in [Goal, Expert), and the expert sound once
  /// when it reaches Expert. A jump from below Goal straight past Expert plays only the expert
  /// sound. Both notifications are posted on every set, including the reset to 0 in DoInit.
  /// </summary>
  public int MoneyLevel
  {
    get => this.moneyLevel;
    set
    {
      this.moneyLevel = value;
      if (this.Level != null)
      {
        if (value >= this.Level.Goal && value < this.Level.Expert)
        {
          if (!this.goalSfxPlayed)
          {
            SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("complete_goal"));
            this.goalSfxPlayed = true;
          }
        }
        else if (value >= this.Level.Expert && !this.expertSfxPlayed)
        {
          SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("complete_expert"));
          this.expertSfxPlayed = true;
        }
      }
      NotificationCenter.DefaultCenter().PostNotification(this, "EarnTask", this.moneyLevel);
      NotificationCenter.DefaultCenter().PostNotification(this, "OnMoneyCountChanged", value);
    }
  }

  public bool OrderIsOpen { get; set; }

  public bool TimerIsUnlock { get; set; }

  public bool CanEnd { get; set; }

  public bool CanClientLeave { get; set; }

  public bool CanDropTakedInFly { get; set; }

  public bool CanTakeLoot { get; set; }

  /// <summary>
  /// All gating flags start open; SirenUpgradesManager closes TimerIsUnlock and OrderIsOpen while
  /// it shows upgrade hints. Each AchievmentInfo is created once, and its DeltaProgress is
  /// overwritten before each post.
  /// </summary>
  public override void DoAwake()
  {
    base.DoAwake();
    this.achievmentInfoLevels = new AchievmentInfo("passlevels", 1, true);
    this.achievmentInfoTasks = new AchievmentInfo("passtasks", 1, true);
    this.OrderIsOpen = true;
    this.TimerIsUnlock = true;
    this.CanDropTakedInFly = true;
    this.CanEnd = true;
    this.CanClientLeave = true;
    this.CanTakeLoot = true;
  }

  public void DoInit(Level Level)
  {
    // Stopping the previous cycle first keeps two GameCycle coroutines from advancing the clock
    // together when a level is reinitialised.
    if (this.coroutineGameCycle != null)
      this.StopCoroutine(this.coroutineGameCycle);
    this.Level = Level;
    this.MoneyLevel = 0;
    this.TimeLevel = 0.0f;
    this.coroutineGameCycle = this.GameCycle();
    this.StartCoroutine(this.coroutineGameCycle);
  }

  /// <summary>
  /// Stops every coroutine on this component, not only the game cycle, and leaves GameCycleStarted
  /// true.
  /// </summary>
  public void StopGameCycle() => this.StopAllCoroutines();

  private IEnumerator GameCycle()
  {
    this.GameCycleStarted = true;
    NotificationCenter.DefaultCenter().PostNotification(this, "OnLevelStart", this.Level.Number);
    while (true)
    {
      // Keeps going while clients are still to come or no table is occupied, so it exits only once
      // none remain and at least one is seated.
      while (LocalSingletonBehaviour<CustomerManager>.I.RemainedClients() > 0 || !LocalSingletonBehaviour<CustomerManager>.I.IsAnyTableOccupied())
      {
        while (!this.TimerIsUnlock)
          yield return null;
        while (this.IsPause)
          yield return null;
        // With CanEnd off, the clock stops near 95% of the level time. For Level.Time 120 the cap
        // is FloorToInt(114.0) = 114, so time grows to about 114 and then holds.
        if (this.CanEnd)
          this.TimeLevel += Time.deltaTime;
        else if (this.TimeLevel < Mathf.FloorToInt((float) this.Level.Time * 0.95f))
          this.TimeLevel += Time.deltaTime;
        if (this.OrderIsOpen)
        {
          // Both calls get the elapsed level time; with OrderIsOpen false the clock still runs but
          // no client is added or activated.
          LocalSingletonBehaviour<CustomerManager>.I.AddClientInQueue(this.TimeLevel);
          LocalSingletonBehaviour<CustomerManager>.I.ActivateClient(this.TimeLevel);
        }
        yield return null;
      }
      while (LocalSingletonBehaviour<CustomerManager>.I.IsAnyTableOccupied())
        yield return null;
      break;
    }
    LocalSingletonBehaviour<EffectsManager>.I.ShowAchievments();
    yield return new WaitForSeconds(0.1f);
    while (LocalSingletonBehaviour<EffectsManager>.I.EffectsIsExist())
      yield return null;
    // The best score to save is the larger of the stored Scores for this level number and the
    // money earned now.
    int HighMoneyLevel = GlobalSingletonBehaviour<UserData>.I.GetDumpLevel(this.GetCurrentLevel().Number).Scores < this.MoneyLevel ? this.MoneyLevel : GlobalSingletonBehaviour<UserData>.I.GetDumpLevel(this.GetCurrentLevel().Number).Scores;
    NotificationCenter.DefaultCenter().PostNotification(this, "NotToMissTask", true);
    if (this.MoneyLevel >= this.GetCurrentLevel().Goal)
    {
      GlobalSingletonBehaviour<UserData>.I.Piasters += this.LocalEarnedPiasters;
      this.LocalEarnedPiasters = 0;
      GlobalSingletonBehaviour<UserData>.I.SavePiasters();
      if (this.MoneyLevel >= this.GetCurrentLevel().Expert)
      {
        foreach (ParticleSystem expertEffect in this.expertEffects)
          expertEffect.Play();
        yield return new WaitForSeconds(2f);
        this.achievmentInfoLevels.DeltaProgress = this.Level.Number;
        NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", this.achievmentInfoLevels);
      }
      System.Collections.Generic.Dictionary<string, bool> doneTasks = LocalSingletonBehaviour<BonusTaskManager>.I.GetDoneTasks();
      List<string> keysDoneTask = new List<string>();
      foreach (string key in doneTasks.Keys)
      {
        if (doneTasks[key])
        {
          keysDoneTask.Add(key);
          // DeltaProgress is the count of done tasks so far minus one, so three completed tasks
          // post 0, 1 and 2 in turn.
          this.achievmentInfoTasks.DeltaProgress = keysDoneTask.Count - 1;
          NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", this.achievmentInfoTasks);
        }
      }
      LocalSingletonBehaviour<EffectsManager>.I.ShowAchievments();
      while (LocalSingletonBehaviour<EffectsManager>.I.EffectsIsExist())
        yield return null;
      this.CurrentDump = new DumpLevel();
      Level currLevel = this.GetCurrentLevel();
      this.CurrentDump.Number = currLevel.Number;
      this.CurrentDump.Scores = HighMoneyLevel;
      this.CurrentDump.ProgressTasks = doneTasks;
      GlobalSingletonBehaviour<UserData>.I.SaveDump(this.CurrentDump);
    }
    else
      SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("time_is_up"));
    yield return new WaitForSeconds(0.3f);
    // With the survey setting on, finishing level 16 flags the demo window and loads the meta map
    // instead of the finish panel.
    if (GlobalSingletonBehaviour<ProjectSettings>.I.isLORVOZA_Survey && this.Level.Number.Equals(16))
    {
      GlobalSingletonBehaviour<TransitionManager>.I.MustOpenDemoWindow = true;
      GlobalSingletonBehaviour<TransitionManager>.I.LoadMetaMap();
    }
    else
      LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelFinish();
  }

  public Level GetCurrentLevel() => this.Level;

  /// <summary>
  /// When focus is lost in the game scene, this pauses through UIManagerGame unless the game is
  /// already paused or a start or finish panel is open or opening.
  /// </summary>
  private void OnApplicationFocus(bool focus)
  {
    if (!GlobalSingletonBehaviour<TransitionManager>.I.CurrentSceneIsGame() || focus || this.IsPause || LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpenOrOpening("PanelFinishExpert") || LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpenOrOpening("PanelFinishGoal") || LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpenOrOpening("PanelFinishFail") || LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpenOrOpening("PanelStart"))
      return;
    LocalSingletonBehaviour<UIManagerGame>.I.SetPause(true);
  }
}
