/*
 * Profile selection panel built on a fixed pool of buttons. Init reads the stored profiles and
 * binds button i to profile i. It shows Remove only when there is more than one profile and Create
 * only while a button is free, highlights the selected profile and selects the first profile if
 * none is selected. Creating and removing go through dialogs whose success callbacks rerun Init.
 * Ok commits the selection to UserData and closes the window.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Cyvatix.Profiles;
using TMPro;
using System;
using Cyvatix.Core;
using Cyvatix.Audio;

public class UIPanelChooseProfile : MonoBehaviour
{
    [SerializeField] Button ButtonRemove;
    [SerializeField] Button ButtonCreate;

    [SerializeField] List<UIButtonProfile> buttons = new List<UIButtonProfile>();

    public void Init()
    {
        List<Profile> profiles = ProfilesManager.Instance.GetProfiles();

        // With zero or one profile, Remove is hidden, so the last profile cannot be removed from
        // this panel.
        if (profiles.Count <= 1)
        {
            ButtonRemove.gameObject.SetActive(false);
        }
        else
        {
            ButtonRemove.gameObject.SetActive(true);
        }

        // With four buttons and four profiles, Create is hidden because no free slot remains.
        if (profiles.Count >= buttons.Count)
        {
            ButtonCreate.gameObject.SetActive(false);
        }
        else
        {
            ButtonCreate.gameObject.SetActive(true);
        }

        int count = buttons.Count;

        // Each profile is shown on the button at the same index, so the profile count must not
        // exceed buttons.Count.
        for (int i = 0; i < profiles.Count; i++)
        {
            Profile profile = profiles[i];
            buttons[i].gameObject.SetActive(true);

            // A null entry hides its button and skips it. That button keeps whatever Profile it
            // held before.
            if (profile == null)
            {
                buttons[i].gameObject.SetActive(false);
                continue;
            }
            
            buttons[i].Init(i, profile);
            
            if (LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile != null)
            {
                if (buttons[i].Profile == LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile)
                {
                    buttons[i].TurnButton(true);
                }
                else
                {
                    buttons[i].TurnButton(false);
                }

                // A profile with the same name as the selection counts as selected even if it is a
                // different instance. The button is rebound to the selected instance so later
                // reference comparisons match.
                if (buttons[i].Profile.Name.Equals(LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile.Name))
                {
                    buttons[i].Profile = LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile;
                    buttons[i].TurnButton(true);
                }
            }
            else
            {
                // With nothing selected, the first profile becomes the selection. If profiles[0]
                // is null, the continue above skips this, and the selection stays null.
                if (i.Equals(0))
                {
                    LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile = profiles[i];
                    buttons[i].TurnButton(true);
                }
            }
        }
        // Hides every button beyond the last profile.
        for (int i = 0; i < buttons.Count; i++)
        {
            if (i >= profiles.Count)
                buttons[i].gameObject.SetActive(false);
            else
                continue;
        }
    }

    public string[] GetProfiles()
    {
        // The array is as long as the button pool and index-aligned with it. Unbound slots give
        // null.
        string[] names = new string[buttons.Count];
        for (int i = buttons.Count - 1; i >= 0; i--)
        {
            names[i] = buttons[i].Profile != null ? buttons[i].Profile.Name : null;
        }
        
        return names;
    }

    public void RefreshButtons()
    {
        int count = buttons.Count;
        for (int i = 0; i < count; i++)
        {
            UIButtonProfile button = buttons[i];
            // Compares by reference, so only the button bound to the exact selected instance
            // lights up.
            bool isTurn = button.Profile == LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile;
            button.TurnButton(isTurn);
        }
    }

    public void NewProfile()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx, false);
        LocalSingletonBehaviour<MainMenuManager>.I.ShowPanelCreatingProfile(HandlerCreatingProfile);
    }

    void HandlerCreatingProfile(bool success)
    {
        // Rebuilds the panel only when profile creation succeeded.
        if (success)
        {
            Init();
        }
    }

    public void RemoveProfile()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx, false);
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelShowBox", false, true, false, 0);

        // Formats the selected profile's name into the message, so SelectedProfile must be set
        // before this is called.
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelShowBox").GetComponent<UIPanelBoxMessage>().Init(LocalizationManager.Instance.GetText("profiles_txt5"), 
            string.Format(LocalizationManager.Instance.GetText("profiles_txt4"), LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile.Name), CallbackRemoveProfile);
    }

    void CallbackRemoveProfile(bool isAccept)
    {
        // The first button bound to the selection is cleared and the profile deleted. Then the
        // selection is cleared, all profiles are saved and DumpsIsActual is reset. Init then runs
        // with no selection, which selects the first remaining profile.
        if (isAccept)
        {
            int count = buttons.Count;
            for (int i = 0; i < count; i++)
            {
                UIButtonProfile button = buttons[i];
                if (button.Profile == LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile)
                {
                    button.Remove();
                    break;
                }
            }
            LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile = null;
            ProfilesManager.Instance.SaveAllProfiles();
            GlobalSingletonBehaviour<UserData>.I.DumpsIsActual = false;
            Init();
        }
    }

    public void Ok()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx, false);

        // The selection is committed only when one exists. The window closes either way.
        if (LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile != null)
        {
            GlobalSingletonBehaviour<UserData>.I.SetCurrentProfile(LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile.Name);
        }
        
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelChooseProfile", false, false);
    }
}
