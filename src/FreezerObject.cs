/*
 * Runs a freezer station that turns an inventory item into a frozen ingredient over time. When its
 * queued order is processed, a finished ingredient still held is sent back through an
 * AddToInventory notification if the inventory has room. Otherwise an item matching requiredValues
 * is fetched and Working is started. Working waits on animator states, combines the fetched item
 * with added, posts RemoveFromInventory, fills the progress bar over workDuration seconds and
 * posts FreezerEndWork. The flags isWorking and isClosing and the field currentIngredient are
 * shared by these coroutines and the callbacks, and Init must run first because Working uses
 * progressBar, image and workDuration.
 */
using System;
using System.Collections;
using Cyvatix.Core;
using Cyvatix.Audio;
using UnityEngine;
using UnityEngine.UI;

public class FreezerObject : CookingObject, INotificationCallback
{
    [SerializeField]
    private SpriteRenderer ingredientSprite;
    [SerializeField]
    private SpriteProgressBarController progressBar;
    [SerializeField]
    private Image image;
    [SerializeField]
    private float workDuration;
    [SerializeField]
    private int upgradeValue;
    public GameObject pointProgressBar;

    /// <summary>
    /// Holds the finished ingredient during FailedCallback while a new item is taken and the old
    /// one is handed back.
    /// </summary>
    private Ingredient tempIngredient;
    /// <summary>
    /// While this is set, a click tries to return it instead of starting a new batch; Processing
    /// and SuccessfulCallback set it back to null.
    /// </summary>
    private Ingredient currentIngredient;
    private bool isWorking = false;
    private bool isClosing = false;

    public void DestroyProgressBar()
    {
        if(progressBar != null && progressBar.gameObject != null)
        {
            Destroy(progressBar.gameObject);
        }
    }

    public void Init()
    {
        // Takes a freezer bar from the UI manager and moves it onto the UI canvas at
        // pointProgressBar, keeping its world position through SetParent with true, then forces
        // local z to 1, identity rotation and unit scale.
        progressBar = LocalSingletonBehaviour<UIManagerGame>.I.GetFreezerProgressBar().GetComponent<SpriteProgressBarController>();
        progressBar.transform.position = pointProgressBar.transform.position;
        progressBar.transform.SetParent(LocalSingletonBehaviour<EffectsManager>.I.CanvasUI.transform, true);
        progressBar.transform.localPosition   = new Vector3(progressBar.transform.localPosition.x, progressBar.transform.localPosition.y, 1.0f);
        progressBar.transform.localRotation   = Quaternion.identity;
        progressBar.transform.localScale      = new Vector3(1.0f, 1.0f, 1.0f);
        // The bar's first child Image later shows the sprite of the ingredient being frozen.
        image = progressBar.transform.GetChild(0).GetComponent<Image>();
        progressBar.gameObject.SetActive(false);
        // The duration comes from a config entry keyed by upgrade level: with upgradeValue 2 the
        // key is Freezer1_2, and its WorkDuration property is converted to float seconds.
        workDuration = Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(string.Format("Freezer1_{0}", upgradeValue), "WorkDuration"));
    }

    protected override IEnumerator Processing()
    {
        if(!CanClick)
        {
            CleanAllPointers();
            yield break;
        }

        CleanPointer();

        // While a batch is running, further clicks only use up their marker.
        if(isWorking)
        {
            yield break;
        }

        if(currentIngredient != null)
        {
            // With a full inventory the ingredient stays in the freezer and the click is spent.
            if(!LocalSingletonBehaviour<InventoryManager>.I.InventoryIsFull)
            {
                NotificationCenter.DefaultCenter().PostNotification(this, "AddToInventory", currentIngredient);

                currentIngredient = null;
            }

            yield break;
        }

        // Looks up an inventory item matching requiredValues together with added.Value; a null
        // result means nothing suitable was found, and no batch starts.
        required = LocalSingletonBehaviour<InventoryManager>.I.GetItem(requiredValues, added.Value);

        // If the close animation started by SuccessfulCallback is still playing, waits for the
        // animator to leave the Close state before arrival is requested.
        if(isClosing)
        {
            while(anim.GetCurrentAnimatorStateInfo(0).IsName("Close"))
            {
                yield return null;
            }
        }

        if(required != null)
        {
            if(anim != null)
            {
                anim.SetBool("IsArrive", true);
            }
        

            // Runs as its own coroutine, so ProcessOrder finishes and the queue moves on while the
            // batch is still running.
            StartCoroutine(Working());
        }

        yield return null;
    }

    private IEnumerator ClosingHandler()
    {
        isClosing = true;

        // The one-frame wait gives the animator time to enter Close before the loop checks for it;
        // IsClose is cleared only after the state has ended.
        yield return new WaitForEndOfFrame();

        while(anim.GetCurrentAnimatorStateInfo(0).IsName("Close"))
        {
            yield return null;
        }

        anim.SetBool("IsClose", false);

        isClosing = false;
    }

    private IEnumerator Working()
    {
        yield return new WaitForEndOfFrame();

        while(anim.GetCurrentAnimatorStateInfo(0).IsName("IsArrive"))
        {
            yield return null;
        }

        anim.SetBool("IsArrive", false);

        isWorking           = true;
        // The result is formed with the Ingredient + operator before the source item is removed
        // from the inventory.
        currentIngredient   = required + added;

        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("fridge_work"), AudioManager.TypesAudioSource.Sfx, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "RemoveFromInventory", required);

        anim.SetBool("Work", true);

        yield return new WaitForEndOfFrame();

        // The bar is shown only once the animator is actually in the Work state.
        while(!anim.GetCurrentAnimatorStateInfo(0).IsName("Work"))
        {
            yield return null;
        }

        progressBar.gameObject.SetActive(true);
        image.sprite = LocalSingletonBehaviour<ResourcesManager>.I.GetIngridientSprite(currentIngredient);

        float deltaTime = 0.0f;

        // Progress is elapsed time over duration: with workDuration 4 and 2 seconds elapsed, the
        // bar shows 0.5. The last frame can push it slightly past 1.
        while(deltaTime < workDuration)
        {
            deltaTime += Time.deltaTime;

            progressBar.Value = deltaTime / workDuration;

            yield return null;
        }

        anim.SetBool("Work", false);
        anim.SetBool("Wait", true);

        ingredientSprite.sprite    = LocalSingletonBehaviour<ResourcesManager>.I.GetIngridientSprite(currentIngredient);
        progressBar.gameObject.SetActive(false);

        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("fridge_ready"), AudioManager.TypesAudioSource.Sfx, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "FreezerEndWork");

        isWorking = false;
    }

    /// <summary>
    /// Places a supplied bar at this object's world position, then shifts its local x and y by
    /// offset and sets local z to 1. It starts hidden, like the bar from Init.
    /// </summary>
    public void SetProgressBar(SpriteProgressBarController s, Vector3 offset)
    {
        progressBar = s;

        Vector3 p = transform.position;
        progressBar.GetComponent<RectTransform>().position = p;
        Vector3 pos = progressBar.GetComponent<RectTransform>().localPosition;
        progressBar.GetComponent<RectTransform>().localPosition = new Vector3(pos.x + offset.x, pos.y + offset.y, 1.0f);
        progressBar.gameObject.SetActive(false);
    }

    public override void SuccessfulCallback()
    {       
        // Clears the held ingredient and its sprite and switches the animator from Wait to
        // IsClose; ClosingHandler tracks the close so the next Processing can wait for it.
        currentIngredient       = null;
        ingredientSprite.sprite = null;

        anim.SetBool("Wait", false);
        anim.SetBool("IsClose", true);

        StartCoroutine(ClosingHandler());
    }

    public override void FailedCallback()
    {
        // Acts only if the inventory still holds a matching item: that item becomes the new
        // source, the held result is handed back to the inventory, and another batch starts.
        if(LocalSingletonBehaviour<InventoryManager>.I.Contains(requiredValues))
        {
            tempIngredient      = currentIngredient;
            required            = LocalSingletonBehaviour<InventoryManager>.I.GetItem(requiredValues);

            NotificationCenter.DefaultCenter().PostNotification(this, "RemoveFromInventory", required);
            NotificationCenter.DefaultCenter().PostNotification(this, "AddToInventory", tempIngredient);

            StartCoroutine(Working());
        }
    }

    /// <summary>
    /// Waits until the animator reaches Arrive, then clears IsArrive.
    /// </summary>
    private IEnumerator AnimationHandler()
    {
        while(!anim.GetCurrentAnimatorStateInfo(0).IsName("Arrive"))
        {
            yield return null;
        }

        if(anim != null)
        {
            anim.SetBool("IsArrive", false);
        }
    }
}
