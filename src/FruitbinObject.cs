/*
 * Supplies one fixed ingredient: every processed click posts AddToInventory with it.
 * SuccessfulCallback plays the arrive animation and clears the flag once the Arrive state ends.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FruitbinObject : InteractiveObject, INotificationCallback
{
    [SerializeField]
    private int ingredientValue;

    private Ingredient ingredient;

    [SerializeField]
    private int upgradeValue = 1;

    protected override void Awake()
    {
        // The ingredient is resolved once and reused for every click. Its added cost comes from
        // the config entry named NameObject_upgradeValue, so a name Bin at level 1 reads Bin_1.
        ingredient = GameConst.GetIngredientWithValue(ingredientValue);

        ingredient.SetAddedCost(Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(string.Format("{0}_{1}", NameObject, upgradeValue), "AdditionalCost")));

        // base.Awake runs after the ingredient is ready; it fetches the Animator and registers the
        // notification observers.
        base.Awake();
    }

    protected override IEnumerator Processing()
    {
        if (!CanClick)
        {
            CleanAllPointers();

            yield break;
        }

        NotificationCenter.DefaultCenter().PostNotification(this, "AddToInventory", ingredient);

        // The marker is released one frame after the notification is posted.
        yield return null;

        CleanPointer();
    }

    public void SuccessfulCallback()
    {
        if(anim != null)
        {
            anim.SetBool("IsArrive", true);

            StartCoroutine(AnimationHandler());
        }
    }

    public void FailedCallback()
    {

    }

    private IEnumerator AnimationHandler()
    {
        yield return new WaitForEndOfFrame();

        while(anim.GetCurrentAnimatorStateInfo(0).IsName("Arrive"))
        {
             yield return null;
        }

        anim.SetBool("IsArrive", false);
    }

    protected override void OnRotateArrow(Notification notification)
    {
        base.OnRotateArrow(notification);

    }
}
