/*
 * Error dialog: Init sets the title and message text, and Ok plays the click sound and closes the
 * PanelError window. Callers fill it in before opening it.
 */
using Cyvatix.Audio;
using TMPro;
using UnityEngine;

public class UIPanelError : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI textTitle;

    [SerializeField]
    private TextMeshProUGUI textMessage;

    public void Init(string title, string message)
    {
        textTitle.text = title;
        textMessage.text = message;
    }

    public void Ok()
    {
        AudioManager.Instance.PlaySound(ResourcesManager.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);
        RENDATIA.RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelError");
    }
}
