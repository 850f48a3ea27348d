using UnityEngine;

public class UIPanelDemo : LocalSingletonBehaviour<UIPanelDemo>
{
    public void Ok()
    {
        HGL.HGL_WindowManager.I.CloseWindow(null, null, "PanelDemo");
    }
}
