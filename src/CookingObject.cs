/*
 * A clickable station that turns an inventory item into a cooked one. On click it asks the
 * inventory for an item matching requiredValues and combines it with the station's added
 * Ingredient. It then posts a remove notification followed by an add notification. The success
 * callback sets the animator's IsArrive flag and clears it once the Arrive state is reached.
 */
using System.Collections;
using System.Collections.Generic;
using Cyvatix.Audio;
using Cyvatix.Core;
using UnityEngine;

public class CookingObject : InteractiveObject, INotificationCallback, IDispenserObject {

	//aka with what must be intercected to create another one ingridient
    [SerializeField]
	protected List<int> requiredValues;

	//aka addition ingridient
    [SerializeField]
	protected int addedValue;

    /// <summary>
    /// Спрайт конечного объекта готовки
    /// </summary>
    [SerializeField]
    protected string spriteId;

    protected Ingredient required;
	protected Ingredient added;

    protected override void Awake()
    {
        // added is built here from the serialized addedValue and spriteId; SetAdditionalCost
        // builds it itself when it is called before Awake.
        added = new Ingredient("Cooked", addedValue, spriteId, false);
        anim = GetComponent<Animator>();

        DoAwake();
    }

    public void SetAdditionalCost(int value)
    {
        if (added == null)
            added = new Ingredient("Cooked", addedValue, spriteId, false);

        added.SetAddedCost(value);
    }

    protected override IEnumerator Processing()
    {
        if (!CanClick)
        {
            CleanAllPointers();
            yield break;
        }

        // A null result means nothing suitable is held, so the click is discarded and the pointers
        // are cleared.
        required = LocalSingletonBehaviour<InventoryManager>.I.GetItem(requiredValues, added.Value, -1);
        if (required == null)
        {
            CleanAllPointers();
            yield break;
        }

        // The output comes from Ingredient's + operator applied to the held item and the station's
        // addition.
        Ingredient outIngredient = required + added;

        // The held item is removed before the cooked result is added.
        NotificationCenter.DefaultCenter().PostNotification(this, "RemoveFromInventory", required);
        NotificationCenter.DefaultCenter().PostNotification(this, "AddToInventory", outIngredient);

        yield return null;
        CleanPointer();
    }

    public virtual void SuccessfulCallback()
    {
        if (anim != null)
        {
            // Ставим состояние аниматора в исходное состояние
            anim.SetBool("IsArrive", true);
            StartCoroutine(AnimationHandler());
        }
    }

    /// <summary>
    /// Колбэк при провале
    /// </summary>
    public virtual void FailedCallback()
    {

    }

    private IEnumerator AnimationHandler()
    {
        // Polls each frame until animator layer 0 is in the Arrive state, then clears IsArrive so
        // the flag stays set only until that state is reached.
        while (!anim.GetCurrentAnimatorStateInfo(0).IsName("Arrive"))
            yield return null;

        anim.SetBool("IsArrive", false);
    }
}
