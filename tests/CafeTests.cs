/*
 * Drives one café day per test through the console host. Day makes a new profile from the main
 * menu, runs an optional profile step and then loads the level. Start dismisses the start panel
 * and any tutorial. Each test then sends clicks, hovers and waits as command lines, and between
 * steps checks the game's singletons, such as the customers, the waiter's hands and the day's
 * money. The helpers read live state, so each check sees the scene as it stands after the last
 * wait. Each GameHost is disposed at the end of its using block, which restores the console and
 * the scene flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>A day in the café (jobs 25-46), opened as the meta map opens it, after a profile is made in the main menu.</summary>
    public class CafeTests
    {
        /// <summary>
        /// Play runs first so a profile exists. The profile callback then runs before LoadLevel, so
        /// any upgrades it saves are in place when the day reads them. The wait of 3 lets the level
        /// load finish before the caller looks at the scene.
        /// </summary>
        static GameHost Day(int level, Action profile = null)
        {
            var host = new GameHost().Play();
            profile?.Invoke();
            host.Run("call TransitionManager.LoadLevel " + level, "wait 3");
            return host;
        }

        /// <summary>Starts the day; a level's tutorial, if it has one, is skipped as its button does.</summary>
        static string Start(GameHost host) => host.Run("call UIPanelStart.StartLevel", "wait 1", "call TutorialManager.StopTutorialsImplementation");

        /// <summary>
        /// Finds the client controller with this Index. LINQ First throws if no controller has that
        /// index, so a wrong slot number fails the test at once.
        /// </summary>
        static ClientController Client(int index) => CustomerManager.I.Clients.First(c => c.Index == index);
        /// <summary>
        /// The money earned in the running day, read live from the level loop.
        /// </summary>
        static int Money => LevelLoopManager.I.MoneyLevel;
        /// <summary>
        /// The waiter's carried ingredients as the live list, so its count changes as items are
        /// picked up or handed over.
        /// </summary>
        static List<Ingredient> Hands => InventoryManager.I.inventory;

        /// <summary>Level 1's first customer wants meat: the plate grills it onto the bar tray and the waiter serves it.</summary>
        static void ServeMeat(GameHost host) =>
            host.Run("click Table01", "wait 3", "click Plate01", "wait 4", "click BarTray01", "wait 2", "click Table01", "wait 4", "click Table01", "wait 2");

        [Fact]
        public void StartPanelShowsTheDayAndCustomersArriveOnSchedule()
        {
            using (var host = Day(1))
            {
                // Before StartLevel the day shows its start panel with the level's goal and expert
                // amounts, and no customer is seated yet.
                string panel = host.Run("show");
                Assert.Contains("window PanelStart", panel);
                Assert.Contains("text Title: Day 1", panel);
                Assert.Contains("text Goal: $10", panel);
                Assert.Contains("text Expert: $25", panel);
                Assert.Null(Client(1).CurrentClient);
                // A second after starting, the first customer waits for the menu and one client is
                // still to come. The second table's object is still inactive.
                Start(host);
                host.Run("wait 1");
                Assert.Equal(ClientController.State.WaitForMenu, Client(1).CurrentState);
                Assert.Equal(1, CustomerManager.I.RemainedClients());
                Assert.False(Client(2).MainParent.activeSelf);
            }
        }

        [Fact]
        public void TableClickBringsTheMenuAndTheCustomerOrders()
        {
            using (var host = Day(1))
            {
                Start(host);
                // Clicking the table hands over the menu. After 3 seconds the customer has placed
                // exactly one order, for meat; Single fails if there are more.
                host.Run("click Table01", "wait 3");
                Assert.Equal(ClientController.State.WaitForOrder, Client(1).CurrentState);
                Assert.Equal("010_Meat01", Client(1).CurrentClient.Orders.Single().ingredient.Name);
            }
        }

        [Fact]
        public void ABubbleShownAgainWhileFadingOutFadesOutWholeLater()
        {
            using (var host = Day(1))
            {
                // The bubble is driven directly, with no day started, so only its fade timing is
                // tested.
                var bubble = Client(1).transform.Find("Bubble").GetComponent<BubbleController>();
                bubble.Show(null, BubbleController.Type.None);
                host.Run("wait 1");
                // Hide starts a fade, and showing again 0.1 seconds in lights the order mid-fade.
                // The later Hide must still finish: after a second the blink child is off and the
                // sprite alpha has reached zero.
                bubble.Hide();
                host.Run("wait 0.1");
                bubble.Show(null, BubbleController.Type.None);
                bubble.LightOnOrder();
                host.Run("wait 1");
                bubble.Hide();
                host.Run("wait 1");
                Assert.False(bubble.transform.Find("Blink").gameObject.activeSelf);
                Assert.True(bubble.GetComponent<SpriteRenderer>().color.a <= 0);
            }
        }

        [Fact]
        public void RightClickCancelsTheWaitersQueue()
        {
            using (var host = Day(1))
            {
                Start(host);
                // The trash click and the right click come before any wait, so the waiter has both
                // moves queued. The right click drops the queue, and after 3 seconds the hands are
                // still empty.
                host.Run("click Fruitbin3", "click Trashbin", "rightclick", "wait 3");
                Assert.Empty(Hands);
                // A single bin click afterwards still works, so cancelling leaves the waiter
                // usable.
                host.Run("click Fruitbin3", "wait 2");
                Assert.Single(Hands);
            }
        }

        [Fact]
        public void ServedOrderIsPaidAtItsPriceOnTheHud()
        {
            using (var host = Day(1))
            {
                Start(host);
                // The steps are: take the order, grill on the plate, collect from the bar tray and
                // serve at the table. This empties the hands and leaves the customer waiting for
                // the check, with no money paid yet.
                host.Run("click Table01", "wait 3", "click Plate01", "wait 4", "click BarTray01", "wait 2", "click Table01", "wait 4");
                Assert.Empty(Hands);
                Assert.Equal(ClientController.State.WaitForCheck, Client(1).CurrentState);
                Assert.Equal(0, Money);
                // Payment arrives only on the table click that takes the check. The HUD then shows
                // $ 10 and MoneyLevel is 10, the order's price.
                Assert.Contains("text MoneyBar: $ 10", host.Run("click Table01", "wait 2", "show"));
                Assert.Equal(10, Money);
            }
        }

        [Fact]
        public void FullHandsRefuseMoreAndTheTrashEmptiesThem()
        {
            using (var host = Day(1))
            {
                Start(host);
                // Three bin clicks queue three pickups, but the hands hold at most two items.
                host.Run("click Fruitbin3", "click Fruitbin3", "click Fruitbin3", "wait 3");
                Assert.Equal(2, Hands.Count);
                host.Run("click Trashbin", "wait 2");
                Assert.Empty(Hands);
            }
        }

        [Fact]
        public void UnservedCustomerLeavesAngryWithoutPaying()
        {
            using (var host = Day(1))
            {
                Start(host);
                // Keeps the first seated customer object to compare with whoever sits at the same
                // table later.
                var first = Client(1).CurrentClient;
                host.Run("wait 10");
                // Ten unserved seconds lower the mood below 6. After 20 more the customer has gone
                // and another takes the slot, with the money still 0.
                Assert.True(first.Mood < 6);
                host.Run("wait 20");
                Assert.NotSame(first, Client(1).CurrentClient);
                Assert.Equal(0, Money);
            }
        }

        [Fact]
        public void DayReachingTheGoalIsSavedAndContinueLeadsToTheNextDay()
        {
            using (var host = Day(1))
            {
                Start(host);
                // After the meat pays, the next customer's fruit order is taken and served, and
                // the long final wait lets the day end.
                ServeMeat(host);
                host.Run("wait 4", "click Table01", "wait 3", "click Fruitbin3", "wait 2", "click Table01", "wait 4", "click Table01", "wait 10");
                Assert.Contains("window PanelFinishGoal", host.Run("show"));
                // The day's saved score is 17, above the $10 goal, so the finish-goal panel shows.
                // Continue then targets day 2 and leaves the day scene.
                Assert.Equal(17, UserData.I.GetDumpLevel(1).Scores);
                host.Run("call LevelInitManager.Continue", "wait 3");
                Assert.Equal(2, TransitionManager.I.TargetLevel);
                Assert.NotEqual(4, host.Scene);
            }
        }

        [Fact]
        public void DayBelowTheGoalFailsSavesNothingAndOffersReplay()
        {
            using (var host = Day(1))
            {
                Start(host);
                // Seventy seconds with nobody served end the day below its goal. The fail panel
                // opens, the saved score stays 0, and Replay leaves the day scene.
                host.Run("wait 70");
                Assert.Contains("window PanelFinishFail", host.Run("show"));
                Assert.Equal(0, UserData.I.GetDumpLevel(1).Scores);
                host.Run("call LevelInitManager.Replay", "wait 3");
                Assert.NotEqual(4, host.Scene);
            }
        }

        [Fact]
        public void PauseStopsTheClockAndEachActionAsksFirst()
        {
            using (var host = Day(1))
            {
                Start(host);
                // Pause is called with True, the same argument Unpause takes later. While paused,
                // two seconds pass with TimeLevel unchanged.
                Assert.Contains("window PanelPause", host.Run("call UIManagerGame.Pause True", "wait 1", "show"));
                float time = LevelLoopManager.I.TimeLevel;
                host.Run("wait 2");
                Assert.Equal(time, LevelLoopManager.I.TimeLevel);
                // Restart and main menu on the pause panel each open a confirm box first. Refusing
                // closes the box and keeps the day; accepting the main-menu box leads to scene 1.
                Assert.Contains("window PanelShowBox", host.Run("call UIPanelPause.UIRestartLevel", "wait 1", "show"));
                Assert.DoesNotContain("window PanelShowBox", host.Run("call UIPanelBoxMessage.RefuseButton", "wait 1", "show"));
                host.Run("call UIManagerGame.Unpause True", "wait 2");
                // After unpausing, the clock runs again past its frozen value.
                Assert.True(LevelLoopManager.I.TimeLevel > time);
                host.Run("call UIManagerGame.Pause True", "wait 1", "call UIPanelPause.UIOpenMainMenu", "wait 1", "call UIPanelBoxMessage.AcceptButton", "wait 5");
                Assert.Equal(1, host.Scene);
            }
        }

        [Fact]
        public void ReachingTheGoalThenTheExpertScorePlaysEachItsOwnSound()
        {
            using (var host = Day(1))
            {
                Start(host);
                var audio = Cyvatix.Audio.AudioManager.Instance;
                // The sound is checked right after setting MoneyLevel, with no wait, so setting
                // the value itself starts it. Reaching the goal plays only the goal sound;
                // reaching the expert amount then plays its own.
                LevelLoopManager.I.MoneyLevel = LevelLoopManager.I.GetCurrentLevel().Goal;
                Assert.True(audio.IsPlaying(ResourcesManager.I.GetSfx("complete_goal")));
                Assert.False(audio.IsPlaying(ResourcesManager.I.GetSfx("complete_expert")));
                LevelLoopManager.I.MoneyLevel = LevelLoopManager.I.GetCurrentLevel().Expert;
                Assert.True(audio.IsPlaying(ResourcesManager.I.GetSfx("complete_expert")));
            }
        }

        [Fact]
        public void EachDecorUpgradeAboveOneGivesCustomersASecondMorePatience()
        {
            float plain;
            // The first host measures a customer's patience with no upgrades, as the baseline.
            using (var host = Day(1)) { Start(host); plain = Client(1).CurrentClient.TimeWait; }
            // Two decor upgrades at level 2 are saved before the day loads. At one second per
            // level above 1, the wait time is the baseline plus 2.
            using (var host = Day(1, () => { UserData.I.SaveUpgrade(1, "Table01", 2); UserData.I.SaveUpgrade(1, "Walls", 2); }))
            {
                Start(host);
                Assert.Equal(plain + 2, Client(1).CurrentClient.TimeWait);
                // Reloading the day scene with load 4 and starting again gives the same bonus, so
                // it is not added a second time on a reload.
                host.Run("load 4", "wait 3");
                Start(host);
                Assert.Equal(plain + 2, Client(1).CurrentClient.TimeWait);
            }
        }

        [Fact]
        public void ADelayedCustomerDoesNotAppearWhilePaused()
        {
            using (var host = Day(1))
            {
                Start(host);
                // A client built by hand is handed to ClientAppearing for table 2 while the game
                // is paused, so the coroutine runs under the pause.
                var client = new Client(2, 0, 1, new List<ClientOrder> { new ClientOrder(GameConst.GetIngredientWithValue(1)) });
                host.Run("call UIManagerGame.Pause True");
                CustomerManager.I.StartCoroutine(CustomerManager.I.ClientAppearing(Client(2), client, false));
                // Three paused seconds leave table 2 empty. After unpausing, that same client
                // object sits there.
                host.Run("wait 3");
                Assert.Null(Client(2).CurrentClient);
                host.Run("call UIManagerGame.Unpause True", "wait 2");
                Assert.Same(client, Client(2).CurrentClient);
            }
        }

        [Fact]
        public void ClientsDueTogetherAtOneTableAreAllQueued()
        {
            using (var host = Day(2))
            {
                // No Start here: the manager is initialised and driven directly, with due time 100
                // added to the queue and then activated twice.
                CustomerManager.I.DoInit();
                CustomerManager.I.AddClientInQueue(100);
                CustomerManager.I.ActivateClient(100);
                host.Run("wait 2");
                // Kicking the first client frees table 1. The second activation seats a client
                // whose Time is 14, so a client due at the same moment stayed queued.
                Client(1).Kick();
                CustomerManager.I.ActivateClient(100);
                host.Run("wait 2");
                Assert.Equal(14, Client(1).CurrentClient.Time);
            }
        }

        [Fact]
        public void LosingFocusPausesADayButNotItsStartPanel()
        {
            using (var host = Day(1))
            {
                // The start panel is still open, so losing focus leaves the day unpaused. After
                // Start, the same event pauses the day and opens the pause panel.
                Engine.SendApplicationFocus(false);
                host.Run("wait 1");
                Assert.False(LevelLoopManager.I.IsPause);
                Start(host);
                Engine.SendApplicationFocus(false);
                host.Run("wait 1");
                Assert.True(LevelLoopManager.I.IsPause);
                Assert.True(RENDATIA.RENDATIA_WindowManager.I.IsOpen("PanelPause"));
            }
        }

        [Fact]
        public void MeatFromTheBarTakesBreadAndSauceAndIsPaidAtItsPrice()
        {
            using (var host = Day(21))
            {
                // Day 21's start panel names its first bonus task.
                string panel = host.Run("show");
                Assert.Contains("text Title: Day 21", panel);
                Assert.Contains("text Task1: Take 2 payments in a row", panel);
                Start(host);
                // The first meat order is served straight from the bar tray. The second meat takes
                // bread from the pipe and sauce on the tray, leaving one combined item in the
                // hands.
                host.Run("click Table01", "wait 3", "click Plate01", "wait 4", "click BarTray01", "click Table01", "wait 3");
                host.Run("click Plate01", "wait 4", "click BreadPipe1", "click BarTray01", "click SaucePipe01", "wait 3");
                Assert.Equal("017_Meat01_Bread01_Souse01", Hands.Single().Name);
                // Both payments count: 10 for the plain meat plus 16 for the combined one.
                host.Run("click Table01", "wait 4", "click Table01", "wait 1");
                Assert.Equal(10 + 16, Money);
            }
        }

        [Fact]
        public void FruitIsBlendedIntoJuiceOnATrayThenChilledInTheFreezer()
        {
            using (var host = Day(21))
            {
                Start(host);
                // The blender keeps the fruit while it works, and the juice is then taken from the
                // juicer tray.
                host.Run("click Fruitbin1", "click Blender1", "wait 5");
                Assert.Empty(Hands);
                host.Run("click JuicerTray1", "wait 2");
                Assert.Equal("004_Juice01", Hands.Single().Name);
                // The freezer takes the juice too and, clicked again after 5 seconds, gives back
                // the chilled one.
                host.Run("click Freezer1_10(Clone)", "wait 5");
                Assert.Empty(Hands);
                host.Run("click Freezer1_10(Clone)", "wait 2");
                Assert.Equal("007_juice01_ice", Hands.Single().Name);
            }
        }

        [Fact]
        public void HappyCustomersCoinIsCollectedByHover()
        {
            using (var host = Day(1))
            {
                Start(host);
                // Serving the meat makes the customer drop one coin. With no dog in the scene, the
                // coin stays until the pointer hovers over it.
                ServeMeat(host);
                Assert.Null(GameHost.Find<DogController>());
                var coin = EffectsManager.I.Drop.Single().GetComponent<CoinObject>();
                host.Run("hover Coin(Clone)", "wait 3");
                // Collecting adds the coin's own value on top of the order's 10 and removes the
                // coin from the drop list.
                Assert.Equal(10 + coin.Value, Money);
                Assert.Empty(EffectsManager.I.Drop);
            }
        }

        [Fact]
        public void FullFireworkGivesEveryCustomerACoinThatTheDogFetches()
        {
            using (var host = Day(21))
            {
                Start(host);
                // The firework is clicked once it has appeared after six seconds. The loop then
                // steps up to 120 single frames until the mood-up sound plays, so a short sound is
                // not missed between waits.
                host.Run("wait 6", "click Firework(Clone)");
                bool moodUp = false;
                for (int frame = 0; frame < 120 && !moodUp; frame++)
                {
                    Engine.Step();
                    moodUp = Cyvatix.Audio.AudioManager.Instance.IsPlaying(ResourcesManager.I.GetSfx("firework_mood_up"));
                }
                Assert.True(moodUp, "the customers' mood-up sound plays");
                // The first customer's mood is then 9 and two coins lie dropped. Five seconds
                // later the dog has fetched them and the money is 20.
                Assert.Equal(9, Client(1).CurrentClient.Mood);
                Assert.Equal(2, EffectsManager.I.Drop.Count);
                host.Run("wait 5");
                Assert.Equal(20, Money);
            }
        }

        [Fact]
        public void PhotoZoneCustomerIsServedSnappedAndDropsACoin()
        {
            // Day 12 is loaded with Fruitbin1 saved at level 1, and fruit from that bin is what
            // the photo zone customer is served.
            using (var host = Day(12, () => UserData.I.SaveUpgrade(1, "Fruitbin1", 1)))
            {
                Start(host);
                host.Run("click Fruitbin1", "click Photozone", "wait 4");
                Assert.Empty(Hands);
                // The second click takes the photo and one coin worth 50 drops. The money equals
                // the final cost of the ingredient with value 1, and two seconds later client slot
                // 6 is empty.
                host.Run("click Photozone", "wait 4");
                Assert.Equal(50, EffectsManager.I.Drop.Single().GetComponent<CoinObject>().Value);
                Assert.Equal(GameConst.GetIngredientWithValue(1).GetFinalCost(), Money);
                host.Run("wait 2");
                Assert.Null(Client(6).CurrentClient);
            }
        }

        [Fact]
        public void HigherUpgradeInTheProfileGivesMoreBlenders()
        {
            // The upgrade is saved before day 21 loads, so the café is built with two blenders and
            // still one freezer.
            using (var host = Day(21, () => UserData.I.SaveUpgrade(2, "JuicerBlenders", 2)))
            {
                Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<BlenderObject>().Length);
                Assert.Single(UnityEngine.Object.FindObjectsOfType<FreezerObject>());
            }
        }
    }
}
