/*
 * Opens the MainMenuPanel window, drives the round clock and switches whether the window's
 * controls accept input.
 */
using RENDATIA;
using Cyvatix.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Basketball
{
    public class MainMenuController : MenuController
    {
        [SerializeField] private SpriteProgressBarController clock;
        [SerializeField] private CanvasGroup canvasGroup;

        private float startTime;

        public override void Open()
        {
            LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "MainMenuPanel", false, true);
        }

        #region Public Functions
        public void InitTimer(float time)
        {
            startTime = time;
            clock.Init();
        }

        public void UpdateTimer(float time)
        {
            // Value is the elapsed share of the round, so 15 s of a 60 s round gives 0.25.
            // InitTimer must run first to set startTime.
            clock.Value = time / startTime;
        }

        public void SetInteractable(bool isInteractable)
        {
            canvasGroup.interactable = isInteractable;
        }
        #endregion
    }
}
