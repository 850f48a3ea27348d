// Scene 1, the main menu: MainMenuManager with its texts and buttons, and the profile, settings, authors, extras,
// error and message windows.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds scene 1 under the shared canvas and windows holder. The menu buttons call
        /// MainMenuManager, and each window's buttons call its own panel.
        /// </summary>
        static partial void MainMenu()
        {
            Transform canvas = Common(), windows = Windows(canvas);
            var menu = Obj("MainMenu", canvas);
            var welcome = Tmp("TextWelcome", menu.transform);
            var extras = Obj("ButtonExtras", menu.transform);
            var trophy = Button("ButtonTrophy", menu.transform);
            // The welcome text, extras object and trophy button are made first because the
            // manager's fields refer to them. Their click listeners are added after, since they
            // need the manager's methods.
            var manager = Add<MainMenuManager>(Obj("MainMenuManager"), "textWelcome", welcome, "btnExtras", extras,
                "logo", Add<Image>(Obj("Logo", menu.transform)), "buttonTrophy", trophy);
            // Label puts a child named "Label" under each button, so the text can be reached as
            // "ButtonPlay/Label".
            Label(Button("ButtonPlay", menu.transform, manager.Play), "menu_btn_play");
            Label(Button("ButtonChoosePlayer", menu.transform, manager.ChoosePlayer), "menu_btn_players");
            Label(Button("ButtonSettings", menu.transform, manager.Settings), "menu_btn_settings");
            Label(Button("ButtonAuthors", menu.transform, manager.ShowAuthors), "menu_btn_authors");
            Label(Button("ButtonExit", menu.transform, manager.ExitGame), "menu_btn_exit");
            // The language button is wired to a localization manager on its own object, not to
            // MainMenuManager.
            Button("ButtonLanguage", menu.transform, Add<Cyvatix.Examples.DemoLocalizationManager>(Obj("DemoLocalization")).ChangeLanguage);
            extras.AddComponent<Button>().onClick.AddListener(manager.ShowExtras);
            trophy.onClick.AddListener(manager.LoadTrophy);
            Add<CopyrightText>(Obj("Copyright", canvas), "m_text", Tmp("CopyrightText", canvas));

            var choose = Window("PanelChooseProfile", windows);
            var profiles = new List<UIButtonProfile>();
            // Four profile slots, Profile1 to Profile4, each with a name text, an image and the
            // "on" sprite. A click on a slot calls that slot's Click.
            for (int i = 1; i <= 4; i++)
            {
                var go = Obj("Profile" + i, choose.transform);
                var button = Add<UIButtonProfile>(go, "textNameProfile", Tmp("Name", go.transform), "image", Add<Image>(go),
                    "spriteOn", Resources.Load<Sprite>("Common/UI/Sprites/profile_on"));
                go.AddComponent<Button>().onClick.AddListener(button.Click);
                profiles.Add(button);
            }
            // The chooser is made after the slots because it takes their list. Remove and Create
            // are then stored in its fields and wired to its methods.
            var chooser = Add<UIPanelChooseProfile>(choose, "buttons", profiles);
            Set(chooser, "ButtonRemove", Button("ButtonRemove", choose.transform, chooser.RemoveProfile));
            Set(chooser, "ButtonCreate", Button("ButtonCreate", choose.transform, chooser.NewProfile));
            Button("ButtonOk", choose.transform, chooser.Ok);

            var create = Window("PanelCreatingProfile", windows);
            // A legacy InputField, so "type InputName ..." sets the new profile's name.
            var input = Obj("InputName", create.transform).AddComponent<InputField>();
            // The symbol controller is given the same field it sits on.
            Add<InputFieldSymbolController>(input.gameObject, "inputField", input);
            var creator = Add<UIPanelCreatingProfile>(create, "nameInput", input);
            Button("ButtonCreate", create.transform, creator.Create);
            Button("ButtonCancel", create.transform, creator.Cancel);

            var error = Window("PanelError", windows);
            var errorPanel = Add<UIPanelError>(error, "textTitle", Tmp("Title", error.transform), "textMessage", Tmp("Message", error.transform));
            Button("ButtonOk", error.transform, errorPanel.Ok);

            // The confirm box and settings window are built by the same helpers the shop uses.
            MessageBox(windows);
            SettingsWindow(windows);

            var authors = Window("PanelAuthors", windows);
            Button("ButtonOk", authors.transform, Add<UIPanelAuthors>(authors).Ok);
            // Puts the authors text directly under the window, keyed "authors_txt".
            Label(authors.transform, "authors_txt");

            var extrasWindow = Window("PanelExtras", windows);
            var extrasPanel = Add<UIPanelExtras>(extrasWindow);
            Button("ButtonConcepts", extrasWindow.transform, extrasPanel.OnBtn_Concepts);
            Button("ButtonSoundtracks", extrasWindow.transform, extrasPanel.OnBtn_Soundtracks);
            Button("ButtonClose", extrasWindow.transform, extrasPanel.OnBtn_Close);
        }

        /// <summary>A text under the object, written from the localization data by its key.</summary>
        static void Label(Component parent, string key)
        {
            // Each call adds another child named "Label", so two labels under one parent would
            // share a name and Find would take whichever it meets first.
            var text = Tmp("Label", parent.transform);
            Add<LocalizationText>(text.gameObject, "m_keyName", key);
        }

        /// <summary>PanelShowBox, the confirm box: title, message, accept and refuse.</summary>
        static void MessageBox(Transform windows)
        {
            // The box's two buttons call its panel's accept and refuse methods.
            var box = Window("PanelShowBox", windows);
            var panel = Add<UIPanelBoxMessage>(box, "titleText", Tmp("Title", box.transform), "messageText", Tmp("Message", box.transform));
            Button("ButtonAccept", box.transform, panel.AcceptButton);
            Button("ButtonRefuse", box.transform, panel.RefuseButton);
        }

        /// <summary>PanelPause of the shop and the café: resume, restart, levels, main menu and settings.</summary>
        static void PauseWindow(Transform windows, System.Action resume)
        {
            // Resume is passed in because it belongs to the scene's own manager; the shop passes
            // Unpause(true). The other four buttons call the pause panel.
            var pause = Window("PanelPause", windows);
            var panel = Add<UIPanelPause>(pause);
            Button("ButtonResume", pause.transform, resume);
            Button("ButtonRestart", pause.transform, panel.UIRestartLevel);
            Button("ButtonLevels", pause.transform, panel.UIOpenLevels);
            Button("ButtonMainMenu", pause.transform, panel.UIOpenMainMenu);
            Button("ButtonSettings", pause.transform, panel.UIOpenSettings);
        }

        /// <summary>PanelHint of the shop and the café: the hint text, its close, skip and turn-off-tips buttons.</summary>
        static void HintWindow(Transform windows, TutorialManager tutorials)
        {
            // The close button is made before the panel because the panel's "button" field points
            // to it. Its listener is added afterwards.
            var hint = Window("PanelHint", windows);
            var close = Obj("ButtonClose", hint.transform);
            var panel = Add<UIPanelHint>(hint, "textHint", Tmp("Text", hint.transform), "button", close);
            close.AddComponent<Button>().onClick.AddListener(panel.ClosePanel);
            Button("ButtonSkip", hint.transform, panel.SkipTutorial);
            // Turning tips off goes to the scene's TutorialManager, not to the hint panel.
            Button("ButtonTurnOffTips", hint.transform, tutorials.TurnOffTutorials);
        }

        /// <summary>PanelSettings: two volume sliders and three toggles, each wired as the scene wires them.</summary>
        static void SettingsWindow(Transform windows)
        {
            // The slider and toggle object names are the same as the option keys in the splash's
            // CommonFields.
            var settings = Window("PanelSettings", windows);
            var panel = Add<UIPanelSettings>(settings);
            var sound = Obj("VolumeSound", settings.transform).AddComponent<Slider>();
            var music = Obj("VolumeMusic", settings.transform).AddComponent<Slider>();
            var mute = Obj("ToggleMute", settings.transform).AddComponent<Toggle>();
            var full = Obj("ToggleFullscreen", settings.transform).AddComponent<Toggle>();
            var tips = Obj("ToggleDisableTips", settings.transform).AddComponent<Toggle>();
            // The controls are stored in the panel's fields before their listeners are added.
            Set(panel, "volumeSound", sound); Set(panel, "volumeMusic", music);
            Set(panel, "toggleMute", mute); Set(panel, "toggleFullscreen", full); Set(panel, "toggleDisableTips", tips);
            // Each listener drops the new value and calls a panel method without arguments. Typing
            // into a slider or clicking a toggle reaches these methods through onValueChanged.
            sound.onValueChanged.AddListener(v => panel.UpdateVolumeSound());
            music.onValueChanged.AddListener(v => panel.UpdateVolumeMusic());
            mute.onValueChanged.AddListener(v => panel.ClickMuteAudioToggle());
            full.onValueChanged.AddListener(v => panel.ClickIsFullscreenToggle());
            tips.onValueChanged.AddListener(v => panel.ClickDisableTipsToggle());
            Button("ButtonOk", settings.transform, panel.UIOk);
        }
    }
}
