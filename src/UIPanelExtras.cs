/*
 * Button handlers for the extras panel. Each one closes the PanelExtras window, and two of them
 * then ask TransitionManager to load the concepts screen or the soundtrack screen.
 */
using UnityEngine;

public class UIPanelExtras : MonoBehaviour
{
    public void OnBtn_Close()
    {
        RENDATIA.RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelExtras");
    }

    public void OnBtn_Concepts()
    {
        RENDATIA.RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelExtras");
        TransitionManager.I.LoadConceptsScreen(true);
    }

    public void OnBtn_Soundtracks()
    {
        RENDATIA.RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelExtras");
        TransitionManager.I.LoadSoundtrackScreen(true);
    }
}
