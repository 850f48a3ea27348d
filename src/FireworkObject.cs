/*
 * A refilling firework. Worker adds elapsed seconds to CurrentAmountBar until it reaches
 * MaxAmountBar, and a click while the bar is full fires the firework and resets the bar to zero.
 * The CurrentAmountBar setter is the single path for changes: it clamps the value, announces a
 * fill, and refreshes the bar, sprite and ready effect through UpdateBar. Init binds a UI progress
 * bar and starts the bar full.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyvatix.Audio;
using UnityEngine;
using UnityEngine.UI;

public class FireworkObject : InteractiveObject
{
    /// <summary>
    /// Refill time in seconds, since Worker adds deltaTime each frame; a value of 30 means 30
    /// seconds from empty to full.
    /// </summary>
    public float MaxAmountBar;

    [SerializeField]
    private float currentAmountBar;

    public int Cooldown { get; set; }
    public float CurrentAmountBar
    {
        get { return currentAmountBar; }
        set
        {
            currentAmountBar = Mathf.Clamp(value, 0, MaxAmountBar);
            // Posts on every assignment that lands on the maximum; Worker stops assigning once the
            // bar is full, so a refill posts only once.
            if (currentAmountBar.Equals(MaxAmountBar))
            {
                NotificationCenter.DefaultCenter().PostNotification(this, "OnFireworkFilled");
            }
            UpdateBar();
        }
    }

	[SerializeField]
	private Image filImage;
    [SerializeField]
    private GameObject effectFilled;
    [SerializeField]
    private SpriteRenderer spriteRenderer;
    [SerializeField]
    private Sprite emptyFirework;
    [SerializeField]
    private Sprite fullFirework;
    
    [SerializeField]
    private GameObject pointBar;

    private AchievmentInfo achievmentInfo;

    public bool alreadyFilled = false;

    /// <summary>
    /// True only while Init runs, so filling the bar there skips the ready sound.
    /// </summary>
    private bool initing = false;

    protected override void Awake()
    {
        base.Awake();
        achievmentInfo = new AchievmentInfo("usefirework", 1, false, 1);

        pointerVericalOffset = new Vector3(0, 0, 80);
    }

    public void Init()
    {
        initing = true;

        // Stops any Worker left from an earlier Init so that only one coroutine refills the bar.
        StopAllCoroutines();

        Image progressBar = LocalSingletonBehaviour<UIManagerGame>.I.GetFireworkProgressBar().GetComponent<Image>();
        progressBar.transform.position = transform.position;
        progressBar.transform.SetParent(LocalSingletonBehaviour<EffectsManager>.I.CanvasUI.transform, true);
        progressBar.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        progressBar.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
        progressBar.GetComponent<RectTransform>().position = new Vector3(pointBar.transform.position.x, 1,  pointBar.transform.position.z); 
        progressBar.transform.localRotation = Quaternion.identity;
        progressBar.transform.localScale = Vector3.one;
        progressBar.gameObject.SetActive(true);
        progressBar.transform.SetAsFirstSibling();
        // filImage must be bound before CurrentAmountBar is set, because the setter's UpdateBar
        // writes its fillAmount.
        filImage = progressBar.transform.GetChild(0).GetComponent<Image>();
        CurrentAmountBar = MaxAmountBar;

        StartCoroutine(Worker());
        initing = false;
    }

    protected override IEnumerator Processing()
    {
        if (!CanClick)
        {
            CleanAllPointers();
            yield break;
        }

        // A click before the bar is full does nothing beyond clearing the pointer.
        if (Mathf.Approximately(CurrentAmountBar, MaxAmountBar))
            UseFirework();

        yield return null;
        CleanPointer();
    }

    protected IEnumerator Worker()
    {
        while (true)
        {
            while (CurrentAmountBar < MaxAmountBar)
            {
                CurrentAmountBar += Time.deltaTime;

                yield return null;
            }

            yield return null;
        }
    }

    private void UseFirework()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", achievmentInfo);
        NotificationCenter.DefaultCenter().PostNotification(this, "FireworkTask", 1);

        CurrentAmountBar = 0;

        GameObject firework = LocalSingletonBehaviour<ObjectPool>.I.GetItem(3);
        firework.transform.position = transform.position;
        // The spark's tips come from the artifact config for the player's current firework
        // artifact level.
        firework.GetComponent<SparkObject>().Init(Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(string.Format("firework_{0}", GlobalSingletonBehaviour<UserData>.I.GetArtifact("firework")), "tips")));
    }

    private void UpdateBar()
    {
        if (Mathf.Approximately(CurrentAmountBar, MaxAmountBar))
        {
            // alreadyFilled makes the ready sound play once per fill; it resets whenever the bar
            // drops below full.
            if (!alreadyFilled && !initing)
            {
                Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("firework_ready"),
                AudioManager.TypesAudioSource.Sfx, false);
                alreadyFilled = true;
            }

            spriteRenderer.sprite = fullFirework;

            effectFilled.SetActive(true);
        }

        else
        {
            alreadyFilled = false;
            spriteRenderer.sprite = emptyFirework;

            effectFilled.SetActive(false);
        }


        // For example, 15 out of 30 fills half the image.
        filImage.fillAmount = CurrentAmountBar / MaxAmountBar;
    }
}
