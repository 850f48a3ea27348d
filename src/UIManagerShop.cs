/*
 * Drives the shop's pause window and day label. SetPause optionally plays a click, then opens or
 * closes the PanelPause window through the window manager and sets LevelLoopManager.IsPause to
 * match. Pause and Unpause are one-argument wrappers.
 */
using RENDATIA;
using TMPro;
using UnityEngine;

// -------------------------------------------------------------------------------------
//  * UIManagerShop сущность, назначение - управляет окнами в магазине*
// -------------------------------------------------------------------------------------
public class UIManagerShop : LocalSingletonBehaviour<UIManagerShop>
{
    // Свойства
    public GameObject PanelUpgradeShop;

    [SerializeField]
    private TextMeshProUGUI textDayNumber;

    // Методы

    // Result - открывает/закрывает паузу, воспроизводить/нет звук  
    public void SetPause(bool value, bool sfxClick = true)
    {
        // Если просили воспроизвести звук
        if (sfxClick)
        {
            // The click plays before the window changes, both when opening and when closing.
            Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
        }

        // true - показания паузы
        if (value)
        {
            LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelPause", false, true, false, 0);
            LocalSingletonBehaviour<LevelLoopManager>.I.IsPause = true;
        }
        else
        {
            LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelPause", false, false);
            LocalSingletonBehaviour<LevelLoopManager>.I.IsPause = false;
        }
    }

    // Result - открывает паузу
    public void Pause(bool sfxClick)
    {
        // The first argument is fixed, so the single bool controls only the click sound.
        SetPause(true, sfxClick);
    }

    // Result - закрывает паузу
    public void Unpause(bool sfxClick)
    {
        SetPause(false, sfxClick);
    }

    public void SetDayNumber(int number)
    {
        // The localized gui_txt7 text is used as a format string, with the day number replacing
        // its {0} placeholder.
        textDayNumber.text = string.Format(LocalizationManager.Instance.GetText("gui_txt7"), number);
    }
}
