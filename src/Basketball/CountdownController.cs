/*
 * Opens and closes the CountdownPanel window and tracks IsOpen. Close asks the window manager to
 * close the panel, and IsOpen stays true until the manager reports that the panel is gone.
 * CloseImmediately skips the manager and hides the two panels directly.
 */
using RENDATIA;
using Cyvatix.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Basketball
{
    public class CountdownController : MenuController
    {
        [SerializeField] private CountdownLabelPanel panel;
        [SerializeField] private GameObject backgroundPanel;
        [SerializeField] private GameObject labelPanel;
        public bool IsOpen { get; private set; }
        public override void Open()
        {
            IsOpen = true;
            LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "CountdownPanel", false, true);
        }

        public override void Close()
        {
            LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, null, "CountdownPanel", false, false);
            // IsOpen is cleared only after the window has finished closing, so readers never see
            // false while the panel is still closing.
            StartCoroutine(WaitForClose());
        }

        public void CloseImmediately()
        {
            Debug.Log("close imm");
            labelPanel.SetActive(false);
            backgroundPanel.SetActive(false);
            IsOpen = false;
        }

        private IEnumerator WaitForClose()
        {
            while (LocalSingletonBehaviour<RENDATIA_WindowManager>.I.IsOpen("CountdownPanel"))
            {
                yield return null;
            }

            IsOpen = false;

        }
    }
}
