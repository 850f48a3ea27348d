/*
 * Shows StartMenuPanel and turns off input on the main menu while it is up. Close shuts the window
 * first and only then turns main menu input back on, the reverse of Open.
 */
using RENDATIA;
using Cyvatix.Core;
using UnityEngine;

namespace Basketball
{
    public class StartMenuController : MenuController
    {
        public override void Open()
        {
            LocalSingletonBehaviour<UIManager>.I.MainMenuController.SetInteractable(false);
            LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "StartMenuPanel", false, true);
        }

        public override void Close()
        {
            LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, null, "StartMenuPanel", false, true);
            LocalSingletonBehaviour<UIManager>.I.MainMenuController.SetInteractable(true);
        }
    }
}
