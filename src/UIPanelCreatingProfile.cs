/// <summary>
/// Окно создания профиля
/// </summary>
using System;
using Cyvatix.Audio;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Dialog for entering a new profile name. The callback given to Init is told true when a profile
/// was created and false when the dialog was cancelled.
/// </summary>
public class UIPanelCreatingProfile : MonoBehaviour
{
    private Action<bool> callback;

    public delegate void MethodCallBack(bool success);

    [SerializeField]
    private InputField nameInput;

    public void Init(Action<bool> callback)
    {
        this.callback = callback;
    }

    public void OnOpen()
    {
        // Selects the panel object and then the input field, leaving focus on the field.
        EventSystem.current.SetSelectedGameObject(gameObject);
        EventSystem.current.SetSelectedGameObject(nameInput.gameObject);
    }

    public void Create()
    {
        // Only spaces are trimmed, from both ends; tabs and other whitespace stay. Writing the
        // result back to the field means the later profile lookup uses the same trimmed text.
        nameInput.text = nameInput.text.TrimEnd(' ');
        nameInput.text = nameInput.text.TrimStart(' ');

        AudioManager.Instance.PlaySound(ResourcesManager.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);
        // AddProfile reports success or the reason for failure as an ErrorCode.
        ErrorCode err = UserData.I.AddProfile(nameInput.text);

        if (err != ErrorCode.ok)
        {
            string message = string.Empty;

            // Both profile-existence codes show the same message key. Any other code leaves the
            // message key empty.
            switch (err)
            {
                case ErrorCode.fieldIsEmpty:
                    message = "profiles_txt8";
                    break;

                case ErrorCode.profileDoesNotExit:
                    message = "profiles_txt2";
                    break;

                case ErrorCode.profileIsExit:
                    message = "profiles_txt2";
                    break;
            }
            
            RENDATIA.RENDATIA_WindowManager.I.GetWindow("PanelError").GetComponent<UIPanelError>().Init(
                LocalizationManager.Instance.GetText("gui_txt1"),
                LocalizationManager.Instance.GetText(message));

            UserData.I.DumpsIsActual = false;
            RENDATIA.RENDATIA_WindowManager.I.OpenWindow(null, null, "PanelError");
        }
        else
        {
            // The new profile is looked up by the trimmed name and selected through
            // MainMenuManager's setter before the callback runs, so a callback that calls Play
            // finds it.
            MainMenuManager.I.SelectedProfile = Cyvatix.Profiles.ProfilesManager.Instance.GetProfile(nameInput.text);

            if (callback != null)
            {
                callback(true);
            }
            
            // The error panel is closed as well, in case an earlier failed attempt left it open.
            RENDATIA.RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelError");
            RENDATIA.RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelCreatingProfile");
        }
    }

    public void Cancel()
    {
        AudioManager.Instance.PlaySound(ResourcesManager.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);
        RENDATIA.RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelCreatingProfile");

        if (callback != null)
        {
            callback(false);
        }
    }

    public void ClearInputField()
    {
        nameInput.text = string.Empty;
    }

    public void PlayRandomSfxTyping()
    {
        // Random.Range with integer bounds excludes the upper bound, so this picks 1 to 4 and
        // formats the number with two digits, giving sfx_typing_01 through sfx_typing_04.
        string sfxName = $"sfx_typing_{UnityEngine.Random.Range(1, 5):00}";
        AudioManager.Instance.PlaySound(ResourcesManager.I.GetSfx(sfxName), AudioManager.TypesAudioSource.Sfx);
    }
}
