/*
 * Starts the host from an empty data folder and checks the main menu. It covers first-run profile
 * creation, choosing and deleting profiles, settings and saves read back by a second host, authors
 * and exit, edition flags, localization, singletons and window transitions. Create is the shared
 * step that makes a profile and returns to the main menu. Tests that need a second run reuse
 * host.Data, since each new GameHost otherwise gets a fresh folder.
 */
using System.IO;
using System.Linq;
using Cyvatix.Profiles;
using RENDATIA;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The start, the main menu and its profiles, settings, authors, exit and saving (jobs 1-11).</summary>
    public class StartTests
    {
        /// <summary>
        /// Returns null through the null-conditional, instead of throwing, when no TextWelcome
        /// object exists.
        /// </summary>
        static string Welcome => GameObject.Find("TextWelcome")?.GetComponent<TMPro.TMP_Text>().text;

        /// <summary>Creates a profile from the first-run panel and comes back to the main menu.</summary>
        static void Create(GameHost host, string name)
        {
            // The final load 1 reloads the main menu so it shows the new profile's welcome.
            host.Run("type InputName " + name, "call UIPanelCreatingProfile.Create", "wait 2", "load 1", "wait 1");
        }

        [Fact]
        public void StartOpensTheMainMenuOnTheCreateProfilePanelAndPlaysMusic()
        {
            using var host = new GameHost();
            // With no profile saved, the menu opens on the create-profile panel, the global
            // managers exist and the menu music plays.
            host.Run("wait 1");
            Assert.Equal(1, host.Scene);
            Assert.True(RENDATIA_WindowManager.I.IsOpen("PanelCreatingProfile"));
            Assert.NotNull(TransitionManager.I);
            Assert.NotNull(UserData.I);
            Assert.True(Cyvatix.Audio.AudioManager.Instance.IsPlaying(ResourcesManager.I.GetMusic("mainmenu")));
        }

        [Fact]
        public void CreatingAProfileSelectsItAndAnEmptyOrTakenNameShowsTheError()
        {
            using var host = new GameHost();
            // Create with no name typed shows the error panel and its text.
            string shown = host.Run("wait 1", "call UIPanelCreatingProfile.Create", "wait 1", "show");
            Assert.Contains("window PanelError", shown);
            Assert.Contains("Please enter a name.", shown);

            Create(host, "Bob");
            Assert.Equal("Bob", ProfilesManager.Instance.CurrentProfileName);
            Assert.Contains("Bob", Welcome);

            // A second profile with a taken name opens the error again, and the profile count
            // stays 1.
            host.Run("call MainMenuManager.ChoosePlayer", "wait 1", "call UIPanelChooseProfile.NewProfile", "wait 1",
                "type InputName Bob", "call UIPanelCreatingProfile.Create", "wait 1");
            Assert.True(RENDATIA_WindowManager.I.IsOpen("PanelError"));
            Assert.Single(ProfilesManager.Instance.GetProfiles());
        }

        [Fact]
        public void AProfileIsChosenAndDeletedButNotTheLastOne()
        {
            using var host = new GameHost();
            host.Run("wait 1");
            Create(host, "Ann");
            host.Run("call MainMenuManager.ChoosePlayer", "wait 1", "call UIPanelChooseProfile.NewProfile", "wait 1",
                "type InputName Bob", "call UIPanelCreatingProfile.Create", "wait 1");
            Assert.Equal(2, ProfilesManager.Instance.GetProfiles().Count);

            // Profile1 is the first profile made, so choosing it with Ok switches the welcome back
            // to it.
            host.Run("click Profile1", "call UIPanelChooseProfile.Ok", "wait 1");
            Assert.Contains("Ann", Welcome);

            // Removing the current profile and accepting leaves one profile, and with one left the
            // remove button is gone.
            host.Run("call MainMenuManager.ChoosePlayer", "wait 1", "call UIPanelChooseProfile.RemoveProfile", "wait 1",
                "click ButtonAccept", "wait 1");
            Assert.Equal(new[] { "Bob" }, ProfilesManager.Instance.GetProfiles().Select(p => p.Name));
            Assert.False(GameObject.Find("ButtonRemove") != null, "the last profile cannot be removed");
        }

        [Fact]
        public void SettingsConfirmedWithOkAreReadBackOnTheNextRun()
        {
            string data;
            using (var host = new GameHost())
            {
                data = host.Data;
                host.Run("wait 1");
                Create(host, "Bob");
                // The settings are changed and confirmed with Ok, which closes the panel.
                host.Run("call MainMenuManager.Settings", "wait 1", "type VolumeMusic 0.25", "click ToggleMute", "call UIPanelSettings.UIOk", "wait 1");
                Assert.False(RENDATIA_WindowManager.I.IsOpenOrOpening("PanelSettings"));
            }
            // A new host on the same folder starts with no profile in memory, so these values come
            // from the saved files. The slider also shows the saved volume.
            using (var again = new GameHost(data))
            {
                again.Run("wait 1");
                Assert.Equal(0.25f, UserData.I.VolumeMusic);
                Assert.True(UserData.I.MuteAudio);
                again.Run("call MainMenuManager.Settings", "wait 1");
                Assert.Equal(0.25f, GameObject.Find("VolumeMusic").GetComponent<UnityEngine.UI.Slider>().value);
            }
        }

        [Fact]
        public void ProfilesAreSavedThroughTheXorCryptAndReadBack()
        {
            string data;
            using (var host = new GameHost())
            {
                data = host.Data;
                host.Run("wait 1");
                Create(host, "Zed");
                UserData.I.Piasters = 42;
                UserData.I.SavePiasters();
            }
            // Every file in the folder is read as text, and neither key name appears in it.
            string files = string.Concat(Directory.GetFiles(data).Select(File.ReadAllText));
            Assert.DoesNotContain("Piasters", files);
            Assert.DoesNotContain("currentProfileName", files);
            // The second host unloads profiles first, so the name and the 42 can only come from
            // reading the files back.
            using (var again = new GameHost(data))
            {
                again.Run("wait 1");
                Assert.Equal("Zed", ProfilesManager.Instance.CurrentProfileName);
                Assert.Equal(42, ProfilesManager.Instance.GetCurrentProfile(false).GetValue<int>("Piasters"));
            }
        }

        [Fact]
        public void AuthorsOpenAndCloseAndExitAsksThenEnds()
        {
            using var host = new GameHost();
            host.Run("wait 1");
            Create(host, "Bob");
            host.Run("call MainMenuManager.ShowAuthors", "wait 1");
            Assert.True(RENDATIA_WindowManager.I.IsOpen("PanelAuthors"));
            host.Run("call UIPanelAuthors.Ok", "wait 1");
            Assert.False(RENDATIA_WindowManager.I.IsOpenOrOpening("PanelAuthors"));

            // Refusing the exit box requests no quit; accepting requests it at once, with no wait.
            host.Run("call MainMenuManager.ExitGame", "wait 1", "click ButtonRefuse", "wait 1");
            Assert.False(Engine.QuitRequested);
            host.Run("call MainMenuManager.ExitGame", "wait 1", "click ButtonAccept");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void ExtrasShowOnlyInTheCollectorEditionAndTheTrophyButtonOnlyWithTrophies()
        {
            using (var host = new GameHost())
            {
                host.Run("wait 1");
                Create(host, "Bob");
                // With the default flags there is no extras button, and the trophy button opens
                // scene 10.
                Assert.Null(GameObject.Find("ButtonExtras"));
                host.Run("click ButtonTrophy", "wait 2");
                Assert.Equal(10, host.Scene);
            }
            using (var collector = new GameHost())
            {
                // Main reads its commands from standard input, so a script that makes the profile
                // is set first. It runs on the collector host's folder with the collector and
                // no-trophies flags, which Dispose resets afterwards.
                System.Console.SetIn(new StringReader("wait 1\ntype InputName Bob\ncall UIPanelCreatingProfile.Create\nwait 2\nload 1\nwait 1\n"));
                Host.Program.Main(new[] { "--data", collector.Data, "--collector", "--no-trophies" });
                Assert.Null(GameObject.Find("ButtonTrophy"));
                collector.Run("click ButtonExtras", "wait 1");
                Assert.True(RENDATIA_WindowManager.I.IsOpen("PanelExtras"));
                collector.Run("call UIPanelExtras.OnBtn_Concepts", "wait 1");
                // The concepts button in the extras panel opens scene 18.
                Assert.Equal(18, collector.Scene);
            }
        }

        [Fact]
        public void TextsComeFromTheLocalizationData()
        {
            using var host = new GameHost();
            host.Run("wait 1");
            Create(host, "Bob");
            var label = GameObject.Find("ButtonPlay").transform.Find("Label").GetComponent<TMPro.TMP_Text>();
            Assert.Equal("Play", label.text);
            Assert.Equal("Welcome, Bob!", Welcome);
            Assert.NotNull(GameObject.Find("Logo").GetComponent<UnityEngine.UI.Image>().sprite);
            // The language button switches the label to the other language, and a second click
            // switches it back.
            host.Run("click ButtonLanguage");
            Assert.Equal("Играть", label.text);
            host.Run("click ButtonLanguage");
            Assert.Equal("Play", label.text);
        }

        [Fact]
        public void GlobalSingletonsOutliveASceneLoadAndLocalOnesAreReplaced()
        {
            using var host = new GameHost();
            host.Run("wait 1");
            UserData user = UserData.I;
            MainMenuManager menu = MainMenuManager.I;
            // Reloading the main menu keeps the same UserData but makes a new MainMenuManager. The
            // != null check uses Unity's equality, which is false for a destroyed object.
            host.Run("load 1", "wait 1");
            Assert.Same(user, UserData.I);
            Assert.NotSame(menu, MainMenuManager.I);
            Assert.True(MainMenuManager.I != null);
        }

        [Fact]
        public void WindowsOpenThroughOpeningAndCloseWithTheirCallbacks()
        {
            using var host = new GameHost();
            host.Run("wait 1");
            int before = 0, after = 0;
            // IsOpening is true right after the call, and both callbacks have run once by the time
            // the window is open.
            RENDATIA_WindowManager.I.OpenWindow(() => before++, () => after++, "PanelAuthors");
            Assert.True(RENDATIA_WindowManager.I.IsOpening("PanelAuthors"));
            host.Run("wait 1");
            Assert.True(RENDATIA_WindowManager.I.IsOpen("PanelAuthors"));
            Assert.Equal((1, 1), (before, after));
            // Closing runs both callbacks once more, and the window object is inactive after the
            // transition.
            RENDATIA_WindowManager.I.CloseWindow(() => before++, () => after++, "PanelAuthors");
            Assert.True(RENDATIA_WindowManager.I.IsClosing("PanelAuthors"));
            host.Run("wait 1");
            Assert.False(RENDATIA_WindowManager.I.GetWindow("PanelAuthors").activeSelf);
            Assert.Equal((2, 2), (before, after));
        }
    }
}
