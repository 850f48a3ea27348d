/*
 * Opens and closes PauseMenuPanel for StopGame and ResumeGame. While the panel is open,
 * BallController ignores presses on the ball.
 */
using UnityEngine;
using RENDATIA;
using Cyvatix.Core;

namespace Basketball
{
    public class PauseMenuController : MenuController
    {
        public override void Open()
        {
            LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "PauseMenuPanel", false, true);
        }

        public override void Close()
        {
            LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, null, "PauseMenuPanel", false, false);
        }
    }
}
