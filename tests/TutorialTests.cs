/*
 * Xunit tests that drive the game through GameHost script commands (load a level, wait, click,
 * hover, press a key, call a method) and then check the hint panel, the tutorial arrow and button,
 * the level loop flags, bonus tasks, saved user data and trophy pop-ups. Day builds or reuses a
 * host, runs an optional profile action, and starts a level. Reached is one such action: it seeds
 * earlier levels' results. Hint and Text read on-screen text, and Ended bundles the checks for a
 * finished tutorial. Each test disposes its host through using.
 */
using System;
using Cyvatix.Profiles;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The level tutorials, the new-upgrade walkthrough, hints, bonus tasks and trophies (jobs 40-41, 47-49).</summary>
    public class TutorialTests
    {
        /// <summary>
        /// Creates a host when none is passed and calls Play only while the host reports scene 1. A
        /// reused host (as in the skip test) therefore goes straight to loading. The profile action
        /// runs after Play but before LoadLevel, so whatever it seeds is already in place when the
        /// level loads. The fixed waits give the load and the start panel time to finish before the
        /// caller's first command.
        /// </summary>
        static GameHost Day(int level, GameHost host = null, Action profile = null)
        {
            host = host ?? new GameHost();
            if (host.Scene == 1)
                host.Play();
            profile?.Invoke();
            host.Run("call TransitionManager.LoadLevel " + level, "wait 3", "call UIPanelStart.StartLevel", "wait 1");
            return host;
        }

        /// <summary>
        /// Yields null whenever PanelHint is neither open nor opening, so Assert.Null(Hint) means
        /// no hint panel at all. Otherwise it yields the text of the panel's "Text" child.
        /// </summary>
        static string Hint =>
            RENDATIA.RENDATIA_WindowManager.I.IsOpenOrOpening("PanelHint") ? Text(RENDATIA.RENDATIA_WindowManager.I.GetWindow("PanelHint"), "Text") : null;

        /// <summary>
        /// Transform.Find returns null for a missing child, and the chained GetComponent then
        /// throws, which fails the calling test rather than returning null.
        /// </summary>
        static string Text(GameObject parent, string child) => parent.transform.Find(child).GetComponent<TMPro.TextMeshProUGUI>().text;

        static GameObject Arrow => TutorialManager.I.ArrowTutorial;

        /// <summary>The results of the levels before, as a player who got there has them: their upgrades are in the café.</summary>
        static Action Reached(int level) => () =>
        {
            // Saves one dump per earlier level, each at that level's goal. For Reached(3) it saves
            // levels 1 and 2; for Reached(1) the loop body never runs.
            for (int n = 1; n < level; n++) GlobalSingletonBehaviour<UserData>.I.SaveDump(new DumpLevel(n, LevelsData.I.GetLevel(n).Goal));
        };

        /// <summary>The tutorial ended: no hint, its button hidden, the day's clock and orders running.</summary>
        static void Ended()
        {
            Assert.Null(Hint);
            Assert.False(TutorialManager.I.TutorialButton.activeSelf);
            // The three flags share one assert, so a failure does not say which of them was false.
            Assert.True(LevelLoopManager.I.TimerIsUnlock && LevelLoopManager.I.OrderIsOpen && LevelLoopManager.I.CanEnd);
        }

        [Fact]
        public void LevelOneTutorialGuidesTheFirstDayToItsEnd()
        {
            using (var host = Day(1))
            {
                Assert.StartsWith("Welcome", Hint);
                // While the welcome hint shows, the day's timer stays locked.
                Assert.False(LevelLoopManager.I.TimerIsUnlock);
                host.Run("wait 8");
                Assert.Contains("menu", Hint);
                Assert.True(Arrow.activeSelf);
                host.Run("click Table01", "wait 3");
                Assert.Contains("plate", Hint);
                host.Run("click Plate01", "wait 5", "click BarTray01", "wait 2", "click Table01", "wait 4", "click Table01", "wait 3",
                    "hover Coin(Clone)", "wait 3");
                // Checked after hovering the coin left by serving the first order.
                Assert.Equal(30, LevelLoopManager.I.MoneyLevel);
                host.Run("wait 3", "click Table01", "wait 3");
                Assert.Contains("fruit", Hint);
                host.Run("click Fruitbin3", "wait 3", "click Table01", "wait 3");
                Assert.Null(Hint);
                Assert.False(TutorialManager.I.TutorialButton.activeSelf);
                Assert.True(LevelLoopManager.I.CanEnd);
            }
        }

        [Fact]
        public void LevelTwoTutorialPutsTheSteakInABunAndPointsAtTheTrashBin()
        {
            using (var host = Day(2, null, Reached(2)))
            {
                host.Run("click Table01", "wait 3", "click Plate01", "wait 5", "click BarTray01", "wait 3");
                Assert.Contains("bread pipe", Hint);
                host.Run("click BreadPipe1", "wait 4", "click Table01", "wait 4");
                Assert.Contains("trash bin", Hint);
                host.Run("wait 7");
                Ended();
            }
        }

        [Fact]
        public void LevelThreeTutorialMakesAJuice()
        {
            using (var host = Day(3, null, Reached(3)))
            {
                // The day cannot end while the tutorial is still running.
                Assert.False(LevelLoopManager.I.CanEnd);
                host.Run("click Table03", "wait 11", "click Fruitbin3", "wait 3");
                Assert.Contains("blender", Hint);
                host.Run("click Blender1", "wait 3", "click JuicerTray1", "wait 3", "click Table03", "wait 4");
                Ended();
            }
        }

        [Fact]
        public void LevelFourTutorialIcesTheJuiceInTheFreezer()
        {
            using (var host = Day(4, null, Reached(4)))
            {
                host.Run("click Table03", "wait 11", "click Fruitbin3", "wait 3", "click Blender1", "wait 4", "click JuicerTray1", "wait 3");
                Assert.Contains("freezer", Hint);
                // The freezer instance is clicked twice before the juice is carried to the table.
                host.Run("click Freezer1_10(Clone)", "wait 3", "click Freezer1_10(Clone)", "wait 3", "click Table03", "wait 4");
                Ended();
            }
        }

        [Fact]
        public void LevelSevenTutorialServesThreeTablesAndPointsAtTheArtifacts()
        {
            using (var host = Day(7, null, Reached(7)))
            {
                Assert.Contains("Three customers", Hint);
                // Commands with no wait between them run back to back, so the three tables are
                // clicked in one go.
                host.Run("click Table01", "click Table02", "click Table03", "wait 8", "click Fruitbin1", "click Fruitbin2", "wait 5",
                    "click Table01", "click Table02", "wait 6", "click Fruitbin3", "click Table03", "wait 6");
                Assert.Contains("piasters", Hint);
                host.Run("wait 8");
                Ended();
            }
        }

        [Fact]
        public void LevelTenTutorialShowsTheSaucePipe()
        {
            using (var host = Day(10, null, Reached(10)))
            {
                host.Run("click Table01", "wait 3");
                Assert.False(LevelLoopManager.I.TimerIsUnlock);
                Assert.Contains("sauce pipe", Hint);
                host.Run("click ButtonClose", "wait 1");
                Ended();
            }
        }

        [Fact]
        public void LevelTwelveTutorialServesThePhotoZoneAndTakesASnapshot()
        {
            using (var host = Day(12, null, Reached(12)))
            {
                host.Run("wait 8", "click Fruitbin1", "wait 3", "click Photozone", "wait 4", "click Photozone", "wait 6");
                Assert.Contains("Snapshots", Hint);
                host.Run("click ButtonClose", "wait 1");
                Ended();
            }
        }

        [Fact]
        public void LevelSeventeenTutorialFollowsTheNewUpgradeHint()
        {
            using (var host = Day(17, null, Reached(17)))
            {
                Assert.Contains("new sauce", Hint);
                host.Run("click ButtonClose", "wait 2", "click Table01", "wait 3");
                Assert.Contains("order bubble", Hint);
                host.Run("click ButtonClose", "wait 1");
                Ended();
            }
        }

        [Fact]
        public void TutorialsAreSkippedAndTurnedOffForGood()
        {
            string data;
            using (var host = Day(12))
            {
                // Taken before any skip or turn-off. The second block builds a new host from this
                // value and checks that the turn-off is seen there.
                data = host.Data;
                host.Run("wait 2");
                Assert.NotNull(Hint);
                // Orders stay closed while the level 12 hint is up, until the skip button opens
                // them and unlocks the timer.
                Assert.False(LevelLoopManager.I.OrderIsOpen);
                host.Run("click ButtonSkip", "wait 1");
                Assert.Null(Hint);
                Assert.True(LevelLoopManager.I.OrderIsOpen && LevelLoopManager.I.TimerIsUnlock);
                // Reuses the same host, so Day skips Play unless the host is back at scene 1.
                Day(14, host);
                host.Run("click ButtonTurnOffTips", "wait 1", "click ButtonAccept", "wait 1");
                Assert.Null(Hint);
            }
            using (var host = Day(14, new GameHost(data)))
            {
                Assert.True(GlobalSingletonBehaviour<UserData>.I.GetTutorialTurnState());
                // With tips turned off, level 14's tutorial object is never found in the scene.
                Assert.Null(GameObject.Find("TutorialImplement14"));
                Assert.Null(Hint);
            }
        }

        [Fact]
        public void NewUpgradeWalkthroughPointsAtItAndKeyZSkipsIt()
        {
            using (var host = Day(8))
            {
                Assert.Equal("A new kind of meat on the grill!", Hint);
                Assert.True(Arrow.activeSelf);
                Assert.False(LevelLoopManager.I.TimerIsUnlock);
                // Pressing Z ends the whole walkthrough at once: hint and arrow gone, timer and
                // orders open, and the upgrade sequence marked ended.
                host.Run("key Z", "wait 1");
                Assert.Null(Hint);
                Assert.False(Arrow.activeSelf);
                Assert.True(LevelLoopManager.I.TimerIsUnlock && LevelLoopManager.I.OrderIsOpen);
                Assert.True(SirenUpgradesManager.I.SirenEnd);
                Assert.False(TutorialManager.I.TutorialButton.activeSelf);
            }
        }

        [Fact]
        public void TimedHintClosesByItself()
        {
            using (var host = Day(14))
            {
                Assert.True(RENDATIA.RENDATIA_WindowManager.I.IsOpenOrOpening("PanelHint"));
                // The level 14 hint has no button to press; seven seconds are enough for it to
                // close on its own.
                host.Run("wait 7");
                Assert.Null(Hint);
                Assert.False(TutorialManager.I.TutorialButton.activeSelf);
            }
        }

        [Fact]
        public void CombosFulfilBonusTasksWhosePiastersAreSavedAtAWonDay()
        {
            using (var host = Day(3))
            {
                // Stops the tutorials first, so the day runs without them before the combo of
                // tables 3 and 2 is served.
                host.Run("call TutorialManager.StopTutorialsImplementation", "click Table03", "wait 8", "click Table02", "wait 3");
                Assert.Equal(TaskGame.StateTask.IsDone, BonusTaskManager.I.GetTask(0).CurrentState);
                Assert.True(GameObject.Find("Task1Icon").activeSelf);
                Assert.Equal(5, LevelLoopManager.I.LocalEarnedPiasters);
                // Money is set directly to 39. The second task is still in progress at that point,
                // and the save later shows no entry for it.
                LevelLoopManager.I.MoneyLevel = 39;
                Assert.Equal(TaskGame.StateTask.IsProgress, BonusTaskManager.I.GetTask(1).CurrentState);
                // Two minutes let the day run out. Once it ends, the finish panel is open, and the
                // 5 piasters earned locally appear as the user's saved total.
                host.Run("wait 120");
                Assert.True(RENDATIA.RENDATIA_WindowManager.I.IsOpen("PanelFinishGoal"));
                Assert.Equal(5, GlobalSingletonBehaviour<UserData>.I.Piasters);
                Assert.True(GlobalSingletonBehaviour<UserData>.I.GetDumpLevel(3).ProgressTasks["GiveMenuTask"]);
                Assert.False(GlobalSingletonBehaviour<UserData>.I.GetDumpLevel(3).ProgressTasks.ContainsKey("EarnTask"));
            }
        }

        [Fact]
        public void TrophyReachedInADayPopsUpAtItsEndAndIsSaved()
        {
            // Seeds the served-customers trophy at progress 9 against targets 10 and 50. Two
            // customers served in this day make 11, which passes 10 but not 50, as checked after
            // the main menu opens.
            Action nineServed = () => ProfilesManager.Instance.GetCurrentProfile(false).SetValue("achievment_servecustomers",
                "{\"shortName\":\"servecustomers\",\"progress\":[{\"value\":9}],\"targets\":[{\"value\":10,\"done\":false},{\"value\":50,\"done\":false}],\"single\":false}");
            using (var host = Day(1, null, nineServed))
            {
                host.Run("call TutorialManager.StopTutorialsImplementation", "wait 1", "click Table01", "wait 3", "click Plate01", "wait 4",
                    "click BarTray01", "wait 2", "click Table01", "wait 4", "click Table01", "wait 3", "hover Coin(Clone)", "wait 3");
                // No trophy pop-up yet, even after a customer has been served mid-day.
                Assert.Null(GameObject.Find("UIAchievement(Clone)"));
                host.Run("wait 4", "click Table01", "wait 3", "click Fruitbin3", "wait 3", "click Table01", "wait 4", "click Table01");
                GameObject popUp = null;
                // Polls in up to 100 steps of 0.1 s and stops at the first pop-up. If none
                // appears, popUp stays null and Text throws.
                for (int i = 0; i < 100 && popUp == null; i++) { host.Run("wait 0.1"); popUp = GameObject.Find("UIAchievement(Clone)"); }
                Assert.Contains("10", Text(popUp, "Description"));
                Assert.Equal(0, CustomerManager.I.RemainedClients());
                // The expert score, posted after the first pop-ups, still pops up before the finish panel.
                string expert = null;
                // Keeps polling until a pop-up's description mentions "expert", skipping the
                // earlier pop-ups still on screen.
                for (int i = 0; i < 100 && expert == null; i++)
                {
                    host.Run("wait 0.1");
                    popUp = GameObject.Find("UIAchievement(Clone)");
                    if (popUp != null && Text(popUp, "Description").Contains("expert")) expert = Text(popUp, "Description");
                }
                Assert.Equal("Reach the expert score 1 times", expert);
                // The finish panel is not yet open or opening while the expert pop-up shows.
                Assert.False(RENDATIA.RENDATIA_WindowManager.I.IsOpenOrOpening("PanelFinishGoal"));
                // Goes back to the main menu before reading the saved trophies.
                host.Run("wait 4", "call LevelInitManager.OpenMainMenu", "wait 3");
                var served = GlobalSingletonBehaviour<UserData>.I.GetAchievments(new[] { "servecustomers", "passlevels" });
                Assert.Equal(11, served[0].GetSumProgress());
                Assert.True(served[0].Targets[0].Done && !served[0].Targets[1].Done);
                Assert.True(served[1].Targets[0].Done);
            }
        }

        [Fact]
        public void TrophyPopUpWhoseStepPassesItsTargetStillGoesBackToThePool()
        {
            using (var host = Day(1))
            {
                // Takes a pop-up from the pool and parents it under the Achievements object, as
                // the game does.
                var popUp = ObjectPool.I.GetItem(UIPoolingObject.UIAchievement, GameObject.Find("Achievements").transform).GetComponent<UIAchievment>();
                // 100 units at the pop-up's speed: a frame's step goes from 11 units short of the target to 11 past it.
                popUp.Init(new Vector3(0, 100, 0), Vector3.zero, "Serve 10 customers", 0, "servecustomers");
                host.Run("wait 2");
                // Inactive after two seconds means the pop-up finished its move and went back to
                // the pool.
                Assert.False(popUp.gameObject.activeSelf);
            }
        }
    }
}
