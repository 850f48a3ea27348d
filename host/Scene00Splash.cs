// Scene 0, the splash: the global objects that live through every scene, the profile and localization set-up,
// then on to the main menu.
using Cyvatix.Audio;
using Cyvatix.Localization;
using Cyvatix.Profiles;
using Cyvatix.Tools;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The build flags of this edition: trophies on, collector edition and survey off.</summary>
        public static bool Trophies = true, Collector = false, Survey = false;

        /// <summary>
        /// The twelve trophy names; each gets a starting record in the default player template
        /// below.
        /// </summary>
        static readonly string[] achievements = { "cookmeat", "cookfresh", "servecustomers", "makesnapshot", "usefirework", "takemoney",
            "passworld1", "passworld2", "passworld3", "passtasks", "passlevels", "buyallartifacts" };

        /// <summary>
        /// Builds scene 0: the global managers, the option and player templates, the profile and
        /// localization set-up, and the loader that moves on.
        /// </summary>
        static partial void Splash()
        {
            Add<TransitionManager>(Obj("TransitionManager"));
            Add<UserData>(Obj("UserData"));
            Add<LevelsData>(Obj("LevelsData"));
            Add<ConfigsData>(Obj("ConfigsData"));
            // The edition flags are read from Scenes' statics. Program may change them from the
            // command line before Boot, so they must be set before this scene is built.
            Add<ProjectSettings>(Obj("ProjectSettings"), "isTrophiesEnabled", Trophies, "isBFG_Collector", Collector,
                "isLORVOZA_Survey", Survey, "copyright", "© Café. All rights reserved.");
            Add<AudioManager>(Obj("AudioManager"));

            // The default options as one JSON text: sound 1, music 0.5, mute off, fullscreen on,
            // tips not disabled. Its keys are the same names as the slider and toggle objects in
            // SettingsWindow.
            GameObject common = Engine.Asset(() =>
            {
                var go = new GameObject("CommonFields");
                Add<StringValueProvider>(go, "Name", "Options", "Value", "{\"options\":[{\"key\":\"VolumeSound\",\"value\":1},"
                    + "{\"key\":\"VolumeMusic\",\"value\":0.5},{\"key\":\"ToggleMute\",\"value\":false},"
                    + "{\"key\":\"ToggleFullscreen\",\"value\":true},{\"key\":\"ToggleDisableTips\",\"value\":false}]}");
                return go;
            });
            // A new player starts with 0 Piasters and one "achievment_" entry per trophy name,
            // spelled as the code has it.
            GameObject player = Engine.Asset(() =>
            {
                var go = new GameObject("DefaultPlayer");
                Add<IntValueProvider>(go, "Name", "Piasters", "Value", 0);
                foreach (string a in achievements)
                    Add<StringValueProvider>(go, "Name", "achievment_" + a, "Value", AchievementRecord(a));
                return go;
            });
            var profiles = Obj("ProfileInitialiser");
            // The crypt provider is added to the same object and passed in together with the two
            // templates and version 1.
            Add<ProfileInitialiser>(profiles, "crypt", Add<CryptProvider>(profiles), "commonFields", common,
                "defaultPlayerFields", player, "version", 1f);

            Add<LocalizationManagerInitialiser>(Obj("LocalizationManagerInitialiser"), "Project", Resources.Load<Project>("Localization/Project"));
            Add<SpriteLoader>(Obj("SpriteLoader"));
            // openMainMenu set to true makes this loader move on from the splash.
            Add<SceneLoader>(Obj("Splash"), "openMainMenu", true);
        }

        /// <summary>A new player's record of one trophy: its targets, none reached.</summary>
        static string AchievementRecord(string name)
        {
            // Every "pass..." trophy and buyallartifacts are marked single. The others are not.
            bool single = name.StartsWith("pass") || name == "buyallartifacts";
            // The first matching test decides. passworld2 gives [1], passtasks [1,2],
            // buyallartifacts [5], makesnapshot [5,20,50], and anything else, such as cookmeat,
            // [10,50,100].
            int[] targets = name.StartsWith("passworld") || name == "passlevels" ? new[] { 1 }
                : name == "passtasks" ? new[] { 1, 2 } : name == "buyallartifacts" ? new[] { 5 }
                : name == "makesnapshot" || name == "usefirework" ? new[] { 5, 20, 50 } : new[] { 10, 50, 100 };
            // The JSON is built by hand and the name is not escaped. For passtasks it gives
            // {"shortName":"passtasks","progress":[],"targets":[{"value":1,"done":false},{"value":2,"done":false}],"single":true}.
            return "{\"shortName\":\"" + name + "\",\"progress\":[],\"targets\":["
                + string.Join(",", System.Array.ConvertAll(targets, t => "{\"value\":" + t + ",\"done\":false}"))
                + "],\"single\":" + (single ? "true" : "false") + "}";
        }
    }
}
