/*
 * Drives the basketball mini-game through GameHost command strings (call, wait, drag, show) and
 * checks the scene number, TransitionManager.I and the text that Run returns. Round takes each of
 * the first two tests to scene 9 the same way, and Crossing and Ball read the basket and ball
 * between commands. One test scores a basket and follows the finish screen to the next shop, one
 * covers a missed throw, pausing and restart, and one checks the scenes two LoadShop calls reach.
 */
using Basketball;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The basketball mini-game (job 50), reached as a player continues from a day, with a 3 s round.</summary>
    public class BasketballTests
    {
        /// <summary>
        /// The round length is set between StartLevel and Continue, and each wait lets the step
        /// before it finish before the next call.
        /// </summary>
        static GameHost Round(float seconds = 3f)
        {
            var host = new GameHost().Play();
            host.Run("call TransitionManager.LoadLevel 4", "wait 3", "call UIPanelStart.StartLevel", "wait 1");
            TransitionManager.I.TargetTimeMinigame = seconds;
            host.Run("call LevelInitManager.Continue", "wait 3");
            return host;
        }

        /// <summary>
        /// Steps one frame ("wait 0") at a time until the basket's local x has a sign different
        /// from the one it started with, that is, until it crosses x = 0. x keeps that start value
        /// and is never changed, and there is no limit on frames.
        /// </summary>
        static void Crossing(GameHost host, WoodBasketController basket)
        {
            for (float x = basket.transform.localPosition.x; System.Math.Sign(x) == System.Math.Sign(basket.transform.localPosition.x); ) host.Run("wait 0");
        }

        static Vector3 Ball => GameHost.Find<BallController>().transform.position;

        [Fact]
        public void ContinuingPlaysARoundWhoseBasketScoresThenGoesToTheNextShop()
        {
            using (var host = Round(10f))
            {
                Assert.Equal(9, host.Scene);
                // Before StartGame a drag is not a throw: the start menu stays up and the ball
                // stays at the origin.
                Assert.Contains("window StartMenuPanel", host.Run("drag Ball 0 -2", "wait 0.5", "show"));
                Assert.Equal(Vector3.zero, Ball);

                // A throw as the basket crosses the ball's path arrives when it has moved away; one 1/multiplier - 1 s later,
                // as it next crosses.
                host.Run("call MiniGameManager.StartGame");
                var basket = GameHost.Find<WoodBasketController>();
                Crossing(host, basket);
                Assert.Contains("text ResultText: You are looser!", host.Run("drag Ball 0 -2", "wait 1.9", "show"));
                Crossing(host, basket);
                // Counts the wait in frames of 1/30 s; with a multiplier of 0.5, for example, (2 -
                // 1) * 30 gives 30 frames, or 1 s.
                for (int frames = (int)((1f / basket.multiplier - 1f) * 30f); frames > 0; frames--) host.Run("wait 0");
                host.Run("drag Ball 0 -2");
                Assert.Contains("+1", host.Run("wait 1.2", "show"));
                Assert.Equal(Vector3.zero, Ball);

                // Waiting 10 s ends the 10 s round. The finish screen shows the one basket and its
                // two coins as both totals and records, and the ball is gone.
                string finish = host.Run("wait 10", "show");
                Assert.Contains("text Points: x1", finish);
                Assert.Contains("text Coins: x2", finish);
                Assert.Contains("text RecordPoints: x1", finish);
                Assert.Contains("text RecordCoins: x2", finish);
                Assert.Null(GameHost.Find<BallController>());

                host.Run("call MiniGameManager.LoadNextLevel", "wait 3");
                Assert.Equal(3, host.Scene);
                Assert.Equal(5, TransitionManager.I.TargetLevel);
            }
        }

        [Fact]
        public void AThrowAsideHitsTheWallAndPausedThrowsAreIgnoredUntilRestart()
        {
            using (var host = Round())
            {
                host.Run("call MiniGameManager.StartGame", "drag Ball 4 -2");
                Assert.Contains("text ResultText: You are looser!", host.Run("wait 0.5", "show"));
                Assert.Equal(Vector3.zero, Ball);

                // About 0.5 s of the 3 s round runs before StopGame, and the 3 s waited while
                // stopped don't count. So 1 s after ResumeGame (1.5 s in) there is no finish
                // panel, and 2 s later (3.5 s in) there is one.
                host.Run("call MiniGameManager.StopGame", "wait 3", "drag Ball 0 -2");
                Assert.DoesNotContain("FinishMenuPanel", host.Run("call MiniGameManager.ResumeGame", "wait 1", "show"));
                Assert.Equal(Vector3.zero, Ball);
                Assert.Contains("window FinishMenuPanel", host.Run("wait 2", "show"));

                host.Run("call MiniGameManager.RestartGame", "wait 3");
                Assert.Equal(9, host.Scene);
                Assert.Contains("window StartMenuPanel", host.Run("show"));
                Assert.Equal(1f, Time.timeScale);
            }
        }

        [Fact]
        public void OnlyAContinuedDayWithoutAComicGoesThroughTheMiniGame()
        {
            using (var host = new GameHost())
            {
                // This host is not started with Play. Scene 3 is also where the first test lands
                // after its mini-game.
                host.Run("call TransitionManager.LoadShop 12 true 11", "wait 2");
                Assert.Equal(13, host.Scene);
                host.Run("call TransitionManager.LoadShop 5 true 0", "wait 2");
                Assert.Equal(3, host.Scene);
            }
        }
    }
}
