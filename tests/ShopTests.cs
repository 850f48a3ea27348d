/*
 * Reaches the shop through the meta map after saving scores for the days before it, then checks
 * the upgrade devices, buy panels, artifact shop and shop tutorials. Shop saves one dump per
 * score, reloads the map, clicks the level after the last saved day and plays it, which lands in
 * the shop. The helpers read texts, buttons and window states by name from the live scene.
 */
using System.Linq;
using Host;
using RENDATIA;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The shop between days (jobs 19-24), reached from the meta map with the days before it passed.</summary>
    public class ShopTests
    {
        /// <summary>A new profile whose first days scored these amounts, in the shop of the next day.</summary>
        static GameHost Shop(params int[] scores)
        {
            var host = new GameHost().Play();
            for (int i = 0; i < scores.Length; i++) UserData.I.SaveDump(new DumpLevel(i + 1, scores[i]));
            // Clicking Level n+1 moves the flag before Play. For Shop(25, 20) that is level 3, and
            // the shop shows Day 3 with $ 45, the two scores summed.
            host.Run("load 2", "wait 2", "click Level" + (scores.Length + 1), "call MetaMapManager.Play", "wait 4");
            return host;
        }

        /// <summary>
        /// The goal scores for days 1 up to days, used to pass days with no extra results.
        /// </summary>
        static int[] Goals(int days) => Enumerable.Range(1, days).Select(n => LevelsData.I.GetLevel(n).Goal).ToArray();

        static string Text(string name) => Commands.Find(name).GetComponent<TMP_Text>().text;

        static bool Interactable(string name) => Commands.Find(name).GetComponent<Button>().interactable;

        /// <summary>
        /// Counts only the active children of Bar, so hidden trays are left out.
        /// </summary>
        static int BarTrays => Commands.Find("Bar").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);

        /// <summary>
        /// True while the window is opening as well as when it is open, so a panel still animating
        /// in counts as shown.
        /// </summary>
        static bool Open(string window) => RENDATIA_WindowManager.I.IsOpenOrOpening(window);

        [Fact]
        public void StartShowsDayMoneyAndTheCafeAtItsUpgrades()
        {
            using var host = Shop(25, 20);
            Assert.Equal(3, host.Scene);
            Assert.Equal("Day 3", Text("TextDay"));
            Assert.Equal("$ 45", Text("ScoreBar"));
            Assert.Equal(1, BarTrays);
            Assert.Equal("Fruitbin3_1(Clone)", Commands.Find("FruitbinController3").transform.GetChild(0).name);
            Assert.Equal("Floor", Commands.Find("DecorFloor").GetComponent<SpriteRenderer>().sprite.name);
            Assert.True(Commands.Find("TablePlace02").activeSelf);
            // Assert.False on a GameObject uses Unity's bool conversion, which is false for a
            // missing object. On day 3 the third table place and these two upgrade objects do not
            // exist.
            Assert.False(GameObject.Find("TablePlace03"));
            Assert.False(GameObject.Find("UpgradeFruitbin1"));
            Assert.False(GameObject.Find("UpgradeTable03"));
            // The tray-count upgrade shows as buyable and the speed upgrade as not.
            Assert.Equal("plateAvailable", Commands.Find("UpgradeBar1TraiesNum").GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal("plateUnavailable", Commands.Find("UpgradeBar1Speed").GetComponent<SpriteRenderer>().sprite.name);
        }

        [Fact]
        public void ADayPassedBelowThePreviousDaysGoalBringsItsDeviceToTheShop()
        {
            using var host = Shop(10, 20, 25, 30, 55, 50);
            // With these six scores, day 7's shop offers the first fruit bin's upgrade.
            Assert.True(GameObject.Find("UpgradeFruitbin1"));
        }

        [Fact]
        public void HoverPreviewsAndClickAcceptBuysSavesAndLowersMoney()
        {
            using var host = Shop(25, 20);
            // Hovering fills the buy panel and already previews the second tray.
            host.Run("hover UpgradeBar1TraiesNum");
            Assert.Equal(new[] { "Grill trays", "+1 grill tray.", "Cost: $10" }, new[] { Text("PanelBuy/Name"), Text("PanelBuy/Description"), Text("PanelBuy/Cost") });
            Assert.Equal(2, BarTrays);
            // Accepting saves tray level 2 and takes the $10 cost: 45 − 10 = 35 in both the save
            // and the score bar. The panel closes, the speed upgrade object is gone and the trays
            // stay at 2.
            host.Run("click UpgradeBar1TraiesNum", "call UIPanelBuy.AcceptButton", "wait 1");
            Assert.Equal(2, UserData.I.GetUpgrades(1)["Bar1TraiesNum"]);
            Assert.Equal(35, UserData.I.GetMoney(1));
            Assert.Equal("$ 35", Text("ScoreBar"));
            Assert.False(Open("PanelBuy"));
            Assert.False(GameObject.Find("UpgradeBar1Speed"));
            Assert.Equal(2, BarTrays);
        }

        [Fact]
        public void BlenderBelowItsFourthShowsAnAmountBar()
        {
            using var host = Shop(10, 20, 25);
            host.Run("hover UpgradeJuicerBlenders");
            // On day 4 the blender upgrade's meter shows the amount icon.
            Assert.Equal("amount", Commands.Find("PanelBuy/SkillMeterProgressBar/Icon").GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void ExitRevertsTheDeviceRefuseClosesAndTooLittleMoneyIgnoresTheClick()
        {
            using var host = Shop(25, 20);
            // Hovering adds the next fruit bin level as the last child. Leaving restores level 1
            // as the first child and leaves no buy panel.
            host.Run("hover UpgradeFruitbin3");
            Assert.Equal("Fruitbin3_2(Clone)", Commands.Find("FruitbinController3").transform.Cast<Transform>().Last().name);
            host.Run("unhover UpgradeFruitbin3", "wait 1");
            Assert.Equal("Fruitbin3_1(Clone)", Commands.Find("FruitbinController3").transform.GetChild(0).name);
            Assert.False(Open("PanelBuy"));
            // Clicking the unaffordable speed upgrade shows no accept button. Refusing the tray
            // purchase closes the panel and saves no upgrade.
            host.Run("hover UpgradeBar1Speed", "click UpgradeBar1Speed");
            Assert.Null(GameObject.Find("AcceptBuy"));
            host.Run("unhover UpgradeBar1Speed", "hover UpgradeBar1TraiesNum", "click UpgradeBar1TraiesNum", "call UIPanelBuy.RefuseButton", "wait 1");
            Assert.False(Open("PanelBuy"));
            Assert.Empty(UserData.I.GetUpgrades(1));
        }

        [Fact]
        public void ArtifactShopSellsForPiastersRefusesWhatIsTooDearAndCloses()
        {
            using var host = Shop(Goals(8));
            // Piasters are set directly after arrival. Buying SpeedWaiter leaves 5, so it cost 10.
            UserData.I.Piasters = 15;
            host.Run("click ButtonArtifact", "wait 2");
            Assert.False(GameObject.Find("PanelUpgradeShop"));
            Assert.True(Commands.Find("StartMood/Lock").activeSelf);
            host.Run("click SpeedWaiter", "call UIPanelBuyArtifact.AcceptButton", "wait 1");
            // Piasters are reloaded from the save before the check, which proves the purchase was
            // written and not only held in memory. The profile stores the artifact as the JSON
            // value 0.
            UserData.I.LoadPiasters();
            Assert.Equal(5, UserData.I.Piasters);
            Assert.Equal("{\"value\":0}", Cyvatix.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).GetValue<string>("artifact_speedwaiter"));
            // A bought artifact opens no buy panel on a second click. ArtifactOk then closes the
            // artifact shop and brings back the upgrade shop.
            host.Run("click SpeedWaiter", "wait 1");
            Assert.False(Open("PanelBuyArtifact"));
            host.Run("click ArtifactOk", "wait 2");
            Assert.False(GameObject.Find("ArtifactShop"));
            Assert.True(Commands.Find("PanelUpgradeShop").activeSelf);
        }

        [Fact]
        public void StartLevelLoadsTheDay()
        {
            using var host = Shop(25, 20);
            // The start button loads scene 4 with day 3 as the target.
            host.Run("call ShopInitManager.UIStartLevel", "wait 3");
            Assert.Equal(4, host.Scene);
            Assert.Equal(3, TransitionManager.I.TargetLevel);
        }

        [Fact]
        public void ShopTutorialLeadsThroughTheFirstPurchaseAndCannotBeRefused()
        {
            using var host = Shop(25);
            // In day 2's tutorial Start stays disabled until the first purchase. A click without a
            // hover only shows the arrow, and Refuse keeps the buy panel open with a hint.
            Assert.False(Interactable("ButtonStart"));
            host.Run("click UpgradeBar1TraiesNum", "wait 1");
            Assert.True(Commands.Find("ArrowTutorial").activeSelf);
            host.Run("hover UpgradeBar1TraiesNum", "click UpgradeBar1TraiesNum", "wait 1", "call UIPanelBuy.RefuseButton", "wait 1");
            Assert.True(Open("PanelBuy"));
            Assert.Equal("Click the button to buy the upgrade.", Text("PanelHint/Text"));
            // Accepting buys the tray, enables Start and removes the arrow.
            host.Run("call UIPanelBuy.AcceptButton", "wait 1");
            Assert.Equal(2, UserData.I.GetUpgrades(1)["Bar1TraiesNum"]);
            Assert.True(Interactable("ButtonStart"));
            Assert.False(GameObject.Find("ArrowTutorial"));
        }

        [Fact]
        public void CollectionTutorialLeadsToTheFirstArtifact()
        {
            using var host = Shop(Goals(7));
            UserData.I.Piasters = 10;
            // Day 8's collection tutorial blocks Start, ArtifactOk and the artifact panel's Refuse
            // until SpeedWaiter is bought at level 0.
            Assert.False(Interactable("ButtonStart"));
            host.Run("click ButtonArtifact", "wait 2");
            Assert.False(Interactable("ArtifactOk"));
            host.Run("click SpeedWaiter");
            Assert.False(Interactable("PanelBuyArtifact/Refuse"));
            host.Run("call UIPanelBuyArtifact.AcceptButton", "wait 1");
            Assert.Equal(0, UserData.I.GetArtifact("speedwaiter"));
            Assert.True(Interactable("ArtifactOk"));
            host.Run("click ArtifactOk", "wait 2");
            Assert.True(Interactable("ButtonStart"));
        }

        [Fact]
        public void TutorialIsSkippedOrTurnedOff()
        {
            using (var host = Shop(25))
            {
                // Skipping ends the tutorial: Start works, no hint panel is open, and the buy
                // panel may be closed again.
                host.Run("click ButtonSkip", "wait 1");
                Assert.True(Interactable("ButtonStart"));
                Assert.False(Open("PanelHint"));
                Assert.True(LevelLoopManager.I.CanClosePanelBuy);
            }
            using (var host = Shop(25))
            {
                // Turning tips off and accepting also enables Start and saves the turned-off
                // state.
                host.Run("click ButtonTurnOffTips", "click ButtonAccept", "wait 1");
                Assert.True(Interactable("ButtonStart"));
                Assert.True(UserData.I.GetTutorialTurnState());
            }
        }
    }
}
