using UnityEngine;

public class UIPanelExtras : MonoBehaviour
{
    public void OnBtn_Close()
    {
        HGL.HGL_WindowManager.I.CloseWindow(null, null, "PanelExtras");
    }

    public void OnBtn_Concepts()
    {
        HGL.HGL_WindowManager.I.CloseWindow(null, null, "PanelExtras");
        TransitionManager.I.LoadConceptsScreen(true);
    }

    public void OnBtn_Soundtracks()
    {
        HGL.HGL_WindowManager.I.CloseWindow(null, null, "PanelExtras");
        TransitionManager.I.LoadSoundtrackScreen(true);
    }
}
