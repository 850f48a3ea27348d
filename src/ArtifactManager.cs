/*
 * Switches between the upgrade shop panel and the artifact shop panel behind a fade, and shows a
 * description cloud with a localized artifact name. OpenArtifactShop disables the shop button and
 * runs a coroutine that fades, swaps the panels, initializes every UIArtifact and fades back.
 * HideArtifactShop re-enables the button and runs the reverse swap. Opening is ignored while the
 * level's game cycle has started, but closing has no such check.
 */
using Cyvatix.Audio;
using Cyvatix.Core;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ArtifactManager : LocalSingletonBehaviour<ArtifactManager>
{
    [SerializeField]
    private GameObject artifactShop;

    [SerializeField]
    private Button artifactShopButton;

    [SerializeField]
    private Image CloudDescription;
    [SerializeField]
    private TextMeshProUGUI textDescription;

    [SerializeField]
    private UIArtifact[] uiArtifacts;
    
    public void DoInit()
    {
        GlobalSingletonBehaviour<UserData>.I.Piasters = GlobalSingletonBehaviour<UserData>.I.Piasters;
        foreach (UIArtifact a in uiArtifacts)
        {
            a.Init();
        }
    }

    public void ShowName(string key)
    {
        CloudDescription.gameObject.SetActive(true);
        // The localization key is the given key with "_name" appended, so "lamp" looks up
        // "lamp_name".
        textDescription.text = LocalizationManager.Instance.GetText(string.Format("{0}_name", key));
    }

    public void HideDescription()
    {
        CloudDescription.gameObject.SetActive(false);
    }

    public void OpenArtifactShop()
    {
        if (LocalSingletonBehaviour<LevelLoopManager>.I.GameCycleStarted)
            return;
        // The button stays disabled until HideArtifactShop turns it back on, so it cannot be
        // pressed again while the shop is open.
        artifactShopButton.interactable = false;
        AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"));
        StartCoroutine(this.OpenArtifactShopEffect());
    }

    public void HideArtifactShop()
    {
        artifactShopButton.interactable = true;
        AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"));
        StartCoroutine(this.OpenShopEffect());
    }


    private IEnumerator OpenArtifactShopEffect()
    {
        // The panels are swapped only after the first fade effect has completed, and the second
        // fade starts only after the swap.
        LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
        NotificationCenter.DefaultCenter().PostNotification(this, "OnEnterInArtifactShop");
        artifactShop.SetActive(true);
        // The artifacts are initialized again on every opening, after the shop object has been
        // activated.
        DoInit();
        LocalSingletonBehaviour<UIManagerShop>.I.PanelUpgradeShop.gameObject.SetActive(false);
        LocalSingletonBehaviour<EffectsManager>.I.StartFadeOut();
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
    }

    private IEnumerator OpenShopEffect()
    {
        LocalSingletonBehaviour<EffectsManager>.I.StartFadeIn();
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
        artifactShop.SetActive(false);
        LocalSingletonBehaviour<UIManagerShop>.I.PanelUpgradeShop.gameObject.SetActive(true);
        LocalSingletonBehaviour<EffectsManager>.I.StartFadeOut();
        yield return LocalSingletonBehaviour<EffectsManager>.I.WaitForEndEffects(false);
    }

}
