/*
 * Drives the meta map from a new profile and checks each level button's sprite, the level flag and
 * where Play and the comic screens lead. Map makes the profile and, when asked, saves each level
 * up to a given one at its goal score and reloads scene 2 so the map reads those results. State
 * and Flag read the live map, so they reflect the last load.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The meta map, the loader and the comics (jobs 12-18), driven from the main menu.</summary>
    public class MetaMapTests
    {
        /// <summary>Plays from the main menu with a new profile; with levels passed, saves their goals and opens the map again.</summary>
        static GameHost Map(int passed = 0)
        {
            var host = new GameHost().Play();
            if (passed == 0) return host;
            // The dumps are saved after Play has already reached the map, so load 2 is needed for
            // the buttons to show them.
            Pass(passed);
            host.Run("load 2", "wait 2");
            return host;
        }

        static void Pass(int last)
        {
            // Each level from 1 to last is saved with exactly its goal as score, with no bonus
            // task results.
            for (int n = 1; n <= last; n++) UserData.I.SaveDump(new DumpLevel(n, LevelsData.I.GetLevel(n).Goal));
        }

        /// <summary>
        /// Reads a level button's state from its Image sprite name. The cast throws if
        /// Commands.Find returns something other than a GameObject.
        /// </summary>
        static string State(int level) => ((GameObject)Commands.Find("Level" + level)).GetComponent<Image>().sprite.name;

        static int Flag => MetaMapManager.I.UILevelFlag.TargetLevel;

        [Fact]
        public void PlayReachesTheMapThroughTheLoaderWithOnlyLevelOneOpen()
        {
            using var host = Map();
            Assert.Equal(2, host.Scene);
            Assert.Equal(2, TransitionManager.I.TargetScene);
            // A fresh profile has only level 1 open, and the flag stands on it.
            Assert.Equal(new[] { "level_enable", "level_disable", "level_disable" }, new[] { State(1), State(2), State(21) });
            Assert.Equal(1, Flag);
        }

        [Fact]
        public void SavedResultsShowPassedExpertAndNextOpenAndPassingLevelTwentyOpensWorldTwo()
        {
            using var host = Map();
            Pass(20);
            // Level 8 is saved again with 65 and every bonus task done, which shows as expert.
            // With 20 levels passed, world 1's object is active, level 21 is open and 22 stays
            // locked.
            UserData.I.SaveDump(new DumpLevel(8, 65, null, LevelsData.I.GetLevel(8).BonusTasks.Keys.ToDictionary(k => k, k => true)));
            host.Run("load 2", "wait 2");
            Assert.Equal(new[] { "level_expert", "level_passed", "level_expert", "level_enable", "level_disable" },
                new[] { State(6), State(7), State(8), State(21), State(22) });
            Assert.True(Commands.Find("World1").activeSelf);
            Assert.Equal(21, Flag);
        }

        [Fact]
        public void ClickMovesTheFlagButNotToALockedLevel()
        {
            using var host = Map(1);
            // With level 1 passed the flag starts on level 2. A click moves it onto level 1's
            // exact position, but a click on locked level 3 leaves it there.
            Assert.Equal(2, Flag);
            host.Run("click Level1");
            Assert.Equal(1, Flag);
            Assert.Equal(Commands.Find("Level1").transform.position, MetaMapManager.I.UILevelFlag.transform.position);
            host.Run("click Level3");
            Assert.Equal(1, Flag);
        }

        [Fact]
        public void PlayOnLevelOneShowsTheComicThatGoesOnToLevelOne()
        {
            using var host = Map(1);
            // Play on level 1 goes to scene 12 first. Two clicks of the comic button later, scene
            // 4 loads with level 1 as the target.
            host.Run("click Level1", "call MetaMapManager.Play", "wait 3");
            Assert.Equal(12, host.Scene);
            host.Run("wait 2", "click ComicsButton", "wait 3", "click ComicsButton", "wait 1");
            Assert.Equal(4, host.Scene);
            Assert.Equal(1, TransitionManager.I.TargetLevel);
        }

        [Fact]
        public void SkipLeavesAComicForItsShopOrTheLastComicForTheMap()
        {
            using var host = Map(11);
            // With 11 levels passed the flag is on 12, and Play goes to scene 13. Skipping there
            // leads to scene 3 targeting level 12; skipping in scene 17 returns to the map.
            host.Run("call MetaMapManager.Play", "wait 2");
            Assert.Equal(13, host.Scene);
            host.Run("click ButtonSkip", "wait 1");
            Assert.Equal(new[] { 3, 12 }, new[] { host.Scene, TransitionManager.I.TargetLevel });
            host.Run("load 17", "wait 1", "click ButtonSkip", "wait 1");
            Assert.Equal(2, host.Scene);
        }

        [Fact]
        public void PlayOnLevelTwoGoesToTheShopOfWorldOne()
        {
            using var host = Map(1);
            host.Run("call MetaMapManager.Play", "wait 3");
            Assert.Equal(3, host.Scene);
            Assert.Equal(2, TransitionManager.I.TargetLevel);
        }

        [Fact]
        public void BackGoesToTheMainMenu()
        {
            using var host = Map();
            host.Run("call MetaMapManager.BackToMainMenu", "wait 3");
            Assert.Equal(1, host.Scene);
        }

        [Fact]
        public void SurveyEndOfLevelSixteenOpensTheDemoPanelAndLocksTheLevelsAfterIt()
        {
            // Survey is a static flag set before the host starts; GameHost's Dispose sets it back
            // to false.
            Scenes.Survey = true;
            using var host = Map();
            Pass(15);
            // Level 16 is played with nobody served until it ends. The game returns to the map
            // with the demo panel open, the demo flag cleared, the flag on 16 and level 17 locked.
            host.Run("call TransitionManager.LoadLevel 16", "wait 3", "call UIPanelStart.StartLevel", "wait 1",
                "call TutorialManager.StopTutorialsImplementation", "wait 150");
            Assert.Equal(2, host.Scene);
            Assert.Contains("window PanelDemo", host.Run("show"));
            Assert.False(TransitionManager.I.MustOpenDemoWindow);
            Assert.Equal(16, Flag);
            Assert.Equal("level_disable", State(17));
            host.Run("call UIPanelDemo.Ok", "wait 1");
            Assert.DoesNotContain("window PanelDemo", host.Run("show"));
        }
    }
}
