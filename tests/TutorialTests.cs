using System;
using Cyvatix.Profiles;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The level tutorials, the new-upgrade walkthrough, hints, bonus tasks and trophies (jobs 40-41, 47-49).</summary>
    public class TutorialTests
    {
        static GameHost Day(int level, GameHost host = null, Action profile = null)
        {
            host = host ?? new GameHost();
            if (host.Scene == 1)
                host.Run("call MainMenuManager.Play", "wait 1", "type InputName Bob", "call UIPanelCreatingProfile.Create", "wait 4");
            profile?.Invoke();
            host.Run("call TransitionManager.LoadLevel " + level, "wait 3", "call UIPanelStart.StartLevel", "wait 1");
            return host;
        }

        static string Hint =>
            RENDATIA.RENDATIA_WindowManager.I.IsOpenOrOpening("PanelHint") ? Text(RENDATIA.RENDATIA_WindowManager.I.GetWindow("PanelHint"), "Text") : null;

        static string Text(GameObject parent, string child) => parent.transform.Find(child).GetComponent<TMPro.TextMeshProUGUI>().text;

        static GameObject Arrow => TutorialManager.I.ArrowTutorial;

        [Fact]
        public void LevelOneTutorialGuidesTheFirstDayToItsEnd()
        {
            using (var host = Day(1))
            {
                Assert.StartsWith("Welcome", Hint);
                Assert.False(LevelLoopManager.I.TimerIsUnlock);
                host.Run("wait 8");
                Assert.Contains("menu", Hint);
                Assert.True(Arrow.activeSelf);
                host.Run("click Table01", "wait 3");
                Assert.Contains("plate", Hint);
                host.Run("click Plate01", "wait 5", "click BarTray01", "wait 2", "click Table01", "wait 4", "click Table01", "wait 3",
                    "hover Coin(Clone)", "wait 3");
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
        public void TutorialsAreSkippedAndTurnedOffForGood()
        {
            string data;
            using (var host = Day(12))
            {
                data = host.Data;
                host.Run("wait 2");
                Assert.NotNull(Hint);
                Assert.False(LevelLoopManager.I.OrderIsOpen);
                host.Run("click ButtonSkip", "wait 1");
                Assert.Null(Hint);
                Assert.True(LevelLoopManager.I.OrderIsOpen && LevelLoopManager.I.TimerIsUnlock);
                host.Run("call TutorialManager.TurnOffTutorials", "wait 1", "click ButtonAccept", "wait 1");
            }
            using (var host = Day(14, new GameHost(data)))
            {
                Assert.True(GlobalSingletonBehaviour<UserData>.I.GetTutorialTurnState());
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
                host.Run("key Z", "wait 1");
                Assert.Null(Hint);
                Assert.False(Arrow.activeSelf);
                Assert.True(LevelLoopManager.I.TimerIsUnlock && LevelLoopManager.I.OrderIsOpen);
            }
        }

        [Fact]
        public void TimedHintClosesByItself()
        {
            using (var host = Day(14))
            {
                Assert.True(RENDATIA.RENDATIA_WindowManager.I.IsOpenOrOpening("PanelHint"));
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
                host.Run("call TutorialManager.StopTutorialsImplementation", "click Table03", "wait 8", "click Table02", "wait 3");
                Assert.Equal(TaskGame.StateTask.IsDone, BonusTaskManager.I.GetTask(0).CurrentState);
                Assert.True(GameObject.Find("Task1Icon").activeSelf);
                Assert.Equal(5, LevelLoopManager.I.LocalEarnedPiasters);
                LevelLoopManager.I.MoneyLevel = 39;
                Assert.Equal(TaskGame.StateTask.IsProgress, BonusTaskManager.I.GetTask(1).CurrentState);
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
            Action nineServed = () => ProfilesManager.Instance.GetCurrentProfile(false).SetValue("achievment_servecustomers",
                "{\"shortName\":\"servecustomers\",\"progress\":[{\"value\":9}],\"targets\":[{\"value\":10,\"done\":false},{\"value\":50,\"done\":false}],\"single\":false}");
            using (var host = Day(1, null, nineServed))
            {
                host.Run("call TutorialManager.StopTutorialsImplementation", "wait 1", "click Table01", "wait 3", "click Plate01", "wait 4",
                    "click BarTray01", "wait 2", "click Table01", "wait 4", "click Table01", "wait 3", "hover Coin(Clone)", "wait 3");
                Assert.Null(GameObject.Find("UIAchievement(Clone)"));
                host.Run("wait 4", "click Table01", "wait 3", "click Fruitbin3", "wait 3", "click Table01", "wait 4", "click Table01");
                GameObject popUp = null;
                for (int i = 0; i < 100 && popUp == null; i++) { host.Run("wait 0.1"); popUp = GameObject.Find("UIAchievement(Clone)"); }
                Assert.Contains("10", Text(popUp, "Description"));
                Assert.Equal(0, CustomerManager.I.RemainedClients());
                host.Run("wait 4", "call LevelInitManager.OpenMainMenu", "wait 3");
                var served = GlobalSingletonBehaviour<UserData>.I.GetAchievments(new[] { "servecustomers", "passlevels" });
                Assert.Equal(11, served[0].GetSumProgress());
                Assert.True(served[0].Targets[0].Done && !served[0].Targets[1].Done);
                Assert.True(served[1].Targets[0].Done);
            }
        }
    }
}
