/*
 * Singleton panel whose Ok button closes the window named PanelDemo.
 */
using UnityEngine;

public class UIPanelDemo : LocalSingletonBehaviour<UIPanelDemo>
{
    public void Ok()
    {
        RENDATIA.RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelDemo");
    }
}
