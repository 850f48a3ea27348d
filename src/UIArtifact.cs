/*
 * Drives one artifact slot in the shop. Init checks the score on a required level to decide
 * whether the slot is unlocked, loads the saved upgrade level and picks the sprite, and it hides
 * the upgrade controls once no next-level sprite exists. The slot listens for
 * OnPiastreCountChanged to recolour the upgrade plate. Buy opens the shared PanelBuyArtifact
 * window with a skill meter built from config values. When the player accepts, BuyCallback spends
 * the cost, saves the new level, posts OnArtifactBought and reruns Init to refresh the slot.
 */
using Cyvatix.Audio;
using Cyvatix.Core;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIArtifact : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler 
{
    [SerializeField] private TextMeshProUGUI textCost;
    [SerializeField] private Image imageCost;

    [SerializeField] private Sprite spriteAvailable;
    [SerializeField] private Sprite spriteUnavailable;

    [SerializeField] private Image plateUpgrade;
    [SerializeField] private Image artifactImage;

    [SerializeField] private Image lockImage;

    /// <summary>
    /// A levelUnlock of 0 or below leaves the slot unlocked from the start.
    /// </summary>
    [SerializeField] private int levelUnlock;
    [SerializeField] private int ID;
    /// <summary>
    /// Created once, in the first Init. While it is still null, Init knows it is running for the
    /// first time and adds the notification observer.
    /// </summary>
    private AchievmentInfo achievmentInfo;

    //Ключ артефакта
    [SerializeField] private string keyArtifact = "DefaultArtifact";

    /// <summary>
    /// Cleared by Init when no sprite exists for the next level; CanUpgrade, Show and Hide all
    /// check it.
    /// </summary>
    private bool canUpgradeNext = true;

    private bool unlock = true;

    /// <summary>
    /// -1 means the artifact has not been bought yet. The cost and config lookups use upgradeValue
    /// + 1 as the next level.
    /// </summary>
    [SerializeField] private int upgradeValue;



    public void Init()
    {
        // The slot unlocks only if the user has a record for levelUnlock and its score reaches
        // that level's goal; with no record it stays locked.
        if (levelUnlock > 0)
        {
            unlock = false;

            if(GlobalSingletonBehaviour<UserData>.I.GetDumpLevel(levelUnlock) != null)
            {
                if (GlobalSingletonBehaviour<UserData>.I.GetDumpLevel(levelUnlock).Scores >= GlobalSingletonBehaviour<LevelsData>.I.GetLevel(levelUnlock).Goal)
                {
                    unlock = true;
                }
            }
            else
            {
                unlock = false;
            }
        }
        else
        {
            unlock = true;
        }

        if(achievmentInfo == null)
        {
            // Because this runs only on the first Init, the observer is not registered a second
            // time when BuyCallback reruns Init.
            achievmentInfo = new AchievmentInfo("buyallartifacts", ID, true, 1);
            NotificationCenter.DefaultCenter().AddObserver(this, "OnPiastreCountChanged");
        }

        if(!unlock)
        {
            // The lock label's first child gets the required level, inserted through the localized
            // format string.
            lockImage.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = string.Format(LocalizationManager.Instance.GetText("artifactshop_txt01"), levelUnlock);

            lockImage.gameObject.SetActive(true);
            artifactImage.gameObject.SetActive(false);
            textCost.gameObject.SetActive(false);
            plateUpgrade.gameObject.SetActive(false);
            imageCost.gameObject.SetActive(false);

            // A locked slot stops here, so its upgrade level, sprite and cost are never read.
            return;
        }
        else
        {
            lockImage.gameObject.SetActive(false);
            // Restores full opacity, which the not-yet-bought case below may lower again.
            artifactImage.color = new Color(1, 1, 1, 1);
        }

        //Текущая апгрейд значение
        upgradeValue = GlobalSingletonBehaviour<UserData>.I.GetArtifact(keyArtifact);

        //Обновляем изо сегодняшнего апгрейда
        if (LocalSingletonBehaviour<ResourcesManager>.I.GetSpriteArtifact(upgradeValue, keyArtifact) != null)
        {
            artifactImage.sprite = LocalSingletonBehaviour<ResourcesManager>.I.GetSpriteArtifact(upgradeValue, keyArtifact);
        }
        else
        {
            // This branch runs when no sprite exists for the current level. The achievement
            // notification carrying the buyallartifacts info is posted before the sprite is
            // assigned.
            NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", achievmentInfo);

            artifactImage.sprite = LocalSingletonBehaviour<ResourcesManager>.I.GetSpriteArtifact(upgradeValue, keyArtifact);
        }

        //Если артефакт больше нечем апгрейдить то запрещаем действия
        if (LocalSingletonBehaviour<ResourcesManager>.I.GetSpriteArtifact(upgradeValue + 1, keyArtifact) == null)
        {
            // Also hides the cost and the plate, so a fully upgraded artifact shows only its
            // picture.
            canUpgradeNext = false;

            textCost.gameObject.SetActive(false);
            plateUpgrade.gameObject.SetActive(false);
            imageCost.gameObject.SetActive(false);
        }

        //Если прогресса ещё нет, тогда выставляем прогресс как закрытый
        if (upgradeValue.Equals(-1))
        {
            //Выставляем дефолтное изо
            artifactImage.sprite = LocalSingletonBehaviour<ResourcesManager>.I.GetSpriteArtifact(upgradeValue + 1, keyArtifact);

            // Half alpha marks the level-0 picture as not yet owned; Show raises it to full while
            // the pointer is over the slot.
            artifactImage.color = new Color(1, 1, 1, 0.5f);
        }

        // The cost label is set even when it is hidden. Example: keyArtifact "firework" at
        // upgradeValue 1 reads the "cost" property of "firework_2".
        textCost.text = GetCostUpgrade().ToString();

        // Colours the plate for the current balance; later balance changes arrive through
        // OnPiastreCountChanged.
        CheckReady(GlobalSingletonBehaviour<UserData>.I.Piasters);
    }

    private void OnPiastreCountChanged(Notification notification)
    {
        // The notification data is cast to int, so whoever posts it must send the new piastre
        // count as an int.
        CheckReady((int)notification.data);
    }

    private void CheckReady(int piasters)
    {
        // Only swaps the plate sprite; whether a purchase is allowed is decided separately by
        // CanUpgrade.
        if (piasters >= GetCostUpgrade())
        {
            plateUpgrade.sprite = spriteAvailable;
        }
        else
        {
            plateUpgrade.sprite = spriteUnavailable;
        }
    }

    private bool CanUpgrade(int piasters)
    {
        // Returns true only when the balance covers the next level's cost and a next level exists.
        // Example: 300 piastres against a cost of 250 still returns false if canUpgradeNext is
        // false.
        if (piasters >= GetCostUpgrade())
        {
            if (canUpgradeNext)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    private void BuyCallback(bool isAccept)
    {
        // Posted before isAccept is checked, so observers hear about both acceptance and refusal.
        NotificationCenter.DefaultCenter().PostNotification(this, "OnArtifactCallback");

        if (isAccept)
        {
            // GetCostUpgrade still reads the upgradeValue field, which Init rereads only
            // afterwards, so the price charged is that of the level being bought.
            GlobalSingletonBehaviour<UserData>.I.Piasters -= GetCostUpgrade();
            GlobalSingletonBehaviour<UserData>.I.SavePiasters();
            GlobalSingletonBehaviour<UserData>.I.SaveArtifact(keyArtifact, upgradeValue + 1);

            // Posted once the new level is saved, so the observers read it.
            NotificationCenter.DefaultCenter().PostNotification(this, "OnArtifactBought");

            // Rereads the saved level so the sprite, cost and upgrade availability reflect the
            // purchase.
            Init();
        }
        
        // The panel is closed whether the player accepted or refused.
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelBuyArtifact", false, false);
    }

    public void Buy()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx, false);

        // The click sound has already played, even when the purchase is refused here.
        if (!CanUpgrade(GlobalSingletonBehaviour<UserData>.I.Piasters))
        { 
            return;
        }

        // Built from the current level: Value holds the current level's figure and DemoValue the
        // next level's.
        SkillMeterData skillMeterData = GetSkillMeterData(keyArtifact, upgradeValue);

        // OnPanelAcceptOpen is passed as the opening callback. The panel is then looked up by name
        // to fill its skill bar and text, with BuyCallback as the handler for the player's answer.
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(OnPanelAcceptOpen ,null, "PanelBuyArtifact", false, true, false, 0);
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelBuyArtifact").GetComponent<UIPanelBuyArtifact>().SkillMeterProgressBar.UpdateBar(skillMeterData.Value, skillMeterData.MaxValue, skillMeterData.DemoValue, skillMeterData.Type);
        // The description key is the artifact's text ID plus "_desc", formatted with the
        // per-upgrade gain from GetValueUpgradeForBar.
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelBuyArtifact").GetComponent<UIPanelBuyArtifact>().Init(LocalizationManager.Instance.GetText("gui_txt10"), string.Format(LocalizationManager.Instance.GetText(string.Format("{0}_desc", GetIDArtifact(keyArtifact))), GetValueUpgradeForBar(keyArtifact, upgradeValue)), BuyCallback);
    }

    private void OnPanelAcceptOpen()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "OnPanelAcceptArtifactOpen");
    }

    private int GetCostUpgrade()
    {
        // Reads the cost of the next level under the key "{keyArtifact}_{upgradeValue + 1}", so an
        // unbought artifact at -1 reads the cost of level 0.
        return System.Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(string.Format("{0}_{1}", keyArtifact, upgradeValue + 1), "cost"));
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Hide();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Show();
    }

    public void Show()
    {
        // Locked or fully upgraded slots ignore hover, leaving the name and sprite untouched.
        if (!unlock)
        {
            return;
        }
        if (!canUpgradeNext)
        {
            return;
        }

        LocalSingletonBehaviour<ArtifactManager>.I.ShowName(GetIDArtifact(keyArtifact));

        // An unbought artifact already shows the level-0 sprite at half alpha, so hovering only
        // raises the alpha; otherwise hovering previews the next level's sprite.
        if (upgradeValue <= -1)
        {
            artifactImage.color = Color.white;
        }
        else
        {
            artifactImage.sprite = LocalSingletonBehaviour<ResourcesManager>.I.GetSpriteArtifact(upgradeValue + 1, keyArtifact);
        }
    }

    public void Hide()
    {
        if (!unlock)
        {
            return;
        }
        if (!canUpgradeNext)
        {
            return;
        }

        // Undoes Show: calls HideDescription, then returns an unbought artifact to half alpha or
        // puts the current level's sprite back.
        LocalSingletonBehaviour<ArtifactManager>.I.HideDescription();

        if (upgradeValue <= -1)
        {
            //Выставляем дефолтное изо
            artifactImage.color = new Color(1, 1, 1, 0.5f);
        }
        else
        {
            artifactImage.sprite = LocalSingletonBehaviour<ResourcesManager>.I.GetSpriteArtifact(upgradeValue, keyArtifact);
        }
    }

    private string GetIDArtifact(string key)
    {
        // Maps the five known artifact keys to their localization IDs; any other key yields an
        // empty string.
        switch (key)
        {
            case "speedwaiter":
            return "artifactshop_txt_artifact01";
            case "startmood":
            return "artifactshop_txt_artifact02";
            case "timewait":
            return "artifactshop_txt_artifact03";
            case "firework":
            return "artifactshop_txt_artifact04";
            case "speeddog":
            return "artifactshop_txt_artifact05";
        }

        return string.Empty;
    }

    private int GetValueUpgradeForBar(string idArtifact, int currentUpgrade)
    {
        // Gives the gain shown in the description for one upgrade. Most artifacts use a fixed
        // number; firework uses the difference between the next and current "tips" values, read
        // with the upgradeValue field, so tips of 20 then 30 give 10. Unknown keys give 0.
        switch (idArtifact)
        {
            case "speedwaiter":
                return 10;
            case "startmood":
                return 10;
            case "timewait":
                return 8;
            case "firework":
                return System.Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(string.Format("{0}_{1}", idArtifact, upgradeValue + 1), "tips")) - System.Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(string.Format("{0}_{1}", idArtifact, upgradeValue), "tips"));
            case "speeddog":
                return 10;
        }

        return 0;
    }

    private SkillMeterData GetSkillMeterData(string idArtifact, int currentUpgrade)
    {
        SkillMeterData skillMeterData = new SkillMeterData();

        switch (idArtifact)
        {
            case "speedwaiter":
                // Speed factors become percentages against a maximum of 130; for example, a speed
                // of 1.15 shows as 115.
                skillMeterData.Value = Mathf.RoundToInt(System.Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(string.Format("{0}_{1}", idArtifact, currentUpgrade), "speed")) * 100f);
                skillMeterData.DemoValue = Mathf.RoundToInt(System.Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(string.Format("{0}_{1}", idArtifact, currentUpgrade + 1), "speed")) * 100f);
                skillMeterData.MaxValue = 130;
                skillMeterData.Type = SkillMeterData.Types.Speed;
                break;
            case "startmood":
                skillMeterData.Value = System.Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(string.Format("{0}_{1}", idArtifact, currentUpgrade), "mood"));
                skillMeterData.DemoValue = System.Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(string.Format("{0}_{1}", idArtifact, currentUpgrade + 1), "mood"));
                skillMeterData.MaxValue = 9;
                skillMeterData.Type = SkillMeterData.Types.Mood;
                break;
            case "timewait":
                // The current waiting time is 80 times the configured "time" factor, rounded, plus
                // the base waiting time for the current scene world; a factor of 0.25 adds 20. The
                // preview adds the same 8 that GetValueUpgradeForBar reports.
                skillMeterData.Value = Mathf.RoundToInt(80 * System.Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(string.Format("{0}_{1}", "timewait", currentUpgrade), "time"))) + GameConst.GetTimeWaitForCustomers(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld());
                skillMeterData.DemoValue = skillMeterData.Value + 8;
                skillMeterData.MaxValue = 113;
                skillMeterData.Type = SkillMeterData.Types.Time;
                break;
            case "firework":
                skillMeterData.Value = System.Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(string.Format("{0}_{1}", idArtifact, currentUpgrade), "tips"));
                skillMeterData.DemoValue = System.Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(string.Format("{0}_{1}", idArtifact, currentUpgrade + 1), "tips"));
                skillMeterData.MaxValue = 100;
                skillMeterData.Type = SkillMeterData.Types.Tips;
                break;
            case "speeddog":
                skillMeterData.Value = Mathf.RoundToInt(System.Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(string.Format("{0}_{1}", idArtifact, currentUpgrade), "speed")) * 100f);
                skillMeterData.DemoValue = Mathf.RoundToInt(System.Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(string.Format("{0}_{1}", idArtifact, currentUpgrade + 1), "speed")) * 100f);
                skillMeterData.MaxValue = 130;
                skillMeterData.Type = SkillMeterData.Types.Speed;
                break;
        }

        // For an unknown key, the default SkillMeterData is returned unchanged.
        return skillMeterData;
    }
}
